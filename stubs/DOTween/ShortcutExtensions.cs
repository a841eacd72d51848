// Replacement for DOTween's DO... shortcuts (DG.Tweening) on transforms, renderers and UI, as src calls them.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        private static readonly System.Random random = new System.Random();

        internal static Func<Tween, Action<float>> Floats(Func<float> get, Action<float> set, float end)
        {
            return tween =>
            {
                float from = get();
                tween.distance = Math.Abs(end - from);
                return p => set(from + (end - from) * p);
            };
        }

        private static Func<Tween, Action<float>> Vectors(Func<Vector3> get, Action<Vector3> set, Vector3 end)
        {
            return tween =>
            {
                Vector3 from = get();
                tween.distance = (end - from).magnitude;
                return p => set(from + (end - from) * p);
            };
        }

        private static Func<Tween, Action<float>> Rotations(Func<Quaternion> get, Action<Quaternion> set, Quaternion end)
        {
            return tween =>
            {
                Quaternion from = get();
                // No distance is set for rotations, so SetSpeedBased gives a rotation tween a
                // duration of zero in this stub, whereas DOTween reads the speed as degrees per
                // second.
                return p => set(Quaternion.SlerpUnclamped(from, end, p));
            };
        }

        private static Func<Tween, Action<float>> Alpha(Func<Color> get, Action<Color> set, float end)
        {
            return Floats(() => get().a, a =>
            {
                Color c = get();
                c.a = a;
                set(c);
            }, end);
        }

        /// <summary>
        /// snapping is ignored here and in the other shortcuts that take it; in DOTween, true
        /// rounds the tweened values to whole numbers.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return new Tweener(target, duration, Vectors(() => target.position, v => target.position = v, endValue));
        }

        public static Tweener DOMoveZ(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return new Tweener(target, duration, Floats(() => target.position.z, z =>
            {
                Vector3 v = target.position;
                v.z = z;
                target.position = v;
            }, endValue));
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return new Tweener(target, duration, Vectors(() => target.localPosition, v => target.localPosition = v, endValue));
        }

        /// <summary>
        /// mode is ignored in this stub, so every rotation is a slerp from the start rotation to
        /// the end one; DOTween uses the mode to choose, for instance, turns beyond 360 degrees or
        /// rotations added around an axis.
        /// </summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return new Tweener(target, duration, Rotations(() => target.rotation, q => target.rotation = q, Quaternion.Euler(endValue)));
        }

        public static Tweener DOLocalRotateQuaternion(this Transform target, Quaternion endValue, float duration)
        {
            return new Tweener(target, duration, Rotations(() => target.localRotation, q => target.localRotation = q, endValue));
        }

        // Moves straight to endValue while rising and falling jumpPower above that line, numJumps times.
        public static Tweener DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            return new Tweener(target, duration, tween =>
            {
                Vector3 from = target.position;
                return p =>
                {
                    float f = p * numJumps - (float)Math.Floor(p * numJumps);
                    target.position = from + (endValue - from) * p + new Vector3(0f, jumpPower * 4f * f * (1f - f), 0f);
                };
            });
        }

        // Passes through a random offset within strength vibrato times a second (by time, not ease), and ends back at the start.
        public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true)
        {
            // randomness is ignored in this stub; in DOTween it limits how far the shake direction
            // may turn from one step to the next.
            return new Tweener(target, duration, tween =>
            {
                Vector3 from = target.localPosition;
                List<Vector3> points = new List<Vector3> { new Vector3(0f, 0f, 0f) };
                return p =>
                {
                    float k = tween.elapsed * vibrato;
                    int i = (int)k;
                    while (points.Count < i + 2)
                    {
                        points.Add(new Vector3(strength.x * Next(), strength.y * Next(), strength.z * Next()));
                    }
                    Vector3 offset = points[i] + (points[i + 1] - points[i]) * (k - i);
                    target.localPosition = p >= 1f ? from : from + offset * (fadeOut ? 1f - tween.elapsed / duration : 1f);
                };
            });
        }

        private static float Next()
        {
            return (float)random.NextDouble() * 2f - 1f;
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return new Tweener(target, duration, Floats(() => target.alpha, a => target.alpha = a, endValue));
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return new Tweener(target, duration, Alpha(() => target.color, c => target.color = c, endValue));
        }

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return new Tweener(target, duration, Alpha(() => target.color, c => target.color = c, endValue));
        }

        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
        {
            return new Tweener(target, duration, tween =>
            {
                Color from = target.color;
                return p => target.color = new Color(
                    from.r + (endValue.r - from.r) * p,
                    from.g + (endValue.g - from.g) * p,
                    from.b + (endValue.b - from.b) * p,
                    from.a + (endValue.a - from.a) * p);
            });
        }

        public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return new Tweener(target, duration, tween =>
            {
                Vector2 from = target.sizeDelta;
                return p => target.sizeDelta = from + (endValue - from) * p;
            });
        }
    }
}
