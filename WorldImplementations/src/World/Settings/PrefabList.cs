using System.Collections.Generic;
using UnityEngine;

namespace World.Settings
{
    /// <summary>
    /// The prefab for each object type. The art is missing, so each type gets a placeholder prefab,
    /// made the first time it is asked for and kept.
    /// </summary>
    public class PrefabList : ScriptableObject
    {
        private Dictionary<ObjectType, PrefabListItem> prefabs = new Dictionary<ObjectType, PrefabListItem>();

        public PrefabListItem this[ObjectType type]
        {
            get
            {
                PrefabListItem prefab;
                if (!prefabs.TryGetValue(type, out prefab))
                {
                    var gameObject = new GameObject(type.ToString());
                    prefab = type == ObjectType.Room ? (PrefabListItem)gameObject.AddComponent<RoomComponent>() : gameObject.AddComponent<RoomObjectComponent>();
                    prefab.Type = type;
                    prefabs.Add(type, prefab);
                }
                return prefab;
            }
        }
    }
}
