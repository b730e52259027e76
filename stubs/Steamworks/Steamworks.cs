// Stand-in for Steamworks.NET: no Steam client here, so SteamManager.Initialized is false; stats are kept in memory and printed.
using System.Collections.Generic;
using UnityEngine;

namespace Steamworks
{
    public static class SteamManager
    {
        public static bool Initialized { get { return false; } }
    }

    public class SteamStatsAndAchievements { }

    public static class SteamUtils
    {
        public static uint GetAppID() { return 0; }
    }

    public static class SteamFriends
    {
        public static string GetPersonaName() { return ""; }
    }

    public static class SteamUserStats
    {
        static Dictionary<string, int> stats = new Dictionary<string, int>();

        public static bool SetStat(string name, int data)
        {
            stats[name] = data;
            Debug.Log("[Steamworks] SetStat " + name + " " + data);
            return true;
        }

        public static bool GetStat(string name, out int data)
        {
            return stats.TryGetValue(name, out data);
        }

        public static bool SetAchievement(string name)
        {
            Debug.Log("[Steamworks] SetAchievement " + name);
            return true;
        }

        public static bool StoreStats()
        {
            Debug.Log("[Steamworks] StoreStats");
            return true;
        }

        public static bool ResetAllStats(bool achievementsToo)
        {
            // Only the in-memory stats are cleared and achievementsToo is ignored, whereas Steam
            // also resets the achievements when it is true.
            stats.Clear();
            return true;
        }

        public static bool RequestCurrentStats() { return true; }
    }
}
