// Replacement for DOTween's Tween and Tweener (DG.Tweening): a tween advanced by the engine stand-in's frames.
using System;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum UpdateType
    {
        Normal, Late, Fixed
    }

    public abstract class Tween
    {
        internal float duration;
        internal float elapsed;
        internal float distance;
        internal Ease ease = Ease.OutQuad;
        internal bool unscaled;
        internal bool fixedStep;
        internal bool speedBased;
        internal bool playing = true;
        internal TweenCallback onComplete;
        private readonly object target;
        private readonly Func<Tween, Action<float>> setup;
        private Action<float> apply;

        // setup runs when the tween starts: it reads the start value and gives the setter of eased progress.
        internal Tween(object target, float duration, Func<Tween, Action<float>> setup)
        {
            this.target = target;
            this.duration = duration;
            this.setup = setup;
            DOTween.tweens.Add(this);
        }

        public bool active { get; private set; } = true;

        public bool IsPlaying()
        {
            return active && playing;
        }

        public void Complete()
        {
            if (!active)
            {
                return;
            }
            if (apply == null)
            {
                Start();
            }
            Finish();
        }

        public void Kill(bool complete = false)
        {
            if (complete)
            {
                Complete();
            }
            active = false;
            DOTween.tweens.Remove(this);
        }

        internal void Advance(float deltaTime)
        {
            if (target is UnityEngine.Object o && o == null)
            {
                Kill();
                return;
            }
            if (apply == null)
            {
                Start();
            }
            elapsed += deltaTime;
            // The tolerance lets whole frames of 1/60 s add up to the duration despite float rounding.
            if (elapsed >= duration - 1e-4f)
            {
                Finish();
            }
            else
            {
                apply(EaseCurve.Evaluate(ease, elapsed / duration));
            }
        }

        private void Start()
        {
            apply = setup(this);
            if (speedBased)
            {
                // Rotations, DOJump, DOShakePosition, DOColor and DOSizeDelta leave distance at 0,
                // so speed-based ones end on their first step; DOTween reads rotation speed as
                // degrees per second.
                duration = distance / duration;
            }
        }

        private void Finish()
        {
            elapsed = duration;
            apply(1f);
            playing = false;
            onComplete?.Invoke();
            Kill();
        }
    }

    public class Tweener : Tween
    {
        internal Tweener(object target, float duration, Func<Tween, Action<float>> setup) : base(target, duration, setup)
        {
        }
    }
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);

    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        internal TweenerCore(object target, float duration, Func<Tween, Action<float>> setup) : base(target, duration, setup)
        {
        }
    }
}

namespace DG.Tweening.Plugins.Options
{
    public struct FloatOptions
    {
    }
}
