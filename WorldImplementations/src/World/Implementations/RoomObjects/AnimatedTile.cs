/*
 * Places an animated tile from a level-file line, keeping only its position; its variables go
 * unused.
 */
using World.Construction;
using World.Settings;

namespace World.Implementations.RoomObjects
{
    /// <summary>
    /// An animated floor tile.
    /// </summary>
    internal class AnimatedTile : StaticRoomObject
    {
        internal AnimatedTile(PrefabListItem prefab, FileTile fileTile) :
            base(prefab, fileTile.Position)
        {
        }
    }
}
