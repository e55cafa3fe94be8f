// Stand-in for UnityEngine.Component, Behaviour, MonoBehaviour and ScriptableObject (Unity engine).
using System;
using System.Collections;
using System.Collections.Generic;
using StandIn;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_gameObject;
        internal bool m_awake, m_enabledCalled, m_started;

        public GameObject gameObject { get { return m_gameObject; } }
        public Transform transform { get { return m_gameObject?.m_transform; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public bool CompareTag(string tag) { return gameObject.CompareTag(tag); }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
        public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive) { return gameObject.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> result) { gameObject.GetComponentsInChildren<T>(includeInactive, result); }
        public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }

        // A component shares its GameObject's name.
        internal override string GetName() { return m_gameObject is null ? base.GetName() : m_gameObject.name; }

        internal override void SetName(string value)
        {
            if (m_gameObject is null)
            {
                base.SetName(value);
            }
            else
            {
                m_gameObject.name = value;
            }
        }

        internal virtual bool EnabledFlag { get { return true; } }
    }

    public class Behaviour : Component
    {
        internal bool m_enabled = true;

        internal override bool EnabledFlag { get { return m_enabled; } }

        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value)
                {
                    return;
                }
                m_enabled = value;
                if (value)
                {
                    Engine.Wake(this);
                }
                else
                {
                    Engine.Disable(this);
                }
            }
        }

        public bool isActiveAndEnabled { get { return m_enabled && !m_destroyed && m_gameObject is not null && m_gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        // Runs the routine at once up to its first yield; null when the object is inactive, as in Unity.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                Debug.LogError("StartCoroutine: the routine is null.");
                return null;
            }
            if (m_destroyed || !gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(this, routine);
            Engine.Coroutines.Add(co);
            co.Advance();
            return co;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine co in Engine.Coroutines)
            {
                if (ReferenceEquals(co.m_owner, this) && co.m_routine == routine)
                {
                    co.Stop();
                }
            }
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null && ReferenceEquals(routine.m_owner, this))
            {
                routine.Stop();
            }
        }

        public void StopAllCoroutines() { Engine.StopCoroutines(this); }

        /// <summary>
        /// Unity's MonoBehaviour also has IsInvoking and StartCoroutine by method name; this stub
        /// has neither.
        /// </summary>
        public void Invoke(string methodName, float time) { Engine.Invokes.Add(new Invocation(this, methodName, time, -1f)); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.Invokes.Add(new Invocation(this, methodName, time, repeatRate)); }
        public void CancelInvoke() { Engine.CancelInvokes(this, null); }
        public void CancelInvoke(string methodName) { Engine.CancelInvokes(this, methodName); }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }

        public static ScriptableObject CreateInstance(Type type)
        {
            if (type.IsAbstract || !typeof(ScriptableObject).IsAssignableFrom(type))
            {
                Debug.LogError("Instance of " + type.Name + " couldn't be created.");
                return null;
            }
            ScriptableObject so = (ScriptableObject)Serial.NewInstance(type);
            Serial.CreateNulls(so, 0);
            Engine.WakeAsset(so);
            return so;
        }
    }
}

namespace StandIn
{
    // A pending Invoke/InvokeRepeating; Rate < 0 = once.
    internal sealed class Invocation
    {
        internal readonly UnityEngine.MonoBehaviour Owner;
        internal readonly string Method;
        internal float Due;
        internal readonly float Rate;
        internal bool Dead;

        internal Invocation(UnityEngine.MonoBehaviour owner, string method, float delay, float rate)
        {
            Owner = owner;
            Method = method;
            Due = UnityEngine.Time.time + delay;
            Rate = rate;
        }
    }
}
