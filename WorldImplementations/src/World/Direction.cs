namespace World
{
    /// <summary>
    /// A door's or edge scroll's "facing" variable: the side of the room it leads out of.
    /// </summary>
    public enum Direction
    {
        Right = 0,
        Up = 1,
        Left = 2,
        Down = 3
    }
}
