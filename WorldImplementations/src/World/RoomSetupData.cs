using System.Collections.Generic;
using Core;
using World.Interfaces;

namespace World
{
    /// <summary>
    /// What a room is made of, handed to its component when the room is created.
    /// </summary>
    public class RoomSetupData
    {
        public IRoomID ID { get; set; }

        public IFloor Floor { get; set; }

        /// <summary>
        /// The room's coordinate name, "A1" for room (0, 0).
        /// </summary>
        public string Name { get; set; }

        public Point Index { get; set; }

        /// <summary>
        /// Width and height in tiles.
        /// </summary>
        public int Width { get; set; }

        public int Height { get; set; }

        public List<IStaticRoomObject> Objects { get; set; }

        public List<ITriggerGroup> TriggerGroups { get; set; }
    }
}
