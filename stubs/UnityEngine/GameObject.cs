// Stand-in for UnityEngine.GameObject (Unity engine): components, activity and the scene.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        public GameObject() : this("New Game Object") { }
        public GameObject(string name) { throw new NotImplementedException(); }
        public GameObject(string name, params Type[] components) { throw new NotImplementedException(); }

        public Transform transform { get { throw new NotImplementedException(); } }
        public GameObject gameObject { get { return this; } }
        public int layer { get; set; }
        public string tag { get; set; }
        public bool activeSelf { get { throw new NotImplementedException(); } }
        public bool activeInHierarchy { get { throw new NotImplementedException(); } }
        public void SetActive(bool value) { throw new NotImplementedException(); }
        public bool CompareTag(string tag) { return this.tag == tag; }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type componentType) { throw new NotImplementedException(); }
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type) { throw new NotImplementedException(); }
        public T[] GetComponents<T>() { throw new NotImplementedException(); }
        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { throw new NotImplementedException(); }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { throw new NotImplementedException(); }
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> result) { throw new NotImplementedException(); }
        public T GetComponentInParent<T>() { throw new NotImplementedException(); }

        public static GameObject Find(string name) { throw new NotImplementedException(); }
    }
}
