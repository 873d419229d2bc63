using World.Construction;
using World.Settings;

namespace World.Implementations.RoomObjects
{
    /// <summary>
    /// An event that a trigger sets off.
    /// </summary>
    internal class TriggeredEvent : StaticRoomObject
    {
        internal TriggeredEvent(PrefabListItem prefab, FileTile fileTile) :
            base(prefab, fileTile.Position)
        {
        }
    }
}
