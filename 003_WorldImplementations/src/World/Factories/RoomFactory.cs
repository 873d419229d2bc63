using System.Collections.Generic;
using System.Linq;
using Core;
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

        internal void LinkRoomDoorsAndTrees(RoomFactory[,] roomFactories, List<ITriggerUnlocked> listOfUnlockedTriggers)
        {
            this.DoorsLinked = true;
        }

        internal void LinkTriggerGroups()
        {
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

        private bool IsUnlocked(List<ITriggerUnlocked> listOfUnlockedTriggers, int id, Point roomIndex)
        {
            return Profile.IsTriggerUnlocked(listOfUnlockedTriggers, id, this.floorFactory.ZoneFactory.Name, this.floorFactory.Index, roomIndex.X, roomIndex.Y);
        }
    }
}
