namespace Core
{
    public static class Constants
    {
        /// <summary>
        /// Trigger IDs with a fixed meaning; any other ID is a tag from the level file.
        /// </summary>
        public static class Triggers
        {
            public const int AlwaysOpen = -1;
            public const int MonsterDoor = -2;
            public const int BombableDoor = -3;
            public const int FireBasinAlwaysLocked = 9996;
            public const int AlwaysLockedAlt = 9997;
            public const int AlwaysLocked = 9999;
        }
    }
}
