using World.Construction;
using World.Settings;

namespace World.Implementations.RoomObjects
{
    /// <summary>
    /// A decoration; its "image" is the room's decoration type at its tile.
    /// </summary>
    internal class Decoration : StaticRoomObject
    {
        internal Decoration(PrefabListItem prefab, FileTile fileTile) :
            base(prefab, fileTile.Position)
        {
        }
    }
}
