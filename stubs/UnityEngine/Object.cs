// Stand-in for UnityEngine.Object (Unity engine): identity, name, destruction, instantiation and finding.
using System;
using System.Collections.Generic;
using StandIn;

namespace UnityEngine
{
    public class Object
    {
        static int s_lastId;
        int m_id;
        string m_name = "";
        internal bool m_destroyed;

        public Object() { Engine.Track(this); }

        public string name { get { return GetName(); } set { SetName(value); } }
        internal virtual string GetName() { return m_name; }
        internal virtual void SetName(string value) { m_name = value; }

        /// <summary>
        /// IDs are handed out on the first call, counting up from 1, so an object's ID depends on
        /// when it is first asked for. In Unity the ID is fixed when the object is created.
        /// </summary>
        public virtual int GetInstanceID()
        {
            if (m_id == 0)
            {
                m_id = ++s_lastId;
            }
            return m_id;
        }

        // A destroyed object equals null, like Unity's native-object check.
        internal static bool IsNull(Object o) { return o is null || o.m_destroyed; }

        public override bool Equals(object other)
        {
            if (other != null && !(other is Object))
            {
                return false;
            }
            return this == (Object)other;
        }

        public override int GetHashCode() { return GetInstanceID(); }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a), bNull = IsNull(b);
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { Engine.QueueDestroy(obj, t); }
        public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }
        /// <summary>
        /// allowDestroyingAssets is ignored and the object is destroyed either way, while Unity
        /// refuses to destroy an asset unless that flag is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { Engine.DestroyNow(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (go is null && target is Component c)
            {
                go = c.gameObject;
            }
            if (IsNull(go))
            {
                return;
            }
            if (go.transform.m_parent is not null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            go.m_dontDestroy = true;
        }

        public static Object Instantiate(Object original) { return Cloner.Instantiate(original, null, true, false, default, default); }
        public static Object Instantiate(Object original, Transform parent) { return Instantiate(original, parent, false); }
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) { return Cloner.Instantiate(original, parent, instantiateInWorldSpace, false, default, default); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.Instantiate(original, null, true, true, position, rotation); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) { return Cloner.Instantiate(original, parent, true, true, position, rotation); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent); }
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Instantiate((Object)original, parent, worldPositionStays); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate((Object)original, position, rotation); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Instantiate((Object)original, position, rotation, parent); }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

        public static Object FindObjectOfType(Type type)
        {
            Object[] all = FindObjectsOfType(type);
            return all.Length > 0 ? all[0] : null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            Object[] all = FindObjectsOfType(typeof(T));
            T[] result = new T[all.Length];
            Array.Copy(all, result, all.Length);
            return result;
        }

        // Objects on active GameObjects of the scene, in hierarchy order.
        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject root in Engine.Roots.ToArray())
            {
                Collect(root, type, found);
            }
            return found.ToArray();
        }

        static void Collect(GameObject go, Type type, List<Object> found)
        {
            if (!go.activeInHierarchy)
            {
                return;
            }
            if (type.IsInstanceOfType(go))
            {
                found.Add(go);
            }
            foreach (Component c in go.m_components)
            {
                if (type.IsInstanceOfType(c))
                {
                    found.Add(c);
                }
            }
            foreach (Transform child in go.transform.m_children.ToArray())
            {
                Collect(child.gameObject, type, found);
            }
        }

        // Copy of an asset that is not a GameObject, component or ScriptableObject (textures, materials, ...).
        internal virtual Object CloneAsset()
        {
            Object copy = (Object)MemberwiseClone();
            copy.m_id = 0;
            copy.m_destroyed = false;
            Engine.Track(copy);
            return copy;
        }

        public override string ToString() { return IsNull(this) ? "null" : name + " (" + GetType().FullName + ")"; }
    }
}

namespace StandIn
{
    using UnityEngine;
    using Object = UnityEngine.Object;

    // Instantiate: a deep copy of the object tree, references inside it mapped to the copies, then Awake/OnEnable.
    internal static class Cloner
    {
        internal static Object Instantiate(Object original, Transform parent, bool worldStays, bool place, Vector3 position, Quaternion rotation)
        {
            if (Object.IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            if (Object.IsNull(parent))
            {
                parent = null;
            }
            GameObject src = original as GameObject ?? (original as Component)?.m_gameObject;
            if (src is null)
            {
                return CloneAsset(original);
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(src, map);
            copy.name = src.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component from && !(from is Transform))
                {
                    Serial.CopyInto(from, pair.Value, map, 0);
                    if (from is Behaviour b)
                    {
                        ((Behaviour)pair.Value).m_enabled = b.m_enabled;
                    }
                }
            }
            Transform st = src.m_transform, ct = copy.m_transform;
            ct.CopyLocal(st);
            if (parent is not null)
            {
                ct.m_parent = parent;
                parent.m_children.Add(ct);
            }
            if (place)
            {
                ct.rotation = rotation;
                ct.position = position;
            }
            else if (parent is null || worldStays)
            {
                ct.rotation = st.rotation;
                ct.localScale = parent is null ? st.lossyScale : Geo.Div(st.lossyScale, parent.lossyScale);
                ct.position = st.position;
            }
            if (parent is null || parent.m_gameObject.m_inScene)
            {
                Engine.Enter(copy);
                if (copy.activeInHierarchy)
                {
                    Engine.Activate(copy);
                }
            }
            return map[original];
        }

        // The copies are made outside the scene; components come from their constructors (field initializers).
        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(src.name, false, src.m_transform is RectTransform);
            go.m_activeSelf = src.m_activeSelf;
            go.layer = src.layer;
            go.tag = src.tag;
            map[src] = go;
            map[src.m_transform] = go.m_transform;
            foreach (Component c in src.m_components)
            {
                if (c is Transform || c.m_destroyed)
                {
                    continue;
                }
                Component copy = (Component)Serial.NewInstance(c.GetType());
                copy.m_gameObject = go;
                go.m_components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in src.m_transform.m_children)
            {
                GameObject cg = CopyTree(child.m_gameObject, map);
                cg.m_transform.m_parent = go.m_transform;
                go.m_transform.m_children.Add(cg.m_transform);
                cg.m_transform.CopyLocal(child);
            }
            return go;
        }

        static Object CloneAsset(Object original)
        {
            Object copy;
            if (original is ScriptableObject so)
            {
                copy = (Object)Serial.NewInstance(so.GetType());
                Serial.CopyInto(so, copy, new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance) { { so, copy } }, 0);
            }
            else
            {
                copy = original.CloneAsset();
            }
            copy.name = original.name + "(Clone)";
            if (copy is ScriptableObject soCopy)
            {
                Engine.WakeAsset(soCopy);
            }
            return copy;
        }
    }
}
