/*
 * Makes a teleport destination a static room object, from a prefab and only the position of its
 * file tile.
 */
using World.Construction;
using World.Settings;

namespace World.Implementations.RoomObjects
{
    /// <summary>
    /// Where a warp leads.
    /// </summary>
    internal class TeleportDestination : StaticRoomObject
    {
        internal TeleportDestination(PrefabListItem prefab, FileTile fileTile) :
            base(prefab, fileTile.Position)
        {
        }
    }
}
