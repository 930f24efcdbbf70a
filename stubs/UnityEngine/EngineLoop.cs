// Stand-in for the Unity engine (not Unity): the frame loop, life cycle, coroutines, scene loading,
// Instantiate and Destroy, Time, Application and Debug. The Player and the tests drive it.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static event Action Tick;
        private static readonly Dictionary<string, Type[]> scenes = new Dictionary<string, Type[]>();
        private static readonly Stopwatch clock = Stopwatch.StartNew();
        private static string pendingScene;
        private static bool sceneStarted;
        internal static int frame;
        internal static float time, deltaTime;

        public static bool QuitRequested { get; set; }

        // A scene is one root GameObject named after it, with these components added in order.
        public static void RegisterScene(string name, params Type[] components) { scenes[name] = components; }

        public static IEnumerable<GameObject> Roots { get { return objects.Where(o => o.transform.parent is null).ToList(); } }

        public static void Frame()
        {
            float now = (float)clock.Elapsed.TotalSeconds;
            // Time runs on the wall clock with no cap, so a long pause gives one large deltaTime
            // here, while Unity clamps deltaTime to Time.maximumDeltaTime.
            deltaTime = frame == 0 ? 0 : now - time;
            time = now;
            frame++;
            for (bool more = true; more;)
            {
                more = false;
                foreach (MonoBehaviour mb in behaviours.ToArray())
                    if (!mb.started && mb.onEnabled && !mb.destroyed) { mb.started = more = true; Call(mb, "Start"); }
            }
            sceneStarted = true;
            Guard(() => Tick?.Invoke());
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.started && mb.onEnabled && !mb.destroyed) Call(mb, "Update");
            foreach (MonoBehaviour mb in behaviours.ToArray())
                foreach (Coroutine co in mb.coroutines.ToArray())
                    if (mb.coroutines.Contains(co) && co.ready()) Step(mb, co);
            foreach (Object o in destroyQueue.ToArray()) DestroyNow(o);
            destroyQueue.Clear();
            if (pendingScene != null) BuildScene();
        }

        // Runs frames at about 30 a second until the condition holds or the time is up; says which.
        public static bool RunUntil(Func<bool> condition, double seconds)
        {
            var limit = Stopwatch.StartNew();
            while (!condition())
            {
                if (limit.Elapsed.TotalSeconds > seconds || QuitRequested) return condition();
                Frame();
                System.Threading.Thread.Sleep(33);
            }
            return true;
        }

        internal static void LoadScene(string name) { pendingScene = name; }

        private static void BuildScene()
        {
            string name = pendingScene;
            pendingScene = null;
            foreach (GameObject root in Roots) if (!root.keptOnLoad) DestroyNow(root);
            sceneStarted = false;
            var go = new GameObject(name);
            // A name never passed to RegisterScene throws KeyNotFoundException here, where Unity
            // logs an error that the scene cannot be loaded and loads nothing.
            foreach (Type t in scenes[name]) go.AddComponent(t);
        }

        internal static void Quit() { QuitRequested = true; Console.WriteLine("[Quit]"); }

        internal static void Guard(Action a)
        {
            try { a(); }
            catch (Exception e) { Console.WriteLine("[Exception] " + (e is TargetInvocationException ? e.InnerException : e)); }
        }

        // The game's messages (Awake, Start, Update, ...) are private: they are called by name.
        internal static void Call(MonoBehaviour mb, string message)
        {
            for (Type t = mb.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m != null) { Guard(() => m.Invoke(mb, null)); return; }
            }
        }

        internal static void Step(MonoBehaviour mb, Coroutine co)
        {
            bool more = false;
            Guard(() => more = co.routine.MoveNext());
            if (!more) { mb.coroutines.Remove(co); return; }
            object wait = co.routine.Current;
            int yieldFrame = frame;
            if (wait is WaitForSeconds w) { float until = time + w.seconds; co.ready = () => time >= until; }
            else if (wait is WWW www) co.ready = () => www.isDone;
            else co.ready = () => frame > yieldFrame;
        }

        internal static void Refresh(GameObject go)
        {
            bool now = go.activeInHierarchy;
            if (now != go.wasActive)
            {
                go.wasActive = now;
                foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
                    if (now) mb.Activate(); else mb.Deactivate();
            }
            foreach (Transform child in go.transform.children.ToArray()) Refresh(child.gameObject);
        }

        // A lookup stands for a component that the scene holds: once the scene has started it starts at once.
        internal static Component CreatedByLookup(GameObject go, Type type)
        {
            if (type.IsAbstract || !typeof(Component).IsAssignableFrom(type)) return null;
            Component c = go.AddComponent(type);
            if (sceneStarted && c is MonoBehaviour mb && mb.onEnabled && !mb.started) { mb.started = true; Call(mb, "Start"); }
            return c;
        }

        // What a scene would hold in the serialized fields: engine types before Awake, the game's own after it.
        internal static void FillSerializedFields(MonoBehaviour mb, bool gameTypes)
        {
            for (Type t = mb.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsPublic || f.IsDefined(typeof(NonSerializedAttribute)) || f.GetValue(mb) != null) continue;
                    bool engineType = f.FieldType.Assembly == typeof(Object).Assembly;
                    if (engineType == gameTypes) continue;
                    object value = Placeholder(mb, f.Name, f.FieldType);
                    if (value != null) f.SetValue(mb, value);
                }
        }

        private static object Placeholder(MonoBehaviour mb, string name, Type type)
        {
            // A list's item template is its grid's first child, as the scenes hold it.
            object grid = name == "item" ? mb.GetType().GetField("grid")?.GetValue(mb) : null;
            Transform parent = grid == null ? mb.transform : (grid as GameObject)?.transform ?? ((Component)grid).transform;
            if (type == typeof(GameObject)) return parent.Find(name).gameObject;
            if (typeof(Component).IsAssignableFrom(type)) return parent.Find(name).gameObject.GetComponent(type);
            if (type == typeof(Sprite)) return new Sprite { name = name };
            if (type == typeof(Texture2D)) return new Texture2D(1, 1) { name = name };
            if (type == typeof(AudioClip)) return new AudioClip { name = name };
            if (type == typeof(AnimationCurve)) return new AnimationCurve();
            if (type == typeof(Sprite[])) return Enumerable.Range(0, 52).Select(i => new Sprite { name = name + "[" + i + "]" }).ToArray();
            if (type == typeof(AudioClip[])) return Enumerable.Range(0, 52).Select(i => new AudioClip { name = name + "[" + i + "]" }).ToArray();
            return null;
        }

        internal static T Instantiate<T>(T original) where T : Object
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<object, object>();
            GameObject copy = CopyTree(source, map);
            foreach (var pair in map.ToArray())
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
            copy.name = source.name + "(Clone)";
            Refresh(copy);
            return (T)map[original];
        }

        private static GameObject CopyTree(GameObject source, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.name) { active = source.active, wasActive = false };
            map[source] = copy;
            map[source.transform] = copy.transform;
            var t = (RectTransform)copy.transform;
            t.localPosition = source.transform.localPosition;
            t.localScale = source.transform.localScale;
            t.anchoredPosition = ((RectTransform)source.transform).anchoredPosition;
            t.sizeDelta = ((RectTransform)source.transform).sizeDelta;
            foreach (Component c in source.components.Skip(1))
            {
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.go = copy;
                copy.components.Add(cc);
                if (cc is MonoBehaviour mb) behaviours.Add(mb);
                map[c] = cc;
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject cg = CopyTree(child.gameObject, map);
                cg.transform.parentTransform = copy.transform;
                copy.transform.children.Add(cg.transform);
            }
            return copy;
        }

        // The engine's components copy their whole state; the game's copy what Unity serializes.
        private static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            bool engine = from.GetType().Assembly == typeof(Object).Assembly;
            for (Type t = from.GetType(); t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType) || typeof(Events.UnityEventBase).IsAssignableFrom(f.FieldType)) continue;
                    // Private fields marked SerializeField are skipped for the game's components,
                    // though Unity copies them; the UnityEvent fields skipped above lose their
                    // persistent listeners too, which Unity would copy.
                    if (!engine && (!f.IsPublic || f.IsDefined(typeof(NonSerializedAttribute)))) continue;
                    object v = f.GetValue(from);
                    f.SetValue(to, v != null && map.TryGetValue(v, out object mapped) ? mapped : v);
                }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
                {
                    mb.Deactivate();
                    if (mb.awoken) Call(mb, "OnDestroy");
                    mb.coroutines.Clear();
                    behaviours.Remove(mb);
                }
                go.transform.parentTransform?.children.Remove(go.transform);
                foreach (Component c in go.components) c.destroyed = true;
                go.destroyed = true;
                objects.Remove(go);
            }
            else if (obj is Component c)
            {
                c.go.components.Remove(c);
                // Destroying a single MonoBehaviour here calls no OnDestroy, unlike Unity, which
                // calls it on an awakened component.
                if (c is MonoBehaviour mb) { mb.Deactivate(); behaviours.Remove(mb); }
                c.destroyed = true;
            }
            else obj.destroyed = true;
        }
    }

    public static class Time
    {
        public static float time { get { return EngineLoop.time; } }
        public static float deltaTime { get { return EngineLoop.deltaTime; } }
    }

    public enum RuntimePlatform { LinuxPlayer, Android }

    public static class Application
    {
        /// <summary>
        /// Always LinuxPlayer here, where Unity reports the platform actually running.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        /// <summary>
        /// Version and bundle identifier are fixed values here; Unity returns those set in the
        /// player settings.
        /// </summary>
        public static string version { get { return "1.0"; } }
        public static string bundleIdentifier { get { return "com.dalrarix.poker"; } }
        /// <summary>
        /// Only sets QuitRequested and prints, where a Unity player shuts down.
        /// </summary>
        public static void Quit() { EngineLoop.Quit(); }
        /// <summary>
        /// Only prints the URL, where Unity opens it with the device's default handler.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("[OpenURL] " + url); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine("[Log] " + message); }
        public static void LogWarning(object message) { Console.WriteLine("[Warning] " + message); }
        public static void LogError(object message) { Console.WriteLine("[Error] " + message); }
        public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
        public static void LogWarningFormat(string format, params object[] args) { LogWarning(string.Format(format, args)); }
        public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { EngineLoop.LoadScene(sceneName); }
        /// <summary>
        /// The mode is ignored, and only Single exists here; Unity also offers Additive, which
        /// keeps the open scenes.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode) { EngineLoop.LoadScene(sceneName); }
    }
}
