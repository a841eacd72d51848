// Stand-in for Unity's display settings (Screen, Resolution, QualitySettings, Cursor): values kept.
namespace UnityEngine
{
    public struct Resolution
    {
        public int width;
        public int height;
        public int refreshRate;

        public override string ToString() => width + " x " + height + " @ " + refreshRate + "Hz";
    }

    public static class Screen
    {
        public static int width { get; private set; }
        public static int height { get; private set; }
        public static bool fullScreen { get; set; }

        // The monitor's resolution.
        public static Resolution currentResolution => new Resolution { width = 1920, height = 1080, refreshRate = 60 };

        static Screen()
        {
            EngineReset();
        }

        /// <summary>
        /// Unity applies a resolution change when the current frame ends; this stub sets width,
        /// height and fullScreen at once.
        /// </summary>
        public static void SetResolution(int w, int h, bool fullscreen)
        {
            width = w;
            height = h;
            fullScreen = fullscreen;
        }

        static void EngineReset()
        {
            SetResolution(1920, 1080, true);
        }
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;

        static void EngineReset()
        {
            vSyncCount = 1;
        }
    }

    public enum CursorLockMode
    {
        None = 0,
        Locked = 1,
        Confined = 2
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
        public static CursorLockMode lockState { get; set; }

        static void EngineReset()
        {
            visible = true;
            lockState = CursorLockMode.None;
        }
    }
}
