// Replacement for DOTween's Ease and RotateMode (DG.Tweening), with the standard easing curves.
using System;

namespace DG.Tweening
{
    public enum Ease
    {
        Unset, Linear,
        InSine, OutSine, InOutSine,
        InQuad, OutQuad, InOutQuad,
        InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart,
        InQuint, OutQuint, InOutQuint,
        InExpo, OutExpo, InOutExpo,
        InCirc, OutCirc, InOutCirc,
        InElastic, OutElastic, InOutElastic,
        InBack, OutBack, InOutBack,
        InBounce, OutBounce, InOutBounce,
        Flash, InFlash, OutFlash, InOutFlash
    }

    public enum RotateMode
    {
        /// <summary>
        /// DOTween's RotateMode has further modes; this stub defines only Fast.
        /// </summary>
        Fast
    }

    internal static class EaseCurve
    {
        // Each family is given by its "in" curve; "out" mirrors it and "inOut" joins both halves.
        public static float Evaluate(Ease ease, float t)
        {
            // Unset and all four Flash eases fall back to linear here, whereas DOTween applies its
            // default ease for Unset and gives the Flash eases flashing curves.
            if (ease <= Ease.Linear || ease >= Ease.Flash)
            {
                return t;
            }
            int family = ((int)ease - 2) / 3;
            switch (((int)ease - 2) % 3)
            {
                case 0:
                    return In(family, t);
                case 1:
                    return 1f - In(family, 1f - t);
                default:
                    return t < 0.5f ? In(family, 2f * t) / 2f : 1f - In(family, 2f - 2f * t) / 2f;
            }
        }

        private static float In(int family, float t)
        {
            switch (family)
            {
                case 0:
                    return 1f - (float)Math.Cos(t * Math.PI / 2);
                case 1:
                case 2:
                case 3:
                case 4:
                    return (float)Math.Pow(t, family + 1);
                case 5:
                    return t <= 0f ? 0f : (float)Math.Pow(2, 10 * t - 10);
                case 6:
                    return 1f - (float)Math.Sqrt(1 - t * t);
                case 7:
                    return t <= 0f || t >= 1f ? t : -(float)(Math.Pow(2, 10 * t - 10) * Math.Sin((10 * t - 10.75) * 2 * Math.PI / 3));
                case 8:
                    // The overshoot is fixed at 1.70158, DOTween's default; here it cannot be set
                    // per tween.
                    return t * t * (2.70158f * t - 1.70158f);
                default:
                    return 1f - OutBounce(1f - t);
            }
        }

        private static float OutBounce(float t)
        {
            const float n = 7.5625f, d = 2.75f;
            if (t < 1f / d)
            {
                return n * t * t;
            }
            if (t < 2f / d)
            {
                t -= 1.5f / d;
                return n * t * t + 0.75f;
            }
            if (t < 2.5f / d)
            {
                t -= 2.25f / d;
                return n * t * t + 0.9375f;
            }
            t -= 2.625f / d;
            return n * t * t + 0.984375f;
        }
    }
}
