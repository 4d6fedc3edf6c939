// Stand-in for the engine's player loop (not the engine's code): the frame, messages found by
// name, coroutines, Invoke, Destroy, Instantiate, scenes built by the host and Resources.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static class EngineLoop
    {
        static List<GameObject> objects = new List<GameObject>();
        static List<Component> pendingLoad = new List<Component>();
        static List<Object> pendingDestroy = new List<Object>();
        static List<KeyValuePair<Object, float>> delayedDestroy = new List<KeyValuePair<Object, float>>();
        static ConditionalWeakTable<Component, State> states = new ConditionalWeakTable<Component, State>();
        static bool loading;

        class State { public bool awoken, started; }
        static State Of(Component c) { return states.GetOrCreateValue(c); }

        /// <summary>Messages and exceptions that scripts raised (stand-in only, for the host and tests).</summary>
        public static readonly List<string> Errors = new List<string>();

        internal static void Register(GameObject go) { objects.Add(go); }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && !go.isAsset) yield return go;
        }

        static bool Live(Component c) { return !c.destroyed && !c.gameObject.isAsset && c.gameObject.activeInHierarchy; }

        internal static void Added(Component c)
        {
            if (loading) pendingLoad.Add(c);
            else if (Live(c)) Activate(c);
        }

        internal static void Activate(Component c)
        {
            if (loading || c.gameObject.isAsset) return;
            State s = Of(c);
            if (!s.awoken)
            {
                s.awoken = true;
                Messages.Send(c, "Awake");
                if (c.destroyed || !c.gameObject.activeInHierarchy) return;
            }
            if (c is Behaviour b && b.enabled) Messages.Send(c, "OnEnable");
        }

        internal static void Deactivate(Component c)
        {
            if (!Of(c).awoken) return;
            if (c is Behaviour b && b.enabled) Messages.Send(c, "OnDisable");
            if (c is MonoBehaviour m) Coroutines.StopAll(m);
        }

        internal static void Enabled(Behaviour b) { if (Of(b).awoken) Messages.Send(b, "OnEnable"); }
        internal static void Disabled(Behaviour b) { if (Of(b).awoken) Messages.Send(b, "OnDisable"); }

        internal static void Loaded()
        {
            loading = false;
            List<Component> list = pendingLoad;
            pendingLoad = new List<Component>();
            foreach (Component c in list)
                if (Live(c) && !Of(c).awoken) Activate(c);
            DestroyPending(); // what Awake destroyed goes before the scene's first frame, so it never starts
        }

        internal static void BeginLoad() { loading = true; }

        /// <summary>The scripts as of the last Start pass: only a Start can add one that the frame's messages reach.</summary>
        static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();

        static List<MonoBehaviour> Behaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject go in SceneObjects())
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour m) list.Add(m);
            return list;
        }

        static void RunStarts()
        {
            bool any = true;
            while (any)
            {
                any = false;
                behaviours = Behaviours();
                foreach (MonoBehaviour m in behaviours)
                {
                    State s = Of(m);
                    if (!s.awoken || s.started || !m.isActiveAndEnabled || m.destroyed) continue;
                    s.started = true;
                    any = true;
                    object r = Messages.Send(m, "Start");
                    if (r is IEnumerator e && !m.destroyed) m.StartCoroutine(e);
                }
            }
        }

        static void SendAll(string message)
        {
            foreach (MonoBehaviour m in behaviours)
                if (!m.destroyed && Of(m).started && m.isActiveAndEnabled) Messages.Send(m, message);
        }

        /// <summary>One frame of dt seconds.</summary>
        public static void Step(float dt = 0.02f)
        {
            Time.BeginFrame(dt);
            RunStarts();
            // FixedUpdate is sent once per frame and physics then advances by the whole scaled
            // frame time. In the engine, FixedUpdate runs zero or more times a frame, once per
            // fixedDeltaTime step of accumulated time, and physics advances in those fixed steps.
            // Here fixedDeltaTime is never read, so a frame of 0.05 seconds gives one FixedUpdate,
            // where the engine, with the default 0.02, would give two or three.
            if (Time.timeScale > 0) SendAll("FixedUpdate");
            Physics.Simulate(Time.deltaTime);
            Physics.SendTriggers();
            RunStarts();
            SendAll("Update");
            Coroutines.Tick(false);
            Invokes.Tick();
            SendAll("LateUpdate");
            // OnGUI is sent once per frame here. The engine calls it several times a frame, at
            // least once for layout and once for repaint, plus once per input event.
            SendAll("OnGUI");
            Coroutines.Tick(true);
            DestroyPending();
            SceneManagement.SceneManager.LoadPending();
            Input.EndFrame();
        }

        public static void Run(int frames, float dt = 0.02f)
        {
            for (int i = 0; i < frames; i++) Step(dt);
        }

        /// <summary>Destroys every object and clears scenes, Time, Input, PlayerPrefs in memory and the stand-in's statics.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray()) go.destroyed = true;
            foreach (Component c in pendingLoad) c.destroyed = true;
            objects.Clear(); pendingLoad.Clear(); pendingDestroy.Clear(); delayedDestroy.Clear(); behaviours.Clear();
            states = new ConditionalWeakTable<Component, State>();
            loading = false;
            Errors.Clear();
            Coroutines.Clear();
            Invokes.Clear();
            Time.Reset();
            Input.Reset();
            PlayerPrefs.Unload();
            Physics.Reset();
            Resources.Clear();
            SceneManagement.SceneManager.Clear();
            Application.Reset();
            AudioListener.volume = 1f;
            Debug.isDebugBuild = true;
            Random.ResetState();
            UnityEngine.EventSystems.EventSystem.current = null;
            Heyzap.HeyzapAds.ResetStandIn();
        }

        internal static void DestroyAtEndOfFrame(Object o) { if (!pendingDestroy.Contains(o)) pendingDestroy.Add(o); }
        internal static void DestroyLater(Object o, float time) { delayedDestroy.Add(new KeyValuePair<Object, float>(o, time)); }

        static void DestroyPending()
        {
            foreach (var d in delayedDestroy.ToArray())
                if (Time.time >= d.Value) { delayedDestroy.Remove(d); DestroyAtEndOfFrame(d.Key); }
            while (pendingDestroy.Count > 0)
            {
                Object o = pendingDestroy[0];
                pendingDestroy.RemoveAt(0);
                DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                DestroyHierarchy(go);
            }
            else if (o is Component c && !(c is Transform))
            {
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
            }
            else if (!(o is Transform)) o.destroyed = true;
        }

        static void DestroyHierarchy(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToArray()) DestroyHierarchy(child.gameObject);
            foreach (Component c in go.components.ToArray()) DestroyComponent(c);
            go.destroyed = true;
            objects.Remove(go);
        }

        static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            if (Of(c).awoken)
            {
                if (c is Behaviour b && b.enabled && c.gameObject.activeInHierarchy) Messages.Send(c, "OnDisable");
                Messages.Send(c, "OnDestroy");
            }
            if (c is MonoBehaviour m) { Coroutines.StopAll(m); Invokes.Cancel(m, null); }
            c.destroyed = true;
        }

        /// <summary>Destroys every root not kept by DontDestroyOnLoad (a scene load).</summary>
        internal static void UnloadScene()
        {
            foreach (GameObject go in SceneObjects())
                if (go.transform.parent == null && !go.keptOnLoad) DestroyNow(go);
        }

        internal static void MakeAsset(GameObject go)
        {
            go.isAsset = true;
            objects.Remove(go);
            pendingLoad.RemoveAll(c => c.gameObject == go);
            foreach (Transform child in go.transform.children) MakeAsset(child.gameObject);
        }
    }

    static class Messages
    {
        static Dictionary<KeyValuePair<Type, string>, MethodInfo> cache = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();

        internal static MethodInfo Find(Type type, string name)
        {
            var key = new KeyValuePair<Type, string>(type, name);
            if (cache.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length <= 1) { found = m; break; }
            cache[key] = found;
            return found;
        }

        internal static object Send(Component c, string name, object arg = null)
        {
            if (!(c is MonoBehaviour)) return null;
            MethodInfo m = Find(c.GetType(), name);
            if (m == null) return null;
            return Call(c, m, m.GetParameters().Length == 1 ? new[] { arg } : new object[0]);
        }

        internal static object Call(object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done, endOfFrame;
        internal int resumeFrame;
        internal float resumeTime;
        internal object waitFor;
    }

    static class Coroutines
    {
        static List<Coroutine> running = new List<Coroutine>();
        static bool inEndOfFrame;

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            Advance(co);
            if (!co.done) running.Add(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            co.waitFor = null; co.endOfFrame = false; co.resumeTime = 0;
            while (true)
            {
                IEnumerator top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); co.done = true; return; }
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) { co.done = true; return; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.resumeFrame = Time.frameCount + 1;
                if (y is WaitForSeconds w) co.resumeTime = Time.time + w.seconds;
                else if (y is WaitForEndOfFrame) { co.endOfFrame = true; co.resumeFrame = inEndOfFrame ? Time.frameCount + 1 : Time.frameCount; }
                else if (y is Coroutine || y is WWW) co.waitFor = y;
                return;
            }
        }

        static bool Ready(Coroutine co)
        {
            if (Time.frameCount < co.resumeFrame || Time.time < co.resumeTime) return false;
            if (co.waitFor is Coroutine other) return other.done;
            if (co.waitFor is WWW www) return www.isDone;
            return true;
        }

        internal static void Tick(bool endOfFrame)
        {
            inEndOfFrame = endOfFrame;
            foreach (Coroutine co in running.ToArray())
            {
                if (co.done || co.owner.destroyed) { co.done = true; running.Remove(co); continue; }
                if (co.endOfFrame != endOfFrame || !Ready(co)) continue;
                Advance(co);
                if (co.done) running.Remove(co);
            }
            inEndOfFrame = false;
        }

        internal static void Stop(Coroutine co) { if (co != null) { co.done = true; running.Remove(co); } }
        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine co in running.ToArray()) if (co.owner == (object)owner) Stop(co);
        }
        internal static void Clear() { running.Clear(); }
    }

    static class Invokes
    {
        class Entry { public MonoBehaviour owner; public string method; public float time, rate; }
        static List<Entry> entries = new List<Entry>();

        internal static void Add(MonoBehaviour owner, string method, float time, float rate)
        {
            entries.Add(new Entry { owner = owner, method = method, time = Time.time + time, rate = rate });
        }

        internal static void Tick()
        {
            foreach (Entry e in entries.ToArray())
            {
                if (!entries.Contains(e) || Time.time < e.time) continue;
                if (e.owner.destroyed) { entries.Remove(e); continue; }
                if (e.rate > 0) e.time += e.rate; else entries.Remove(e);
                MethodInfo m = Messages.Find(e.owner.GetType(), e.method);
                if (m != null) Messages.Call(e.owner, m, new object[0]);
            }
        }

        internal static void Cancel(MonoBehaviour owner, string method)
        {
            entries.RemoveAll(e => e.owner == (object)owner && (method == null || e.method == method));
        }
        internal static void Clear() { entries.Clear(); }
    }

    /// <summary>Instantiate: clones a hierarchy with its components' serialized field values.</summary>
    static class Cloner
    {
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if (original is GameObject || original is Component)
            {
                GameObject source = original as GameObject ?? ((Component)original).gameObject;
                var map = new Dictionary<Object, Object>();
                GameObject root = CloneObjects(source, map);
                root.name = source.name + "(Clone)";
                foreach (var pair in map)
                    if (pair.Key is Component c) CopyFields(c, (Component)pair.Value, map);
                root.transform.position = position ?? source.transform.position;
                root.transform.rotation = rotation ?? source.transform.rotation;
                root.transform.localScale = source.transform.localScale;
                foreach (var pair in map)
                    if (pair.Value is Component c && !(c is Transform)) EngineLoop.Added(c);
                return original is GameObject ? root : map[original];
            }
            return original.ShallowCopy();
        }

        static GameObject CloneObjects(GameObject source, Dictionary<Object, Object> map)
        {
            var go = source.transform is RectTransform ? new GameObject(source.name, typeof(RectTransform)) : new GameObject(source.name);
            go.tag = source.tag;
            go.layer = source.layer;
            map[source] = go;
            map[source.transform] = go.transform;
            if (!source.activeSelf) go.SetActive(false);
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType());
                copy.gameObject = go;
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject cc = CloneObjects(child.gameObject, map);
                cc.transform.SetParent(go.transform, false);
            }
            return go;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            Assembly engine = typeof(Object).Assembly;
            for (Type t = from.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (t.Assembly != engine && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    f.SetValue(to, Copy(f.GetValue(from), map));
                }
        }

        static object Copy(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            if (value is Array a)
            {
                var copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(Copy(a.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Copy(item, map));
                return copy;
            }
            // A nested serializable class is copied field by field, private and non-serialized
            // fields included. The engine's clone carries only the fields it serializes, so fields
            // it skips keep whatever the new instance's constructor set. Any other reference
            // object falls through to the end and is shared with the original, not rebuilt as the
            // engine would.
            if (value != null && value.GetType().IsClass && value.GetType().IsSerializable && !(value is string))
            {
                object copy = RuntimeHelpers.GetUninitializedObject(value.GetType());
                foreach (FieldInfo f in value.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    f.SetValue(copy, Copy(f.GetValue(value), map));
                return copy;
            }
            return value;
        }
    }

    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;

        internal static void BeginFrame(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            // The frame time is used as given, with no cap. The engine limits deltaTime by
            // Time.maximumDeltaTime, so a long step here advances time, Invoke and WaitForSeconds
            // further than one engine frame would.
            deltaTime = dt * timeScale;
            time += deltaTime;
        }

        internal static void Reset()
        {
            deltaTime = unscaledDeltaTime = time = 0;
            frameCount = 0;
            timeScale = 1f;
        }
    }

    public static class Resources
    {
        static Dictionary<string, Object> assets = new Dictionary<string, Object>();

        /// <summary>Stand-in only: the host supplies an asset; a GameObject becomes a prefab outside the scene.</summary>
        public static void Register(string path, Object asset)
        {
            if (asset is GameObject go) EngineLoop.MakeAsset(go);
            assets[path] = asset;
        }

        public static Object Load(string path) { return assets.TryGetValue(path, out Object o) ? o : null; }
        public static Object Load(string path, Type systemTypeInstance)
        {
            Object o = Load(path);
            return o != null && systemTypeInstance.IsInstanceOfType(o) ? o : null;
        }
        public static T Load<T>(string path) where T : Object { return Load(path) as T; }
        internal static void Clear() { assets.Clear(); }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static string pending;
        static Scene active;

        /// <summary>Stand-in only: how the host supplies a scene, built in code.</summary>
        public static void Register(string name, Action build) { builders[name] = build; }

        public static void LoadScene(string sceneName)
        {
            if (!builders.ContainsKey(sceneName)) { Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings"); return; }
            pending = sceneName;
        }

        public static Scene GetActiveScene() { return active; }

        internal static void LoadPending()
        {
            if (pending == null) return;
            string name = pending;
            pending = null;
            EngineLoop.UnloadScene();
            active = new Scene { name = name };
            EngineLoop.BeginLoad();
            try { builders[name](); }
            finally { EngineLoop.Loaded(); }
        }

        internal static void Clear() { builders.Clear(); pending = null; active = new Scene(); }
    }
}
