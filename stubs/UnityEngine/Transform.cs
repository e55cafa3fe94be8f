// Stand-in for UnityEngine.Transform and RectTransform (Unity engine): hierarchy, sibling order and placement.
using System;
using System.Collections;
using System.Collections.Generic;
using StandIn;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform m_parent;
        internal readonly List<Transform> m_children = new List<Transform>();
        Vector3 m_localPosition;
        Quaternion m_localRotation = Quaternion.identity;
        Vector3 m_localScale = Vector3.one;

        internal Transform() { }

        public Vector3 localPosition { get { return GetLocalPosition(); } set { SetLocalPosition(value); } }
        internal virtual Vector3 GetLocalPosition() { return m_localPosition; }
        internal virtual void SetLocalPosition(Vector3 value) { m_localPosition = value; }

        public Vector3 position
        {
            get { return m_parent is null ? localPosition : m_parent.ToWorld(localPosition); }
            set { localPosition = m_parent is null ? value : m_parent.InverseTransformPoint(value); }
        }

        public Quaternion localRotation { get { return m_localRotation; } set { m_localRotation = Geo.Norm(value); } }

        public Quaternion rotation
        {
            get { return m_parent is null ? m_localRotation : m_parent.rotation * m_localRotation; }
            set { m_localRotation = m_parent is null ? Geo.Norm(value) : Geo.Inv(m_parent.rotation) * Geo.Norm(value); }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 localEulerAngles { get { return m_localRotation.eulerAngles; } set { m_localRotation = Quaternion.Euler(value); } }
        public Vector3 localScale { get { return m_localScale; } set { m_localScale = value; } }
        /// <summary>
        /// Multiplies the scales component by component and ignores parent rotations, which Unity's
        /// value takes into account.
        /// </summary>
        public Vector3 lossyScale { get { return m_parent is null ? m_localScale : Geo.Scale(m_parent.lossyScale, m_localScale); } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }

        public Transform parent { get { return m_parent; } set { SetParent(value); } }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t.m_parent is not null)
                {
                    t = t.m_parent;
                }
                return t;
            }
        }

        public int childCount { get { return m_children.Count; } }

        public void SetParent(Transform parent) { SetParent(parent, true); }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (IsNull(parent))
            {
                parent = null;
            }
            if (ReferenceEquals(parent, m_parent))
            {
                return;
            }
            for (Transform t = parent; t is not null; t = t.m_parent)
            {
                if (ReferenceEquals(t, this))
                {
                    Debug.LogError("Can't make " + name + " a child of itself or of its own child.");
                    return;
                }
            }
            GameObject go = m_gameObject;
            if (parent is not null && parent.m_gameObject.m_inScene != go.m_inScene)
            {
                Debug.LogError("Setting the parent of a transform which resides in a Prefab Asset is disabled.");
                return;
            }
            bool was = go.activeInHierarchy;
            bool wasDontDestroy = root.m_gameObject.m_dontDestroy;
            Vector3 worldPos = position;
            Quaternion worldRot = rotation;
            Vector3 worldScale = lossyScale;
            Detach();
            m_parent = parent;
            if (parent is not null)
            {
                parent.m_children.Add(this);
            }
            else if (go.m_inScene)
            {
                Engine.Roots.Add(go);
                go.m_dontDestroy = wasDontDestroy;
            }
            if (worldPositionStays)
            {
                rotation = worldRot;
                m_localScale = parent is null ? worldScale : Geo.Div(worldScale, parent.lossyScale);
                position = worldPos;
            }
            Engine.ActivityChanged(go, was);
        }

        // Takes this transform out of its parent's children or the scene's root list.
        internal void Detach()
        {
            if (m_parent is not null)
            {
                m_parent.m_children.Remove(this);
            }
            else if (m_gameObject.m_inScene)
            {
                Engine.Roots.Remove(m_gameObject);
            }
            m_parent = null;
        }

        // Siblings: the parent's children, or the scene's root objects.
        List<Transform> Siblings()
        {
            if (m_parent is not null)
            {
                return m_parent.m_children;
            }
            List<Transform> roots = new List<Transform>();
            if (m_gameObject.m_inScene)
            {
                foreach (GameObject go in Engine.Roots)
                {
                    roots.Add(go.m_transform);
                }
            }
            return roots;
        }

        /// <summary>
        /// An index outside the children throws the list's ArgumentOutOfRangeException here, where
        /// Unity throws a UnityException.
        /// </summary>
        public Transform GetChild(int index) { return m_children[index]; }

        // Direct children by name; a '/' walks a path of names.
        public Transform Find(string name)
        {
            Transform t = this;
            foreach (string part in name.Split('/'))
            {
                if (part.Length == 0)
                {
                    continue;
                }
                Transform next = null;
                foreach (Transform child in t.m_children)
                {
                    if (child.name == part)
                    {
                        next = child;
                        break;
                    }
                }
                if (next is null)
                {
                    return null;
                }
                t = next;
            }
            return t;
        }

        public int GetSiblingIndex() { return Math.Max(0, Siblings().IndexOf(this)); }

        public void SetSiblingIndex(int index)
        {
            if (m_parent is null)
            {
                if (!m_gameObject.m_inScene)
                {
                    return;
                }
                Engine.Roots.Remove(m_gameObject);
                Engine.Roots.Insert(Math.Clamp(index, 0, Engine.Roots.Count), m_gameObject);
                return;
            }
            m_parent.m_children.Remove(this);
            m_parent.m_children.Insert(Math.Clamp(index, 0, m_parent.m_children.Count), this);
        }

        public void SetAsFirstSibling() { SetSiblingIndex(0); }
        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

        public bool IsChildOf(Transform parent)
        {
            for (Transform t = this; t is not null; t = t.m_parent)
            {
                if (ReferenceEquals(t, parent))
                {
                    return true;
                }
            }
            return false;
        }

        public void Rotate(float xAngle, float yAngle, float zAngle) { m_localRotation = Geo.Norm(m_localRotation * Quaternion.Euler(xAngle, yAngle, zAngle)); }

        public Vector3 TransformPoint(Vector3 position) { return ToWorld(position); }

        public Vector3 InverseTransformPoint(float x, float y, float z) { return InverseTransformPoint(new Vector3(x, y, z)); }

        public Vector3 InverseTransformPoint(Vector3 position)
        {
            Vector3 p = m_parent is null ? position : m_parent.InverseTransformPoint(position);
            p = Geo.Inv(m_localRotation) * (p - localPosition);
            return Geo.Div(p, m_localScale);
        }

        // A point in this transform's local space, in world space.
        internal Vector3 ToWorld(Vector3 p)
        {
            Vector3 local = localPosition + m_localRotation * Geo.Scale(m_localScale, p);
            return m_parent is null ? local : m_parent.ToWorld(local);
        }

        // Copies the local placement of another transform of the same kind (Instantiate).
        internal virtual void CopyLocal(Transform src)
        {
            m_localPosition = src.m_localPosition;
            m_localRotation = src.m_localRotation;
            m_localScale = src.m_localScale;
        }

        public IEnumerator GetEnumerator()
        {
            for (int i = 0; i < m_children.Count; i++)
            {
                yield return m_children[i];
            }
        }
    }

    public sealed class RectTransform : Transform
    {
        Vector2 m_anchorMin = new Vector2(0.5f, 0.5f);
        Vector2 m_anchorMax = new Vector2(0.5f, 0.5f);
        Vector2 m_anchoredPosition;
        Vector2 m_sizeDelta = new Vector2(100f, 100f);
        Vector2 m_pivot = new Vector2(0.5f, 0.5f);
        float m_z;

        internal RectTransform() { }

        public Vector2 anchoredPosition { get { return m_anchoredPosition; } set { m_anchoredPosition = value; } }

        public Vector3 anchoredPosition3D
        {
            get { return new Vector3(m_anchoredPosition.x, m_anchoredPosition.y, m_z); }
            set { m_anchoredPosition = new Vector2(value.x, value.y); m_z = value.z; }
        }

        public Vector2 sizeDelta { get { return m_sizeDelta; } set { Vector2 before = Size(); m_sizeDelta = value; Resized(before); } }
        public Vector2 anchorMin { get { return m_anchorMin; } set { Vector2 before = Size(); m_anchorMin = value; Resized(before); } }
        public Vector2 anchorMax { get { return m_anchorMax; } set { Vector2 before = Size(); m_anchorMax = value; Resized(before); } }
        public Vector2 pivot { get { return m_pivot; } set { m_pivot = value; } }

        public Vector2 offsetMin
        {
            get { return new Vector2(m_anchoredPosition.x - m_sizeDelta.x * m_pivot.x, m_anchoredPosition.y - m_sizeDelta.y * m_pivot.y); }
            set
            {
                Vector2 old = offsetMin;
                float dx = value.x - old.x, dy = value.y - old.y;
                sizeDelta = new Vector2(m_sizeDelta.x - dx, m_sizeDelta.y - dy);
                m_anchoredPosition = new Vector2(m_anchoredPosition.x + dx * (1f - m_pivot.x), m_anchoredPosition.y + dy * (1f - m_pivot.y));
            }
        }

        public Vector2 offsetMax
        {
            get { return new Vector2(m_anchoredPosition.x + m_sizeDelta.x * (1f - m_pivot.x), m_anchoredPosition.y + m_sizeDelta.y * (1f - m_pivot.y)); }
            set
            {
                Vector2 old = offsetMax;
                float dx = value.x - old.x, dy = value.y - old.y;
                sizeDelta = new Vector2(m_sizeDelta.x + dx, m_sizeDelta.y + dy);
                m_anchoredPosition = new Vector2(m_anchoredPosition.x + dx * m_pivot.x, m_anchoredPosition.y + dy * m_pivot.y);
            }
        }

        // Size from the parent's rect and the anchors; the rect's origin is at the pivot.
        public Rect rect
        {
            get
            {
                Vector2 s = Size();
                return new Rect(-m_pivot.x * s.x, -m_pivot.y * s.y, s.x, s.y);
            }
        }

        internal Vector2 Size()
        {
            Vector2 p = m_parent is RectTransform pr ? pr.Size() : new Vector2(0f, 0f);
            return new Vector2(p.x * (m_anchorMax.x - m_anchorMin.x) + m_sizeDelta.x, p.y * (m_anchorMax.y - m_anchorMin.y) + m_sizeDelta.y);
        }

        // The anchor reference point in the parent's space (the anchors blended by the pivot).
        Vector2 AnchorReference()
        {
            if (!(m_parent is RectTransform pr))
            {
                return new Vector2(0f, 0f);
            }
            Rect r = pr.rect;
            float ax = m_anchorMin.x + (m_anchorMax.x - m_anchorMin.x) * m_pivot.x;
            float ay = m_anchorMin.y + (m_anchorMax.y - m_anchorMin.y) * m_pivot.y;
            return new Vector2(r.x + r.width * ax, r.y + r.height * ay);
        }

        internal override Vector3 GetLocalPosition()
        {
            Vector2 a = AnchorReference();
            return new Vector3(a.x + m_anchoredPosition.x, a.y + m_anchoredPosition.y, m_z);
        }

        internal override void SetLocalPosition(Vector3 value)
        {
            Vector2 a = AnchorReference();
            m_anchoredPosition = new Vector2(value.x - a.x, value.y - a.y);
            m_z = value.z;
        }

        void Resized(Vector2 before)
        {
            Vector2 after = Size();
            if (before.x != after.x || before.y != after.y)
            {
                DimensionsChanged();
            }
        }

        // OnRectTransformDimensionsChange here and in the stretched children whose size follows this one.
        internal void DimensionsChanged()
        {
            if (m_gameObject.activeInHierarchy)
            {
                foreach (Component c in m_gameObject.m_components.ToArray())
                {
                    if (c.m_awake && !c.m_destroyed)
                    {
                        Msg.Send(c, Msg.For(c.GetType()).Dims);
                    }
                }
            }
            foreach (Transform child in m_children.ToArray())
            {
                if (child is RectTransform rt && (rt.m_anchorMin.x != rt.m_anchorMax.x || rt.m_anchorMin.y != rt.m_anchorMax.y))
                {
                    rt.DimensionsChanged();
                }
            }
        }

        internal override void CopyLocal(Transform src)
        {
            base.CopyLocal(src);
            if (src is RectTransform r)
            {
                m_anchorMin = r.m_anchorMin;
                m_anchorMax = r.m_anchorMax;
                m_anchoredPosition = r.m_anchoredPosition;
                m_sizeDelta = r.m_sizeDelta;
                m_pivot = r.m_pivot;
                m_z = r.m_z;
            }
        }
    }
}

namespace StandIn
{
    using UnityEngine;

    // Component-wise arithmetic and rotation helpers the transform needs beyond the value types' own operators.
    internal static class Geo
    {
        internal static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
        internal static Vector3 Div(Vector3 a, Vector3 b) { return new Vector3(Div(a.x, b.x), Div(a.y, b.y), Div(a.z, b.z)); }
        static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

        // A zero quaternion (the default value) counts as no rotation.
        internal static Quaternion Norm(Quaternion q)
        {
            float n = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
            return n < 1e-6f ? Quaternion.identity : new Quaternion(q.x / n, q.y / n, q.z / n, q.w / n);
        }

        internal static Quaternion Inv(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }
    }
}
