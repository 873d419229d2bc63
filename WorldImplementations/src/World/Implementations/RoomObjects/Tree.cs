/*
 * Reads a tree's type variable from its tile and passes it to the ITree component as its Version.
 */
namespace World.Implementations.RoomObjects
{
  using Construction;
  using Core.Interfaces.Keys;
  using Core.Utility;
  using Interfaces;
  using Settings;
  using UnityEngine;

  internal class Tree : StaticRoomObject
  {
    private int version;

    internal Tree(PrefabListItem prefab, FileTile fileTile)
      : base(prefab, fileTile.Position)
    {
      // Stored without any check, so whatever integer the tile holds reaches the component.
      this.version = fileTile.Variables["type"].IntValue;
    }

    protected override void SetCustomData()
    {
      base.SetCustomData();
      ITree treeComponent = (ITree)this.Component;
      treeComponent.Version = this.version;
    }
  }
}
