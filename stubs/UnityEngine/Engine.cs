// Plain stand-in for the Unity engine: the world that Unity's player loop keeps. It holds the scene
// objects, runs one fixed 0.02 s frame at a time in Unity's order, and is the host's way in.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Every frame here lasts exactly 0.02 s, unlike Unity, where the length of a frame follows
        /// the real frame rate.
        /// </summary>
        public const float FrameTime = 0.02f;
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<InvokeCall> invokes = new List<InvokeCall>();
        static readonly List<Object> pendingDestroys = new List<Object>();
        static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
        static string pendingScene;
        internal static double now;
        public static int FrameCount { get; private set; }

        /// <summary>While set, new GameObjects are prefab assets: never run, never found.</summary>
        public static bool BuildingAssets { get; set; }
        /// <summary>While set, AddComponent and SetParent wait with Awake (the scene is being built).</summary>
        internal static bool Suspended { get; private set; }
        public static string ActiveSceneName { get; private set; } = "";
        /// <summary>Every line the engine prints: logs, errors, sounds and scene loads.</summary>
        public static readonly List<string> Output = new List<string>();
        public static Action<string> Printer = Console.WriteLine;

        class InvokeCall { public MonoBehaviour owner; public string method; public double due; public float repeat; public int frameAdded; }

        public static void Print(string line) { Output.Add(line); Printer?.Invoke(line); }

        /// <summary>Bumped whenever objects or components come, go or change activity, so queries can cache.</summary>
        internal static int Version;
        internal static void Register(GameObject go) { if (!go.isAsset) { objects.Add(go); Version++; } }
        internal static IEnumerable<T> FindAll<T>()
        {
            foreach (var g in objects.ToArray())
            {
                if (g.destroyed || !g.activeInHierarchy) continue;
                if (g is T t) yield return t;
                foreach (var c in g.components.ToArray())
                    if (!c.destroyed && c is T tc) yield return tc;
            }
        }
        /// <summary>The active scene objects with their live components, in creation order.</summary>
        public static IEnumerable<GameObject> Objects => objects.Where(g => !g.destroyed).ToArray();

        // ---------------------------------------------------------------- messages
        static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();
        public static MethodInfo FindMethod(Type type, string name)
        {
            if (methodCache.TryGetValue((type, name), out var m)) return m;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .FirstOrDefault(x => x.Name == name);
                if (m != null) break;
            }
            methodCache[(type, name)] = m;
            return m;
        }
        /// <summary>Calls the named message on one behaviour, logging what it throws as Unity does.</summary>
        public static bool Send(MonoBehaviour b, string name, object arg = null)
        {
            var m = FindMethod(b.GetType(), name);
            if (m == null) return false;
            var ps = m.GetParameters();
            object[] args = ps.Length == 0 ? null : new object[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
            try { m.Invoke(b, args); }
            catch (TargetInvocationException e) { Print("[error] " + e.InnerException); }
            return true;
        }
        public static void SendToObject(GameObject go, string name, object arg = null)
        {
            foreach (var b in go.components.OfType<MonoBehaviour>().ToArray())
                if (!b.destroyed) Send(b, name, arg);
        }

        // ---------------------------------------------------------------- awake and start
        internal static void AwakeComponent(Component c)
        {
            if (c is MonoBehaviour b && !b.awoken && !b.destroyed)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
        }
        internal static void AwakeTree(GameObject go)
        {
            if (go.isAsset || go.destroyed || !go.activeInHierarchy) return;
            foreach (var c in go.components.ToArray()) AwakeComponent(c);
            foreach (Transform t in go.transform) AwakeTree(t.gameObject);
        }

        // ---------------------------------------------------------------- instantiate
        internal static Object Clone(Object original, (Vector3 pos, Quaternion rot)? at, Transform parent, bool worldStays)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            bool building = BuildingAssets, suspended = Suspended;
            BuildingAssets = false; Suspended = true;
            GameObject copy;
            try
            {
                copy = CopyTree(src, map);
                copy.name = src.name + "(Clone)";
                foreach (var pair in map.ToArray())
                    if (pair.Key is Component from && !(from is Transform)) Serialization.CopyFields(from, (Component)pair.Value, map);
                if (parent != null) copy.transform.SetParent(parent, worldStays);
                if (at.HasValue) { copy.transform.position = at.Value.pos; copy.transform.rotation = at.Value.rot; }
            }
            finally { BuildingAssets = building; Suspended = suspended; }
            if (!Suspended && !BuildingAssets) AwakeTree(copy);
            return (Object)map[original];
        }
        static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name) { tag = src.tag, layer = src.layer, keepOnLoad = false };
            if (!src.activeSelf) go.SetActive(false);
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            go.transform.localScale = src.transform.localScale;
            foreach (var c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(nc);
                map[c] = nc;
            }
            foreach (Transform child in src.transform)
            {
                if (child.destroyed) continue;
                var cc = CopyTree(child.gameObject, map);
                cc.transform.SetParent(go.transform, false);
            }
            return go;
        }

        // ---------------------------------------------------------------- coroutines and invoke
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            var co = new Coroutine(owner, routine);
            Advance(co);
            if (!co.done) coroutines.Add(co);
            return co;
        }
        static void Advance(Coroutine co)
        {
            co.waitFor = null;
            co.waitUntil = 0;
            while (!co.done)
            {
                var top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Print("[error] " + e); co.done = true; return; }
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) co.done = true;
                    continue;
                }
                switch (top.Current)
                {
                    case WaitForSeconds w: co.waitUntil = (float)(now + w.seconds); return;
                    case IEnumerator inner: co.stack.Push(inner); continue;
                    case Coroutine other: co.waitFor = other; return;
                    default: return;
                }
            }
        }
        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat) =>
            invokes.Add(new InvokeCall { owner = owner, method = method, due = now + time, repeat = repeat, frameAdded = FrameCount });
        internal static void CancelInvoke(MonoBehaviour owner, string method) =>
            invokes.RemoveAll(i => ReferenceEquals(i.owner, owner) && (method == null || i.method == method));

        // ---------------------------------------------------------------- destroy
        internal static void ScheduleDestroy(Object obj, float t)
        {
            obj.destroyAt = (float)(now + t);
            if (!pendingDestroys.Contains(obj)) pendingDestroys.Add(obj);
        }
        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            Version++;
            if (obj is Transform tr) obj = tr.gameObject;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform) DestroyNow(child.gameObject);
                go.transform.parent?.children.Remove(go.transform);
                go.destroyed = true;
                foreach (var c in go.components.ToArray()) DestroyComponent(c);
                objects.Remove(go);
            }
            else if (obj is Component c)
            {
                DestroyComponent(c);
                c.go?.components.Remove(c);
            }
            else obj.destroyed = true;
        }
        static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            c.destroyed = true;
            if (c is MonoBehaviour b && b.awoken && !c.go.isAsset) Send(b, "OnDestroy");
        }

        // ---------------------------------------------------------------- scenes
        public static void RegisterScene(string name, Action build) => sceneBuilders[name] = build;
        internal static void RequestLoad(string name) => pendingScene = name;

        /// <summary>Destroys every object not kept by DontDestroyOnLoad, builds the named scene, then runs its Awakes.</summary>
        public static void LoadSceneNow(string name)
        {
            if (!sceneBuilders.TryGetValue(name, out var build))
            {
                Print("[error] Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            foreach (var go in objects.ToArray())
                if (!go.destroyed && go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
            coroutines.RemoveAll(c => c.owner.destroyed);
            invokes.RemoveAll(i => i.owner.destroyed);
            pendingDestroys.RemoveAll(o => o.destroyed);
            ActiveSceneName = name;
            Print("[scene] " + name);
            int first = objects.Count;
            Suspended = true;
            try { build(); }
            finally { Suspended = false; }
            foreach (var go in objects.Skip(first).ToArray())
                if (go.transform.parent == null) AwakeTree(go);
        }

        /// <summary>Forgets the whole world: every object, prefab use, timer, input and the clock.</summary>
        public static void Reset()
        {
            foreach (var go in objects.ToArray()) { go.destroyed = true; foreach (var c in go.components) c.destroyed = true; }
            objects.Clear(); coroutines.Clear(); invokes.Clear(); pendingDestroys.Clear();
            pendingScene = null; now = 0; FrameCount = 0; ActiveSceneName = "";
            Time.timeScale = 1; Time.deltaTime = 0;
            Output.Clear();
            Input.ResetState();
            Physics2D.ResetState();
        }

        // ---------------------------------------------------------------- the frame
        /// <summary>The behaviours of the active objects, taken before any of them runs.</summary>
        static MonoBehaviour[] Behaviours() =>
            objects.Where(g => !g.destroyed && g.activeInHierarchy)
                   .SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray();

        static void Run(string message)
        {
            foreach (var b in Behaviours())
                if (!b.destroyed && b.started && b.enabled && b.gameObject.activeInHierarchy) Send(b, message);
        }

        /// <summary>Runs one frame of 0.02 s in Unity's order.</summary>
        public static void Step()
        {
            FrameCount++;
            // deltaTime is always 0.02 times timeScale here, so it is 0 when time is stopped,
            // whereas in Unity it varies from frame to frame.
            Time.deltaTime = FrameTime * Time.timeScale;
            now += Time.deltaTime;
            Input.BeginFrame();

            foreach (var b in Behaviours())
                if (!b.destroyed && b.awoken && !b.started && b.enabled && b.gameObject.activeInHierarchy)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            // FixedUpdate runs exactly once per frame here, and not at all while timeScale is 0;
            // Unity instead runs it as many times as fixed steps fit into the elapsed time, which
            // can be zero, one or several.
            if (Time.timeScale > 0)
            {
                Run("FixedUpdate");
                Physics2D.Step(Time.deltaTime);
                Physics2D.SendTriggers();
            }
            Input.SendMouseMessages();
            Run("Update");

            foreach (var co in coroutines.ToArray())
            {
                if (co.done || co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { co.done = true; continue; }
                if (co.waitFor != null && !co.waitFor.done) continue;
                if (now + 1e-5 < co.waitUntil) continue;
                Advance(co);
            }
            coroutines.RemoveAll(c => c.done);

            foreach (var call in invokes.ToArray())
            {
                if (call.owner.destroyed) { invokes.Remove(call); continue; }
                if (call.frameAdded == FrameCount || now + 1e-5 < call.due || !call.owner.gameObject.activeInHierarchy) continue;
                if (call.repeat > 0) call.due += call.repeat; else invokes.Remove(call);
                if (!Send(call.owner, call.method))
                    Print("[error] Trying to Invoke method: " + call.owner.GetType().Name + "." + call.method + " couldn't be called.");
            }

            foreach (var a in FindAll<Animator>().ToArray()) a.Advance(Time.deltaTime);

            foreach (var obj in pendingDestroys.ToArray())
                if (obj.destroyed || now + 1e-5 >= obj.destroyAt) { pendingDestroys.Remove(obj); DestroyNow(obj); }

            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                LoadSceneNow(name);
            }
        }

        /// <summary>Runs as many 0.02 s frames as fit in the given seconds.</summary>
        public static void Wait(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames; i++) Step();
        }
    }

    public static class Time
    {
        public static float time => (float)Engine.now;
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }
}
