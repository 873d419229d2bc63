/*
 * Builds one floor of a zone. It holds the room grid passed in, links each room back to the floor,
 * and at construction derives two lookup tables from the floor factory. CreateMapTiles fills a 153
 * by 117 map image grid in several passes. Every cell starts as MapTile.Null, then each raw object
 * is drawn through TileTypeToImageInt and room fill values paint whole room blocks. After that,
 * walls beside doors become connection tiles, and doors whose trigger the profile reports as
 * unlocked switch to their open images. CreateRoomFill then records each room's fill value in a 9
 * by 9 table.
 */
using Core;
using Core.Utility;
using System;
using System.Linq;
using UnityEngine;
using World.Construction;
using World.Factories;
using World.Interfaces;

namespace World.Implementations
{
    public class Floor : IFloor
    {
        #region Private Variables

        /// <summary>
        /// Room grid indexed [x, y] as given to the constructor; null cells are allowed and are
        /// skipped when rooms are linked to this floor.
        /// </summary>
        private Room[,] rooms;
        /// <summary>
        /// Backing store for RoomFillValue, a 9 by 9 table indexed by room X and Y.
        /// </summary>
        private int[,] roomFillValue;

        private int floorIndex;
        private int tilesetIndex;

        private IRoom activeRoom;
        private IZone zone;

        /// <summary>
        /// Backing store for MapTiles, indexed [column, row]; object coordinates are flipped
        /// vertically when written, so the row is 117 minus the object's Y.
        /// </summary>
        private MapTile[,] mapTiles;

        #endregion Private Variables


        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="World.Implementations.Floor"/> class.
        /// </summary>
        /// <param name="rooms">Rooms.</param>
        /// <param name="floorIndex">Floor index.</param>
        /// <param name="tilesetIndex">Tileset index.</param>
        /// <param name="floorFactory">Floor factory.</param>
        /// <param name="profile">Profile.</param>
        internal Floor(Room[,] rooms, int floorIndex, int tilesetIndex, FloorFactory floorFactory, IProfile profile)
        {
            // The array is stored as given, so the caller and this floor share the same grid.
            this.rooms = rooms;

            // Index must be set before CreateMapTiles runs, because stair images depend on the
            // floor index through TileTypeToImageInt.
            Index = floorIndex;
            TilesetIndex = tilesetIndex;

            foreach (var room in rooms)
            {
                if (room == null) continue;
                
                // The Room.Floor setter also stores this floor in the room's Data.
                room.Floor = this;
            }

            // Map tiles read fill values from RoomInfo objects directly rather than from
            // RoomFillValue, so these two calls don't depend on each other.
            CreateMapTiles(floorFactory, profile);
            CreateRoomFill(floorFactory);
        }

        #endregion Constructor

        /// <summary>
        /// Maps one file object to a map image number, or -1 when it should not be drawn. floor is
        /// the floor index, and zoneName is matched by substring. Types not listed below fall
        /// through to -1.
        /// </summary>
        public static int TileTypeToImageInt(FileTile tile, int floor, string zoneName)
        {
            switch (tile.Type)
            {
                case ObjectType.Wall:
                    // Wall images are translated by this table. Values 21 to 33 share a single
                    // image, and any value outside 0 to 33 gives 0. A missing "image" key makes
                    // the dictionary lookup throw.
                    switch (tile.Variables["image"].IntValue)
                    {
                        case 0: return 0;
                        case 1: return 3;
                        case 2: return 4;
                        case 3: return 1;
                        case 4: return 2;
                        case 5: return 5;
                        case 6: return 6;
                        case 7: return 7;
                        case 8: return 8;
                        case 9: return 9;
                        case 10: return 10;
                        case 11: return 11;
                        case 12: return 12;

                        case 13: return 1;
                        case 14: return 3;
                        case 15: return 2;
                        case 16: return 4;

                        case 17: return 1;
                        case 18: return 3;
                        case 19: return 2;
                        case 20: return 4;

                        case 21:
                        case 22:
                        case 23:
                        case 24:
                        case 25:
                        case 26:
                        case 27:
                        case 28:
                        case 29:
                        case 30:
                        case 31:
                        case 32:
                        case 33:
                            return 65;

                        default: return 0;
                    }

                case ObjectType.Door:
                case ObjectType.EdgeScroll:
                    // Facing up or down gives the vertical door images and any other facing the
                    // horizontal ones; a trigger- or monster-locked door gets the locked variant.
                    switch (tile.Variables["facing"].IntValue)
                    {
                        // Plain doors and edge scrolls read "facing", while zone doors further
                        // down read "direction" instead.
                        case (int)Direction.Up:
                        case (int)Direction.Down:
                            switch (tile.Variables["trigger"].IntValue)
                            {
                                case (int)DoorType.TriggerLocked:
                                case (int)DoorType.MonsterLocked: return (int)MapTile.LockedDoorVertical;
                                default: return (int)MapTile.DoorVertical;
                            }

                        default:
                            switch (tile.Variables["trigger"].IntValue)
                            {
                                case (int)DoorType.TriggerLocked:
                                case (int)DoorType.MonsterLocked: return (int)MapTile.LockedDoorHorizontal;
                                default: return (int)MapTile.DoorHorizontal;
                            }
                    }

                case ObjectType.Block:
                case ObjectType.PushBlock:
                case ObjectType.IceBlock:
                    // All three block kinds share one image.
                    return 58;

                case ObjectType.Stair:
                    // Stairs on floor index 0 get a different image from stairs on every other
                    // floor.
                    return floor == 0 ? 62 : 63;

                case ObjectType.Chest:
                    // Chests with prize 1 or 2 get one image; any other prize value gets another.
                    if (tile.Variables["prize"].IntValue == 1 || tile.Variables["prize"].IntValue == 2) return 68;
                    return 61;

                case ObjectType.Warp:
                    return 64;

                case ObjectType.ZoneDoor:
                    // The zone name checks run in this order and are case-sensitive substring
                    // tests, so a name containing MAINPATH hides every zone door before the other
                    // names are tested.
                    if (zoneName.Contains("MAINPATH")) return -1;
                    if (zoneName.Contains("SWAMP"))
                    {
                        // In a swamp zone, only doors leading to "hiddenswamp" at one of five room
                        // coordinates are drawn, each with its own image; for example roomx 3,
                        // roomy 4 gives 70. Every other swamp zone door returns -1.
                        if (tile.Variables["zone"].StringValue == "hiddenswamp")
                        {
                            if (tile.Variables["roomx"].IntValue == 1 && tile.Variables["roomy"].IntValue == 3) return 69;
                            else if (tile.Variables["roomx"].IntValue == 3 && tile.Variables["roomy"].IntValue == 4) return 70;
                            else if (tile.Variables["roomx"].IntValue == 5 && tile.Variables["roomy"].IntValue == 3) return 71;
                            else if (tile.Variables["roomx"].IntValue == 5 && tile.Variables["roomy"].IntValue == 5) return 72;
                            else if (tile.Variables["roomx"].IntValue == 7 && tile.Variables["roomy"].IntValue == 5) return 73;
                            else return -1;
                        }
                        return -1;
                    }
                    if (zoneName.Contains("EASTERN"))
                    {
                        // Eastern zones work like the swamp case, but a door to the hidden zone at
                        // an unlisted room coordinate throws with a message such as "6x2" instead
                        // of returning -1.
                        if (tile.Variables["zone"].StringValue == "hiddeneast")
                        {
                            if (tile.Variables["roomx"].IntValue == 2 && tile.Variables["roomy"].IntValue == 4) return 78;
                            else if (tile.Variables["roomx"].IntValue == 3 && tile.Variables["roomy"].IntValue == 5) return 77;
                            else if (tile.Variables["roomx"].IntValue == 4 && tile.Variables["roomy"].IntValue == 5) return 76;
                            else if (tile.Variables["roomx"].IntValue == 5 && tile.Variables["roomy"].IntValue == 3) return 75;
                            else if (tile.Variables["roomx"].IntValue == 7 && tile.Variables["roomy"].IntValue == 4) return 74;
                            else throw new Exception(tile.Variables["roomx"].IntValue + "x" + tile.Variables["roomy"].IntValue);
                        }
                        return -1;
                    }
                    if (zoneName.Contains("WESTERN"))
                    {
                        // Western zones follow the same pattern as eastern ones, including the
                        // exception for unlisted coordinates.
                        if (tile.Variables["zone"].StringValue == "hiddenwest")
                        {
                            if (tile.Variables["roomx"].IntValue == 2 && tile.Variables["roomy"].IntValue == 4) return 79;
                            else if (tile.Variables["roomx"].IntValue == 2 && tile.Variables["roomy"].IntValue == 5) return 80;
                            else if (tile.Variables["roomx"].IntValue == 4 && tile.Variables["roomy"].IntValue == 5) return 81;
                            else if (tile.Variables["roomx"].IntValue == 5 && tile.Variables["roomy"].IntValue == 6) return 82;
                            else if (tile.Variables["roomx"].IntValue == 6 && tile.Variables["roomy"].IntValue == 5) return 83;
                            else throw new Exception(tile.Variables["roomx"].IntValue + "x" + tile.Variables["roomy"].IntValue);
                        }
                        return -1;
                    }

                    // Zone doors in any other zone pick the image from "direction": 1 or 3 gives
                    // vertical, 2 or 4 gives horizontal, and any other value gives vertical.
                    if (tile.Variables["direction"].IntValue == 1 || tile.Variables["direction"].IntValue == 3) return (int)MapTile.DoorVertical;
                    else if (tile.Variables["direction"].IntValue == 2 || tile.Variables["direction"].IntValue == 4) return (int)MapTile.DoorHorizontal;
                    else return (int)MapTile.DoorVertical;

                case ObjectType.Sand:
                    return 60;

                case ObjectType.SpikeFloor:
                    return 59;

                case ObjectType.Gate:
                case ObjectType.Bomb:
                case ObjectType.BombBlock:
                case ObjectType.Mirror:
                case ObjectType.Sign:
                case ObjectType.Tree:
                    // These types are never drawn on the map.
                    return -1;
            }

            return -1;
        }
        #region Private Methods

        /// <summary>
        /// Records each room factory's Fill at its RoomIndex. Cells with no factory stay 0, and a
        /// repeated RoomIndex keeps the last factory's value. RoomIndex X and Y must lie in 0 to 8.
        /// </summary>
        private void CreateRoomFill(FloorFactory floorFactory)
        {
            RoomFillValue = new int[9, 9];
            foreach (RoomFactory factory in floorFactory)
            {
                RoomFillValue[factory.RoomIndex.X, factory.RoomIndex.Y] = factory.Fill;
            }
        }

        private void CreateMapTiles(FloorFactory floorFactory, IProfile profile)
        {
            // Empty
            MapTiles = new MapTile[153, 117];
            // Every cell starts as MapTile.Null, so later passes only change cells that something
            // draws.
            for (int y = 0; y < 117; y++)
            {
                for (int x = 0; x < 153; x++)
                {
                    MapTiles[x, y] = MapTile.Null;
                }
            }

            // Raw tiles
            foreach (var factory in floorFactory)
            {
                foreach (var objectData in factory.RawObjects)
                {
                    // The stair and zone door cases depend on the floor index and on the zone
                    // factory's name passed here.
                    int image = TileTypeToImageInt(objectData, Index, floorFactory.ZoneFactory.Name);

                    if (image == -1)
                    {
                        continue;
                    }
                    // The column is the object's X plus one and the row flips Y; an object at X 4,
                    // Y 10 lands at [5, 107].
                    MapTiles[objectData.X + 1, 117 - objectData.Y] = (MapTile)image;
                }
            }

            // Fill in floors
            foreach (var factory in floorFactory)
            {
                foreach (var objectData in factory.RawObjects)
                {
                    // Per room, only RoomInfo objects with fill 0, 1 or 2 end the search. An
                    // unknown fill value moves on to the next object through the continue below,
                    // fill 0 stops without painting, and fill 1 or 2 paints and then stops.
                    if (objectData.Type == ObjectType.RoomInfo)
                    {
                        int texture;
                        switch (objectData.Variables["fill"].IntValue)
                        {
                            case 0: texture = -1; break;
                            case 1: texture = 0; break;
                            case 2: texture = 65; break;
                            default:
                                continue;
                        }
                        if (texture == -1) break;
                        // The painted block is 17 columns by 13 rows, offset by one room. For
                        // RoomIndex (1, 2), y runs from 39 to 51 and x from 34 to 50, so cells
                        // [35..51, 78..66] are set. This pass runs after the raw tiles, so it
                        // replaces whatever was drawn in that block.
                        for (int y = (factory.RoomIndex.Y + 1) * 13; y < (factory.RoomIndex.Y + 2) * 13; y++)
                        {
                            for (int x = (factory.RoomIndex.X + 1) * 17; x < (factory.RoomIndex.X + 2) * 17; x++)
                            {
                                MapTiles[x + 1, 117 - y] = (MapTile)texture;
                            }
                        }
                        break;
                    }
                }
            }
            // Extends each door through adjacent solid wall. The side checked first is above, or
            // left for horizontal doors, and every Solid cell in that direction up to the first
            // non-Solid one becomes a connection tile.
            for (int y = 0; y < 117; y++)
            {
                for (int x = 0; x < 153; x++)
                {
                    if (MapTiles[x, y] == MapTile.DoorVertical || MapTiles[x, y] == MapTile.LockedDoorVertical)
                    {
                        int dir = 0;
                        if (MapTiles[x, y - 1] == MapTile.Solid) dir = -1;
                        else if (MapTiles[x, y + 1] == MapTile.Solid) dir = 1;

                        if (dir != 0)
                        {
                            // y1 is advanced before each test, so the door cell itself is kept and
                            // the loop stops at the first cell that isn't Solid.
                            for (int y1 = y; MapTiles[x, y1 += dir] == MapTile.Solid;)
                            {
                                MapTiles[x, y1] = MapTile.DoorConnectionVertical;
                            }
                        }
                    }
                    else if (MapTiles[x, y] == MapTile.DoorHorizontal || MapTiles[x, y] == MapTile.LockedDoorHorizontal)
                    {
                        int dir = 0;
                        if (MapTiles[x - 1, y] == MapTile.Solid) dir = -1;
                        else if (MapTiles[x + 1, y] == MapTile.Solid) dir = 1;

                        if (dir != 0)
                        {
                            for (int x1 = x; MapTiles[x1 += dir, y] == MapTile.Solid; )
                            {
                                MapTiles[x1, y] = MapTile.DoorConnectionHorizontal;
                            }
                        }
                    }
                }
            }
            // Opens unlocked doors. For each Door object whose trigger the profile reports as
            // unlocked for this zone, floor and room, the locked or bomb image at its cell becomes
            // the open image.
            foreach (var factory in floorFactory)
            {
                foreach (var objectData in factory.RawObjects)
                {
                    if (objectData.Type == ObjectType.Door)
                    {
                        int trigger = objectData.Variables["trigger"].IntValue;
                        // Monster-locked doors are looked up with the shared monster door ID rather
                        // than their tag.
                        int id = trigger == (int)DoorType.MonsterLocked ? Constants.Triggers.MonsterDoor : objectData.Variables["tag"].IntValue;

                        // The floor passed here is floorFactory.Index, and the room is given by
                        // the factory's RoomIndex.
                        if (profile.IsTriggerUnlocked(id, floorFactory.ZoneFactory.Name, floorFactory.Index, factory.RoomIndex.X, factory.RoomIndex.Y))
                        {
                            int x = objectData.X + 1;
                            int y = 117 - objectData.Y;

                            switch (MapTiles[x, y])
                            {
                                case MapTile.LockedDoorHorizontal:
                                case MapTile.BombDoorHorizontal:
                                    {
                                        MapTiles[x, y] = MapTile.DoorHorizontal;
                                        // The connection run is followed in whichever direction it
                                        // leaves the door. The first cell past the run is also set
                                        // to an open door, so both ends of the run show open.
                                        bool right = MapTiles[x + 1, y] == MapTile.DoorConnectionHorizontal;

                                        if (right)
                                        {
                                            int i = x + 1;
                                            // i is stepped before each test, so x + 1 counts as
                                            // part of the run and the search starts at x + 2; the
                                            // left branch likewise starts its test at x - 2.
                                            while (MapTiles[i += 1, y] == MapTile.DoorConnectionHorizontal) { }
                                            MapTiles[i, y] = MapTile.DoorHorizontal;
                                        }
                                        else
                                        {
                                            int i = x - 1;
                                            while (MapTiles[i -= 1, y] == MapTile.DoorConnectionHorizontal) { }
                                            MapTiles[i, y] = MapTile.DoorHorizontal;
                                        }
                                        break;
                                    }

                                case MapTile.LockedDoorVertical:
                                case MapTile.BombDoorVertical:
                                    {
                                        MapTiles[x, y] = MapTile.DoorVertical;
                                        // Vertical doors do the same along the column, checking
                                        // below first.
                                        bool below = MapTiles[x, y + 1] == MapTile.DoorConnectionVertical;

                                        if (below)
                                        {
                                            int i = y + 1;
                                            while (MapTiles[x, i += 1] == MapTile.DoorConnectionVertical) { }
                                            MapTiles[x, i] = MapTile.DoorVertical;
                                        }
                                        else
                                        {
                                            int i = y - 1;
                                            while (MapTiles[x, i -= 1] == MapTile.DoorConnectionVertical) { }
                                            MapTiles[x, i] = MapTile.DoorVertical;
                                        }
                                        break;
                                    }

                                case MapTile.DoorHorizontal:
                                case MapTile.DoorVertical:
                                    // Doors already showing an open image need no change.
                                    break;

                                default:
                                    // Any other tile at a door's position is logged and left
                                    // unchanged.
                                    Debug.Log(string.Format("Maptile at: {0},{1} is not a door. It's a: {2}", x, y, MapTiles[x, y]));
                                    break;
                            }
                        }
                    }
                }
            }
        }

        #endregion Private Methods


        #region Properties

        /// <summary>
        /// Gets index of the floor.
        /// </summary>
        /// <value>The index.</value>
        public int Index
        {
            get { return floorIndex; }
            private set { floorIndex = value; }
        }

        /// <summary>
        /// Gets index of the floor's tileset.
        /// </summary>
        /// <value>The tileset index.</value>
        public int TilesetIndex
        {
            get { return tilesetIndex; }
            private set { tilesetIndex = value; }
        }

        /// <summary>
        /// Gets the rooms of the floor.
        /// </summary>
        /// <value>The rooms.</value>
        public Room[,] Rooms
        {
            // Returns the grid passed to the constructor, so changes made through it are visible
            // to this floor.
            get { return rooms; }
        }

        /// <summary>
        /// Gets the current active room.
        /// </summary>
        /// <value>The active room.</value>
        public IRoom ActiveRoom
        {
            get { return activeRoom; }
            private set { activeRoom = value; }
        }

        /// <summary>
        /// Gets the parent zone.
        /// </summary>
        /// <value>The zone.</value>
        public IZone Zone
        {
            get { return zone; }
            internal set { zone = value; }
        }

        /// <summary>
        /// Gets or sets the fill setting for each room.
        /// </summary>
        /// <value>The room fill value.</value>
        public int[,] RoomFillValue
        {
            get { return roomFillValue; }
            // Set only by CreateRoomFill during construction.
            private set { roomFillValue = value; }
        }

        /// <summary>
        /// Gets the map tiles.
        /// </summary>
        /// <value>The map tiles.</value>
        public MapTile[,] MapTiles
        {
            get { return mapTiles; }
            // Set only by CreateMapTiles during construction.
            private set { mapTiles = value; }
        }

        /// <summary>
        /// Gets a room by its X and Y indexes.
        /// </summary>
        /// <value>The <see cref="World.Implementations.Room"/>.</value>
        /// <param name="x">The x coordinate.</param>
        /// <param name="y">The y coordinate.</param>
        public Room this[int x, int y]
        {
            // Returns null for empty cells; indexes outside the grid throw
            // IndexOutOfRangeException.
            get { return rooms[x, y]; }
        }

        #endregion Properties


        #region Methods

        /// <summary>
        /// The floor has no transition behaviour of its own; all six transition hooks do nothing.
        /// </summary>
        public void EnterTransitionBegin() { }

        public void EnterTransitionTick(float delta) { }

        public void EnterTransitionEnd() { }

        public void ExitTransitionBegin() { }

        public void ExitTransitionTick(float delta) { }

        public void ExitTransitionEnd() { }

        #endregion Methods
    }
}
