/*
 * Reads an old man's insane flag and message ID from the tile and passes both to the IOldMan
 * component.
 */
namespace World.Implementations.RoomObjects
{
  using Construction;
  using Core.Interfaces.Keys;
  using Core.Utility;
  using Interfaces;
  using Settings;
  using UnityEngine;

  internal class OldMan : StaticRoomObject
  {
    private bool insane;
    private string messageID;

    internal OldMan(PrefabListItem prefab, FileTile fileTile)
      : base(prefab, fileTile.Position)
    {
      // Only the value 1 counts as insane, so 0, 2 or any other value gives false.
      this.insane = fileTile.Variables["insane"].IntValue == 1;
      this.messageID = fileTile.Variables["message"].StringValue;
    }

    protected override void SetCustomData()
    {
      base.SetCustomData();
      IOldMan oldManComponent = (IOldMan)this.Component;
      oldManComponent.Insane = this.insane;
      oldManComponent.MessageID = this.messageID;
    }
  }
}
