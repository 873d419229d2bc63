/*
 * Reads a gate's trigger tag from its map tile and passes the gate's trigger group and door kind
 * to the IGate component when custom data is set.
 */
namespace World.Implementations.RoomObjects
{
  using Construction;
  using Core;
  using Core.Interfaces.Keys;
  using Interfaces;
  using Settings;
  using UnityEngine;

  internal class Gate : StaticRoomObject
  {
    private int triggerID;
    private ITriggerGroup triggerGroup;

    internal Gate(PrefabListItem prefab, FileTile fileTile)
      : base(prefab, fileTile.Position)
    {
      // The tag ties the gate to a trigger group, and TriggerGroup must be assigned before
      // SetCustomData copies it.
      this.TriggerID = fileTile.Variables["tag"].IntValue;
    }

    internal int TriggerID
    {
      get => this.triggerID;

      private set => this.triggerID = value;
    }

    internal ITriggerGroup TriggerGroup
    {
      get => this.triggerGroup;

      set => this.triggerGroup = value;
    }

    protected override void SetCustomData()
    {
      base.SetCustomData();
      IGate gateComponent = (IGate)this.Component;
      gateComponent.TriggerGroup = this.TriggerGroup;
      // Tag 0 marks a monster door and any other tag gives a maze door, so tag 3 yields Maze.
      gateComponent.DoorType = this.TriggerID == 0 ? DoorType.Monster : DoorType.Maze;
    }
  }
}
