/*
 * Names each kind of tile in a level file, and the prefab list keeps one prefab per member. The
 * parser takes a line only when its first word matches a member name exactly, case included, so
 * renaming a member breaks files that use the old name.
 */
namespace World
{
    /// <summary>
    /// What a level file tile is; level files spell the names the same.
    /// </summary>
    public enum ObjectType
    {
        /// <summary>
        /// Only this type gets a room prefab from the prefab list; every other type gets a room
        /// object prefab.
        /// </summary>
        Room,
        /// <summary>
        /// No room object is made for this type.
        /// </summary>
        RoomInfo,
        Sabot,
        Wall,
        Door,
        ZoneDoor,
        EdgeScroll,
        Stair,
        PlayerSpawn,
        Gate,
        MainGate,
        Track,
        LightBlock,
        AnimatedTile,
        TriggeredEvent,
        TriggerPad,
        TriggerTorch,
        TriggerFireBasin,
        TriggerCrystal,
        Chest,
        Mirror,
        Sign,
        Remarkable,
        Decoration,
        TeleportDestination,
        Warp,
        Oldman,
        CutTrigger,
        Tree,
        Statue,
        SpikeFloor,
        Sand,
        Block,
        PushBlock,
        IceBlock,
        Bomb,
        BombBlock
    }
}
