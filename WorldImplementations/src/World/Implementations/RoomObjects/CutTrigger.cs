/*
 * Reads the "tag" variable when constructed and, when the object is instantiated, writes it to the
 * component's ICutTrigger.CutsceneID. The prefab's component must implement ICutTrigger, or the
 * cast throws InvalidCastException.
 */
using Core;
using World.Construction;
using World.Interfaces;
using World.Settings;

namespace World.Implementations.RoomObjects
{
    internal class CutTrigger : StaticRoomObject
    {
        internal CutTrigger(PrefabListItem prefab, FileTile fileTile) :
            base(prefab, fileTile.Position)
        {
            this.cutsceneID = fileTile.Variables["tag"].StringValue;
        }

        private string cutsceneID;

        protected override void SetCustomData()
        {
            base.SetCustomData();
            var cutTriggerComponent = (ICutTrigger)this.Component;
            cutTriggerComponent.CutsceneID = cutsceneID;
        }
    }
}
