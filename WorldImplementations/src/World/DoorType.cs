namespace World
{
    /// <summary>
    /// The first four are a door's "trigger" variable in a level file.
    /// </summary>
    public enum DoorType
    {
        Open = 0,
        TriggerLocked = 1,
        MonsterLocked = 2,
        Bombable = 3,
        Zone,
        Monster,
        Maze
    }
}
