/*
 * Turns a warp entry of a level file into a static room object at that tile's position.
 */
using World.Construction;
using World.Settings;

namespace World.Implementations.RoomObjects
{
    /// <summary>
    /// A warp.
    /// </summary>
    internal class Warp : StaticRoomObject
    {
        internal Warp(PrefabListItem prefab, FileTile fileTile) :
            base(prefab, fileTile.Position)
        {
        }
    }
}
