/*
 * Places a light block from its level-file tile, using only the tile's position and not its
 * variables.
 */
using World.Construction;
using World.Settings;

namespace World.Implementations.RoomObjects
{
    /// <summary>
    /// A light block.
    /// </summary>
    internal class LightBlock : StaticRoomObject
    {
        internal LightBlock(PrefabListItem prefab, FileTile fileTile) :
            base(prefab, fileTile.Position)
        {
        }
    }
}
