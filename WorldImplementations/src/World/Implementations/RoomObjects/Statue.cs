/*
 * Reads the integer "image" variable and sets IStatue.Image on the instantiated component. The
 * cast to IStatue throws InvalidCastException when the prefab's component does not implement it.
 */
using Core;
using World.Construction;
using World.Interfaces;
using World.Settings;

namespace World.Implementations.RoomObjects
{
    internal class Statue : StaticRoomObject
    {
        internal Statue(PrefabListItem prefab, FileTile fileTile) :
            base(prefab, fileTile.Position)
        {
            this.image = fileTile.Variables["image"].IntValue;
        }

        private int image;

        protected override void SetCustomData()
        {
            base.SetCustomData();
            var statueComponent = (IStatue)this.Component;
            statueComponent.Image = image;
        }
    }
}
