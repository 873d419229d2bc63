using Core;
using World.Implementations;
using World.Interfaces;
using World.Settings;

namespace World.Factories
{
    /// <summary>
    /// Builds zones from their level files.
    /// </summary>
    public class WorldFactory
    {
        private PrefabList prefabList;
        private WallShadowMap wallShadowMap;

        public WorldFactory(PrefabList prefabList, WallShadowMap wallShadowMap)
        {
            this.prefabList = prefabList;
            this.wallShadowMap = wallShadowMap;
        }

        /// <summary>
        /// Gets the player spawn of the last floor built that has one.
        /// </summary>
        public ITransportationObject PlayerSpawn { get; internal set; }

        /// <summary>
        /// Builds a zone whose floors are the files in order, the first one the bottom floor.
        /// </summary>
        public Zone BuildZone(string name, InternalCustomTextAsset[] floorFiles, IProfile profile)
        {
            return new ZoneFactory(this, name, floorFiles, this.prefabList, this.wallShadowMap).Build(profile);
        }
    }
}
