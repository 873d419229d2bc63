using System.Collections.Generic;

namespace Core
{
    /// <summary>
    /// The player's saved progress.
    /// </summary>
    public interface IProfile
    {
        List<ITriggerUnlocked> UnlockedTriggers { get; }

        bool IsTriggerUnlocked(int id, string zone, int floor, int roomX, int roomY);
    }
}
