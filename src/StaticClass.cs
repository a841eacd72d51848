/*
 * Static properties that any code can read or set, kept across scenes.
 */
using UnityEngine;

public static class StaticClass 
{
    public static int SlotLoaded { get; set; } = 0;
    public static bool SteamBuild { get; set; } = false;

    public static string VersionNum { get; set; }
}
