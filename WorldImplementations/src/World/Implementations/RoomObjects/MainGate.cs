/*
 * Places the main gate from its level-file tile, passing only the tile's position to the base
 * object.
 */
using World.Construction;
using World.Settings;

namespace World.Implementations.RoomObjects
{
    /// <summary>
    /// The zone's main gate.
    /// </summary>
    internal class MainGate : StaticRoomObject
    {
        internal MainGate(PrefabListItem prefab, FileTile fileTile) :
            base(prefab, fileTile.Position)
        {
        }
    }
}
