// Stand-in for Unity's random numbers (Random), on System.Random, seeded again on each Engine.Reset.
namespace UnityEngine
{
    public static class Random
    {
        static System.Random rng = new System.Random(0);

        static void EngineReset()
        {
            rng = new System.Random(0);
        }

        // Float range includes max; int range excludes max.
        public static float Range(float min, float max) => min + (float)rng.NextDouble() * (max - min);

        public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);

        public static Vector3 onUnitSphere
        {
            get
            {
                while (true)
                {
                    Vector3 p = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                    float m = p.sqrMagnitude;
                    if (m > 1e-6f && m <= 1f)
                    {
                        return p.normalized;
                    }
                }
            }
        }
    }
}
