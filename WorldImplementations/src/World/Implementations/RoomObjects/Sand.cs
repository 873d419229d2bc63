/*
 * Places a sand tile at its level-file position; any variables on the line go unused.
 */
using World.Construction;
using World.Settings;

namespace World.Implementations.RoomObjects
{
    /// <summary>
    /// A sand tile.
    /// </summary>
    internal class Sand : StaticRoomObject
    {
        internal Sand(PrefabListItem prefab, FileTile fileTile) :
            base(prefab, fileTile.Position)
        {
        }
    }
}
