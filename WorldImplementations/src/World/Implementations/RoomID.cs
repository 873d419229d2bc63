using Core;
using World.Interfaces;

namespace World.Implementations
{
    public class RoomID : IRoomID
    {
        #region Constructor

        /// <summary>
        /// Holds the Room itself, so Data and RoomComponent always show that room's current state,
        /// including null after it is destroyed.
        /// </summary>
        public RoomID(Room room)
        {
            Room = room;
        }

        #endregion Constructor


        #region IRoomID

        /// <summary>
        /// Gets the room that the room ID is valid for.
        /// </summary>
        /// <value>The room.</value>
        public Room Room { get; private set; }

        /// <summary>
        /// Gets the room setup data of the room ID.
        /// </summary>
        /// <value>The data.</value>
        public RoomSetupData Data
        {
            get { return Room.Data; }
        }

        /// <summary>
        /// Gets the room MonoBehavior from the Room.
        /// </summary>
        /// <value>The room component.</value>
        public IRoom RoomComponent
        {
            get { return Room.RoomComponent; }
        }

        #endregion IRoomID
    }
}
