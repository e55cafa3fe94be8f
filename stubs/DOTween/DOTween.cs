// Stand-in for DOTween's DOTween class (DG.Tweening): creates tweens and runs them each frame from a hidden driver object.
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

namespace DG.Tweening
{
    /// <summary>
    /// Kill and IsTweening below look a tween up by its target object only; DOTween itself also
    /// matches a tween whose id equals targetOrId.
    /// </summary>
    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static TweenDriver driver;

        public static Sequence Sequence() { return Add(new Sequence()); }

        public static TweenerCore<float, float, FloatOptions> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Make(null, getter, setter, endValue, duration, Plugs.Float);
        }

        public static TweenerCore<Color, Color, ColorOptions> To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            return Make(null, getter, setter, endValue, duration, Plugs.Col);
        }

        public static int Kill(object targetOrId, bool complete = false)
        {
            int n = 0;
            foreach (Tween t in tweens.ToArray())
            {
                if (t.active && t.parent == null && t.target == targetOrId) { t.Kill(complete); n++; }
            }
            return n;
        }

        public static bool IsTweening(object targetOrId, bool alsoCheckIfIsPlaying = false)
        {
            foreach (Tween t in tweens)
            {
                if (t.active && t.parent == null && t.target == targetOrId && (!alsoCheckIfIsPlaying || t.playing)) return true;
            }
            return false;
        }

        internal static int Restart(object target, bool includeDelay)
        {
            int n = 0;
            foreach (Tween t in tweens.ToArray())
            {
                if (t.active && t.parent == null && t.target == target) { t.Restart(includeDelay); n++; }
            }
            return n;
        }

        internal static TweenerCore<T, T, O> Make<T, O>(object target, DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Plug<T, O> plug) where O : struct
        {
            return Add(new TweenerCore<T, T, O> { target = target, getter = getter, setter = setter, endValue = endValue, duration = duration, plug = plug });
        }

        // A tween joins the running list and is first stepped on the next frame. After an engine reboot the driver is gone,
        // and with it every tween of the old run.
        static T Add<T>(T t) where T : Tween
        {
            if (driver == null)
            {
                tweens.Clear();
                GameObject go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                driver = go.AddComponent<TweenDriver>();
            }
            t.createdFrame = Time.frameCount;
            tweens.Add(t);
            return t;
        }

        internal static void Update()
        {
            float dt = Time.deltaTime;
            int frame = Time.frameCount;
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.active || t.parent != null || t.createdFrame >= frame) continue;
                try
                {
                    if (t.TargetGone) t.active = false;
                    else if (t.playing) t.Step(dt);
                }
                catch (Exception e)
                {
                    Debug.LogError("DOTween: " + e);
                    t.active = false;
                }
            }
            tweens.RemoveAll(t => !t.active || t.parent != null);
        }
    }

    internal sealed class TweenDriver : MonoBehaviour
    {
        void Update() { DOTween.Update(); }
    }

    internal static class Plugs
    {
        internal static readonly Plug<float, FloatOptions> Float = new Plug<float, FloatOptions>
        {
            eval = (a, b, f) => a + (b - a) * f, add = (a, b) => a + b, dist = (a, b) => Math.Abs(b - a), snap = v => (float)Math.Round(v)
        };
        internal static readonly Plug<Vector2, VectorOptions> Vec2 = new Plug<Vector2, VectorOptions>
        {
            eval = (a, b, f) => a + (b - a) * f, add = (a, b) => a + b, dist = (a, b) => (b - a).magnitude,
            snap = v => new Vector2((float)Math.Round(v.x), (float)Math.Round(v.y))
        };
        internal static readonly Plug<Vector3, VectorOptions> Vec3 = new Plug<Vector3, VectorOptions>
        {
            eval = (a, b, f) => a + (b - a) * f, add = (a, b) => a + b, dist = (a, b) => (b - a).magnitude,
            snap = v => new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z))
        };
        internal static readonly Plug<Color, ColorOptions> Col = new Plug<Color, ColorOptions> { eval = (a, b, f) => a + (b - a) * f, add = (a, b) => a + b };
        internal static readonly Plug<Quaternion, NoOptions> Quat = new Plug<Quaternion, NoOptions> { eval = Quaternion.Lerp };
    }
}
