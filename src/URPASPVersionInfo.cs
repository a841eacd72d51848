/*
 * Exposes a public static version string that any code can read or replace.
 */
using UnityEngine;

public class URPASPVersionInfo
{
    public static string Version = "v7.7.1";
}
