using World.Construction;
using World.Interfaces;
using World.Settings;

namespace World.Implementations.RoomObjects
{
    /// <summary>
    /// A pad, torch or other switch of the trigger group that its "tag" variable names.
    /// </summary>
    internal class BaseTrigger : StaticRoomObject, ITriggerObject
    {
        private TriggerGroup triggerGroup;

        internal BaseTrigger(PrefabListItem prefab, FileTile fileTile) :
            base(prefab, fileTile.Position)
        {
            this.TriggerID = fileTile.Variables["tag"].IntValue;
        }

        internal int TriggerID { get; private set; }

        public ITrigger Trigger { get; private set; }

        /// <summary>
        /// Handing the trigger its group makes its Trigger, which joins the group.
        /// </summary>
        internal TriggerGroup TriggerGroup
        {
            get { return this.triggerGroup; }

            set
            {
                this.triggerGroup = value;
                this.Trigger = new Trigger(value);
            }
        }
    }
}
