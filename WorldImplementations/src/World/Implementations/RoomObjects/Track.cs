/*
 * Makes a track piece a static room object, from a prefab and the position of its file tile.
 */
using World.Construction;
using World.Settings;

namespace World.Implementations.RoomObjects
{
    /// <summary>
    /// A track piece.
    /// </summary>
    internal class Track : StaticRoomObject
    {
        internal Track(PrefabListItem prefab, FileTile fileTile) :
            base(prefab, fileTile.Position)
        {
        }
    }
}
