// Stand-in for Steamworks.NET (Steamworks): never signed in by itself; achievements are kept only while SteamManager.Initialized.
using System.Collections.Generic;

namespace Steamworks
{
    public struct CSteamID
    {
        public ulong m_SteamID;

        public override string ToString()
        {
            return m_SteamID.ToString();
        }
    }

    public static class SteamAPI
    {
        /// <summary>
        /// This always returns false here, where Steamworks.NET returns true once the Steam client
        /// is reached and the API starts.
        /// </summary>
        public static bool Init()
        {
            return false;
        }
    }

    public static class SteamUser
    {
        public static CSteamID GetSteamID()
        {
            return new CSteamID();
        }
    }

    public static class SteamUserStats
    {
        private static readonly HashSet<string> achievements = new HashSet<string>();

        public static bool SetAchievement(string pchName)
        {
            if (!SteamManager.Initialized)
            {
                return false;
            }
            achievements.Add(pchName);
            return true;
        }

        public static bool GetAchievement(string pchName, out bool pbAchieved)
        {
            pbAchieved = SteamManager.Initialized && achievements.Contains(pchName);
            return SteamManager.Initialized;
        }

        public static bool StoreStats()
        {
            return SteamManager.Initialized;
        }

        public static void EngineReset()
        {
            achievements.Clear();
        }
    }
}
