// Stand-in for the Unity engine (not a rebuild of it): the player loop that the host (play/, tests)
// drives. Messages are sent by name as Unity sends them; frames are stepped at a fixed rate in game
// time without sleeping; scenes and prefabs are built by the host's definitions.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;

        internal static readonly List<GameObject> live = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Collider2D> colliders = new List<Collider2D>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<(float at, bool realtime, Action action)> scheduled = new List<(float, bool, Action)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<string, Func<GameObject>> prefabBuilders = new Dictionary<string, Func<GameObject>>();
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static float fixedAccumulator;
        internal static int buildingAsset;
        internal static bool messagesOn = true;
        internal static string pendingScene;
        internal static AsyncOperation pendingOperation;
        internal static int pendingFrames;

        /// <summary>Every line that Debug printed since the last Reset.</summary>
        public static readonly List<string> Log = new List<string>();
        /// <summary>Exceptions thrown out of a message or coroutine since the last Reset.</summary>
        public static int ExceptionCount { get; internal set; }
        public static bool QuitRequested { get; internal set; }
        public static string ActiveScene { get; internal set; } = "";
        /// <summary>Called with the scene's name at the end of the first frame after it loaded.</summary>
        public static event Action<string> SceneStarted;
        static string startedScene;
        /// <summary>Prints each line as it is logged; the tests turn it off and read Log.</summary>
        public static bool Echo { get; set; } = true;

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }
        public static void RegisterPrefab(string path, Func<GameObject> build) { prefabBuilders[path] = build; prefabs.Remove(path); }

        /// <summary>Ends every object, clears time, input and the log: a fresh start for the next run.</summary>
        public static void Reset()
        {
            messagesOn = false;
            foreach (GameObject go in live.ToArray()) DestroyNow(go);
            messagesOn = true;
            live.Clear(); destroyQueue.Clear(); colliders.Clear(); behaviours.Clear(); scheduled.Clear(); prefabs.Clear();
            Coroutines.all.Clear();
            Log.Clear(); ExceptionCount = 0; QuitRequested = false; ActiveScene = "";
            pendingScene = null; pendingOperation = null; fixedAccumulator = 0f;
            Time.Reset(); Input.Reset(); PlayerPrefs.Reload();
        }

        internal static GameObject Prefab(string path)
        {
            if (prefabs.TryGetValue(path, out GameObject go) && go) return go;
            if (!prefabBuilders.TryGetValue(path, out Func<GameObject> build)) return null;
            return prefabs[path] = BuildAsset(build);
        }

        /// <summary>Builds objects that are assets (prefabs): they get no messages and no search finds them.</summary>
        public static GameObject BuildAsset(Func<GameObject> build)
        {
            buildingAsset++;
            try { GameObject go = build(); FillPlaceholders(go.transform.Walk()); return go; }
            finally { buildingAsset--; }
        }

        /// <summary>Loads a scene now: what DontDestroyOnLoad did not keep goes, the definition builds the rest.</summary>
        public static void LoadScene(string name)
        {
            if (!scenes.TryGetValue(name, out Action build)) { Debug.LogError("Scene '" + name + "' couldn't be loaded: it is not defined"); return; }
            foreach (GameObject go in live.Where(g => g.transform.parent == null && !g.keepOnLoad).ToArray()) DestroyNow(go);
            int first = live.Count;
            messagesOn = false;
            try { build(); FillPlaceholders(live.Skip(first).ToList()); }
            finally { messagesOn = true; }
            List<GameObject> made = live.Skip(first).ToList();
            ActiveScene = name;
            startedScene = name;
            Debug.Log("Loaded scene " + name);
            foreach (GameObject go in made)
                if (go && go.activeInHierarchy) foreach (Component c in go.components.ToArray()) Activate(c);
        }

        /// <summary>Gives each empty GameObject, Component, Sprite or AudioClip reference of the scripts,
        /// and each empty element of their arrays, a blank placeholder, as the scene file would fill it.</summary>
        public static void FillPlaceholders(IEnumerable<GameObject> objects)
        {
            foreach (GameObject go in objects.ToArray())
                foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
                    foreach (FieldInfo f in Cloner.SerializedFields(mb.GetType()))
                    {
                        if (f.FieldType.IsArray)
                        {
                            if (!(f.GetValue(mb) is Array arr) || !Fillable(f.FieldType.GetElementType())) continue;
                            for (int i = 0; i < arr.Length; i++)
                                if (arr.GetValue(i) == null) arr.SetValue(Placeholder(f.FieldType.GetElementType(), f.Name + i, go), i);
                        }
                        else if (Fillable(f.FieldType) && !(f.GetValue(mb) is Object o && !ReferenceEquals(o, null)))
                        {
                            f.SetValue(mb, Placeholder(f.FieldType, f.Name, go));
                        }
                    }
        }

        static bool Fillable(Type t)
        {
            return t == typeof(GameObject) || t == typeof(Sprite) || t == typeof(AudioClip)
                || (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract);
        }

        static object Placeholder(Type t, string name, GameObject owner)
        {
            if (t == typeof(Sprite)) return new Sprite { name = name };
            if (t == typeof(AudioClip)) return new AudioClip { name = name };
            var go = new GameObject(name);
            go.transform.SetParent(owner.transform, false);
            if (t == typeof(GameObject)) return go;
            if (typeof(Transform).IsAssignableFrom(t)) return go.transform;
            return go.AddComponentInternal(t);
        }

        public static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            return methods[(type, name)] = m;
        }

        internal static void Send(Component c, string message)
        {
            MethodInfo m = FindMethod(c.GetType(), message);
            if (m != null) Call(c, m);
        }

        internal static void Call(Component c, MethodInfo m)
        {
            try
            {
                object result = m.Invoke(c, null);
                if (result is System.Collections.IEnumerator routine && c is MonoBehaviour mb) Coroutines.Start(mb, routine, null);
            }
            catch (TargetInvocationException e) { LogException(e.InnerException ?? e); }
        }

        internal static void LogException(Exception e)
        {
            ExceptionCount++;
            Debug.Write("Exception: " + e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        // Awake (once), OnEnable, and Start queued, for a component whose object is active.
        internal static void Activate(Component c)
        {
            if (!(c is MonoBehaviour mb) || mb.destroyed) return;
            if (!mb.awoken) { mb.awoken = true; Send(mb, "Awake"); }
            if (!mb.enabled || mb.destroyed || !mb.gameObject.activeInHierarchy) return;
            Send(mb, "OnEnable");
            mb.startQueued = !mb.started;
        }

        internal static void HierarchyActiveChanged(GameObject root, bool active)
        {
            if (root.isAsset || !messagesOn) return;
            foreach (GameObject go in root.transform.Walk())
            {
                if (go != root && !go.activeSelfValue) continue;
                foreach (Component c in go.components.ToArray())
                {
                    if (!(c is MonoBehaviour mb)) continue;
                    if (active) Activate(mb);
                    else
                    {
                        if (mb.enabled && mb.awoken) Send(mb, "OnDisable");
                        Coroutines.Stop(mb, r => true);
                    }
                }
            }
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (GameObject g in go.transform.Walk().Reverse().ToArray())
                {
                    bool active = g.activeInHierarchy;
                    foreach (Component c in g.components.ToArray())
                    {
                        if (c is MonoBehaviour mb && messagesOn && mb.awoken)
                        {
                            if (active && mb.enabled) Send(mb, "OnDisable");
                            Send(mb, "OnDestroy");
                        }
                        c.destroyed = true;
                        if (c is Collider2D col) colliders.Remove(col);
                        if (c is MonoBehaviour b) behaviours.Remove(b);
                    }
                    g.destroyed = true;
                    live.Remove(g);
                }
                go.transform.parent?.children.Remove(go.transform);
            }
            else if (obj is Component c && !(c is Transform))
            {
                if (c is MonoBehaviour mb && mb.awoken)
                {
                    if (mb.enabled && mb.gameObject.activeInHierarchy) Send(mb, "OnDisable");
                    Send(mb, "OnDestroy");
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                if (c is Collider2D col) colliders.Remove(col);
                if (c is MonoBehaviour b) behaviours.Remove(b);
            }
            else obj.destroyed = true;
        }

        internal static void Schedule(float at, bool realtime, Action action) { scheduled.Add((at, realtime, action)); }

        internal static IEnumerable<Component> FindAll(Type type)
        {
            return live.ToArray().Where(g => !g.destroyed && g.activeInHierarchy)
                .SelectMany(g => g.components.Where(c => type.IsInstanceOfType(c) && !c.destroyed));
        }

        static IEnumerable<MonoBehaviour> Running()
        {
            return behaviours.Where(b => b.started && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy).ToArray();
        }

        /// <summary>One frame of the player loop.</summary>
        public static void Step()
        {
            Time.BeginFrame(FrameTime);
            // Progress here follows the frame count, not real loading as in Unity. LoadSceneAsync
            // queues 3 frames, so the first Step sets progress to 0.3 and the second to 0.6. The
            // third loads the scene and sets progress to 1 with isDone. There is no
            // allowSceneActivation to hold a load at 0.9.
            if (pendingScene != null && --pendingFrames <= 0)
            {
                string name = pendingScene; AsyncOperation op = pendingOperation;
                pendingScene = null; pendingOperation = null;
                LoadScene(name);
                if (op != null) { op.progress = 1f; op.isDone = true; }
            }
            else if (pendingOperation != null) pendingOperation.progress = Math.Min(0.9f, pendingOperation.progress + 0.3f);

            foreach (MonoBehaviour mb in behaviours.Where(b => b.startQueued).ToArray())
            {
                if (!mb.startQueued || mb.destroyed || !mb.enabled || !mb.gameObject.activeInHierarchy) continue;
                mb.startQueued = false; mb.started = true;
                Send(mb, "Start");
            }

            fixedAccumulator += Time.deltaTime;
            while (fixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                foreach (MonoBehaviour mb in Running().ToArray()) if (mb.isActiveAndEnabled) Send(mb, "FixedUpdate");
            }

            foreach (MonoBehaviour mb in Running().ToArray()) if (mb.isActiveAndEnabled && !mb.destroyed) Send(mb, "Update");

            foreach (var s in scheduled.Where(s => s.at <= (s.realtime ? Time.realtimeSinceStartup : Time.time)).ToArray())
            {
                scheduled.Remove(s);
                try { s.action(); } catch (Exception e) { LogException(e); }
            }

            Coroutines.Resume(false);
            foreach (MonoBehaviour mb in Running().ToArray()) if (mb.isActiveAndEnabled && !mb.destroyed) Send(mb, "LateUpdate");
            Coroutines.Resume(true);

            while (destroyQueue.Count > 0)
            {
                Object[] batch = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (Object o in batch) DestroyNow(o);
            }
            if (startedScene != null && Time.frameCount > 0)
            {
                string name = startedScene;
                startedScene = null;
                SceneStarted?.Invoke(name);
            }
        }

        /// <summary>Steps frames until the given game time has passed, or the application quits.</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / FrameTime);
            for (int i = 0; i < frames && !QuitRequested; i++) Step();
        }

        /// <summary>Steps frames until the condition holds; false if it never did within the limit.</summary>
        public static bool RunUntil(Func<bool> condition, float maxSeconds = 60f)
        {
            int frames = (int)Math.Ceiling(maxSeconds / FrameTime);
            for (int i = 0; i < frames; i++) { if (condition()) return true; Step(); }
            return condition();
        }

        /// <summary>Sends OnApplicationQuit and saves PlayerPrefs, as the player does when it closes.</summary>
        public static void Quit()
        {
            foreach (MonoBehaviour mb in live.ToArray().SelectMany(g => g.components.ToArray()).OfType<MonoBehaviour>().Where(b => b.awoken).ToArray())
                Send(mb, "OnApplicationQuit");
            PlayerPrefs.Save();
        }

        /// <summary>The first live object of that name, active or not.</summary>
        public static GameObject Find(string name) { return live.FirstOrDefault(g => !g.destroyed && g.name == name); }

        /// <summary>The first live component of that type, on an active object or not.</summary>
        public static T FindAny<T>() where T : Component
        {
            return live.Where(g => !g.destroyed).SelectMany(g => g.components).OfType<T>().FirstOrDefault(c => !c.destroyed);
        }
    }
}
