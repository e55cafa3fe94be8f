// Stand-in for DOTween's TweenSettingsExtensions and TweenExtensions (DG.Tweening): settings, sequence building and control of a tween.
using UnityEngine;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; t.curve = null; return t; }
        public static T SetEase<T>(this T t, AnimationCurve animCurve) where T : Tween { t.curve = animCurve; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops == 0 ? 1 : loops; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loopType = loopType; return t.SetLoops(loops); }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween { t.relative = isRelative; return t; }
        public static T SetSpeedBased<T>(this T t, bool isSpeedBased = true) where T : Tween { t.speedBased = isSpeedBased; return t; }
        public static T From<T>(this T t) where T : Tweener { t.SetFrom(); return t; }
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { t.onStart = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }

        public static Sequence Append(this Sequence s, Tween t) { return s.Insert(s.End, t); }
        public static Sequence Join(this Sequence s, Tween t) { return s.Insert(s.LastInsert, t); }
        public static Sequence Insert(this Sequence s, float atPosition, Tween t) { s.LastInsert = atPosition; s.Add(atPosition, t, null); return s; }
        public static Sequence AppendCallback(this Sequence s, TweenCallback callback) { return s.InsertCallback(s.End, callback); }
        public static Sequence InsertCallback(this Sequence s, float atPosition, TweenCallback callback) { s.Add(atPosition, null, callback); return s; }
        public static Sequence AppendInterval(this Sequence s, float interval) { s.Interval(interval); return s; }
    }

    public static class TweenExtensions
    {
        // A tween inside a sequence is driven by it and can't be controlled on its own, as in DOTween; a null
        // tween is ignored (DOTween's safe mode).
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || !t.active || t.parent != null) return;
            if (complete) t.Complete();
            t.active = false;
        }

        public static bool IsActive(this Tween t) { return t != null && t.active; }

        public static T Pause<T>(this T t) where T : Tween { if (t != null && t.parent == null) t.playing = false; return t; }
        public static T Play<T>(this T t) where T : Tween { if (t != null && t.parent == null) t.playing = true; return t; }

        public static void Restart(this Tween t, bool includeDelay = true)
        {
            if (t == null || !t.active || t.parent != null) return;
            t.Rewind();
            if (includeDelay) t.elapsedDelay = 0f;
            t.playing = true;
        }

        public static void Goto(this Tween t, float to, bool andPlay = false)
        {
            if (t == null || !t.active || t.parent != null) return;
            t.elapsedDelay = t.delay;
            t.Goto(to);
            t.playing = andPlay;
            if (t.completed) t.active = false;
        }

        public static float ElapsedPercentage(this Tween t, bool includeLoops = true)
        {
            if (!t.active || t.duration <= 0f) return t.active && t.completed ? 1f : 0f;
            float local = t.position - t.loop * t.duration;
            return includeLoops && t.loops > 0 ? t.position / t.Total : local / t.duration;
        }
    }
}
