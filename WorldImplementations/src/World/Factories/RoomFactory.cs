using System;
using System.Collections.Generic;
using System.Linq;
using Core;
using Core.Utility;
using World.Construction;
using World.Implementations;
using World.Implementations.RoomObjects;
using World.Interfaces;
using World.Settings;

namespace World.Factories
{
    /// <summary>
    /// Builds one room from the tiles of its cells. A room larger than one cell has one factory,
    /// shared by all its cells.
    /// </summary>
    internal class RoomFactory
    {
        private FloorFactory floorFactory;
        private List<StaticRoomObject> objects;
        private Dictionary<int, TriggerGroup> triggerGroups;
        private Room room;

        internal RoomFactory(FileTile roomInfo, Point roomIndex, FloorFactory floorFactory)
        {
            this.floorFactory = floorFactory;
            this.RoomIndex = roomIndex;
            this.Fill = roomInfo.Variables["fill"].IntValue;
            this.Size = (RoomSize)roomInfo.Variables["size"].IntValue;
            this.RawObjects = new List<FileTile>();
        }

        /// <summary>
        /// Gets the index of the room's first (lower left) cell.
        /// </summary>
        public Point RoomIndex { get; private set; }

        public int Fill { get; private set; }

        public RoomSize Size { get; private set; }

        /// <summary>
        /// Gets every tile of the room's cells, its room info tiles too.
        /// </summary>
        public List<FileTile> RawObjects { get; private set; }

        public Stair Stair { get; private set; }

        public PlayerSpawn PlayerSpawn { get; private set; }

        public bool ObjectsCreated { get; private set; }

        public bool RoomCreated { get; private set; }

        public bool DoorsLinked { get; private set; }

        public bool TriggersLinked { get; private set; }

        private int Width
        {
            get { return this.Size == RoomSize.Size2x1 || this.Size == RoomSize.Size2x2 ? 2 * 17 : 17; }
        }

        private int Height
        {
            get { return this.Size == RoomSize.Size1x2 || this.Size == RoomSize.Size2x2 ? 2 * 13 : 13; }
        }

        /// <summary>
        /// Names a room by a column letter and a row number from 1: room (2, 4) is "C5".
        /// </summary>
        public static string GetRoomCoordinateName(Point roomIndex)
        {
            return (char)('A' + roomIndex.X) + (roomIndex.Y + 1).ToString();
        }

        internal void AddObject(FileTile fileTile)
        {
            this.RawObjects.Add(fileTile);
        }

        internal void CreateObjects(PrefabList prefabList)
        {
            this.objects = new List<StaticRoomObject>();
            foreach (var fileTile in this.RawObjects)
            {
                switch (fileTile.Type)
                {
                    case ObjectType.RoomInfo:
                        break;

                    case ObjectType.Wall:
                        this.objects.Add(new Wall(prefabList[ObjectType.Wall], fileTile));
                        break;

                    case ObjectType.EdgeScroll:
                        var direction = (Direction)fileTile.Variables["facing"].IntValue;
                        this.objects.Add(new EdgeScroll(prefabList[ObjectType.EdgeScroll], fileTile.Position, direction) { Width = this.Width, Height = this.Height });
                        break;

                    default:
                        this.objects.Add(ObjectFactory.CreateObject(prefabList, fileTile));
                        break;
                }
            }

            this.Stair = this.objects.OfType<Stair>().FirstOrDefault();
            this.PlayerSpawn = this.objects.OfType<PlayerSpawn>().FirstOrDefault();
            this.ObjectsCreated = true;
        }

        /// <summary>
        /// Makes the room with one trigger group per trigger ID of its doors, gates and triggers;
        /// a group starts open when it is always open or the list has it unlocked in this room.
        /// </summary>
        internal Room CreateRoom(PrefabListItem roomPrefab, List<ITriggerUnlocked> listOfUnlockedTriggers)
        {
            var tileTypes = new Dictionary<Point, TileType>();
            foreach (var roomObject in this.objects.Where(o => o.TileType != TileType.None))
            {
                tileTypes.TryAdd(roomObject.TilePosition, roomObject.TileType);
            }

            var decorationTypes = new Dictionary<Point, int>();
            foreach (var fileTile in this.RawObjects.Where(t => t.Type == ObjectType.Decoration))
            {
                decorationTypes.TryAdd(fileTile.Position, fileTile.Variables["image"].IntValue);
            }

            var data = new RoomSetupData
            {
                Index = this.RoomIndex,
                Name = GetRoomCoordinateName(this.RoomIndex),
                Width = this.Width,
                Height = this.Height,
                Objects = new List<IStaticRoomObject>(this.objects),
                TriggerGroups = new List<ITriggerGroup>()
            };
            this.room = new Room(roomPrefab, tileTypes, decorationTypes, data);

            this.triggerGroups = new Dictionary<int, TriggerGroup>();
            foreach (int id in this.objects.Select(GroupID).Where(id => id.HasValue).Select(id => id.Value).Distinct())
            {
                bool unlocked = id == Constants.Triggers.AlwaysOpen || this.IsUnlocked(listOfUnlockedTriggers, id, this.RoomIndex);
                var group = new TriggerGroup(id, unlocked, id == Constants.Triggers.BombableDoor) { RoomID = this.room.RoomID };
                this.triggerGroups.Add(id, group);
                data.TriggerGroups.Add(group);
            }

            foreach (var roomObject in this.objects)
            {
                switch (roomObject)
                {
                    case Door door: door.RoomID = this.room.RoomID; break;
                    case Stair stair: stair.RoomID = this.room.RoomID; break;
                    case EdgeScroll edgeScroll: edgeScroll.RoomID = this.room.RoomID; break;
                    case PlayerSpawn playerSpawn: playerSpawn.RoomID = this.room.RoomID; break;
                }
            }

            this.RoomCreated = true;
            return this.room;
        }

        /// <summary>
        /// Links each door and edge scroll both ways to the nearest one facing back in the
        /// neighbouring cell it faces, on its row or column; a door whose partner is unlocked in its
        /// own room starts open. A tree on the room's edge joins the objects of the room beside it.
        /// </summary>
        internal void LinkRoomDoorsAndTrees(RoomFactory[,] roomFactories, List<ITriggerUnlocked> listOfUnlockedTriggers)
        {
            foreach (var roomObject in this.objects)
            {
                var door = roomObject as Door;
                var edgeScroll = roomObject as EdgeScroll;
                if (door != null && door.DoorType != DoorType.Zone)
                {
                    var neighbour = Neighbour(roomFactories, door.TilePosition, door.Direction);
                    var partner = neighbour?.Nearest<Door>(door, door.Direction, d => d.DoorType != DoorType.Zone && d.Direction == Opposite(door.Direction));
                    if (partner != null)
                    {
                        door.Target = partner;
                        partner.Target = door;
                        if (this.IsUnlocked(listOfUnlockedTriggers, partner.TriggerID, neighbour.RoomIndex))
                        {
                            this.triggerGroups[door.TriggerID].IsAllTriggersOn = true;
                        }
                    }
                }
                else if (edgeScroll != null)
                {
                    var partner = Neighbour(roomFactories, edgeScroll.TilePosition, edgeScroll.Direction)?
                        .Nearest<EdgeScroll>(edgeScroll, edgeScroll.Direction, e => e.Direction == Opposite(edgeScroll.Direction));
                    if (partner != null)
                    {
                        edgeScroll.Target = partner;
                        partner.Target = edgeScroll;
                    }
                }
                else if (roomObject is Tree)
                {
                    foreach (Direction side in new[] { Direction.Right, Direction.Up, Direction.Left, Direction.Down })
                    {
                        bool onEdge = !this.room.InsideCurrentRoom(Step(roomObject.TilePosition, side));
                        var neighbour = onEdge ? Neighbour(roomFactories, roomObject.TilePosition, side) : null;
                        if (neighbour != null && !neighbour.room.Data.Objects.Contains(roomObject))
                        {
                            neighbour.room.Data.Objects.Add(roomObject);
                        }
                    }
                }
            }

            this.DoorsLinked = true;
        }

        /// <summary>
        /// Hands each door, gate and trigger its group; the group of a door linked to another room
        /// is connected to the group of the door on the other side.
        /// </summary>
        internal void LinkTriggerGroups()
        {
            foreach (var roomObject in this.objects)
            {
                switch (roomObject)
                {
                    case Door door:
                        door.TriggerGroup = this.triggerGroups[door.TriggerID];
                        var partner = door.Target as Door;
                        if (partner != null && partner.RoomID.Room != this.room)
                        {
                            var partnerGroup = partner.RoomID.Data.TriggerGroups.Find(g => g.GroupID == partner.TriggerID);
                            this.triggerGroups[door.TriggerID].AddConnectedGroup((TriggerGroup)partnerGroup);
                        }
                        break;

                    case Gate gate:
                        gate.TriggerGroup = this.triggerGroups[GroupID(gate).Value];
                        this.triggerGroups[GroupID(gate).Value].HaveLinkedGates = true;
                        break;

                    case BaseTrigger trigger:
                        trigger.TriggerGroup = this.triggerGroups[trigger.TriggerID];
                        this.triggerGroups[trigger.TriggerID].TriggerObjects.Add(trigger);
                        break;
                }
            }

            this.TriggersLinked = true;
        }

        /// <summary>
        /// Gets the trigger group a door, gate or trigger belongs to; a gate tagged 0 opens with the
        /// monster doors.
        /// </summary>
        private static int? GroupID(StaticRoomObject roomObject)
        {
            switch (roomObject)
            {
                case Door door: return door.TriggerID;
                case Gate gate: return gate.TriggerID == 0 ? Constants.Triggers.MonsterDoor : gate.TriggerID;
                case BaseTrigger trigger: return trigger.TriggerID;
                default: return null;
            }
        }

        private static Direction Opposite(Direction direction)
        {
            return (Direction)(((int)direction + 2) % 4);
        }

        private static Point Step(Point tilePosition, Direction direction)
        {
            switch (direction)
            {
                case Direction.Right: return new Point(tilePosition.X + 1, tilePosition.Y);
                case Direction.Up: return new Point(tilePosition.X, tilePosition.Y + 1);
                case Direction.Left: return new Point(tilePosition.X - 1, tilePosition.Y);
                default: return new Point(tilePosition.X, tilePosition.Y - 1);
            }
        }

        /// <summary>
        /// Gets the factory of the cell beside the tile's cell on the given side, or null past the
        /// floor's edge.
        /// </summary>
        private static RoomFactory Neighbour(RoomFactory[,] roomFactories, Point tilePosition, Direction side)
        {
            var cell = Step(Position.ToRoomIndex(tilePosition), side);
            bool inside = cell.X >= 0 && cell.X < roomFactories.GetLength(0) && cell.Y >= 0 && cell.Y < roomFactories.GetLength(1);
            return inside ? roomFactories[cell.X, cell.Y] : null;
        }

        /// <summary>
        /// Gets the nearest object of this room that fits, on the row (facing right or left) or the
        /// column (facing up or down) of the given one.
        /// </summary>
        private T Nearest<T>(StaticRoomObject from, Direction facing, Func<T, bool> fits) where T : StaticRoomObject
        {
            bool row = facing == Direction.Right || facing == Direction.Left;
            return this.objects.OfType<T>()
                .Where(o => fits(o) && (row ? o.TilePosition.Y == from.TilePosition.Y : o.TilePosition.X == from.TilePosition.X))
                .OrderBy(o => Math.Abs(o.TilePosition.X - from.TilePosition.X) + Math.Abs(o.TilePosition.Y - from.TilePosition.Y))
                .FirstOrDefault();
        }

        private bool IsUnlocked(List<ITriggerUnlocked> listOfUnlockedTriggers, int id, Point roomIndex)
        {
            return Profile.IsTriggerUnlocked(listOfUnlockedTriggers, id, this.floorFactory.ZoneFactory.Name, this.floorFactory.Index, roomIndex.X, roomIndex.Y);
        }
    }
}
