/*
 * Reads a sign's message ID from its tile and passes it to the ISign component when custom data is
 * set.
 */
namespace World.Implementations.RoomObjects
{
  using Construction;
  using Core.Interfaces.Keys;
  using Core.Utility;
  using Interfaces;
  using Settings;

  internal class Sign : StaticRoomObject
  {
    private string messageID;

    internal Sign(PrefabListItem prefab, FileTile fileTile)
      : base(prefab, fileTile.Position)
    {
      // The ID is stored as given, with no check that it is present or non-empty.
      this.messageID = fileTile.Variables["message"].StringValue;
    }

    protected override void SetCustomData()
    {
      base.SetCustomData();
      ISign signComponent = (ISign)this.Component;
      signComponent.MessageID = this.messageID;
    }
  }
}
