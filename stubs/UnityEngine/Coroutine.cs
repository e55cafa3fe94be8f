// Stand-in for Unity's coroutines and yield instructions (Unity engine): Coroutine, WaitFor*, AsyncOperation, ResourceRequest.
using System;
using System.Collections;
using System.Collections.Generic;
using StandIn;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_owner;
        internal readonly IEnumerator m_routine;
        readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        object m_wait;
        int m_waitFrame;
        float m_until;
        internal bool m_done, m_finished;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_owner = owner;
            m_routine = routine;
            m_stack.Push(routine);
        }

        internal void Stop()
        {
            m_done = true;
            m_stack.Clear();
        }

        // Ran to its end: the routines waiting on it go on at once (a stopped one leaves them waiting, as in Unity).
        void Finish()
        {
            Stop();
            m_finished = true;
            foreach (Coroutine waiter in Engine.Coroutines.ToArray())
            {
                if (!waiter.m_done && ReferenceEquals(waiter.m_wait, this))
                {
                    waiter.m_wait = null;
                    waiter.Advance();
                }
            }
        }

        // Whether the current yield lets the routine go on in this phase of the frame.
        internal bool Ready(bool endOfFrame)
        {
            if (m_done)
            {
                return false;
            }
            if (m_wait is WaitForEndOfFrame)
            {
                return endOfFrame;
            }
            if (endOfFrame)
            {
                return false;
            }
            if (m_wait is Coroutine co)
            {
                return co.m_finished;
            }
            if (m_wait is AsyncOperation op)
            {
                return op.isDone;
            }
            if (m_wait is WaitForSeconds)
            {
                return m_waitFrame < Time.frameCount && Time.time >= m_until;
            }
            return m_waitFrame < Time.frameCount;
        }

        // Runs until the next yield that waits; a yielded IEnumerator runs nested to its end first.
        internal void Advance()
        {
            while (!m_done)
            {
                if (m_stack.Count == 0)
                {
                    Finish();
                    return;
                }
                IEnumerator top = m_stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Stop();
                    return;
                }
                if (m_done)
                {
                    return;
                }
                if (!more)
                {
                    m_stack.Pop();
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested)
                {
                    m_stack.Push(nested);
                    continue;
                }
                if (y is Coroutine other && (other.m_finished || ReferenceEquals(other, this)))
                {
                    continue;
                }
                m_wait = y;
                m_waitFrame = Time.frameCount;
                if (y is WaitForSeconds w)
                {
                    m_until = Time.time + w.m_seconds;
                }
                return;
            }
        }

        // One coroutine pass of the frame; routines started during it wait for the next one.
        internal static void RunPhase(bool endOfFrame)
        {
            foreach (Coroutine co in Engine.Coroutines.ToArray())
            {
                if (co.m_done)
                {
                    continue;
                }
                if (Object.IsNull(co.m_owner) || !co.m_owner.gameObject.activeInHierarchy)
                {
                    co.Stop();
                    continue;
                }
                if (co.Ready(endOfFrame))
                {
                    co.Advance();
                }
            }
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_seconds;
        public WaitForSeconds(float seconds) { m_seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// Unity's AsyncOperation also has progress, priority, allowSceneActivation and a completed
        /// event; this one has only isDone.
        /// </summary>
        internal bool m_done;
        internal AsyncOperation() { }
        public bool isDone { get { return m_done; } }
    }

    public class ResourceRequest : AsyncOperation
    {
        internal Object m_asset;
        internal ResourceRequest() { }
        public Object asset { get { return m_asset; } }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public sealed class WaitForSecondsRealtime : CustomYieldInstruction
    {
        /// <summary>
        /// Unity's WaitForSecondsRealtime exposes the wait as a settable waitTime property; here it
        /// is fixed at construction.
        /// </summary>
        readonly float m_seconds;
        float m_until = -1f;

        public WaitForSecondsRealtime(float time) { m_seconds = time; }

        // The wait starts at the first check, so the instruction can be yielded again after Reset.
        public override bool keepWaiting
        {
            get
            {
                if (m_until < 0f)
                {
                    m_until = Time.realtimeSinceStartup + m_seconds;
                }
                bool wait = Time.realtimeSinceStartup < m_until;
                if (!wait)
                {
                    m_until = -1f;
                }
                return wait;
            }
        }

        public override void Reset() { m_until = -1f; }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> m_predicate;
        public WaitUntil(Func<bool> predicate) { m_predicate = predicate; }
        public override bool keepWaiting { get { return !m_predicate(); } }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> m_predicate;
        public WaitWhile(Func<bool> predicate) { m_predicate = predicate; }
        public override bool keepWaiting { get { return m_predicate(); } }
    }
}
