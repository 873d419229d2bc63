using UnityEngine;
using World.Interfaces;

namespace World.Settings
{
    /// <summary>
    /// Placeholder room prefab while the art is missing: it creates and destroys the room's objects.
    /// </summary>
    public class RoomComponent : PrefabListItem, IRoom
    {
        private RoomSetupData data;

        public Transform Transform
        {
            get { return transform; }
        }

        public void Initialize(RoomSetupData data)
        {
            this.data = data;
            foreach (var roomObject in data.Objects)
            {
                roomObject.CreateObject(this);
            }
        }

        public void Destroy(bool withMat)
        {
            foreach (var roomObject in data.Objects)
            {
                roomObject.Destroy(this);
            }
        }
    }
}
