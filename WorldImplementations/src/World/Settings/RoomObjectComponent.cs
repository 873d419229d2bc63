using Core;
using Core.Utility;
using UnityEngine;
using World.Interfaces;

namespace World.Settings
{
    /// <summary>
    /// Placeholder room object prefab while the art is missing: it holds what its room object hands
    /// it and stands at its tile. Transitions show nothing.
    /// </summary>
    public class RoomObjectComponent : PrefabListItem, IRoomObject, IDoor, IStair, IEdgeScroll, IPlayerSpawn, IGate,
        IMirror, ISign, ITree, IWall, IOldMan, IRemarkable, IStatue, ICutTrigger
    {
        private Point tilePosition;

        public Transform Transform
        {
            get { return transform; }
        }

        public ITransportationObject Me { get; set; }
        public ITransportationObject LinkedDoor { get; set; }
        public ITransportationObject LinkedStair { get; set; }
        public ITransportationObject LinkedObject { get; set; }
        public DoorType DoorType { get; set; }
        public Direction Direction { get; set; }
        public ITriggerGroup TriggerGroup { get; set; }
        public string TargetZone { get; set; }
        public bool IsSolid { get; set; }
        public bool IsAutoSolid { get; set; }
        public bool GoingUp { get; set; }
        public int RoomWidth { get; set; }
        public int RoomHeight { get; set; }
        public bool IsSlash { get; set; }
        public string MessageID { get; set; }
        public int Version { get; set; }
        public int SpriteIndex { get; set; }
        public bool Insane { get; set; }
        public int Image { get; set; }
        public string CutsceneID { get; set; }

        /// <summary>
        /// A door is passed at its tile's centre.
        /// </summary>
        Vector2 IDoor.PlayerTransitionPosition
        {
            get { return TileCentre(0, 0); }
        }

        /// <summary>
        /// The player stands on the tile one step into the room, against the door's facing.
        /// </summary>
        Vector2 IDoor.PlayerPosition
        {
            get
            {
                switch (Direction)
                {
                    case Direction.Right: return TileCentre(-1, 0);
                    case Direction.Up: return TileCentre(0, -1);
                    case Direction.Left: return TileCentre(1, 0);
                    default: return TileCentre(0, 1);
                }
            }
        }

        Vector2 IStair.PlayerTransitionPosition
        {
            get { return TileCentre(0, 0); }
        }

        /// <summary>
        /// The player leaves a stair onto the tile below it.
        /// </summary>
        Vector2 IStair.PlayerPosition
        {
            get { return TileCentre(0, -1); }
        }

        public void CreateVisuals(Point tilePosition, IRoom owner)
        {
            this.tilePosition = tilePosition;
            transform.position = Position.ToWorldPosition(tilePosition);
        }

        public void DestroyVisuals(IRoom owner)
        {
        }

        public void EnterTransitionBegin() { }

        public void EnterTransitionTick(float delta) { }

        public void EnterTransitionEnd() { }

        public void ExitTransitionBegin() { }

        public void ExitTransitionTick(float delta) { }

        public void ExitTransitionEnd() { }

        public void PreExitBegin() { }

        public void PreExitTick(float delta) { }

        public void PreExitEnd() { }

        private Vector2 TileCentre(int stepX, int stepY)
        {
            return Position.ToWorldPosition(new Point(tilePosition.X + stepX, tilePosition.Y + stepY)) + new Vector2(0.5f, 0.5f);
        }
    }
}
