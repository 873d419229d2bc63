/*
 * Represents an object fixed to one tile. Its component is instantiated from the prefab on the
 * first CreateObject call and shared by later calls through a reference count that Destroy
 * decrements. Subclasses push file data onto the new component in SetCustomData and clean up in
 * CustomDestroy. The transition methods forward to the component, so they need a live component.
 */
using System;
using Core;
using Core.Utility;
using UnityEngine;
using Object = UnityEngine.Object;
using World.Interfaces;
using World.Settings;

namespace World.Implementations
{
    internal class StaticRoomObject : IStaticRoomObject, IRoomObjectTransitions
    {
        internal StaticRoomObject(PrefabListItem prefab, Point tilePosition)
        {
            this.Prefab = prefab;
            this.TilePosition = tilePosition;
            this.creationCount = 0;
        }

        /// <summary>
        /// Counts CreateObject calls minus Destroy calls. The component exists only while this is
        /// positive.
        /// </summary>
        private int creationCount;

        public ObjectType Type
        {
            get { return this.Prefab.Type; }
        }

        internal PrefabListItem Prefab { get; private set; }

        internal Point TilePosition { get; private set; }

        internal IRoomObject Component { get; private set; }

        /// <summary>
        /// Subclasses may override this. The base reports TileType.None.
        /// </summary>
        internal virtual TileType TileType
        {
            get { return World.TileType.None; }
        }

        /// <summary>
        /// Example: the first call instantiates the component, parents it under owner and builds
        /// its visuals, leaving the count at 1. A second call sets the count to 2, detaches the
        /// existing component from its parent and returns it without using owner.
        /// </summary>
        public IRoomObject CreateObject(IRoom owner)
        {
            this.creationCount++;

            if (this.creationCount > 1)
            {
                Component.Transform.parent = null;
                return Component;
            }

            // The prefab is cloned with Unity's Instantiate, and the clone must implement
            // IRoomObject or the cast throws.
            this.Component = (IRoomObject)Object.Instantiate(this.Prefab);
            this.Component.Transform.parent = owner.Transform;
            // Runs before CreateVisuals, so subclass data is already on the component when its
            // visuals are built.
            this.SetCustomData();

            this.Component.CreateVisuals(this.TilePosition, owner);

            return this.Component;
        }

        /// <summary>
        /// Example: after two CreateObject calls, the first Destroy only lowers the count to 1, and
        /// the second tears down the visuals, runs CustomDestroy, destroys the GameObject and
        /// clears Component. Going below zero only logs an error.
        /// </summary>
        public void Destroy(IRoom owner)
        {
            this.creationCount--;

            if (this.creationCount == 0)
            {
                this.Component.DestroyVisuals(owner);
                this.CustomDestroy();
                Object.Destroy(Component.Transform.gameObject);
                this.Component = null;
            }
            else if (this.creationCount < 0)
            {
                Debug.LogError("Destroying an object more times than it have been created.");
            }
        }

        protected virtual void SetCustomData()
        {
        }

        protected virtual void CustomDestroy()
        {
        }

        #region IRoomObjectTransitions

        /// <summary>
        /// Like every forwarder below, this throws NullReferenceException while no component
        /// exists, that is before the first CreateObject or after the final Destroy.
        /// </summary>
        public void EnterTransitionBegin()
        {
            this.Component.EnterTransitionBegin();
        }

        public void EnterTransitionTick(float delta)
        {
            this.Component.EnterTransitionTick(delta);
        }

        public void EnterTransitionEnd()
        {
            this.Component.EnterTransitionEnd();
        }

        public void ExitTransitionBegin()
        {
            this.Component.ExitTransitionBegin();
        }

        public void ExitTransitionTick(float delta)
        {
            this.Component.ExitTransitionTick(delta);
        }

        public void ExitTransitionEnd()
        {
            this.Component.ExitTransitionEnd();
        }

        public void PreExitBegin()
        {
            this.Component.PreExitBegin();
        }

        public void PreExitTick(float delta)
        {
            this.Component.PreExitTick(delta);
        }

        public void PreExitEnd()
        {
            this.Component.PreExitEnd();
        }

        #endregion
    }
}
