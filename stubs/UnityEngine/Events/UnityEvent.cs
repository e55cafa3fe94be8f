// Stand-in for UnityEngine.Events (Unity engine): UnityEvent with run-time listeners and persistent calls wired in data.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

    // A call wired in data: the target's method by name, given `argument` or the event's own argument.
    [Serializable]
    internal class PersistentCall
    {
        public Object target;
        public string method;
        public string argument;
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        private const BindingFlags Methods = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        [SerializeField] private List<PersistentCall> m_Calls = new List<PersistentCall>();
        private List<Delegate> m_Listeners;

        public void RemoveAllListeners()
        {
            m_Listeners = null;
        }

        private protected void AddCall(Delegate call)
        {
            (m_Listeners ??= new List<Delegate>()).Add(call);
        }

        private protected void RemoveCall(Delegate call)
        {
            m_Listeners?.RemoveAll(d => d.Equals(call));
        }

        // Runs the persistent calls, then hands back the run-time listeners as they were when the invoke began,
        // but those of destroyed objects.
        private protected Delegate[] Prepare(object arg, Type argType)
        {
            Delegate[] listeners = m_Listeners != null
                ? m_Listeners.FindAll(d => !(d.Target is Object o) || o != null).ToArray()
                : Array.Empty<Delegate>();
            if (m_Calls != null)
            {
                foreach (PersistentCall call in m_Calls.ToArray())
                {
                    Run(call, arg, argType);
                }
            }
            return listeners;
        }

        /// <summary>
        /// Unity's persistent calls store an argument mode, a typed argument and a call state set
        /// in the editor. Here there is no call state, so each call with a target and a method
        /// runs, and its overload and argument come from the score and the text parsing below.
        /// </summary>
        private static void Run(PersistentCall call, object arg, Type argType)
        {
            if (call == null || call.target == null || string.IsNullOrEmpty(call.method))
            {
                return;
            }
            bool fixedArg = !string.IsNullOrEmpty(call.argument);
            MethodInfo best = null;
            int bestScore = -1;
            for (Type t = call.target.GetType(); t != null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(Methods))
                {
                    if (m.Name != call.method || m.IsGenericMethodDefinition)
                    {
                        continue;
                    }
                    ParameterInfo[] ps = m.GetParameters();
                    int score = ps.Length > 1 ? -1
                        : ps.Length == 0 ? (fixedArg ? 0 : 2)
                        : !fixedArg && argType != null && ps[0].ParameterType.IsAssignableFrom(argType) ? 3 : 1;
                    if (score > bestScore)
                    {
                        best = m;
                        bestScore = score;
                    }
                }
            }
            if (best == null)
            {
                Debug.LogError("UnityEvent: no method " + call.method + " on " + call.target.GetType().Name);
                return;
            }
            object[] args = bestScore == 0 || bestScore == 2 ? null
                : bestScore == 3 ? new[] { arg }
                : new[] { Parse(call.argument, best.GetParameters()[0].ParameterType) };
            best.Invoke(call.target, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        private static object Parse(string s, Type type)
        {
            if (type == typeof(string))
            {
                return s ?? "";
            }
            if (string.IsNullOrEmpty(s))
            {
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (type.IsEnum)
            {
                return Enum.Parse(type, s, true);
            }
            return Convert.ChangeType(s, type, CultureInfo.InvariantCulture);
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { AddCall(call); }
        public void RemoveListener(UnityAction call) { RemoveCall(call); }

        public void Invoke()
        {
            foreach (Delegate d in Prepare(null, null))
            {
                ((UnityAction)d)();
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { AddCall(call); }
        public void RemoveListener(UnityAction<T0> call) { RemoveCall(call); }

        public void Invoke(T0 arg0)
        {
            foreach (Delegate d in Prepare(arg0, typeof(T0)))
            {
                ((UnityAction<T0>)d)(arg0);
            }
        }
    }
}
