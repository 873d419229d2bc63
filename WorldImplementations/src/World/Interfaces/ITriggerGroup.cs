/*
 * Describes a room's trigger group: events raised when all of its triggers go on or off, the room
 * that owns it, and its trigger objects, portal objects and connected groups. It also has Reset
 * and the two activation methods ActivateByBomb and ActivateByJennycide.
 */
using System.Collections.Generic;
using Core.Interfaces.Keys;
using UnityEngine;
using World.Implementations;

namespace World.Interfaces
{
    public interface ITriggerGroup
    {
        event AllTriggerEvent AllTriggersActivated;

        event AllTriggerEvent AllTriggersDeactivated;

        IRoomID RoomID { get; }

        bool IsAllTriggersOn { get; }

        bool HaveLinkedGates { get; }

        int GroupID { get; }

        List<ITriggerObject> TriggerObjects { get; }

        List<GameObject> PortalObjects { get; }

        List<TriggerGroup> ConnectedGroups { get; }

        void Reset();

        void ActivateByBomb();

        void ActivateByJennycide();
    }
}
