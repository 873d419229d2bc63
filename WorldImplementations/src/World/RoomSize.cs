namespace World
{
    /// <summary>
    /// A room's "size" variable: its width x height in room cells.
    /// </summary>
    public enum RoomSize
    {
        Size1x1,
        Size2x1,
        Size1x2,
        Size2x2
    }
}
