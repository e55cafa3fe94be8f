// Stand-in for DOTween's ShortcutExtensions (DG.Tweening): tweens of a Transform's scale, rotation and position, punches and shakes.
using System;
using UnityEngine;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Make(target, () => target.localScale, x => target.localScale = x, endValue, duration, Plugs.Vec3);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static TweenerCore<float, float, FloatOptions> DOScaleY(this Transform target, float endValue, float duration)
        {
            return DOTween.Make(target, () => target.localScale.y, y => { Vector3 s = target.localScale; s.y = y; target.localScale = s; }, endValue, duration, Plugs.Float);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            TweenerCore<Vector3, Vector3, VectorOptions> t = DOTween.Make(target, () => target.position, x => target.position = x, endValue, duration, Plugs.Vec3);
            t.snapping = snapping;
            return t;
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(target, () => target.eulerAngles, x => target.eulerAngles = x, endValue, duration, mode);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(target, () => target.localEulerAngles, x => target.localEulerAngles = x, endValue, duration, mode);
        }

        public static TweenerCore<Quaternion, Quaternion, NoOptions> DORotateQuaternion(this Transform target, Quaternion endValue, float duration)
        {
            return DOTween.Make(target, () => target.rotation, x => target.rotation = x, endValue, duration, Plugs.Quat);
        }

        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            return DOTween.Make(target, () => target.localScale, x => target.localScale = x, punch, duration, Punch<Vector3, VectorOptions>(vibrato, elasticity, (s, p, k) => s + p * k));
        }

        public static Tweener DOShakeScale(this Transform target, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f, bool fadeOut = true)
        {
            return DOTween.Make(target, () => target.localScale, x => target.localScale = x, Vector3.zero, duration, Shake(duration, new Vector3(strength, strength, strength), vibrato, randomness, fadeOut));
        }

        public static Tweener DOShakeRotation(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90f, bool fadeOut = true)
        {
            return DOTween.Make(target, () => target.localEulerAngles, x => target.localEulerAngles = x, Vector3.zero, duration, Shake(duration, strength, vibrato, randomness, fadeOut));
        }

        public static int DOKill(this Component target, bool complete = false) { return DOTween.Kill(target, complete); }

        public static int DORestart(this Component target, bool includeDelay = true) { return DOTween.Restart(target, includeDelay); }

        // Fast takes the shortest way to each end angle, FastBeyond360 goes the full way, LocalAxisAdd adds the angles.
        static TweenerCore<Vector3, Vector3, VectorOptions> Rotate(Transform target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration, RotateMode mode)
        {
            Plug<Vector3, VectorOptions> plug = mode != RotateMode.Fast ? Plugs.Vec3 : new Plug<Vector3, VectorOptions>
            {
                eval = (a, b, f) => a + new Vector3(Shortest(b.x - a.x), Shortest(b.y - a.y), Shortest(b.z - a.z)) * f
            };
            TweenerCore<Vector3, Vector3, VectorOptions> t = DOTween.Make(target, getter, setter, endValue, duration, plug);
            // LocalAxisAdd here only adds the given Euler angles to the current ones, each axis on
            // its own. DOTween instead turns the transform about its own local axes, as
            // Transform.Rotate does in Space.Self, so the two can end at different rotations once
            // more than one axis is involved.
            t.relative = mode == RotateMode.LocalAxisAdd;
            return t;
        }

        static float Shortest(float d)
        {
            d %= 360f;
            return d > 180f ? d - 360f : d < -180f ? d + 360f : d;
        }

        // Half-waves of falling height ending at rest; the backward swings are scaled by the elasticity.
        internal static Plug<T, O> Punch<T, O>(int vibrato, float elasticity, Func<T, T, float, T> offset) where O : struct
        {
            int n = Math.Max(1, vibrato);
            return new Plug<T, O>
            {
                eval = (s, punch, f) =>
                {
                    float x = f * n;
                    int k = Math.Min((int)x, n);
                    float h = (float)Math.Sin(x * Math.PI) * (n - k) / n;
                    return offset(s, punch, (k & 1) == 1 ? h * elasticity : h);
                }
            };
        }

        // Random offsets around the start, a point per vibration (turning by up to `randomness` degrees from the
        // opposite way each time), fading out if asked, back at the start at the end.
        static readonly System.Random random = new System.Random();

        internal static Plug<Vector3, VectorOptions> Shake(float duration, Vector3 strength, int vibrato, float randomness, bool fadeOut)
        {
            int n = Math.Max(2, (int)(vibrato * duration));
            Vector3[] points = new Vector3[n + 1];
            double angle = random.NextDouble() * 360.0;
            for (int i = 1; i < n; i++)
            {
                angle += 180.0 + (random.NextDouble() * 2.0 - 1.0) * randomness;
                double r = angle * Math.PI / 180.0;
                float k = fadeOut ? 1f - (float)i / n : 1f;
                points[i] = new Vector3(strength.x * (float)Math.Cos(r), strength.y * (float)Math.Sin(r), strength.z * (float)(random.NextDouble() * 2.0 - 1.0)) * k;
            }
            return new Plug<Vector3, VectorOptions>
            {
                eval = (s, e, f) =>
                {
                    float x = Math.Max(0f, Math.Min(f, 1f)) * n;
                    int i = Math.Min((int)x, n - 1);
                    return s + points[i] + (points[i + 1] - points[i]) * (x - i);
                }
            };
        }
    }
}
