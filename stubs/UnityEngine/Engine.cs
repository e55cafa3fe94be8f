// Stand-in for Unity's player loop (not a Unity API): StandIn.Engine boots the engine, runs frames and drives the scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace StandIn
{
    public static class Engine
    {
        static string s_root, s_save;
        static readonly List<WeakReference<Object>> s_all = new List<WeakReference<Object>>();
        static int s_allCompactAt = 4096;
        static readonly List<Action> s_later = new List<Action>();
        static readonly List<KeyValuePair<Object, float>> s_destroys = new List<KeyValuePair<Object, float>>();
        static string s_pendingScene;
        static float s_fixedLag;
        static int s_mainThread;

        internal static readonly List<GameObject> Roots = new List<GameObject>();
        internal static readonly List<Component> Ticking = new List<Component>();
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> Invokes = new List<Invocation>();

        public static Action<string> SceneLoader { get; set; }
        public static NetworkReachability InternetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static int ScreenWidth { get; set; } = 1080;
        public static int ScreenHeight { get; set; } = 1920;
        public static string ProductName { get; set; } = "Game";
        public static string Identifier { get; set; } = "com.standin.game";
        public static string Version { get; set; } = "1.0.0";
        // A development build (Unity's Debug.isDebugBuild); the host sets it for a debug start.
        public static bool DevelopmentBuild { get; set; }
        public static bool QuitRequested { get; private set; }
        public static List<string> OpenedUrls { get; } = new List<string>();
        public static RuntimePlatform Platform { get; private set; } = RuntimePlatform.Android;
        public static string ProjectRoot { get { return s_root ?? (s_root = FindRoot()); } }
        public static string SaveDir { get { return s_save ?? (s_save = UseSave(Path.Combine(Path.GetTempPath(), "standin-save"))); } }

        // Resets the whole engine: every object is gone (compares equal to null), time is 0, PlayerPrefs come from saveDir.
        // Settings (SceneLoader, InternetReachability, screen size, names) are kept.
        public static void Boot(string projectRoot, string saveDir, RuntimePlatform platform)
        {
            foreach (WeakReference<Object> w in s_all)
            {
                if (w.TryGetTarget(out Object o))
                {
                    o.m_destroyed = true;
                }
            }
            s_all.Clear();
            lock (s_later)
            {
                s_later.Clear();
            }
            s_mainThread = Environment.CurrentManagedThreadId;
            s_destroys.Clear();
            s_pendingScene = null;
            s_fixedLag = 0f;
            Roots.Clear();
            Ticking.Clear();
            Coroutines.Clear();
            Invokes.Clear();
            OpenedUrls.Clear();
            QuitRequested = false;
            Platform = platform;
            s_root = projectRoot ?? FindRoot();
            s_save = UseSave(saveDir ?? Path.Combine(Path.GetTempPath(), "standin-save"));
            Time.Reset();
            Input.Reset();
            Screen.Reset();
            Application.Reset();
            SystemInfo.Reset();
            Resources.Reset();
            PlayerPrefs.Load(s_save);
        }

        // One frame: time, Start, FixedUpdate, Update, coroutines, Invoke, LateUpdate, end-of-frame coroutines, Destroy, scene load.
        public static void Step(float deltaTime)
        {
            s_mainThread = Environment.CurrentManagedThreadId;
            Time.Advance(deltaTime);
            Input.NewFrame();
            RunLater();
            RunStarts();
            // FixedUpdate as many times as whole fixed steps fit into the scaled time that has passed.
            for (s_fixedLag += Time.deltaTime; s_fixedLag >= Time.fixedDeltaTime; s_fixedLag -= Time.fixedDeltaTime)
            {
                foreach (Component c in Ticking.ToArray())
                {
                    if (Runs(c))
                    {
                        Msg.Send(c, Msg.For(c.GetType()).FixedUpdate);
                    }
                }
            }
            foreach (Component c in Ticking.ToArray())
            {
                if (Runs(c))
                {
                    Msg.Send(c, Msg.For(c.GetType()).Update);
                }
            }
            Coroutine.RunPhase(false);
            RunInvokes();
            foreach (Component c in Ticking.ToArray())
            {
                if (Runs(c))
                {
                    Msg.Send(c, Msg.For(c.GetType()).LateUpdate);
                }
            }
            Coroutine.RunPhase(true);
            // In this stub, objects passed to Destroy this frame are still alive for end-of-frame
            // coroutines. Unity destroys them before rendering, so those coroutines find them
            // gone.
            RunDestroys();
            if (s_pendingScene != null)
            {
                LoadPendingScene();
            }
            Ticking.RemoveAll(c => c.m_destroyed);
            Coroutines.RemoveAll(co => co.m_done);
            Invokes.RemoveAll(inv => inv.Dead);
        }

        // Quits as Unity does: OnApplicationQuit (unless Application.Quit sent it), then every object is destroyed
        // (OnDisable, OnDestroy), DontDestroyOnLoad ones too, the latest first.
        public static void Shutdown()
        {
            if (!QuitRequested)
            {
                Quit();
            }
            GameObject[] roots = Roots.ToArray();
            for (int i = roots.Length - 1; i >= 0; i--)
            {
                DestroyNow(roots[i]);
            }
        }

        // The app goes to the background (true) or comes back (false), as a phone's OS sends it: leaving, OnApplicationFocus(false)
        // then OnApplicationPause(true); back, OnApplicationPause(false) then OnApplicationFocus(true).
        public static void Pause(bool paused)
        {
            if (paused)
            {
                Broadcast(m => m.Focus, new object[] { false });
            }
            Broadcast(m => m.Pause, new object[] { paused });
            if (!paused)
            {
                Broadcast(m => m.Focus, new object[] { true });
            }
        }

        // Input.GetKeyDown(key) is true during the next frame.
        public static void PressKey(KeyCode key) { Input.Press(key); }

        // Builds scene objects from GameObject-tree JSON files: all objects and fields first, then Awake/OnEnable in file order.
        public static GameObject[] BuildScene(params string[] jsonFiles)
        {
            Loader loader = new Loader("scene");
            List<GameObject> built = new List<GameObject>();
            foreach (string file in jsonFiles)
            {
                GameObject go = loader.BuildFile(file);
                if (go is not null)
                {
                    built.Add(go);
                }
            }
            loader.SceneRoots = built;
            loader.Finish();
            foreach (GameObject go in built)
            {
                Enter(go);
            }
            foreach (GameObject go in built)
            {
                if (go.activeInHierarchy)
                {
                    Activate(go);
                }
            }
            return built.ToArray();
        }

        public static GameObject[] GetRootObjects() { return Roots.FindAll(go => !go.m_destroyed).ToArray(); }

        // Runs the action at the start of the next frame; callable from any thread.
        internal static void Later(Action action)
        {
            lock (s_later)
            {
                s_later.Add(action);
            }
        }

        internal static bool OnMainThread { get { return s_mainThread == 0 || s_mainThread == Environment.CurrentManagedThreadId; } }

        internal static void Track(Object o)
        {
            s_all.Add(new WeakReference<Object>(o));
            if (s_all.Count >= s_allCompactAt)
            {
                s_all.RemoveAll(w => !w.TryGetTarget(out _));
                s_allCompactAt = Math.Max(4096, s_all.Count * 2);
            }
        }

        internal static void LoadScene(string name) { s_pendingScene = name; }

        internal static void Quit()
        {
            Broadcast(m => m.Quit, null);
            PlayerPrefs.Save();
            QuitRequested = true;
        }

        static string UseSave(string dir)
        {
            Directory.CreateDirectory(dir);
            return dir;
        }

        // The folder that holds Game, from the program's folder or the working folder upwards.
        static string FindRoot()
        {
            foreach (string start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
            {
                for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
                {
                    if (Directory.Exists(Path.Combine(d.FullName, "Game")))
                    {
                        return d.FullName;
                    }
                }
            }
            return Directory.GetCurrentDirectory();
        }

        static bool Runs(Component c) { return c.m_started && c.m_enabledCalled && !c.m_destroyed; }

        static void RunLater()
        {
            Action[] due;
            lock (s_later)
            {
                due = s_later.ToArray();
                s_later.Clear();
            }
            foreach (Action a in due)
            {
                try
                {
                    a();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        // Start for enabled, active components that haven't started; also those created by another Start.
        static void RunStarts()
        {
            bool any = true;
            while (any)
            {
                any = false;
                foreach (Component c in Ticking.ToArray())
                {
                    if (c.m_started || !c.m_enabledCalled || c.m_destroyed)
                    {
                        continue;
                    }
                    c.m_started = true;
                    any = true;
                    if (Msg.Send(c, Msg.For(c.GetType()).Start) is IEnumerator routine && c is MonoBehaviour mb)
                    {
                        mb.StartCoroutine(routine);
                    }
                }
            }
        }

        static void RunInvokes()
        {
            foreach (Invocation inv in Invokes.ToArray())
            {
                if (inv.Dead)
                {
                    continue;
                }
                if (Object.IsNull(inv.Owner))
                {
                    inv.Dead = true;
                    continue;
                }
                if (Time.time < inv.Due)
                {
                    continue;
                }
                if (inv.Rate > 0f)
                {
                    inv.Due += inv.Rate;
                }
                else
                {
                    inv.Dead = true;
                }
                MethodInfo m = Msg.Find(inv.Owner.GetType(), inv.Method, Type.EmptyTypes);
                if (m == null)
                {
                    Debug.LogError("Trying to Invoke method: " + inv.Owner.GetType().Name + "." + inv.Method + " couldn't be called.");
                    inv.Dead = true;
                    continue;
                }
                Msg.Send(inv.Owner, m);
            }
        }

        internal static void CancelInvokes(MonoBehaviour owner, string method)
        {
            foreach (Invocation inv in Invokes)
            {
                if (ReferenceEquals(inv.Owner, owner) && (method == null || inv.Method == method))
                {
                    inv.Dead = true;
                }
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in Coroutines)
            {
                if (ReferenceEquals(co.m_owner, owner))
                {
                    co.Stop();
                }
            }
        }

        internal static void QueueDestroy(Object obj, float delay)
        {
            if (!Object.IsNull(obj))
            {
                s_destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
            }
        }

        static void RunDestroys()
        {
            bool any = true;
            while (any)
            {
                any = false;
                foreach (KeyValuePair<Object, float> d in s_destroys.ToArray())
                {
                    if (d.Value <= Time.time)
                    {
                        s_destroys.Remove(d);
                        DestroyNow(d.Key);
                        any = true;
                    }
                }
            }
        }

        static void LoadPendingScene()
        {
            string name = s_pendingScene;
            s_pendingScene = null;
            foreach (GameObject root in Roots.ToArray())
            {
                if (!root.m_dontDestroy)
                {
                    DestroyNow(root);
                }
            }
            Time.LevelLoaded();
            if (SceneLoader == null)
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded: no StandIn.Engine.SceneLoader is set.");
                return;
            }
            try
            {
                SceneLoader(name);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        // Puts a tree built outside the scene into it (findable, ticking), without messages yet.
        internal static void Enter(GameObject root)
        {
            if (root.m_transform.m_parent is null)
            {
                Roots.Add(root);
            }
            EnterTree(root);
        }

        static void EnterTree(GameObject go)
        {
            go.m_inScene = true;
            foreach (Component c in go.m_components)
            {
                Register(c);
            }
            foreach (Transform child in go.m_transform.m_children)
            {
                EnterTree(child.m_gameObject);
            }
        }

        internal static void Register(Component c)
        {
            if (Msg.For(c.GetType()).Ticks)
            {
                Ticking.Add(c);
            }
        }

        internal static void ActivityChanged(GameObject go, bool was)
        {
            bool now = go.activeInHierarchy;
            if (was == now)
            {
                return;
            }
            if (now)
            {
                Activate(go);
            }
            else
            {
                Deactivate(go);
            }
        }

        static List<GameObject> Tree(GameObject go)
        {
            List<GameObject> list = new List<GameObject>();
            AddTree(go, list);
            return list;
        }

        static void AddTree(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform child in go.m_transform.m_children)
            {
                AddTree(child.m_gameObject, list);
            }
        }

        // Awake then OnEnable per component, parents first, for the objects now active.
        internal static void Activate(GameObject go)
        {
            foreach (GameObject g in Tree(go))
            {
                foreach (Component c in g.m_components.ToArray())
                {
                    Wake(c);
                }
            }
        }

        internal static void Wake(Component c)
        {
            if (c.m_destroyed || c.m_gameObject is null || !c.m_gameObject.activeInHierarchy)
            {
                return;
            }
            if (!c.m_awake)
            {
                c.m_awake = true;
                Msg.Send(c, Msg.For(c.GetType()).Awake);
                if (c.m_destroyed || !c.m_gameObject.activeInHierarchy)
                {
                    return;
                }
            }
            if (!c.m_enabledCalled && c.EnabledFlag)
            {
                c.m_enabledCalled = true;
                Msg.Send(c, Msg.For(c.GetType()).OnEnable);
            }
        }

        internal static void Disable(Component c)
        {
            if (c.m_enabledCalled)
            {
                c.m_enabledCalled = false;
                Msg.Send(c, Msg.For(c.GetType()).OnDisable);
            }
        }

        // OnDisable for the objects that went inactive; their coroutines stop.
        static void Deactivate(GameObject go)
        {
            foreach (GameObject g in Tree(go))
            {
                foreach (Component c in g.m_components.ToArray())
                {
                    Disable(c);
                    if (c is MonoBehaviour mb)
                    {
                        StopCoroutines(mb);
                    }
                }
            }
        }

        // ScriptableObject Awake and OnEnable (created, loaded or instantiated).
        internal static void WakeAsset(ScriptableObject so)
        {
            Msg m = Msg.For(so.GetType());
            Msg.Send(so, m.Awake);
            Msg.Send(so, m.OnEnable);
        }

        internal static void DestroyNow(Object o)
        {
            if (Object.IsNull(o))
            {
                return;
            }
            if (o is GameObject go)
            {
                DestroyGameObject(go);
            }
            else if (o is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            }
            else if (o is Component c)
            {
                Disable(c);
                if (c.m_awake)
                {
                    Msg.Send(c, Msg.For(c.GetType()).OnDestroy);
                }
                Gone(c);
                c.m_gameObject?.m_components.Remove(c);
            }
            else
            {
                if (o is ScriptableObject)
                {
                    Msg m = Msg.For(o.GetType());
                    Msg.Send(o, m.OnDisable);
                    Msg.Send(o, m.OnDestroy);
                }
                o.m_destroyed = true;
                Resources.Forget(o);
            }
        }

        static void DestroyGameObject(GameObject go)
        {
            List<GameObject> tree = Tree(go);
            if (go.activeInHierarchy)
            {
                Deactivate(go);
            }
            foreach (GameObject g in tree)
            {
                foreach (Component c in g.m_components.ToArray())
                {
                    if (c.m_awake && !c.m_destroyed)
                    {
                        Msg.Send(c, Msg.For(c.GetType()).OnDestroy);
                    }
                }
            }
            go.m_transform.Detach();
            foreach (GameObject g in tree)
            {
                g.m_destroyed = true;
                foreach (Component c in g.m_components)
                {
                    Gone(c);
                }
            }
            Resources.Forget(go);
        }

        static void Gone(Component c)
        {
            c.m_destroyed = true;
            if (c is MonoBehaviour mb)
            {
                StopCoroutines(mb);
                CancelInvokes(mb, null);
            }
        }

        // A message to every awake component of the active objects.
        static void Broadcast(Func<Msg, MethodInfo> pick, object[] args)
        {
            foreach (GameObject root in Roots.ToArray())
            {
                if (!root.activeInHierarchy)
                {
                    continue;
                }
                foreach (GameObject g in Tree(root))
                {
                    if (!g.activeInHierarchy)
                    {
                        continue;
                    }
                    foreach (Component c in g.m_components.ToArray())
                    {
                        if (c.m_awake && !c.m_destroyed)
                        {
                            Msg.Send(c, pick(Msg.For(c.GetType())), args);
                        }
                    }
                }
            }
        }
    }

    // The engine messages a type declares (any access level, the most derived declaration), found once per type.
    internal sealed class Msg
    {
        static readonly Dictionary<Type, Msg> s_cache = new Dictionary<Type, Msg>();
        internal MethodInfo Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy, Quit, Pause, Focus, Dims;
        internal bool Ticks;

        internal static Msg For(Type t)
        {
            if (!s_cache.TryGetValue(t, out Msg m))
            {
                m = new Msg
                {
                    Awake = Find(t, "Awake", Type.EmptyTypes),
                    OnEnable = Find(t, "OnEnable", Type.EmptyTypes),
                    Start = Find(t, "Start", Type.EmptyTypes),
                    FixedUpdate = Find(t, "FixedUpdate", Type.EmptyTypes),
                    Update = Find(t, "Update", Type.EmptyTypes),
                    LateUpdate = Find(t, "LateUpdate", Type.EmptyTypes),
                    OnDisable = Find(t, "OnDisable", Type.EmptyTypes),
                    OnDestroy = Find(t, "OnDestroy", Type.EmptyTypes),
                    Quit = Find(t, "OnApplicationQuit", Type.EmptyTypes),
                    Pause = Find(t, "OnApplicationPause", new[] { typeof(bool) }),
                    Focus = Find(t, "OnApplicationFocus", new[] { typeof(bool) }),
                    Dims = Find(t, "OnRectTransformDimensionsChange", Type.EmptyTypes),
                };
                m.Ticks = m.Start != null || m.FixedUpdate != null || m.Update != null || m.LateUpdate != null;
                s_cache[t] = m;
            }
            return m;
        }

        internal static MethodInfo Find(Type t, string name, Type[] args)
        {
            for (; t != null && t != typeof(Object); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, args, null);
                if (m != null && !m.IsAbstract && !m.ContainsGenericParameters)
                {
                    return m;
                }
            }
            return null;
        }

        // Calls the message; an exception is logged and the caller goes on, as in Unity.
        internal static object Send(Object target, MethodInfo m, object[] args = null)
        {
            if (m == null)
            {
                return null;
            }
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }
    }
}
