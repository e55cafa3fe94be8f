// Stand-in for UnityEngine.Transform and RectTransform (Unity engine): hierarchy, sibling order and placement.
using System;
using System.Collections;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        public Vector3 position { get; set; }
        public Vector3 localPosition { get; set; }
        public Quaternion rotation { get; set; }
        public Quaternion localRotation { get; set; }
        public Vector3 eulerAngles { get; set; }
        public Vector3 localEulerAngles { get; set; }
        public Vector3 localScale { get; set; }
        public Vector3 lossyScale { get { throw new NotImplementedException(); } }
        public Vector3 forward { get { throw new NotImplementedException(); } }
        public Transform parent { get { throw new NotImplementedException(); } set { SetParent(value); } }
        public Transform root { get { throw new NotImplementedException(); } }
        public int childCount { get { throw new NotImplementedException(); } }
        public void SetParent(Transform parent) { SetParent(parent, true); }
        public void SetParent(Transform parent, bool worldPositionStays) { throw new NotImplementedException(); }
        public Transform GetChild(int index) { throw new NotImplementedException(); }
        public Transform Find(string name) { throw new NotImplementedException(); }
        public int GetSiblingIndex() { throw new NotImplementedException(); }
        public void SetSiblingIndex(int index) { throw new NotImplementedException(); }
        public void SetAsFirstSibling() { SetSiblingIndex(0); }
        public void SetAsLastSibling() { throw new NotImplementedException(); }
        public bool IsChildOf(Transform parent) { throw new NotImplementedException(); }
        public void Rotate(float xAngle, float yAngle, float zAngle) { throw new NotImplementedException(); }
        public Vector3 InverseTransformPoint(float x, float y, float z) { throw new NotImplementedException(); }
        public Vector3 InverseTransformPoint(Vector3 position) { throw new NotImplementedException(); }
        public IEnumerator GetEnumerator() { throw new NotImplementedException(); }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 anchoredPosition { get; set; }
        public Vector3 anchoredPosition3D { get; set; }
        public Vector2 sizeDelta { get; set; }
        public Vector2 anchorMin { get; set; }
        public Vector2 anchorMax { get; set; }
        public Vector2 pivot { get; set; }
        public Vector2 offsetMin { get; set; }
        public Vector2 offsetMax { get; set; }
        public Rect rect { get { throw new NotImplementedException(); } }
    }
}
