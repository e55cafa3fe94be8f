// Stand-in for UnityEngine.GameObject (Unity engine): components, activity and the scene.
using System;
using System.Collections.Generic;
using StandIn;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal Transform m_transform;
        internal readonly List<Component> m_components = new List<Component>();
        internal bool m_activeSelf = true;
        internal bool m_inScene;
        internal bool m_dontDestroy;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true, false) { }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type t in components)
            {
                AddComponent(t);
            }
        }

        // inScene false = an asset or an object still being built (no messages, not findable).
        internal GameObject(string name, bool inScene, bool rect)
        {
            this.name = name;
            m_transform = rect ? new RectTransform() : new Transform();
            m_transform.m_gameObject = this;
            m_components.Add(m_transform);
            if (inScene)
            {
                m_inScene = true;
                Engine.Roots.Add(this);
            }
        }

        public Transform transform { get { return m_transform; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any number is accepted as a layer here, while Unity logs an error for a value outside 0
        /// to 31.
        /// </summary>
        public int layer { get; set; }
        /// <summary>
        /// Any string is accepted as a tag here, while Unity throws for a tag not defined in the
        /// project's tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public bool activeSelf { get { return m_activeSelf; } }
        public bool activeInHierarchy { get { return m_inScene && !m_destroyed && ActiveInTree; } }

        internal bool ActiveInTree
        {
            get
            {
                for (Transform t = m_transform; t is not null; t = t.m_parent)
                {
                    if (!t.m_gameObject.m_activeSelf)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        // Activity used by component searches: the hierarchy for scene objects, the own tree for assets.
        internal bool ActiveForQuery { get { return m_inScene ? activeInHierarchy : ActiveInTree; } }

        public void SetActive(bool value)
        {
            if (m_activeSelf == value || m_destroyed)
            {
                return;
            }
            bool was = activeInHierarchy;
            m_activeSelf = value;
            Engine.ActivityChanged(this, was);
        }

        /// <summary>
        /// Only the text is compared here, while Unity's CompareTag reports an error for a tag that
        /// is not defined.
        /// </summary>
        public bool CompareTag(string tag) { return this.tag == tag; }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                if (componentType == typeof(RectTransform) && !(m_transform is RectTransform))
                {
                    return MakeRectTransform();
                }
                Debug.LogError("Can't add component '" + componentType.Name + "' to " + name + " because such a component is already added to the game object!");
                return null;
            }
            if (!typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract || componentType.IsGenericTypeDefinition)
            {
                Debug.LogError("AddComponent asking for invalid type " + componentType.Name);
                return null;
            }
            // Only the exact type counts here, while Unity's DisallowMultipleComponent also
            // refuses a subtype of a component already on the object.
            if (componentType.IsDefined(typeof(DisallowMultipleComponent), true) && HasExact(componentType))
            {
                Debug.LogError("Can't add component '" + componentType.Name + "' to " + name + " because it doesn't allow multiple components of the same type.");
                return null;
            }
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                {
                    if (t != null && !t.IsAbstract && GetComponent(t) == null)
                    {
                        AddComponent(t);
                    }
                }
            }
            Component c = (Component)Serial.NewInstance(componentType);
            c.m_gameObject = this;
            m_components.Add(c);
            Serial.CreateNulls(c, 0);
            if (m_inScene)
            {
                Engine.Register(c);
                Engine.Wake(c);
            }
            return c;
        }

        bool HasExact(Type t)
        {
            foreach (Component c in m_components)
            {
                if (c.GetType() == t)
                {
                    return true;
                }
            }
            return false;
        }

        // Unity swaps a plain Transform for a RectTransform when one is added.
        RectTransform MakeRectTransform()
        {
            Transform old = m_transform;
            RectTransform rt = new RectTransform();
            rt.m_gameObject = this;
            rt.m_parent = old.m_parent;
            if (old.m_parent is not null)
            {
                List<Transform> siblings = old.m_parent.m_children;
                siblings[siblings.IndexOf(old)] = rt;
            }
            foreach (Transform child in old.m_children)
            {
                child.m_parent = rt;
                rt.m_children.Add(child);
            }
            rt.localRotation = old.localRotation;
            rt.localScale = old.localScale;
            rt.localPosition = old.localPosition;
            m_components[0] = rt;
            m_transform = rt;
            old.m_destroyed = true;
            return rt;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_components)
            {
                if (type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> result = new List<T>();
            foreach (Component c in m_components)
            {
                if (c is T t)
                {
                    result.Add(t);
                }
            }
            return result.ToArray();
        }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            List<T> result = new List<T>();
            Collect(this, includeInactive, result, true);
            return result.Count > 0 ? result[0] : default;
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> result = new List<T>();
            Collect(this, includeInactive, result, false);
            return result.ToArray();
        }

        public void GetComponentsInChildren<T>(bool includeInactive, List<T> result)
        {
            result.Clear();
            Collect(this, includeInactive, result, false);
        }

        // Depth first, this object first; inactive objects only when asked.
        static bool Collect<T>(GameObject go, bool includeInactive, List<T> result, bool firstOnly)
        {
            if (!includeInactive && !go.ActiveForQuery)
            {
                return false;
            }
            foreach (Component c in go.m_components)
            {
                if (c is T t)
                {
                    result.Add(t);
                    if (firstOnly)
                    {
                        return true;
                    }
                }
            }
            foreach (Transform child in go.m_transform.m_children)
            {
                if (Collect(child.m_gameObject, includeInactive, result, firstOnly))
                {
                    return true;
                }
            }
            return false;
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = m_transform; t is not null; t = t.m_parent)
            {
                if (!t.m_gameObject.ActiveForQuery)
                {
                    continue;
                }
                foreach (Component c in t.m_gameObject.m_components)
                {
                    if (c is T found)
                    {
                        return found;
                    }
                }
            }
            return default;
        }

        // Active objects only; a '/' in the name walks a path, a leading '/' starts at a root object.
        public static GameObject Find(string name)
        {
            bool rootOnly = name.StartsWith("/");
            string path = rootOnly ? name.Substring(1) : name;
            int slash = path.IndexOf('/');
            string first = slash < 0 ? path : path.Substring(0, slash);
            string rest = slash < 0 ? null : path.Substring(slash + 1);
            foreach (GameObject root in Engine.Roots.ToArray())
            {
                GameObject found = Search(root, first, rest, rootOnly);
                if (found is not null)
                {
                    return found;
                }
            }
            return null;
        }

        static GameObject Search(GameObject go, string first, string rest, bool rootOnly)
        {
            if (!go.activeInHierarchy)
            {
                return null;
            }
            if (go.name == first)
            {
                if (rest == null)
                {
                    return go;
                }
                Transform t = go.m_transform.Find(rest);
                if (t is not null && t.m_gameObject.activeInHierarchy)
                {
                    return t.m_gameObject;
                }
            }
            if (!rootOnly)
            {
                foreach (Transform child in go.m_transform.m_children)
                {
                    GameObject found = Search(child.m_gameObject, first, rest, false);
                    if (found is not null)
                    {
                        return found;
                    }
                }
            }
            return null;
        }
    }
}
