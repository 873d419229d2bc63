/*
 * Reads a mirror's orientation from its tile and passes it to the IMirror component.
 */
namespace World.Implementations.RoomObjects
{
  using Construction;
  using Core.Interfaces.Keys;
  using Interfaces;
  using Settings;

  internal class Mirror : StaticRoomObject
  {
    private bool isSlash;

    internal Mirror(PrefabListItem prefab, FileTile fileTile)
      : base(prefab, fileTile.Position)
    {
      // A direction of 0 sets IsSlash, and any other value such as 1 leaves it false.
      this.isSlash = fileTile.Variables["direction"].IntValue == 0;
    }

    protected override void SetCustomData()
    {
      base.SetCustomData();
      IMirror mirrorComponent = (IMirror)this.Component;
      mirrorComponent.IsSlash = this.isSlash;
    }
  }
}
