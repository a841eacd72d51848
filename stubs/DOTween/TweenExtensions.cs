// Replacement for DOTween's chained settings and controls (DG.Tweening TweenSettingsExtensions, TweenExtensions).
namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            t.unscaled = isIndependentUpdate;
            return t;
        }

        // Fixed tweens advance in the physics step, the others in the engine stand-in's tween step.
        public static T SetUpdate<T>(this T t, UpdateType updateType, bool isIndependentUpdate = false) where T : Tween
        {
            t.unscaled = isIndependentUpdate;
            t.fixedStep = updateType == UpdateType.Fixed;
            return t;
        }

        // The duration is read as units per second over the distance the tween covers.
        public static T SetSpeedBased<T>(this T t, bool isSpeedBased = true) where T : Tween
        {
            t.speedBased = isSpeedBased;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    public static class TweenExtensions
    {
        public static T Pause<T>(this T t) where T : Tween
        {
            t.playing = false;
            return t;
        }

        public static T Play<T>(this T t) where T : Tween
        {
            t.playing = t.active;
            return t;
        }
    }
}
