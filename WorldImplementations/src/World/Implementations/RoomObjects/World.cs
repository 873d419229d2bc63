using World.Interfaces;

namespace World.Implementations.RoomObjects
{
    /// <summary>
    /// Where two rooms lie in the world.
    /// </summary>
    internal static class World
    {
        internal static bool IsSameFloor(IRoomID room, IRoomID other)
        {
            return room.Data.Floor == other.Data.Floor;
        }

        internal static bool IsSameZone(IRoomID room, IRoomID other)
        {
            return room.Data.Floor.Zone == other.Data.Floor.Zone;
        }
    }
}
