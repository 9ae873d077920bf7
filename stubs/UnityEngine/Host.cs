// Stand-in for the engine's player loop, driven by the example and the tests (not an engine type).
// Here: scene builders registered by name; Frame() runs one 1/60 s frame (Start of new scripts, FixedUpdate,
// Update, Invokes, coroutines, the FrameUpdate event for tweens, then pending Destroys and a pending scene
// load); the input setters; pause/focus/quit messages; MakePrefab (an object kept out of the scene as an
// asset to clone); Reset for tests. While a builder runs (Building),
// Awake/OnEnable wait until it returns, then run in creation order.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Runs a simulated player loop over static state. Each component gets a creation number, and
    /// script messages are found by name through reflection, cached by type, name and argument
    /// count, and called only when declared below MonoBehaviour. Each Frame advances time and runs
    /// Start for awake, enabled scripts. It then runs one FixedUpdate and one Update per script,
    /// followed by Invokes, coroutines and FrameUpdate handlers, and finally the pending Destroys
    /// and any requested scene load. Unlike the engine, FixedUpdate runs exactly once per frame
    /// instead of on its own fixed step, and loading an unregistered scene throws instead of
    /// logging an error.
    /// </summary>
    public static class Host
    {
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<GameObject> prefabs = new List<GameObject>();
        static readonly List<Component> registry = new List<Component>();
        static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static long nextOrder;
        static string pendingScene;
        internal static string activeScene = "";

        /// <summary>Tween engines step here, after the coroutines and before the frame's Destroys.</summary>
        public static event Action FrameUpdate;

        /// <summary>Raised by Reset, for stand-ins that keep their own state (tweens).</summary>
        public static event Action Cleared;

        /// <summary>True while a scene builder runs: Awake/OnEnable wait until it returns.</summary>
        public static bool Building { get; private set; }

        /// <summary>Exceptions thrown by the game's scripts: printed to stderr and kept here; the loop goes on.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        public static IEnumerable<GameObject> Roots
        {
            get
            {
                List<GameObject> alive = new List<GameObject>();
                foreach (GameObject go in roots) if (!go.destroyed) alive.Add(go);
                return alive;
            }
        }

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        /// <summary>Makes a built object a prefab asset: out of the scene (not a root, not found, never awake,
        /// kept across scene loads), while its own active state is what its clones get.</summary>
        public static GameObject MakePrefab(GameObject go)
        {
            bool wasActive = go.activeInHierarchy;
            if (go.transform.parent != null) go.transform.Detach();
            roots.Remove(go);
            go.prefab = true;
            if (!prefabs.Contains(go)) prefabs.Add(go);
            if (wasActive) ActivationChanged(go);
            return go;
        }

        /// <summary>Loads a scene now (outside a frame): the first scene, or a jump for tests.</summary>
        public static void Start(string scene) => LoadNow(scene);

        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / Time.FrameSeconds - 1e-3);
            for (int i = 0; i < frames; i++) Frame();
        }

        public static void Frame()
        {
            Time.Advance();

            foreach (MonoBehaviour mb in Scripts())
            {
                if (mb.destroyed || mb.started || !mb.awoken || !mb.onEnabled) continue;
                mb.started = true;
                if (Call(mb, "Start") is IEnumerator routine) Coroutines.Start(mb, routine, "Start");
            }
            foreach (MonoBehaviour mb in Scripts())
                if (mb.started && mb.onEnabled && !mb.destroyed) Call(mb, "FixedUpdate");
            foreach (MonoBehaviour mb in Scripts())
                if (mb.started && mb.onEnabled && !mb.destroyed) Call(mb, "Update");

            RunInvokes();
            Coroutines.Step();

            if (FrameUpdate != null)
                foreach (Action a in FrameUpdate.GetInvocationList())
                {
                    try { a(); }
                    catch (Exception e) { Report(e, null, "FrameUpdate"); }
                }

            FlushDestroys();
            if (pendingScene != null) LoadNow(pendingScene);
            Input.EndFrame();
            registry.RemoveAll(c => c.destroyed);
        }

        // ---- application messages
        public static void Pause(bool paused) => Broadcast("OnApplicationPause", paused);

        public static void Focus(bool focused) => Broadcast("OnApplicationFocus", focused);

        /// <summary>OnApplicationQuit to every script, then every object is destroyed (OnDisable, OnDestroy).</summary>
        public static void Quit()
        {
            Broadcast("OnApplicationQuit", null);
            foreach (GameObject root in roots.ToArray()) DestroyNow(root);
            FlushDestroys();
            pendingScene = null;
        }

        static void Broadcast(string message, object arg)
        {
            foreach (MonoBehaviour mb in Scripts())
                if (!mb.destroyed && mb.awoken && mb.gameObject.activeInHierarchy)
                    Call(mb, message, arg == null ? new object[0] : new[] { arg });
        }

        /// <summary>For tests: drops every object and prefab (no callbacks), pending work, time, input, the
        /// PlayerPrefs cache; Random back to seed 0, Screen to 1080x1920; keeps the registered scenes; raises Cleared.</summary>
        public static void Reset()
        {
            foreach (Component c in registry) c.destroyed = true;
            foreach (GameObject root in roots) MarkDestroyed(root);
            foreach (GameObject prefab in prefabs) MarkDestroyed(prefab);
            roots.Clear();
            prefabs.Clear();
            registry.Clear();
            pendingDestroy.Clear();
            invokes.Clear();
            Coroutines.Clear();
            pendingScene = null;
            activeScene = "";
            Building = false;
            Errors.Clear();
            Time.Clear();
            Input.Clear();
            Random.InitState(0);
            Screen.width = 1080;
            Screen.height = 1920;
            PlayerPrefs.Reload();
            Cleared?.Invoke();
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components) c.destroyed = true;
            foreach (Transform child in go.transform.children) MarkDestroyed(child.gameObject);
        }

        // ---- input (the edges last until the end of the next frame)
        public static void SetMouse(Vector3 screenPosition) => Input.mouse = screenPosition;

        public static void MouseDown()
        {
            Input.held = true;
            Input.downEdge = true;
        }

        public static void MouseUp()
        {
            Input.held = false;
            Input.upEdge = true;
        }

        public static void PressKey(KeyCode key) => Input.keyEdge = key;

        // ---- scenes
        internal static void RequestLoad(string name)
        {
            if (!scenes.ContainsKey(name))
                throw new ArgumentException("Scene '" + name + "' couldn't be loaded because it has not been registered with the host.");
            pendingScene = name;
        }

        static void LoadNow(string name)
        {
            if (!scenes.TryGetValue(name, out Action build))
                throw new ArgumentException("No scene builder registered for '" + name + "'.");
            pendingScene = null;
            FlushDestroys();
            foreach (GameObject root in roots.ToArray())
                if (!root.persistent) DestroyNow(root);
            FlushDestroys();
            activeScene = name;
            Building = true;
            try { build(); }
            finally { Building = false; }
            foreach (MonoBehaviour mb in Scripts()) Sync(mb);
            FlushDestroys();
        }

        // ---- objects and components
        internal static void Register(Component c)
        {
            c.order = nextOrder++;
            registry.Add(c);
        }

        internal static IEnumerable<Component> Components() => registry.ToArray();

        static List<MonoBehaviour> Scripts()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (Component c in registry)
                if (c is MonoBehaviour mb && !c.destroyed) list.Add(mb);
            return list;
        }

        internal static void AddRoot(GameObject go)
        {
            if (!roots.Contains(go)) roots.Add(go);
        }

        internal static void RemoveRoot(GameObject go) => roots.Remove(go);

        internal static int RootIndex(GameObject go) => roots.IndexOf(go);

        internal static List<GameObject> RootList() => new List<GameObject>(roots);

        internal static void ComponentAdded(Component c)
        {
            if (c is MonoBehaviour mb) Sync(mb);
        }

        // Activity of an object changed: its scripts and those below it catch up.
        internal static void ActivationChanged(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb) Sync(mb);
            foreach (Transform child in go.transform.children.ToArray())
                if (!child.destroyed) ActivationChanged(child.gameObject);
        }

        // Brings a script's Awake/OnEnable/OnDisable up to its object's activity and its enabled flag.
        internal static void Sync(MonoBehaviour mb)
        {
            if (mb.destroyed) return;
            GameObject go = mb.gameObject;
            if (go.activeInHierarchy)
            {
                if (Building) return;
                if (!mb.awoken)
                {
                    mb.awoken = true;
                    Call(mb, "Awake");
                    if (mb.destroyed || !go.activeInHierarchy) return;
                }
                if (mb.enabledValue && !mb.onEnabled)
                {
                    mb.onEnabled = true;
                    Call(mb, "OnEnable");
                }
                else if (!mb.enabledValue && mb.onEnabled)
                {
                    mb.onEnabled = false;
                    Call(mb, "OnDisable");
                }
            }
            else
            {
                if (mb.onEnabled)
                {
                    mb.onEnabled = false;
                    Call(mb, "OnDisable");
                }
                Coroutines.StopAll(mb);
            }
        }

        internal static void ScheduleDestroy(Object obj)
        {
            if (!pendingDestroy.Contains(obj)) pendingDestroy.Add(obj);
        }

        static void FlushDestroys()
        {
            for (int guard = 0; pendingDestroy.Count > 0 && guard < 100; guard++)
            {
                Object[] batch = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (Object obj in batch) DestroyNow(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (!Object.Alive(obj)) return;
            switch (obj)
            {
                case GameObject go: DestroyGameObject(go); break;
                case Transform _: Console.Error.WriteLine("Can't destroy Transform component of '" + obj.name + "'."); break;
                case Component c: DestroyComponent(c); break;
                default: obj.destroyed = true; break;
            }
        }

        static void DestroyGameObject(GameObject go)
        {
            List<GameObject> all = new List<GameObject>();
            Collect(go, all);
            foreach (GameObject g in all)
                foreach (Component c in g.components.ToArray())
                    if (c is MonoBehaviour mb && mb.onEnabled && !mb.destroyed)
                    {
                        mb.onEnabled = false;
                        Call(mb, "OnDisable");
                    }
            foreach (GameObject g in all)
                foreach (Component c in g.components.ToArray())
                    if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) Call(mb, "OnDestroy");
            foreach (GameObject g in all)
            {
                if (g.destroyed) continue;
                g.destroyed = true;
                foreach (Component c in g.components)
                {
                    c.destroyed = true;
                    if (c is MonoBehaviour mb) Forget(mb);
                }
            }
            if (go.transform.parent != null) go.transform.Detach();
            else { roots.Remove(go); prefabs.Remove(go); }
        }

        static void Collect(GameObject go, List<GameObject> all)
        {
            if (go.destroyed) return;
            all.Add(go);
            foreach (Transform child in go.transform.children.ToArray()) Collect(child.gameObject, all);
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                if (mb.onEnabled)
                {
                    mb.onEnabled = false;
                    Call(mb, "OnDisable");
                }
                if (mb.awoken && !mb.destroyed) Call(mb, "OnDestroy");
                Forget(mb);
            }
            c.destroyed = true;
            c.gameObject.components.Remove(c);
        }

        static void Forget(MonoBehaviour mb)
        {
            Coroutines.StopAll(mb);
            invokes.RemoveAll(e => ReferenceEquals(e.owner, mb));
        }

        // ---- Invoke by name
        sealed class InvokeEntry
        {
            public MonoBehaviour owner;
            public string name;
            public MethodInfo method;
            public double due;
            public float rate;
        }

        internal static void AddInvoke(MonoBehaviour mb, string name, float time, float rate)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, 0);
            if (m == null)
            {
                Console.Error.WriteLine("Trying to Invoke method: " + mb.GetType().Name + "." + name + " couldn't be called.");
                return;
            }
            invokes.Add(new InvokeEntry { owner = mb, name = name, method = m, due = Time.timeDouble + time, rate = rate });
        }

        internal static void CancelInvoke(MonoBehaviour mb, string name) =>
            invokes.RemoveAll(e => ReferenceEquals(e.owner, mb) && (name == null || e.name == name));

        internal static bool IsInvoking(MonoBehaviour mb, string name) =>
            invokes.Exists(e => ReferenceEquals(e.owner, mb) && (name == null || e.name == name));

        static void RunInvokes()
        {
            foreach (InvokeEntry e in invokes.ToArray())
            {
                if (!invokes.Contains(e)) continue;   // cancelled meanwhile
                if (e.owner.destroyed) { invokes.Remove(e); continue; }
                if (Time.timeDouble + 1e-6 < e.due) continue;
                if (e.rate > 0f) e.due += e.rate;
                else invokes.Remove(e);
                Invoke(e.owner, e.method, new object[0], e.name);
            }
        }

        // ---- calling the scripts' methods by name
        static MethodInfo FindMethod(Type type, string name, int parameters)
        {
            if (methods.TryGetValue((type, name, parameters), out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length == parameters && !m.IsGenericMethodDefinition)
                    {
                        found = m;
                        break;
                    }
                if (found != null) break;
            }
            methods[(type, name, parameters)] = found;
            return found;
        }

        // An engine message (Awake, Update, ...): called when the script has it.
        static object Call(MonoBehaviour mb, string message, params object[] args)
        {
            MethodInfo m = FindMethod(mb.GetType(), message, args.Length);
            return m == null ? null : Invoke(mb, m, args, message);
        }

        // StartCoroutine(string): the method with that name, with or without its one argument.
        internal static object CallByName(MonoBehaviour mb, string name, object arg)
        {
            MethodInfo m = (arg != null ? FindMethod(mb.GetType(), name, 1) : null) ?? FindMethod(mb.GetType(), name, 0);
            if (m == null)
            {
                Console.Error.WriteLine("Coroutine '" + name + "' couldn't be started on " + mb.GetType().Name + ".");
                return null;
            }
            return Invoke(mb, m, m.GetParameters().Length == 1 ? new[] { arg } : new object[0], name);
        }

        static object Invoke(MonoBehaviour mb, MethodInfo m, object[] args, string what)
        {
            try { return m.Invoke(mb, args); }
            catch (TargetInvocationException e) { Report(e.InnerException ?? e, mb, what); }
            return null;
        }

        internal static void Report(Exception e, MonoBehaviour mb, string what)
        {
            Errors.Add(e);
            Console.Error.WriteLine(e.GetType().Name + " in " + (mb != null ? mb.GetType().Name + "." : "") + what + ": " + e.Message);
            Console.Error.WriteLine(e.StackTrace);
        }
    }
}
