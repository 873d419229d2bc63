/*
 * Builds one floor from a level file. Build parses the file text, sizes a grid of RoomFactory
 * objects from the parser's room counts, then runs CreateEmptyRooms, AddObjectsToRooms,
 * CreateObjects and CreateRooms in that order, each working on the grid the step before it filled.
 * A room larger than one cell puts the same RoomFactory in every cell it covers, so the later
 * passes check per-factory flags before doing work. LinkStairs runs afterwards with the factories
 * of all floors and pairs each stair with the stair in the same cell on the floor below or above.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Core;
using Core.Utility;
using UnityEngine;
using World.Construction;
using World.Implementations;
using World.Implementations.RoomObjects;
using World.Interfaces;
using World.Settings;

namespace World.Factories
{
    [SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1204:StaticElementsMustAppearBeforeInstanceElements", Justification = "Disabled because of internal initialization code."), SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1121:UseBuiltInTypeAlias", Justification = "Disabled because Unity already implements this class zoo."), SuppressMessage("ReSharper", "PrivateFieldCanBeConvertedToLocalVariable", Justification = "Disabled because of legacy code."), SuppressMessage("ReSharper", "FunctionRecommendsBeingMadeStatic", Justification = "Disabled because of legacy code."), SuppressMessage("ReSharper", "ConvertClosureToMethodGroup", Justification = "Disabled because Unity cannot serialize delegates.")]
    internal class FloorFactory: IEnumerable<RoomFactory>
    {
        private Parser levelParser;
        private PrefabList prefabList;
        private WallShadowMap wallShadowMap;
        private InternalCustomTextAsset floorFile;
        /// <summary>
        /// Set only by a Sabot tile that lies outside the room grid, so it stays 0 when the file
        /// has none.
        /// </summary>
        private int tilesetIndex;
        /// <summary>
        /// Indexed [x, y] by room index. Cells that no RoomInfo tile covers stay null.
        /// </summary>
        private RoomFactory[,] roomFactories;
        /// <summary>
        /// Copied from the parser in Build. Together with roomVerticalCount it equals the grid's
        /// dimensions.
        /// </summary>
        private int roomHorizontalCount;
        private int roomVerticalCount;
        public WorldFactory WorldFactory;

        /// <summary>
        /// Only stores its arguments. Nothing is parsed until Build, so the grid and Name stay null
        /// until then.
        /// </summary>
        internal FloorFactory(WorldFactory worldFactory, ZoneFactory zoneFactory, Parser levelParser, PrefabList prefabList, WallShadowMap wallShadowMap, InternalCustomTextAsset floorFile, int index)
        {
            this.WorldFactory = worldFactory;
            this.ZoneFactory = zoneFactory;
            this.levelParser = levelParser;
            this.prefabList = prefabList;
            this.wallShadowMap = wallShadowMap;
            this.floorFile = floorFile;
            this.Index = index;
        }

        public int Index { get; private set; }
        public string Name { get; private set; }
        public IFloor PlayerSpawn { get; private set; }
        public ZoneFactory ZoneFactory { get; private set; }

        /// <summary>
        /// Returns null for a cell with no room. Throws IndexOutOfRangeException outside the grid,
        /// and NullReferenceException before Build has created the grid.
        /// </summary>
        public RoomFactory this[Point roomIndex]
        {
            get { return this.roomFactories[roomIndex.X, roomIndex.Y]; }
        }

        /// <summary>
        /// Validates the room prefab, parses the floor file, fills the grid and returns the
        /// finished Floor. Each call creates a new grid, which discards the factories from any
        /// earlier call.
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1201:ElementsMustAppearInTheCorrectOrder", Justification = "Reviewed.")]
        internal Implementations.Floor Build(List<ITriggerUnlocked> listOfUnlockedTriggers, IProfile profile)
        {
            var roomPrefab = this.prefabList[ObjectType.Room];
            // The prefab asset itself is tested, before any room is instantiated.
            if (!(roomPrefab is IRoom))
            {
                throw new ArgumentException("The room prefab does not implement the IRoom interface.");
            }

            // The parser must load this file before its room counts and FileTiles are read below.
            this.levelParser.LoadWorld(this.floorFile.text);
            this.roomHorizontalCount = this.levelParser.RoomHorizontalCount;
            this.roomVerticalCount = this.levelParser.RoomVerticalCount;
            this.roomFactories = new RoomFactory[this.roomHorizontalCount, this.roomVerticalCount];
            this.Name = this.floorFile.name;

            // The order matters: AddObjectsToRooms reads grid cells that CreateEmptyRooms filled,
            // and CreateObjects works on the tiles added to each factory. Every in-bounds tile
            // must fall in a cell that some RoomInfo tile covers, or the call into that cell
            // throws a NullReferenceException.
            this.CreateEmptyRooms(this.levelParser.FileTiles);
            this.AddObjectsToRooms(this.levelParser.FileTiles);
            this.CreateObjects(this.prefabList);

            var roomArray = this.CreateRooms(roomPrefab, listOfUnlockedTriggers);

            return new Implementations.Floor(roomArray, Index, this.tilesetIndex, this, profile);
        }

        [SuppressMessage("StyleCop.CSharp.ArrangingRules", "SA1119:StatementMustNotUseUnnecessaryParenthesis", Justification = "Reviewed.")]
        internal void CreateEmptyRooms(List<FileTile> levelObjects)
        {
            foreach (var file in levelObjects)
            {
                if (file.Type != ObjectType.RoomInfo)
                {
                    continue;
                }

                var roomIndex = Position.ToRoomIndex(file.Position);
                if (!this.IsValidRoomIndex(roomIndex))
                {
                    continue;
                }

                if (this.roomFactories[roomIndex.X, roomIndex.Y] != null)
                {
                    continue;
                }

                var factory = new RoomFactory(file, roomIndex, this);
                this.roomFactories[roomIndex.X, roomIndex.Y] = factory;

                // Extra cells are not bounds-checked, so a wide or tall room must fit inside the
                // grid. Example: a Size2x2 room at (3,1) also writes (4,1), (3,2) and (4,2),
                // overwriting any factory created there earlier. Sizes not listed add no extra
                // cells.
                switch (factory.Size)
                {
                    case RoomSize.Size2x1:
                        this.roomFactories[roomIndex.X + 1, roomIndex.Y] = factory;

                        break;
                    case RoomSize.Size1x2:
                        this.roomFactories[roomIndex.X, roomIndex.Y + 1] = factory;
                        break;
                    case RoomSize.Size2x2:
                        this.roomFactories[roomIndex.X + 1, roomIndex.Y] = factory;
                        this.roomFactories[roomIndex.X, roomIndex.Y + 1] = factory;
                        this.roomFactories[roomIndex.X + 1, roomIndex.Y + 1] = factory;
                        break;
                }
            }
        }

        /// <summary>
        /// Passes every tile, RoomInfo tiles included, to the factory of its cell. Tiles outside
        /// the grid are dropped, except that a Sabot tile there sets the tileset index from its
        /// "tileset" variable. If there are several such Sabot tiles, the last one wins.
        /// </summary>
        internal void AddObjectsToRooms(List<FileTile> objects)
        {
            foreach (var file in objects)
            {
                var roomIndex = Position.ToRoomIndex(file.Position);
                if (!this.IsValidRoomIndex(roomIndex))
                {
                    if (file.Type == ObjectType.Sabot)
                    {
                        this.tilesetIndex = file.Variables["tileset"].IntValue;
                    }

                    continue;
                }

                // For a room that spans several cells, a tile in any of those cells reaches the
                // same shared factory.
                this.roomFactories[roomIndex.X, roomIndex.Y].AddObject(file);
            }
        }

        /// <summary>
        /// Bounds come from the array itself. They match the stored counts because Build sizes the
        /// grid from them.
        /// </summary>
        private bool IsValidRoomIndex(Point roomIndex)
        {
            return roomIndex.X >= 0 && roomIndex.X < this.roomFactories.GetLength(0) && roomIndex.Y >= 0 && roomIndex.Y < this.roomFactories.GetLength(1);
        }

        /// <summary>
        /// Visits every cell, x outer and y inner, skipping empty cells and factories that already
        /// report ObjectsCreated. The flag check is what stops a factory shared by several cells
        /// from running again.
        /// </summary>
        internal void CreateObjects(PrefabList prefabList)
        {
            foreach (var factory in this.roomFactories)
            {
                if (factory == null || factory.ObjectsCreated)
                {
                    continue;
                }

                factory.CreateObjects(prefabList);

                // If more than one room has a spawn, the last one visited overwrites the world's
                // PlayerSpawn.
                if (factory.PlayerSpawn != null)
                {
                    this.WorldFactory.PlayerSpawn = factory.PlayerSpawn;
                }
            }
        }

        /// <summary>
        /// Makes three full passes over the grid, so all rooms exist before doors and trees are
        /// linked, and all doors are linked before trigger groups. No cell is null-checked here, so
        /// every cell must hold a factory. A cell skipped by the RoomCreated check stays null in
        /// the returned array.
        /// </summary>
        internal Room[,] CreateRooms(PrefabListItem roomPrefab, List<ITriggerUnlocked> listOfUnlockedTriggers)
        {
            var rooms = new Room[this.roomHorizontalCount, this.roomVerticalCount];
            for (int x = 0; x < this.roomHorizontalCount; x++)
            {
                for (int y = 0; y < this.roomVerticalCount; y++)
                {
                    if (this.roomFactories[x, y].RoomCreated)
                    {
                        continue;
                    }

                    rooms[x, y] = this.roomFactories[x, y].CreateRoom(roomPrefab, listOfUnlockedTriggers);
                }
            }

            for (int x = 0; x < this.roomHorizontalCount; x++)
            {
                for (int y = 0; y < this.roomVerticalCount; y++)
                {
                    if (this.roomFactories[x, y].DoorsLinked)
                    {
                        continue;
                    }

                    // Receives the whole grid so that it can reach neighbouring rooms' factories.
                    this.roomFactories[x, y].LinkRoomDoorsAndTrees(this.roomFactories, listOfUnlockedTriggers);
                }
            }

            for (int x = 0; x < this.roomHorizontalCount; x++)
            {
                for (int y = 0; y < this.roomVerticalCount; y++)
                {
                    if (this.roomFactories[x, y].TriggersLinked)
                    {
                        continue;
                    }

                    this.roomFactories[x, y].LinkTriggerGroups();
                }
            }

            return rooms;
        }

        /// <summary>
        /// Yields every cell, x outer and y inner, including null cells. A shared factory is
        /// yielded once per cell it covers. Enumerating before Build throws because the grid is
        /// null.
        /// </summary>
        public IEnumerator<RoomFactory> GetEnumerator()
        {
            for (var px = this.roomFactories.GetLowerBound(0); px <= this.roomFactories.GetUpperBound(0); px++)
            {
                for (var py = this.roomFactories.GetLowerBound(1); py <= this.roomFactories.GetUpperBound(1); py++)
                {
                    var factory = this.roomFactories[px, py];

                    yield return factory;
                }
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        /// <summary>
        /// Needs Build to have run on every floor, each floor's Index to equal its position in
        /// floorFactories, and all grids to have the same size. Looks first on the floor below
        /// (Index - 1), then on the floor above. Example: a stair at (2,3) on floor 1 matching one
        /// at (2,3) on floor 0 gets GoingUp false, and floor 0's stair gets GoingUp true.
        /// </summary>
        internal void LinkStairs(FloorFactory[] floorFactories)
        {
            for (int x = 0; x < this.roomHorizontalCount; x++)
            {
                for (int y = 0; y < this.roomVerticalCount; y++)
                {
                    // A stair that already has a Target was paired from the other floor's side and
                    // is skipped. This cell is read without a null check.
                    if (this.roomFactories[x, y].Stair == null || this.roomFactories[x, y].Stair.Target != null)
                    {
                        continue;
                    }

                    var stairTarget = default(Implementations.RoomObjects.Stair);
                    bool stairGoingUp = false;

                    if (this.Index > 0)
                    {
                        if (floorFactories[this.Index - 1].roomFactories[x, y] != null)
                        {
                            stairTarget = floorFactories[this.Index - 1].roomFactories[x, y].Stair;
                            stairGoingUp = false;
                        }
                    }

                    // The floor above is tried only when the floor below gave no stair, either
                    // because its cell is empty or because that room has none.
                    if (stairTarget == null && this.Index + 1 < floorFactories.Length)
                    {
                        if (floorFactories[this.Index + 1].roomFactories[x, y] != null)
                        {
                            stairTarget = floorFactories[this.Index + 1].roomFactories[x, y].Stair;
                            stairGoingUp = true;
                        }
                    }

                    // An unmatched stair is logged with both its readable name and its raw
                    // coordinates, and its Target stays null.
                    if (stairTarget == null)
                    {
                        var readableRoomCoordinate = RoomFactory.GetRoomCoordinateName(new Point(x, y));
                        Debug.LogError(string.Format("The stair in room {0}({1}) on floor {2} could not be linked to any other stairs.", readableRoomCoordinate, new Point(x, y), Name));
                        continue;
                    }

                    this.roomFactories[x, y].Stair.GoingUp = stairGoingUp;
                    this.roomFactories[x, y].Stair.Target = stairTarget;
                    // Both ends are linked here, so when the partner floor runs LinkStairs its
                    // stair is already targeted and is skipped.
                    stairTarget.Target = this.roomFactories[x, y].Stair;
                    stairTarget.GoingUp = !stairGoingUp;
                }
            }
        }
    }
}
