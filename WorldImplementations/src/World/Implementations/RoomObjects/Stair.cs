/*
 * Links a staircase into the transportation system. Construction code sets RoomID, Target and
 * GoingUp, and SetCustomData caches the IStair component, copies those values onto it and gives it
 * a reference back to this object. Unlike PlayerSpawn and EdgeScroll, this class reads the player
 * positions live from the component, so they are only available between SetCustomData and
 * CustomDestroy.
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

  internal class Stair : StaticRoomObject, ITransportationObject
  {
    private IStair stairComponent;
    private IRoomID roomID;
    private ITransportationObject target;
    private bool goingUp;

    internal Stair(PrefabListItem prefab, FileTile fileTile)
      : base(prefab, fileTile.Position)
    {
    }

    public IRoomID RoomID
    {
      get => this.roomID;

      internal set => this.roomID = value;
    }

    public TransportationObjectType TransportationType => TransportationObjectType.Stair;

    public IDoor Door => throw new InvalidOperationException();

    /// <summary>
    /// Returns the cached component, which is null before SetCustomData and after CustomDestroy.
    /// </summary>
    IStair ITransportationObject.Stair => this.stairComponent;

    public IPlayerSpawn PlayerSpawn => throw new InvalidOperationException();

    public IEdgeScroll EdgeScroll => throw new InvalidOperationException();

    public ITransportationObject Target
    {
      get => this.target;

      internal set => this.target = value;
    }

    /// <summary>
    /// Both positions dereference the component, so reading them while it is null throws a
    /// NullReferenceException.
    /// </summary>
    public Vector2 PlayerTransitionPosition => this.stairComponent.PlayerTransitionPosition;

    public Vector2 PlayerPosition => this.stairComponent.PlayerPosition;

    internal bool GoingUp
    {
      get => this.goingUp;

      set => this.goingUp = value;
    }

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
      this.stairComponent = (IStair)this.Component;
      this.stairComponent.Me = this;
      // Target must be set before this call, or the component receives a null link.
      this.stairComponent.LinkedStair = this.Target;
      this.stairComponent.GoingUp = this.GoingUp;
    }

    protected override void CustomDestroy()
    {
      // Clears the cache before the base teardown, which is the reverse of the order used in
      // EdgeScroll and PlayerSpawn.
      this.stairComponent = null;
      base.CustomDestroy();
    }

    public void SetEdgeScrollPosition(Vector2 transitionStartPosition, Vector2 playerPosition)
    {
      throw new InvalidOperationException();
    }
  }
}
