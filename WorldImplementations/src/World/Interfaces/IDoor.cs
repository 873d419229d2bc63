/*
 * Lets a door be set up with its own and linked transportation objects, kind, facing and trigger
 * group. Its two player positions are only read; RoomObjectComponent works them out from the
 * door's tile.
 */
using UnityEngine;

namespace World.Interfaces
{
    public interface IDoor
    {
        ITransportationObject Me { get; set; }

        ITransportationObject LinkedDoor { get; set; }

        DoorType DoorType { get; set; }

        Direction Direction { get; set; }

        ITriggerGroup TriggerGroup { get; set; }

        string TargetZone { get; set; }

        bool IsSolid { get; set; }

        bool IsAutoSolid { get; set; }

        Vector2 PlayerTransitionPosition { get; }

        Vector2 PlayerPosition { get; }
    }
}
