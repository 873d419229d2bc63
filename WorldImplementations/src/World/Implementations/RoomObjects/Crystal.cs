/*
 * A crystal is a trigger whose group is named by its tag variable.
 */
using World.Construction;
using World.Settings;

namespace World.Implementations.RoomObjects
{
    internal class Crystal : BaseTrigger
    {
        internal Crystal(PrefabListItem prefab, FileTile fileTile) :
            base(prefab, fileTile)
        {
        }
    }
}
