/*
 * Keeps the player's unlocked trigger groups in a list and answers whether one matches an ID,
 * zone, floor and room; the instance check hands its own list to the static one, which room
 * factories also call with the list they are given.
 */
using System;
using System.Collections.Generic;

namespace Core
{
    public class Profile : IProfile
    {
        public Profile()
        {
            UnlockedTriggers = new List<ITriggerUnlocked>();
        }

        public List<ITriggerUnlocked> UnlockedTriggers { get; private set; }

        public bool IsTriggerUnlocked(int id, string zone, int floor, int roomX, int roomY)
        {
            return IsTriggerUnlocked(UnlockedTriggers, id, zone, floor, roomX, roomY);
        }

        /// <summary>
        /// Zone names are compared ignoring case.
        /// </summary>
        internal static bool IsTriggerUnlocked(List<ITriggerUnlocked> unlockedTriggers, int id, string zone, int floor, int roomX, int roomY)
        {
            // Exists stops at the first match, so duplicate entries do no harm, and an empty list
            // gives false.
            return unlockedTriggers.Exists(t => t.TriggerID == id && string.Equals(t.Zone, zone, StringComparison.OrdinalIgnoreCase) &&
                t.Floor == floor && t.RoomX == roomX && t.RoomY == roomY);
        }
    }
}
