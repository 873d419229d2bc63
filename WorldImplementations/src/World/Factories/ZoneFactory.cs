/*
 * Builds one zone. The constructor makes one floor factory per level file, each with its own
 * parser and its floor index, and Build runs them in order. Every floor is built before any stairs
 * are linked. The zone is then made from the floors, and each floor is pointed back at it.
 */
using Core;
using World.Construction;
using World.Implementations;
using World.Settings;

namespace World.Factories
{
    internal class ZoneFactory
    {
        private FloorFactory[] floorFactories;

        internal ZoneFactory(WorldFactory worldFactory, string name, InternalCustomTextAsset[] floorFiles, PrefabList prefabList, WallShadowMap wallShadowMap)
        {
            // The name is upper-cased once, so every floor's unlock lookups use the same zone name
            // however the caller cased it.
            this.Name = name.ToUpperInvariant();
            this.floorFactories = new FloorFactory[floorFiles.Length];
            for (int i = 0; i < floorFiles.Length; i++)
            {
                this.floorFactories[i] = new FloorFactory(worldFactory, this, new Parser(), prefabList, wallShadowMap, floorFiles[i], i);
            }
        }

        public string Name { get; private set; }

        /// <summary>
        /// Stairs are linked once every floor is built, since a stair's partner is on another floor.
        /// </summary>
        internal Zone Build(IProfile profile)
        {
            var floors = new Floor[this.floorFactories.Length];
            for (int i = 0; i < floors.Length; i++)
            {
                floors[i] = this.floorFactories[i].Build(profile.UnlockedTriggers, profile);
            }

            foreach (var floorFactory in this.floorFactories)
            {
                floorFactory.LinkStairs(this.floorFactories);
            }

            var zone = new Zone(this.Name, floors);
            foreach (var floor in floors)
            {
                floor.Zone = zone;
            }

            return zone;
        }
    }
}
