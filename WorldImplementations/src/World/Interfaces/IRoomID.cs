/*
 * Ties a room's model, setup data and scene component together, all read-only.
 */
using World.Implementations;

namespace World.Interfaces
{
    public interface IRoomID
    {
        Room Room { get; }

        RoomSetupData Data { get; }

        IRoom RoomComponent { get; }
    }
}
