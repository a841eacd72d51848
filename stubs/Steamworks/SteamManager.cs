// Stand-in for Steamworks.NET's SteamManager helper: Initialized is false unless a test sets it.
using UnityEngine;

public class SteamManager : MonoBehaviour
{
    public static bool Initialized { get; set; }

    public static void EngineReset()
    {
        Initialized = false;
    }
}
