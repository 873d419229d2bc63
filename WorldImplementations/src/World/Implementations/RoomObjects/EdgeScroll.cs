/*
 * Represents a transition point on a room edge as a transportation object. Construction code
 * assigns RoomID, Target, Width and Height, and the SetCustomData override copies them onto the
 * IEdgeScroll component, so they must be set before that runs or the component gets default
 * values. The Door, Stair and PlayerSpawn accessors throw, because an edge scroll is only
 * reachable through its EdgeScroll view. The player positions are not computed here; they are
 * stored through SetEdgeScrollPosition.
 */
namespace World.Implementations.RoomObjects
{
  using System;
  using Construction;
  using Core;
  using Core.Interfaces.Keys;
  using Core.Utility;
  using Interfaces;
  using Settings;
  using UnityEngine;

  internal class EdgeScroll : StaticRoomObject, ITransportationObject
  {
    private IEdgeScroll edgeComponent;
    private IRoomID roomID;
    private ITransportationObject target;
    private Vector2 playerTransitionPosition;
    private Vector2 playerPosition;
    private Direction edgeDirection;
    private int width;
    private int height;

    public EdgeScroll(PrefabListItem prefab, Point point, Direction direction)
      : base(prefab, point)
    {
      this.Direction = direction;
    }

    public IRoomID RoomID
    {
      get => this.roomID;

      internal set => this.roomID = value;
    }

    public TransportationObjectType TransportationType => TransportationObjectType.EdgeScroll;

    /// <summary>
    /// Only the EdgeScroll view is valid for this type, so asking for any other variant throws.
    /// </summary>
    public IDoor Door => throw new InvalidOperationException();

    public IStair Stair => throw new InvalidOperationException();

    public IPlayerSpawn PlayerSpawn => throw new InvalidOperationException();

    /// <summary>
    /// Returns the component cached by SetCustomData, so it is null before that runs and again
    /// after CustomDestroy.
    /// </summary>
    IEdgeScroll ITransportationObject.EdgeScroll => this.edgeComponent;

    public ITransportationObject Target
    {
      get => this.target;

      internal set => this.target = value;
    }

    public Vector2 PlayerTransitionPosition
    {
      get => this.playerTransitionPosition;

      private set => this.playerTransitionPosition = value;
    }

    public Vector2 PlayerPosition
    {
      get => this.playerPosition;

      private set => this.playerPosition = value;
    }

    public Direction Direction
    {
      get => this.edgeDirection;

      private set => this.edgeDirection = value;
    }

    public int Width
    {
      get => this.width;

      set => this.width = value;
    }

    public int Height
    {
      get => this.height;

      set => this.height = value;
    }

    /// <summary>
    /// Both checks hand the two RoomIDs to World, and other must not be null.
    /// </summary>
    public bool SameFloor(ITransportationObject other)
    {
      return World.IsSameFloor(this.RoomID, other.RoomID);
    }

    public bool SameZone(ITransportationObject other)
    {
      return World.IsSameZone(this.RoomID, other.RoomID);
    }

    protected override void SetCustomData()
    {
      base.SetCustomData();
      // The cast throws if the prefab's component does not implement IEdgeScroll.
      this.edgeComponent = (IEdgeScroll)this.Component;
      this.edgeComponent.Me = this;
      this.edgeComponent.LinkedObject = this.Target;
      this.edgeComponent.Direction = this.Direction;
      this.edgeComponent.RoomWidth = this.Width;
      this.edgeComponent.RoomHeight = this.Height;
    }

    /// <summary>
    /// Stores both vectors as given, and it is the only place these two positions change.
    /// </summary>
    public void SetEdgeScrollPosition(Vector2 transitionStartPosition, Vector2 playerPosition)
    {
      this.PlayerTransitionPosition = transitionStartPosition;
      this.PlayerPosition = playerPosition;
    }

    protected override void CustomDestroy()
    {
      base.CustomDestroy();
      // Drops the cached component, so the explicit EdgeScroll accessor returns null afterwards.
      this.edgeComponent = null;
    }
  }
}
