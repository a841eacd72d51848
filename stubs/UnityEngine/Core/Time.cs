// Stand-in for Unity's Time: frame clock advanced by Engine.Tick, scaled and unscaled, fixed step.
namespace UnityEngine
{
    public static class Time
    {
        internal static double timeD;
        internal static double fixedTimeD;
        internal static double realtimeD;
        internal static float delta;
        internal static float unscaledDelta;
        internal static bool inFixedStep;

        // Inside FixedUpdate and physics, deltaTime and time are the fixed step's, as in the engine.
        public static float deltaTime => inFixedStep ? fixedDeltaTime : delta;

        public static float unscaledDeltaTime => unscaledDelta;

        public static float time => (float)(inFixedStep ? fixedTimeD : timeD);

        public static float timeScale { get; set; } = 1f;

        public static float fixedDeltaTime { get; set; } = 0.02f;

        public static int frameCount { get; internal set; }

        internal static void Reset()
        {
            timeD = fixedTimeD = realtimeD = 0;
            delta = unscaledDelta = 0f;
            inFixedStep = false;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
            frameCount = 0;
        }
    }
}
