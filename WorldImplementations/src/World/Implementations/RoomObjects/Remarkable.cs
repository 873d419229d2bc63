/*
 * Stores the tile's "message" variable and copies it into IRemarkable.MessageID when the object is
 * instantiated. The instantiated component must implement IRemarkable, or the cast throws
 * InvalidCastException.
 */
using Core;
using World.Construction;
using World.Interfaces;
using World.Settings;

namespace World.Implementations.RoomObjects
{
    internal class Remarkable : StaticRoomObject
    {
        internal Remarkable(PrefabListItem prefab, FileTile fileTile) :
            base(prefab, fileTile.Position)
        {
            this.messageID = fileTile.Variables["message"].StringValue;
        }

        private string messageID;

        protected override void SetCustomData()
        {
            base.SetCustomData();
            var stone = (IRemarkable)this.Component;
            stone.MessageID = messageID;
        }
    }
}
