// Stand-in for DOTween's Tween, Tweener, Sequence and TweenerCore (DG.Tweening): one timeline with delay, loops, ease and callbacks.
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening.Core;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public enum LoopType { Restart, Yoyo }
    public enum RotateMode { Fast, FastBeyond360, LocalAxisAdd }

    public abstract class Tween
    {
        public TweenCallback onComplete;
        internal TweenCallback onStart, onUpdate;
        internal object target;
        internal Sequence parent;
        internal float duration, delay, elapsedDelay, position;
        internal int loops = 1, loop, createdFrame;
        internal LoopType loopType;
        internal Ease ease;
        internal AnimationCurve curve;
        internal bool active = true, playing = true, started, completed, relative, speedBased;

        // Times this close count as reached, so frame steps adding up to a duration end it on that frame.
        internal const float Eps = 1e-4f;

        // Whole length over all loops, delay excluded (infinite with loops -1).
        internal float Total { get { return duration <= 0f ? 0f : loops < 0 ? float.PositiveInfinity : duration * loops; } }

        internal bool TargetGone { get { UnityEngine.Object o = target as UnityEngine.Object; return target != null && o == null; } }

        internal float Eased(float f) { return curve != null ? curve.Evaluate(f) : Easing.Evaluate(ease, f); }

        internal void Startup()
        {
            if (started) return;
            started = true;
            OnStartup();
            if (onStart != null) onStart();
        }

        // One frame of a running top-level tween: the delay first, then the timeline; a finished tween is killed.
        internal void Step(float dt)
        {
            if (elapsedDelay < delay)
            {
                elapsedDelay += dt;
                if (elapsedDelay + Eps < delay) return;
                dt = elapsedDelay - delay;
                elapsedDelay = delay;
            }
            Goto(position + dt);
            if (completed) active = false;
        }

        // Moves to a position along all loops (clamped), finishing the loops it passes; fires OnUpdate and OnComplete.
        internal void Goto(float to)
        {
            Startup();
            if (!active) return;
            float total = Total;
            to = Math.Max(0f, to > total - Eps ? total : to);
            int l = 0;
            float local = 0f;
            if (duration > 0f)
            {
                l = (int)(to / duration);
                local = to - l * duration;
                if (loops >= 0 && l >= loops) { l = loops - 1; local = duration; }
            }
            while (loop < l && active)
            {
                Render(loop, duration);
                loop++;
                if (loopType == LoopType.Restart) ResetValues();
            }
            loop = l;
            position = to;
            Render(l, local);
            if (!active) return;
            if (onUpdate != null) onUpdate();
            if (to < total) completed = false;
            else if (!completed && active)
            {
                completed = true;
                if (onComplete != null) onComplete();
            }
        }

        // Jumps to the end; with infinite loops, to the end of one forward pass.
        internal void Complete()
        {
            if (completed) return;
            if (loops >= 0) { Goto(Total); return; }
            // With infinite loops, this stub still completes: it shows the end of one forward pass
            // and fires onComplete. DOTween's Complete has no effect on a tween with infinite
            // loops.
            Startup();
            Render(0, duration);
            completed = true;
            if (onComplete != null) onComplete();
        }

        internal void Rewind()
        {
            if (!started) return;
            position = 0f;
            loop = 0;
            completed = false;
            ResetValues();
        }

        void Render(int l, float local) { Apply(loopType == LoopType.Yoyo && (l & 1) == 1 ? duration - local : local); }

        internal virtual void OnStartup() { }
        internal abstract void Apply(float time);
        internal abstract void ResetValues();
    }

    public abstract class Tweener : Tween
    {
        internal bool isFrom, snapping;
        internal abstract void SetFrom();
    }

    public sealed class Sequence : Tween
    {
        sealed class Item { public float pos; public Tween tween; public TweenCallback callback; }

        readonly List<Item> items = new List<Item>();
        float lastInsert, prevTime = -1f;

        internal Sequence() { ease = Ease.Linear; }

        internal void Add(float pos, Tween t, TweenCallback callback)
        {
            if (t != null)
            {
                pos += t.delay;
                t.delay = t.elapsedDelay = 0f;
                if (t.loops < 0) t.loops = 1;
                t.parent = this;
                duration = Math.Max(duration, pos + t.Total);
            }
            else duration = Math.Max(duration, pos);
            int i = items.Count;
            while (i > 0 && items[i - 1].pos > pos) i--;
            items.Insert(i, new Item { pos = pos, tween = t, callback = callback });
        }

        internal void Interval(float interval) { lastInsert = duration; duration += interval; }
        internal float End { get { return duration; } }
        internal float LastInsert { get { return lastInsert; } set { lastInsert = value; } }

        internal override void Apply(float time)
        {
            float t = duration > 0f ? Eased(time / duration) * duration : time;
            if (t >= prevTime)
            {
                for (int i = 0; i < items.Count && active; i++)
                {
                    Item it = items[i];
                    if (it.callback != null)
                    {
                        if (prevTime + Eps < it.pos && it.pos <= t + Eps) it.callback();
                    }
                    else if (it.pos <= t + Eps)
                    {
                        float lt = Math.Min(t - it.pos, it.tween.Total);
                        if (!(it.tween.completed && lt >= it.tween.Total)) it.tween.Goto(lt);
                    }
                }
            }
            else
            {
                for (int i = items.Count - 1; i >= 0 && active; i--)
                {
                    Item it = items[i];
                    if (it.tween != null && it.tween.started && it.pos < prevTime) it.tween.Goto(Math.Min(t - it.pos, it.tween.Total));
                }
            }
            prevTime = t;
        }

        internal override void ResetValues()
        {
            for (int i = items.Count - 1; i >= 0; i--)
                if (items[i].tween != null) items[i].tween.Rewind();
            prevTime = -1f;
        }
    }
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        internal DOGetter<T1> getter;
        internal DOSetter<T1> setter;
        internal T1 startValue, endValue;
        internal Plug<T1, TPlugOptions> plug;

        internal TweenerCore() { }

        internal override void OnStartup()
        {
            if (!isFrom && !TargetGone)
            {
                startValue = getter();
                if (relative && plug.add != null) endValue = plug.add(startValue, endValue);
            }
            if (speedBased && plug.dist != null) duration = duration > 0f ? plug.dist(startValue, endValue) / duration : 0f;
        }

        internal override void SetFrom()
        {
            if (TargetGone) return;
            T1 current = getter();
            startValue = relative && plug.add != null ? plug.add(current, endValue) : endValue;
            endValue = current;
            isFrom = true;
            Set(0f);
        }

        internal override void Apply(float time) { Set(Eased(duration > 0f ? time / duration : 1f)); }

        internal override void ResetValues() { Set(0f); }

        void Set(float f)
        {
            // When the target is destroyed, this stub only stops writing values; the tween keeps
            // running and firing its callbacks. DOTween's safe mode instead kills a tween whose
            // target is gone.
            if (TargetGone) return;
            T1 v = plug.eval(startValue, endValue, f);
            setter(snapping && plug.snap != null ? plug.snap(v) : v);
        }
    }

    // How one value type moves: a + (b - a) * f, and optionally adding, distance (speed-based) and rounding (snapping).
    internal sealed class Plug<T, TOptions> where TOptions : struct
    {
        internal Func<T, T, float, T> eval;
        internal Func<T, T, T> add;
        internal Func<T, T, float> dist;
        internal Func<T, T> snap;
    }
}

namespace DG.Tweening.Plugins.Options
{
    public struct FloatOptions { }
    public struct VectorOptions { }
    public struct ColorOptions { }
    public struct NoOptions { }
}
