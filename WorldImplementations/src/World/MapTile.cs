namespace World
{
    /// <summary>
    /// A map image number; the numbers not named here are used as plain casts.
    /// </summary>
    public enum MapTile
    {
        Null = -1,
        Solid = 0,
        DoorHorizontal = 52,
        DoorVertical = 53,
        LockedDoorHorizontal = 54,
        LockedDoorVertical = 55,
        BombDoorHorizontal = 56,
        BombDoorVertical = 57,
        DoorConnectionHorizontal = 66,
        DoorConnectionVertical = 67
    }
}
