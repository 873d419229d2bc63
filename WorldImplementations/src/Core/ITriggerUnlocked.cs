namespace Core
{
    /// <summary>
    /// A trigger group the player has opened, in one room of one floor of a zone.
    /// </summary>
    public interface ITriggerUnlocked
    {
        int TriggerID { get; }
        string Zone { get; }
        int Floor { get; }
        int RoomX { get; }
        int RoomY { get; }
    }
}
