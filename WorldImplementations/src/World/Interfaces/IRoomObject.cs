using Core;
using UnityEngine;

namespace World.Interfaces
{
    /// <summary>
    /// The scene component of a room object.
    /// </summary>
    public interface IRoomObject : IRoomObjectTransitions
    {
        Transform Transform { get; }

        void CreateVisuals(Point tilePosition, IRoom owner);

        void DestroyVisuals(IRoom owner);
    }
}
