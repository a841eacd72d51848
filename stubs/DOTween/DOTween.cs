// Replacement for DOTween's DOTween and DOVirtual (DG.Tweening): keeps the live tweens and advances them each engine frame (fixed-update ones each physics step).
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

namespace DG.Tweening
{
    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        public static TweenerCore<float, float, FloatOptions> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return new TweenerCore<float, float, FloatOptions>(null, duration, ShortcutExtensions.Floats(() => getter(), v => setter(v), endValue));
        }

        // Called by the engine stand-in each frame; tweens made during this call start next frame.
        public static void EngineUpdate(float deltaTime, float unscaledDeltaTime)
        {
            foreach (Tween tween in tweens.ToArray())
            {
                if (tween.active && tween.playing && !tween.fixedStep)
                {
                    tween.Advance(tween.unscaled ? unscaledDeltaTime : deltaTime);
                }
            }
        }

        // Called by the engine stand-in on each physics step, for tweens set to UpdateType.Fixed.
        public static void EngineFixedStep(float fixedDeltaTime)
        {
            foreach (Tween tween in tweens.ToArray())
            {
                if (tween.active && tween.playing && tween.fixedStep)
                {
                    tween.Advance(fixedDeltaTime);
                }
            }
        }

        public static void EngineReset()
        {
            foreach (Tween tween in tweens.ToArray())
            {
                tween.Kill();
            }
        }
    }

    public static class DOVirtual
    {
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            Tween tween = new Tweener(null, delay, t => p => { });
            tween.unscaled = ignoreTimeScale;
            tween.onComplete = callback;
            return tween;
        }
    }
}
