/*
 * Makes a spike floor tile a static room object, from a prefab and the position of its file tile.
 */
using World.Construction;
using World.Settings;

namespace World.Implementations.RoomObjects
{
    /// <summary>
    /// A spike floor tile.
    /// </summary>
    internal class SpikeFloor : StaticRoomObject
    {
        /// <summary>
        /// Only Position is read from the file tile; the rest of its data is not kept here.
        /// </summary>
        internal SpikeFloor(PrefabListItem prefab, FileTile fileTile) :
            base(prefab, fileTile.Position)
        {
        }
    }
}
