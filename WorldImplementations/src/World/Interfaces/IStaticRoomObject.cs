namespace World.Interfaces
{
    /// <summary>
    /// A room object as the level describes it; CreateObject and Destroy are called in pairs.
    /// </summary>
    public interface IStaticRoomObject
    {
        ObjectType Type { get; }

        IRoomObject CreateObject(IRoom owner);

        void Destroy(IRoom owner);
    }
}
