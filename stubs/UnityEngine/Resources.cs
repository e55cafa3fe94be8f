// Stand-in for UnityEngine.Resources (Unity engine): assets and prefabs from JSON files under <part>/Resources, blank placeholders otherwise.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;
using StandIn;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();
        static readonly Dictionary<string, WeakReference<Object>> s_unused = new Dictionary<string, WeakReference<Object>>();

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        // The main asset of the path (one object per path, like Unity), or the asked component of a prefab.
        public static Object Load(string path, Type systemTypeInstance)
        {
            Object main = Main(path, systemTypeInstance);
            if (Object.IsNull(main))
            {
                return null;
            }
            if (systemTypeInstance.IsInstanceOfType(main))
            {
                return main;
            }
            if (main is GameObject go && typeof(Component).IsAssignableFrom(systemTypeInstance))
            {
                return go.GetComponent(systemTypeInstance);
            }
            return null;
        }

        // Done on a later frame.
        public static ResourceRequest LoadAsync<T>(string path) where T : Object
        {
            ResourceRequest request = new ResourceRequest();
            Engine.Later(() =>
            {
                request.m_asset = Load(path, typeof(T));
                request.m_done = true;
            });
            return request;
        }

        // Assets nothing else holds any more are let go; the next Load reads them again.
        public static AsyncOperation UnloadUnusedAssets()
        {
            foreach (KeyValuePair<string, Object> pair in s_cache)
            {
                s_unused[pair.Key] = new WeakReference<Object>(pair.Value);
            }
            s_cache.Clear();
            GC.Collect();
            AsyncOperation op = new AsyncOperation();
            Engine.Later(() => op.m_done = true);
            return op;
        }

        /// <summary>
        /// Unlike Unity, which refuses GameObjects and components here, any object is accepted; it
        /// is only dropped from the cache, not destroyed, so the next Load of its path reads a
        /// fresh object.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload) { Forget(assetToUnload); }

        internal static void Forget(Object asset)
        {
            foreach (KeyValuePair<string, Object> pair in new List<KeyValuePair<string, Object>>(s_cache))
            {
                if (ReferenceEquals(pair.Value, asset))
                {
                    s_cache.Remove(pair.Key);
                }
            }
        }

        internal static void Reset()
        {
            s_cache.Clear();
            s_unused.Clear();
        }

        static Object Main(string path, Type type)
        {
            if (path == null)
            {
                return null;
            }
            path = path.Replace('\\', '/').Trim('/');
            if (s_cache.TryGetValue(path, out Object cached) && !Object.IsNull(cached))
            {
                return cached;
            }
            if (s_unused.TryGetValue(path, out WeakReference<Object> weak))
            {
                s_unused.Remove(path);
                if (weak.TryGetTarget(out Object kept) && !Object.IsNull(kept))
                {
                    return s_cache[path] = kept;
                }
            }
            string file = FileFor(path);
            // Where Unity's Resources.Load gives null for a path with no asset, a missing JSON
            // file here goes to Loader.Placeholder, which tries to build and cache a blank
            // GameObject or asset instead.
            return file != null ? Loader.LoadFile(path, file, type, s_cache) : Loader.Placeholder(path, type, s_cache);
        }

        static string FileFor(string path)
        {
            foreach (string part in new[] { "Game", "Weltafen" })
            {
                string file = Path.Combine(Engine.ProjectRoot, part, "Resources", path + ".json");
                if (File.Exists(file))
                {
                    return file;
                }
            }
            return null;
        }
    }
}

namespace StandIn
{
    using UnityEngine;
    using Object = UnityEngine.Object;

    // Reads the JSON forms of ENGINE.md: GameObject trees and assets, in two passes (objects, then fields and references).
    internal sealed class Loader
    {
        static readonly Dictionary<string, List<Type>> s_types = new Dictionary<string, List<Type>>();
        static int s_assemblyCount;

        string m_source;
        readonly List<Fill> m_fills = new List<Fill>();
        readonly List<GameObject> m_trees = new List<GameObject>();
        readonly List<ScriptableObject> m_assets = new List<ScriptableObject>();
        GameObject m_root;
        internal List<GameObject> SceneRoots;

        struct Fill
        {
            internal object Target;
            internal JObject Json;
            internal GameObject Root;
            internal string Source;
        }

        internal Loader(string source) { m_source = source; }

        internal void Warn(string message) { Console.Error.WriteLine("[StandIn] " + Path.GetFileName(m_source) + ": " + message); }

        static JObject Parse(string file)
        {
            try
            {
                return JObject.Parse(File.ReadAllText(file));
            }
            catch (Exception e) when (e is Newtonsoft.Json.JsonException || e is IOException)
            {
                Console.Error.WriteLine("[StandIn] " + file + ": " + e.Message);
                return null;
            }
        }

        static bool IsTree(JObject j) { return j["components"] != null || j["children"] != null || (string)j["$type"] == "GameObject"; }

        static string LastSegment(string path)
        {
            int slash = path.LastIndexOf('/');
            return slash < 0 ? path : path.Substring(slash + 1);
        }

        // A Resources file: its main asset goes into the cache before its fields are read, so cycles resolve.
        internal static Object LoadFile(string path, string file, Type asked, Dictionary<string, Object> cache)
        {
            JObject j = Parse(file);
            if (j == null)
            {
                return null;
            }
            Loader loader = new Loader(file);
            string name = LastSegment(path);
            Object main;
            if (IsTree(j))
            {
                main = loader.BuildTree(j, null, name);
            }
            else
            {
                Type t = loader.AssetType(j, asked, name);
                if (t == null)
                {
                    return null;
                }
                main = loader.NewAsset(t, name, j);
            }
            cache[path] = main;
            loader.Finish();
            return main;
        }

        // A GameObject-tree file of the scene (BuildScene).
        internal GameObject BuildFile(string file)
        {
            JObject j = Parse(file);
            if (j == null)
            {
                return null;
            }
            m_root = null;
            m_source = file;
            return BuildTree(j, null, Path.GetFileNameWithoutExtension(file));
        }

        Type AssetType(JObject j, Type asked, string name)
        {
            string typeName = (string)j["$type"];
            if (typeName != null)
            {
                Type t = FindType(typeName, typeof(Object));
                if (t == null || !asked.IsAssignableFrom(t) && !typeof(Component).IsAssignableFrom(asked))
                {
                    Warn("unknown or unfitting $type '" + typeName + "'");
                    return null;
                }
                return t;
            }
            if (!asked.IsAbstract && asked != typeof(Object) && !typeof(Component).IsAssignableFrom(asked) && asked != typeof(GameObject))
            {
                return asked;
            }
            Type named = FindType(name, typeof(ScriptableObject));
            if (named == null || named.IsAbstract)
            {
                Warn("no $type and no asset type named '" + name + "'");
                return null;
            }
            return named;
        }

        // An asset object (ScriptableObject or other) whose fields are read in the second pass.
        Object NewAsset(Type t, string name, JObject json)
        {
            Object a = typeof(ScriptableObject).IsAssignableFrom(t) ? null : Assets.CreateBlank(t, name);
            a ??= (Object)Serial.NewInstance(t);
            a.name = name;
            if (a is ScriptableObject so)
            {
                m_assets.Add(so);
            }
            if (json != null)
            {
                m_fills.Add(new Fill { Target = a, Json = json, Root = m_root, Source = m_source });
            }
            return a;
        }

        GameObject BuildTree(JObject j, Transform parent, string fallbackName)
        {
            JArray comps = j["components"] as JArray;
            bool rect = false;
            if (comps != null)
            {
                foreach (JToken c in comps)
                {
                    rect |= c is JObject co && (string)co["$type"] == "RectTransform";
                }
            }
            GameObject go = new GameObject((string)j["name"] ?? fallbackName, false, rect);
            go.m_activeSelf = (bool?)j["active"] ?? true;
            go.layer = (int?)j["layer"] ?? 0;
            go.tag = (string)j["tag"] is string tag && tag.Length > 0 ? tag : "Untagged";
            if (parent is not null)
            {
                go.m_transform.m_parent = parent;
                parent.m_children.Add(go.m_transform);
            }
            else
            {
                m_root = go;
                m_trees.Add(go);
            }
            HashSet<Component> claimed = new HashSet<Component> { go.m_transform };
            if (comps != null)
            {
                foreach (JToken token in comps)
                {
                    if (!(token is JObject c))
                    {
                        continue;
                    }
                    string typeName = (string)c["$type"];
                    if (typeName == "Transform" || typeName == "RectTransform")
                    {
                        SetTransform(go.m_transform, c);
                        continue;
                    }
                    Type t = typeName == null ? null : FindType(typeName, typeof(Component));
                    if (t == null)
                    {
                        Warn("unknown or ambiguous component type '" + typeName + "' on " + go.name);
                        continue;
                    }
                    Component comp = go.m_components.Find(x => x.GetType() == t && !claimed.Contains(x)) ?? go.AddComponent(t);
                    if (comp is not null)
                    {
                        claimed.Add(comp);
                        m_fills.Add(new Fill { Target = comp, Json = c, Root = m_root, Source = m_source });
                    }
                }
            }
            if (j["children"] is JArray children)
            {
                foreach (JToken child in children)
                {
                    if (child is JObject co)
                    {
                        BuildTree(co, go.m_transform, "GameObject");
                    }
                }
            }
            return go;
        }

        // Transform entries set public properties by name (localPosition, anchoredPosition, sizeDelta, anchors, pivot, ...).
        void SetTransform(Transform t, JObject json)
        {
            foreach (JProperty p in json.Properties())
            {
                if (p.Name == "$type")
                {
                    continue;
                }
                if (!Serial.SetProperty(t, t.GetType().GetProperty(p.Name), p.Value, this, 0))
                {
                    Warn(t.GetType().Name + " has no settable '" + p.Name + "'");
                }
            }
        }

        // Second pass: fields and references, Unity's null rule on every component, then ScriptableObject Awake/OnEnable.
        internal void Finish()
        {
            for (int i = 0; i < m_fills.Count; i++)
            {
                m_root = m_fills[i].Root;
                m_source = m_fills[i].Source;
                Serial.Fill(m_fills[i].Target, m_fills[i].Json, this, 0);
            }
            foreach (GameObject tree in m_trees)
            {
                foreach (Component c in tree.GetComponentsInChildren<Component>(true))
                {
                    Serial.CreateNulls(c, 0);
                }
            }
            foreach (ScriptableObject so in m_assets)
            {
                Engine.WakeAsset(so);
            }
        }

        // A reference field's JSON value: "#path:Type", "@Root/path:Type", a Resources path, or an inline asset object.
        internal Object Reference(Type type, JToken token)
        {
            if (token is JObject inline)
            {
                if (typeof(Component).IsAssignableFrom(type) || type == typeof(GameObject))
                {
                    Warn("an inline object can't stand for a " + type.Name);
                    return null;
                }
                string typeName = (string)inline["$type"];
                Type t = typeName != null ? FindType(typeName, type) : type;
                if (t == null || t.IsAbstract || !type.IsAssignableFrom(t))
                {
                    Warn("no concrete type for an inline " + type.Name + (typeName != null ? " ($type " + typeName + ")" : ""));
                    return null;
                }
                Object a = NewAsset(t, (string)inline["name"] ?? "", null);
                Serial.Fill(a, inline, this, 0);
                return a;
            }
            if (token == null || token.Type != JTokenType.String)
            {
                if (token != null && token.Type != JTokenType.Null)
                {
                    Warn("a reference is a string or an inline object, not " + token);
                }
                return null;
            }
            string s = (string)token;
            if (s.Length == 0)
            {
                return null;
            }
            if (s[0] == '#')
            {
                return InTree(m_root, s.Substring(1), type, s);
            }
            if (s[0] == '@')
            {
                return InScene(s.Substring(1), type, s);
            }
            Object found = Resources.Load(s, type);
            if (found is null)
            {
                Warn("Resources.Load(\"" + s + "\", " + type.Name + ") found nothing");
            }
            return found;
        }

        Object InTree(GameObject root, string spec, Type type, string text)
        {
            if (root is null)
            {
                Warn("'" + text + "' outside a GameObject tree");
                return null;
            }
            Split(spec, out string path, out string typeName);
            Transform t = path.Length == 0 ? root.m_transform : root.m_transform.Find(path);
            if (t is null)
            {
                Warn("no object at '" + text + "'");
                return null;
            }
            return Pick(t.m_gameObject, typeName, type, text);
        }

        Object InScene(string spec, Type type, string text)
        {
            Split(spec, out string path, out string typeName);
            int slash = path.IndexOf('/');
            string rootName = slash < 0 ? path : path.Substring(0, slash);
            List<GameObject> roots = new List<GameObject>();
            if (SceneRoots != null)
            {
                roots.AddRange(SceneRoots);
            }
            roots.AddRange(Engine.Roots);
            foreach (GameObject root in roots)
            {
                if (!root.m_destroyed && root.name == rootName)
                {
                    Transform t = slash < 0 ? root.m_transform : root.m_transform.Find(path.Substring(slash + 1));
                    if (t is not null)
                    {
                        return Pick(t.m_gameObject, typeName, type, text);
                    }
                }
            }
            Warn("no scene object at '" + text + "'");
            return null;
        }

        static void Split(string spec, out string path, out string typeName)
        {
            int colon = spec.LastIndexOf(':');
            if (colon >= 0 && colon > spec.LastIndexOf('/'))
            {
                path = spec.Substring(0, colon);
                typeName = spec.Substring(colon + 1);
            }
            else
            {
                path = spec;
                typeName = null;
            }
        }

        // The GameObject, or its component named by the suffix or fitting the field's type.
        Object Pick(GameObject go, string typeName, Type type, string text)
        {
            Object result;
            if (typeName != null)
            {
                result = go.m_components.Find(c => Named(c.GetType(), typeName));
            }
            else if (type.IsAssignableFrom(typeof(GameObject)))
            {
                result = go;
            }
            else
            {
                result = typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : null;
            }
            if (result is Component comp && type == typeof(GameObject))
            {
                result = comp.m_gameObject;
            }
            if (result is null || !type.IsInstanceOfType(result))
            {
                Warn("'" + text + "' is no " + type.Name);
                return null;
            }
            return result;
        }

        static bool Named(Type t, string name)
        {
            for (; t != null; t = t.BaseType)
            {
                if (t.Name == name || t.FullName == name)
                {
                    return true;
                }
            }
            return false;
        }

        // A type by short name (if unique among the fitting ones) or full name, from every loaded assembly.
        internal static Type FindType(string name, Type baseType)
        {
            lock (s_types)
            {
                System.Reflection.Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
                if (assemblies.Length != s_assemblyCount)
                {
                    s_types.Clear();
                    s_assemblyCount = assemblies.Length;
                    foreach (System.Reflection.Assembly a in assemblies)
                    {
                        if (a.IsDynamic || a.GetName().Name.StartsWith("System") || a.GetName().Name.StartsWith("Microsoft"))
                        {
                            continue;
                        }
                        Type[] types;
                        try
                        {
                            types = a.GetTypes();
                        }
                        catch (System.Reflection.ReflectionTypeLoadException e)
                        {
                            types = Array.FindAll(e.Types, x => x != null);
                        }
                        foreach (Type t in types)
                        {
                            if (!typeof(Object).IsAssignableFrom(t) || t.IsGenericTypeDefinition)
                            {
                                continue;
                            }
                            foreach (string key in new[] { t.Name, t.FullName })
                            {
                                if (!s_types.TryGetValue(key, out List<Type> list))
                                {
                                    s_types[key] = list = new List<Type>();
                                }
                                if (!list.Contains(t))
                                {
                                    list.Add(t);
                                }
                            }
                        }
                    }
                }
                if (!s_types.TryGetValue(name, out List<Type> found))
                {
                    return null;
                }
                List<Type> fitting = found.FindAll(t => baseType.IsAssignableFrom(t));
                return fitting.Count == 1 ? fitting[0] : null;
            }
        }

        // A missing file: a GameObject with the component the path names (or the asked one) and blank children for its
        // component fields; a fresh ScriptableObject; or a blank asset named after the path.
        internal static Object Placeholder(string path, Type asked, Dictionary<string, Object> cache)
        {
            string name = LastSegment(path);
            Type named = FindType(name, typeof(Object));
            Loader loader = new Loader(path);
            bool wantsObject = asked == typeof(GameObject) || typeof(Component).IsAssignableFrom(asked)
                || (asked == typeof(Object) && (named == null || typeof(Component).IsAssignableFrom(named)));
            Object result;
            if (wantsObject)
            {
                Type ct = Concrete(named, asked, typeof(Component)) ?? Concrete(asked, asked, typeof(Component));
                GameObject go = new GameObject(name, false, true);
                if (ct != null && !typeof(Transform).IsAssignableFrom(ct))
                {
                    BlankChildren(go, go.AddComponent(ct));
                }
                foreach (Component c in go.GetComponentsInChildren<Component>(true))
                {
                    Serial.CreateNulls(c, 0);
                }
                loader.Warn("no Resources/" + path + ".json; a blank " + (ct?.Name ?? "GameObject"));
                result = go;
            }
            else
            {
                Type so = Concrete(named, asked, typeof(ScriptableObject)) ?? Concrete(asked, asked, typeof(ScriptableObject));
                Type t = so ?? Concrete(asked, asked, typeof(Object));
                result = so == null ? Assets.CreateBlank(asked, name) : null;
                if (result is null && t != null)
                {
                    result = loader.NewAsset(t, name, null);
                }
                if (result is null)
                {
                    return null;
                }
                if (so != null)
                {
                    Serial.CreateNulls(result, 0);
                    loader.Warn("no Resources/" + path + ".json; a fresh " + so.Name);
                }
            }
            cache[path] = result;
            loader.Finish();
            return result;
        }

        static Type Concrete(Type t, Type asked, Type baseType)
        {
            return t != null && !t.IsAbstract && baseType.IsAssignableFrom(t) && (asked.IsAssignableFrom(t) || asked == typeof(GameObject)) ? t : null;
        }

        // Each empty GameObject/component field gets a child object of that name holding the component; a field of a
        // component type the object has (its RectTransform, a required Canvas) takes that one, as a prefab wires it, and a
        // field named ...Prefab (an object to instantiate, not a part) stays empty.
        static void BlankChildren(GameObject go, Component comp)
        {
            if (comp is null)
            {
                return;
            }
            foreach (System.Reflection.FieldInfo f in Serial.Fields(comp.GetType()))
            {
                Type t = f.FieldType;
                bool isGo = t == typeof(GameObject);
                if (!isGo && (!typeof(Component).IsAssignableFrom(t) || t.IsAbstract) || !Object.IsNull(f.GetValue(comp) as Object)
                    || f.Name.EndsWith("Prefab", StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }
                Component own = isGo ? null : go.GetComponent(t);
                if (own != null)
                {
                    f.SetValue(comp, own);
                    continue;
                }
                GameObject child = new GameObject(f.Name, false, true);
                child.m_transform.m_parent = go.m_transform;
                go.m_transform.m_children.Add(child.m_transform);
                f.SetValue(comp, isGo ? child : typeof(Transform).IsAssignableFrom(t) ? child.m_transform : child.AddComponent(t));
            }
        }
    }
}
