using Core;
using System;
using System.Collections.Generic;
using UnityEngine;
using World.Construction;
using World.Factories;
using World.Interfaces;
using World.Settings;

namespace World.Implementations.RoomObjects
{
    internal class Door : StaticRoomObject, ITransportationObject
    {
        #region Private Variables

        private IDoor doorComponent;

        private IRoomID roomID;
        private TransportationObjectType transportationType;
        private ITransportationObject target;

        private Direction direction;
        private DoorType doorType;
        private Point targetRoom;
        private int targetFloor;
        private string targetZone;
        private int doorID;
        private int targetDoorID;
        private bool isSolid;
        private int triggerID;

        private ITriggerGroup triggerGroup;

        #endregion Private Variables


        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="World.Implementations.RoomObjects.Door"/> class.
        /// </summary>
        /// <param name="prefab">Prefab.</param>
        /// <param name="fileTile">File tile.</param>
        public Door(PrefabListItem prefab, FileTile fileTile)
            : base(prefab, fileTile.Position)
        {
            Dictionary<string, Variable> variables = fileTile.Variables;

            // ZONE DOOR
            if (prefab.Type == ObjectType.ZoneDoor)
            {
                DoorType = DoorType.Zone;

                // Level files count rooms and floors from 1, so each is shifted down by one to the
                // zero-based indices used in code.
                TargetRoom = new Point(variables["roomx"].IntValue - 1, variables["roomy"].IntValue - 1);
                TargetFloor = variables["floordest"].IntValue - 1;
                // Zone names are stored upper-case, which lets zone checks elsewhere ignore the
                // case written in the level file.
                TargetZone = variables["zone"].StringValue.ToUpperInvariant();
                DoorID = variables["tag"].IntValue;
                TargetDoorID = variables["tagdest"].IntValue;
                Direction = (Direction)variables["direction"].IntValue;
                // A zone door is never locked, so it always gets the always-open trigger whatever
                // the file says.
                TriggerID = Constants.Triggers.AlwaysOpen;
                TransportationType = TransportationObjectType.ZoneDoor;
            }

            // DOOR
            else
            {
                // For ordinary doors the "trigger" variable is cast straight to DoorType, so its
                // numbering must match the enum values.
                DoorType = (DoorType)variables["trigger"].IntValue;

                // Get / calculate proper triggerID
                switch (DoorType)
                {
                    case DoorType.MonsterLocked:
                        TriggerID = Constants.Triggers.MonsterDoor;
                        break;

                    case DoorType.Open:
                        TriggerID = Constants.Triggers.AlwaysOpen;
                        break;

                    case DoorType.TriggerLocked:
                        // Only trigger-locked doors read "tag", and they use it as the trigger ID,
                        // so a tag of 9998 also lands in the auto-solid check below.
                        TriggerID = variables["tag"].IntValue;
                        break;

                    case DoorType.Bombable:
                        TriggerID = Constants.Triggers.BombableDoor;
                        break;

                    default:
                        // Any trigger value outside the four known door types stops loading here.
                        throw new EnumException(DoorType);
                }

                // Check if triggerID is autosolid-flagged
                if (TriggerID == 9998)
                {
                    IsAutoSolid = true;
                    TriggerID = Constants.Triggers.AlwaysLocked;
                }

                // Determine particular solid value
                IsSolid = TriggerID == Constants.Triggers.AlwaysLocked || TriggerID == Constants.Triggers.AlwaysLockedAlt;

                // Ordinary doors read "facing" while zone doors read "direction", so the two
                // prefab types keep their orientation under different keys.
                Direction = (Direction)variables["facing"].IntValue;
                TransportationType = TransportationObjectType.Door;
            }
        }

        #endregion Constructor


        #region Properties

        /// <summary>
        /// Gets the ID of the room the door is in.
        /// </summary>
        /// <value>The room ID.</value>
        public IRoomID RoomID
        {
            get { return roomID; }
            internal set { roomID = value; }
        }

        /// <summary>
        /// Gets the type of the door's transportation.
        /// </summary>
        /// <value>The type of the transportation.</value>
        public TransportationObjectType TransportationType
        {
            get { return transportationType; }
            private set { transportationType = value; }
        }

        /// <summary>
        /// Gets the IDoor attached to the generic door.
        /// </summary>
        /// <value>The door component.</value>
        IDoor ITransportationObject.Door
        {
            get { return doorComponent; }
        }

        /// <summary>
        /// Gets the stair.
        /// </summary>
        /// <value>The stair.</value>
        public IStair Stair
        {
            // A door is never a stair, player spawn or edge scroll, so these accessors throw
            // instead of returning null.
            get { throw new InvalidOperationException(); }
        }

        /// <summary>
        /// Gets the player spawn information.
        /// </summary>
        /// <value>The player spawn information.</value>
        public IPlayerSpawn PlayerSpawn
        {
            get { throw new InvalidOperationException(); }
        }

        /// <summary>
        /// Gets the edge scroll.
        /// </summary>
        /// <value>The edge scroll.</value>
        public IEdgeScroll EdgeScroll
        {
            get { throw new InvalidOperationException(); }
        }

        /// <summary>
        /// Gets the target door to this door.
        /// </summary>
        /// <value>The target.</value>
        public ITransportationObject Target
        {
            get { return target; }
            internal set { target = value; }
        }

        /// <summary>
        /// Gets the player transition position (where the player ends up
        /// after walking through a door).
        /// </summary>
        /// <value>
        /// The player transition position.
        /// </value>
        public Vector2 PlayerTransitionPosition
        {
            // This only works after SetCustomData has set doorComponent; reading it earlier, or
            // after CustomDestroy, throws.
            get { return doorComponent.PlayerTransitionPosition; }
        }

        public Vector2 PlayerPosition
        {
            get { return doorComponent.PlayerPosition; }
        }

        /// <summary>
        /// Gets or sets the door's direction.
        /// </summary>
        /// <value>Direction.</value>
        internal Direction Direction
        {
            get { return direction; }
            private set { direction = value; }
        }

        /// <summary>
        /// Gets or sets the type of the door.
        /// </summary>
        /// <value>The type of the door.</value>
        internal DoorType DoorType
        {
            get { return doorType; }
            private set { doorType = value; }
        }

        /// <summary>
        /// Gets or sets the target room of this door.
        /// </summary>
        /// <value>Target room.</value>
        internal Point TargetRoom
        {
            get { return targetRoom; }
            private set { targetRoom = value; }
        }

        /// <summary>
        /// Gets or sets the target floor of this door.
        /// </summary>
        /// <value>Target floor.</value>
        internal int TargetFloor
        {
            get { return targetFloor; }
            private set { targetFloor = value; }
        }

        /// <summary>
        /// Gets or sets name of the target zone of this door.
        /// </summary>
        /// <value>Target zone.</value>
        internal string TargetZone
        {
            get { return targetZone; }
            private set { targetZone = value; }
        }

        /// <summary>
        /// Gets or sets the ID of this door.
        /// </summary>
        /// <value>The door I.</value>
        internal int DoorID
        {
            get { return doorID; }
            private set { doorID = value; }
        }

        /// <summary>
        /// Gets the ID of the door that leads to this door.
        /// </summary>
        /// <value>The target door I.</value>
        internal int TargetDoorID
        {
            get { return targetDoorID; }
            private set { targetDoorID = value; }
        }

        /// <summary>
        /// Gets or sets whether or not the door blocks the player (use for nonstandard solidity when door should be closed).
        /// </summary>
        internal bool IsSolid
        {
            get { return isSolid; }
            private set { isSolid = value; }
        }

        /// <summary>
        /// Gets whether the door should automatically become solid when closed.
        /// </summary>
        internal bool IsAutoSolid { get; private set; }

        /// <summary>
        /// Gets or sets the ID of the trigger that unlocks this door.
        /// </summary>
        internal int TriggerID
        {
            get { return triggerID; }
            private set { triggerID = value; }
        }

        /// <summary>
        /// Gets or sets the IDs of the trigger group that contains the trigger that unlocks this door.
        /// </summary>
        internal ITriggerGroup TriggerGroup
        {
            get { return triggerGroup; }
            set { triggerGroup = value; }
        }

        #endregion Properties


        #region ILinkable

        public bool SameFloor(ITransportationObject other)
        {
            return World.IsSameFloor(RoomID, other.RoomID);
        }

        public bool SameZone(ITransportationObject other)
        {
            return World.IsSameZone(RoomID, other.RoomID);
        }

        public void SetEdgeScrollPosition(Vector2 transitionStartPosition, Vector2 playerPosition)
        {
            throw new InvalidOperationException();
        }

        #endregion ILinkable

        #region Internal Methods

        /// <summary>
        /// Copies everything the loader worked out onto the spawned IDoor component. Target and
        /// TriggerGroup have to be assigned before this runs, or the component gets null for them.
        /// </summary>
        protected override void SetCustomData()
        {
            base.SetCustomData();

            doorComponent = (IDoor)Component;
            doorComponent.Me = this;
            doorComponent.LinkedDoor = Target;
            doorComponent.DoorType = DoorType;
            doorComponent.Direction = Direction;
            doorComponent.TriggerGroup = TriggerGroup;
            doorComponent.TargetZone = TargetZone;
            doorComponent.IsSolid = IsSolid;
            doorComponent.IsAutoSolid = IsAutoSolid;
        }

        protected override void CustomDestroy()
        {
            base.CustomDestroy();

            // Clearing the reference makes the position properties fail loudly instead of reading
            // a destroyed component.
            doorComponent = null;
        }

        #endregion Internal Methods
    }
}
