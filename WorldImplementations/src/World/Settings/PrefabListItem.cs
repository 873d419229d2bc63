using UnityEngine;

namespace World.Settings
{
    /// <summary>
    /// A prefab of the prefab list, known by the type of object it makes.
    /// </summary>
    public class PrefabListItem : MonoBehaviour
    {
        [SerializeField]
        private ObjectType type;

        public ObjectType Type
        {
            get { return type; }
            internal set { type = value; }
        }
    }
}
