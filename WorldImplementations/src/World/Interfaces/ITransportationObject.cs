using UnityEngine;

namespace World.Interfaces
{
    /// <summary>
    /// Something the player enters or leaves a room by: a door, stair, edge scroll or spawn. Only
    /// the view that fits TransportationType (Door, Stair, PlayerSpawn or EdgeScroll) may be read.
    /// </summary>
    public interface ITransportationObject
    {
        IRoomID RoomID { get; }

        TransportationObjectType TransportationType { get; }

        IDoor Door { get; }

        IStair Stair { get; }

        IPlayerSpawn PlayerSpawn { get; }

        IEdgeScroll EdgeScroll { get; }

        ITransportationObject Target { get; }

        Vector2 PlayerTransitionPosition { get; }

        Vector2 PlayerPosition { get; }

        bool SameFloor(ITransportationObject other);

        bool SameZone(ITransportationObject other);

        void SetEdgeScrollPosition(Vector2 transitionStartPosition, Vector2 playerPosition);
    }
}
