using Core;
using Core.Utility;
using System;
using System.Collections.Generic;
using UnityEngine;
using World.Interfaces;
using World.Settings;

namespace World.Implementations
{
    public class Room
    {
        #region Private Variables

        private PrefabListItem roomPrefab;
        private Dictionary<Point, TileType> tileTypes;
        private Dictionary<Point, int> decorationTypes;

        private Floor floor;

        #endregion Private Variables


        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="World.Implementations.Room"/> class.
        /// </summary>
        /// <param name="roomPrefab">Room prefab.</param>
        /// <param name="tileTypes">Tile types.</param>
        /// <param name="data">Data.</param>
        public Room(PrefabListItem roomPrefab, Dictionary<Point, TileType> tileTypes, Dictionary<Point, int> decorationTypes, RoomSetupData data)
        {
            this.roomPrefab = roomPrefab;
            this.tileTypes = tileTypes;
            this.decorationTypes = decorationTypes;

            Data = data;
            RoomID = new RoomID(this);

            Data.ID = RoomID;
        }

        #endregion Constructor


        #region Properties

        /// <summary>
        /// Gets whether or not the room has been created.
        /// </summary>
        public bool IsCreated
        {
            // A room counts as created exactly while its component exists; Create and Destroy
            // switch this state.
            get { return RoomComponent != null; }
        }

        /// <summary>
        /// Gets the room data that defines this room.
        /// </summary>
        /// <value>The data.</value>
        public RoomSetupData Data { get; private set; }

        /// <summary>
        /// Gets or sets the floor containing this room.
        /// </summary>
        /// <value>The floor.</value>
        public Floor Floor
        {
            get { return floor; }
            set
            {
                floor = value;
                // The setter also writes the floor into Data, so code holding only RoomSetupData
                // can reach the floor.
                Data.Floor = floor;
            }
        }

        /// <summary>
        /// Gets the room component.
        /// </summary>
        /// <value>The room component.</value>
        public IRoom RoomComponent { get; private set; }

        /// <summary>
        /// Gets or sets the room ID.
        /// </summary>
        /// <value>The room I.</value>
        public RoomID RoomID { get; private set; }

        #endregion Properties


        #region Public Methods or Functions

        /// <summary>
        /// Creates the room component from the room prefab and initializes it with the room data.
        /// </summary>
        public void Create()
        {
            if (IsCreated)
            {
                // Calling Create twice would leave the first instance orphaned, so it throws.
                throw new InvalidOperationException("Can't create the same room twice. (" + RoomComponent.Transform.name + ")");
            }

            RoomComponent = (IRoom)GameObject.Instantiate(roomPrefab);
            RoomComponent.Transform.name = Data.Name;
            RoomComponent.Initialize(Data);
        }

        /// <summary>
        /// Destroys the room component.
        /// </summary>
        /// <param name="withMat">If set to <c>true</c> with mat.</param>
        public void Destroy(bool withMat)
        {
            if (!IsCreated)
            {
                // Destroying a room that is not created only logs an error, unlike Create, which
                // throws.
                Debug.LogError("Can only destroy a room once.");
                return;
            }

            RoomComponent.Destroy(withMat);
            GameObject.Destroy(RoomComponent.Transform.gameObject);
            // Clearing the component sets IsCreated back to false, so the room can be created
            // again.
            RoomComponent = null;
        }

        /// <summary>
        /// Sets the type of the tile at the given tile position.
        /// </summary>
        /// <param name="tilePosition">Tile position.</param>
        /// <param name="type">Type.</param>
        public void SetTileTypeAt(Point tilePosition, TileType type)
        {
            tileTypes[tilePosition] = type;
        }

        /// <summary>
        /// Gets the type of the tile at the given tile position.
        /// </summary>
        /// <returns>The tile type at.</returns>
        /// <param name="tilePosition">Tile position.</param>
        public TileType GetTileTypeAt(Point tilePosition)
        {
            if (tileTypes.ContainsKey(tilePosition))
            {
                return tileTypes[tilePosition];
            }
            else return TileType.None;
        }

        public int GetDecorationTypeAt(Point tilePosition)
        {
            if (decorationTypes.ContainsKey(tilePosition))
            {
                return decorationTypes[tilePosition];
            }
            else return -1;
        }


        #endregion Public Methods or Functions
        #region Internal Methods or Functions
        /// <summary>
        /// The bounds include the room origin and exclude origin plus Width or Height.
        /// </summary>
        internal bool InsideCurrentRoom(Point tilePosition)
        {
            Point roomPosition = Position.ToTilePositionFromRoom(Data.Index);

            return
                tilePosition.X >= roomPosition.X && tilePosition.X < roomPosition.X + Data.Width &&
                tilePosition.Y >= roomPosition.Y && tilePosition.Y < roomPosition.Y + Data.Height;
        }

        internal bool InsideCurrentRoom(Vector2 worldPosition)
        {
            return InsideCurrentRoom(Position.ToTilePosition(worldPosition));
        }

        #endregion Internal Methods or Functions
    }
}
