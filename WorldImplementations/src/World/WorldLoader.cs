/*
 * Takes the zone name and floor text assets set on the component and passes them to a
 * WorldFactory, then exposes the built zone and the factory's player spawn.
 */
using System.Linq;
using Core;
using UnityEngine;
using World.Factories;
using World.Implementations;
using World.Interfaces;
using World.Settings;

namespace World
{
    /// <summary>
    /// Builds the zone from its floor files when the scene wakes, and creates the room the player
    /// spawns in.
    /// </summary>
    public class WorldLoader : MonoBehaviour
    {
        [SerializeField]
        private string zoneName = null;

        [SerializeField]
        private TextAsset[] floorFiles = null;

        [SerializeField]
        private PrefabList prefabList = null;

        public Zone Zone { get; private set; }

        public ITransportationObject PlayerSpawn { get; private set; }

        void Awake()
        {
            // With no list assigned, a PrefabList made at run time is used; its indexer builds
            // placeholder prefabs the first time each type is asked for.
            if (prefabList == null)
            {
                prefabList = ScriptableObject.CreateInstance<PrefabList>();
            }

            // A new WallShadowMap is passed each time, and it holds nothing.
            var worldFactory = new WorldFactory(prefabList, ScriptableObject.CreateInstance<WallShadowMap>());
            // Each floor asset is wrapped as an InternalCustomTextAsset in array order, and each
            // build gets a fresh Profile.
            Zone = worldFactory.BuildZone(zoneName, floorFiles.Select(file => new InternalCustomTextAsset(file)).ToArray(), new Profile());
            PlayerSpawn = worldFactory.PlayerSpawn;
            // PlayerSpawn must be read from the factory before this line, because the spawn's room
            // is reached through it; this method creates only that room.
            PlayerSpawn.RoomID.Room.Create();
        }
    }
}
