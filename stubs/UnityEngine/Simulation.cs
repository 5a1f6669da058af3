// Stand-in for the Unity engine's player loop. The host and the tests advance simulated time through
// Simulation.Step or Run (no sleeping); scenes and prefabs are registered here by the host, since the
// engine's scene and asset files are not in the repository.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Simulation
    {
        public const float FrameTime = 0.02f;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Object> toDestroy = new List<Object>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        private static readonly List<KeyValuePair<string, AsyncOperation>> sceneLoads = new List<KeyValuePair<string, AsyncOperation>>();
        private static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static int frame;

        internal class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public float at;
            public float rate;
        }

        /// <summary>Registers the code that builds a scene, for Application.LoadLevelAdditiveAsync.</summary>
        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        /// <summary>Registers a prefab under its Resources path.</summary>
        public static void RegisterPrefab(string path, GameObject prefab) { prefabs[path] = prefab; }

        /// <summary>A prefab: never in the world; Instantiate runs build for each new copy.</summary>
        public static GameObject Prefab(string name, Func<GameObject> build) { return new GameObject(name, build); }

        /// <summary>Builds the scene at once, as the first scene of the game is loaded.</summary>
        public static void LoadScene(string name) { scenes[name](); }

        internal static AsyncOperation QueueScene(string name)
        {
            if (!scenes.ContainsKey(name)) throw new ArgumentException("Scene not registered: " + name);
            var operation = new AsyncOperation();
            sceneLoads.Add(new KeyValuePair<string, AsyncOperation>(name, operation));
            return operation;
        }

        /// <summary>Runs frames until the given simulated time has passed.</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames; i++) Step();
        }

        /// <summary>One frame: scene loads, Start, FixedUpdate and physics, Update, coroutines, invokes, destroys.</summary>
        public static void Step()
        {
            frame++;
            // Time.time here advances by exactly 0.02 per Step (frame 50 gives 1.0), unlike Unity,
            // where it follows the real time between frames.
            Time.time = frame * FrameTime;

            var loads = sceneLoads.ToArray();
            sceneLoads.Clear();
            foreach (var load in loads)
            {
                scenes[load.Key]();
                load.Value.isDone = true;
            }

            foreach (MonoBehaviour b in behaviours.ToArray()) Ready(b);
            // FixedUpdate and the physics step run exactly once per frame here, unlike Unity,
            // which runs them zero or more times per frame to keep a fixed timestep apart from the
            // frame rate.
            foreach (MonoBehaviour b in behaviours.ToArray()) if (Ready(b)) Send(b, "FixedUpdate");
            Physics.Step(FrameTime);
            foreach (MonoBehaviour b in behaviours.ToArray()) if (Ready(b)) Send(b, "Update");
            Input.EndFrame();

            foreach (Coroutine c in coroutines.ToArray())
            {
                if (!c.done && (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy)) c.done = true;
                if (!c.done && IsReady(c)) Advance(c);
            }
            coroutines.RemoveAll(c => c.done);

            foreach (Invocation i in invokes.ToArray())
            {
                if (!invokes.Contains(i) || Time.time + 0.0001f < i.at) continue;
                if (i.rate > 0) i.at += i.rate; else invokes.Remove(i);
                Send(i.owner, i.method);
            }

            var destroying = toDestroy.ToArray();
            toDestroy.Clear();
            foreach (Object o in destroying) DestroyNow(o);
        }

        /// <summary>Clears the world, for tests.</summary>
        public static void Reset()
        {
            objects.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); toDestroy.Clear();
            scenes.Clear(); prefabs.Clear(); sceneLoads.Clear();
            frame = 0;
            Time.time = 0;
            Input.Release();
            Input.EndFrame();
            Physics.contacts.Clear();
        }

        private static bool Ready(MonoBehaviour b)
        {
            if (b.destroyed || !b.enabled || !b.gameObject.activeInHierarchy) return false;
            if (!b.started)
            {
                b.started = true;
                Send(b, "Start");
            }
            return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;
        }

        private static bool IsReady(Coroutine c)
        {
            if (c.waitFor is WaitForSeconds) return Time.time + 0.0001f >= c.resumeAt;
            if (c.waitFor is AsyncOperation op) return op.isDone;
            return frame > c.yieldFrame;
        }

        internal static void Advance(Coroutine c)
        {
            try
            {
                if (!c.routine.MoveNext())
                {
                    c.done = true;
                    return;
                }
            }
            catch (Exception e)
            {
                c.done = true;
                Debug.LogException(e);
                return;
            }
            c.waitFor = c.routine.Current;
            c.yieldFrame = frame;
            if (c.waitFor is WaitForSeconds wait) c.resumeAt = Time.time + wait.seconds;
        }

        /// <summary>Calls a message by name, private too, the most derived declaration first.</summary>
        internal static void Send(MonoBehaviour b, string message, object argument = null)
        {
            int count = argument == null ? 0 : 1;
            var key = (b.GetType(), message, count);
            if (!methods.TryGetValue(key, out MethodInfo method))
            {
                for (Type t = b.GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (m.Name == message && m.GetParameters().Length == count) { method = m; break; }
                methods[key] = method;
            }
            if (method == null) return;
            try
            {
                method.Invoke(b, count == 0 ? null : new[] { argument });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        internal static void Wake(MonoBehaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Send(b, "OnEnable");
        }

        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            bool now = go.activeInHierarchy;
            if (now == wasActive) return;
            foreach (GameObject member in Tree(go, new List<GameObject>()))
            {
                if (!member.activeSelf) continue;
                foreach (Component c in member.components.ToArray())
                {
                    var b = c as MonoBehaviour;
                    if (b == null) continue;
                    if (now && member.activeInHierarchy) Wake(b);
                    // Deactivation here only ends the behaviours' coroutines and sends no
                    // OnDisable, unlike Unity, which calls OnDisable on each enabled behaviour
                    // that becomes inactive.
                    if (!now) foreach (Coroutine co in coroutines) if (ReferenceEquals(co.owner, b)) co.done = true;
                }
            }
        }

        private static List<GameObject> Tree(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform child in go.transform.children.ToArray()) Tree(child.gameObject, list);
            return list;
        }

        private static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            var go = o as GameObject;
            if (go == null)
            {
                var component = (Component)o;
                component.gameObject.components.Remove(component);
                Forget(component);
                return;
            }
            go.transform.SetParent(null, false);
            foreach (GameObject member in Tree(go, new List<GameObject>()))
            {
                foreach (Component c in member.components.ToArray()) Forget(c);
                member.destroyed = true;
                objects.Remove(member);
            }
        }

        private static void Forget(Component c)
        {
            var b = c as MonoBehaviour;
            if (b != null)
            {
                // Only OnDestroy is sent here, while Unity first sends OnDisable to an enabled,
                // active behaviour being destroyed.
                if (b.awoken) Send(b, "OnDestroy");
                behaviours.Remove(b);
                coroutines.RemoveAll(co => ReferenceEquals(co.owner, b));
                invokes.RemoveAll(i => ReferenceEquals(i.owner, b));
            }
            c.destroyed = true;
        }
    }

    public static class Application
    {
        private static string dataPath;

        /// <summary>A real folder on this machine; the host and the tests may set it.</summary>
        public static string persistentDataPath
        {
            get
            {
                if (dataPath == null)
                    dataPath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "SmashGame");
                System.IO.Directory.CreateDirectory(dataPath);
                return dataPath;
            }
            // Unity's Application.persistentDataPath is read-only, and only this version has a
            // setter.
            set { dataPath = value; }
        }

        public static AsyncOperation LoadLevelAdditiveAsync(string levelName) { return Simulation.QueueScene(levelName); }
    }

    public static class Resources
    {
        public static Object Load(string path)
        {
            Simulation.prefabs.TryGetValue(path, out GameObject prefab);
            return prefab;
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        /// <summary>
        /// Fixed at 0.02 here, whereas Unity's deltaTime reflects the measured frame time.
        /// </summary>
        public static float deltaTime { get { return Simulation.FrameTime; } }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogException(Exception exception) { Console.Error.WriteLine(exception); }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    /// <summary>Touches are set by the host for the next frame: Press, Drag, Release (and Cancel, by tests).</summary>
    public static class Input
    {
        private static Touch? current;

        /// <summary>
        /// At most one touch exists here, always at y 0, while Unity reports every finger on the
        /// screen.
        /// </summary>
        public static Touch[] touches { get { return current.HasValue ? new[] { current.Value } : new Touch[0]; } }

        public static void Press(float x) { current = new Touch { position = new Vector2(x, 0), phase = TouchPhase.Began }; }

        public static void Drag(float x)
        {
            if (!current.HasValue) return;
            current = new Touch { position = new Vector2(x, 0), phase = current.Value.phase == TouchPhase.Began ? TouchPhase.Began : TouchPhase.Moved };
        }

        public static void Release()
        {
            if (current.HasValue) current = new Touch { position = current.Value.position, phase = TouchPhase.Ended };
        }

        /// <summary>The system takes the touch away, as a phone does for a call: for tests.</summary>
        internal static void Cancel()
        {
            if (current.HasValue) current = new Touch { position = current.Value.position, phase = TouchPhase.Canceled };
        }

        internal static void EndFrame()
        {
            if (!current.HasValue) return;
            if (current.Value.phase == TouchPhase.Ended || current.Value.phase == TouchPhase.Canceled) current = null;
            else current = new Touch { position = current.Value.position, phase = TouchPhase.Stationary };
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Always 160 here; Unity returns the device's reported dpi, or 0 when it is unknown.
        /// </summary>
        public static float dpi { get { return 160f; } }
    }
}
