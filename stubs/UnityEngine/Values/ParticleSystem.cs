// Stand-in for Unity's ParticleSystem: keeps whether it plays; emits nothing.
namespace UnityEngine
{
    public enum ParticleSystemStopBehavior
    {
        StopEmittingAndClear = 0,
        StopEmitting = 1
    }

    public class ParticleSystem : Component
    {
        bool playing;

        public bool isPlaying => playing;

        public void Play(bool withChildren = true)
        {
            foreach (ParticleSystem p in Systems(withChildren))
            {
                p.playing = true;
            }
        }

        /// <summary>
        /// The stopBehavior argument is ignored here; in Unity only StopEmittingAndClear removes
        /// live particles.
        /// </summary>
        public void Stop(bool withChildren = true, ParticleSystemStopBehavior stopBehavior = ParticleSystemStopBehavior.StopEmitting)
        {
            foreach (ParticleSystem p in Systems(withChildren))
            {
                p.playing = false;
            }
        }

        ParticleSystem[] Systems(bool withChildren) => withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this };
    }
}
