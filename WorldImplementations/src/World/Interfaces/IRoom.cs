using UnityEngine;

namespace World.Interfaces
{
    /// <summary>
    /// The scene component of a room.
    /// </summary>
    public interface IRoom
    {
        Transform Transform { get; }

        void Initialize(RoomSetupData data);

        void Destroy(bool withMat);
    }
}
