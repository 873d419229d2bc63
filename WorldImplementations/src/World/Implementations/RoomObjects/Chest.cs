using World.Construction;
using World.Settings;

namespace World.Implementations.RoomObjects
{
    /// <summary>
    /// A chest; its "prize" picks its map image.
    /// </summary>
    internal class Chest : StaticRoomObject
    {
        internal Chest(PrefabListItem prefab, FileTile fileTile) :
            base(prefab, fileTile.Position)
        {
        }
    }
}
