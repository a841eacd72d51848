// Stand-in for Unity's Application and RuntimePlatform: a desktop player with a real persistent data folder.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        LinuxPlayer = 13
    }

    public static class Application
    {
        static string dataFolder;

        public static bool isPlaying => true;

        public static bool isEditor => false;

        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;

        public static int targetFrameRate { get; set; } = -1;

        public static string persistentDataPath => dataFolder ?? (dataFolder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "game-data")).FullName);

        public static string dataPath => AppContext.BaseDirectory.TrimEnd('/', '\\');

        public static string streamingAssetsPath => Path.Combine(dataPath, "StreamingAssets");

        // Records the request in Engine.QuitRequested; the host decides what to do.
        public static void Quit() => Engine.QuitRequested = true;
    }
}
