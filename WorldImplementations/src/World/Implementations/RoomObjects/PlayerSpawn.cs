/*
 * Marks a player start tile as a transportation object that has no target. PlayerPosition is
 * computed from the tile, and PlayerTransitionPosition returns that same point, so there is no
 * separate start point for the transition. Only the PlayerSpawn view works: Door, Stair,
 * EdgeScroll and SetEdgeScrollPosition all throw.
 */
namespace World.Implementations.RoomObjects
{
  using System;
  using Construction;
  using Core.Interfaces.Keys;
  using Core.Utility;
  using Interfaces;
  using Settings;
  using UnityEngine;

  internal class PlayerSpawn : StaticRoomObject, ITransportationObject
  {
    private IPlayerSpawn spawnComponent;
    private IRoomID roomID;

    public PlayerSpawn(PrefabListItem prefab, FileTile fileTile)
      : base(prefab, fileTile.Position)
    { }

    public IRoomID RoomID
    {
      get => this.roomID;

      internal set => this.roomID = value;
    }

    public TransportationObjectType TransportationType => TransportationObjectType.PlayerSpawn;

    public IDoor Door => throw new InvalidOperationException();

    public IStair Stair => throw new InvalidOperationException();

    /// <summary>
    /// Null until SetCustomData caches the component, and null again after CustomDestroy.
    /// </summary>
    IPlayerSpawn ITransportationObject.PlayerSpawn => this.spawnComponent;

    public IEdgeScroll EdgeScroll => throw new InvalidOperationException();

    /// <summary>
    /// A spawn leads nowhere, so its target is always null.
    /// </summary>
    public ITransportationObject Target => null;

    public Vector2 PlayerTransitionPosition => this.PlayerPosition;

    public Vector2 PlayerPosition
    {
      get
      {
        // Adds half a unit on each axis to the tile's world position, so a world position of (4,
        // 7) gives (4.5, 7.5).
        return Position.ToWorldPosition(this.TilePosition) + new Vector2(0.5f, 0.5f);
      }
    }

    public bool SameFloor(ITransportationObject other)
    {
      return World.IsSameFloor(this.RoomID, other.RoomID);
    }

    public bool SameZone(ITransportationObject other)
    {
      return World.IsSameZone(this.RoomID, other.RoomID);
    }

    public void SetEdgeScrollPosition(Vector2 transitionStartPosition, Vector2 playerPosition)
    {
      // Positions here are derived from the tile, so setting them is not supported.
      throw new InvalidOperationException();
    }

    protected override void SetCustomData()
    {
      base.SetCustomData();
      this.spawnComponent = (IPlayerSpawn)this.Component;
    }

    protected override void CustomDestroy()
    {
      base.CustomDestroy();
      this.spawnComponent = null;
    }
  }
}
