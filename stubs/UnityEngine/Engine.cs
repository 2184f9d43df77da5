/*
 * Stand-in for the Unity player: the frame loop (Start, FixedUpdate with 2D gravity, Update,
 * coroutines, end-of-frame destroys and scene loads), scenes, Resources, Time, Input, PlayerPrefs,
 * Application, Screen and Debug. Engine is what the example host drives in place of Unity: it
 * registers how each scene is built and which prefabs exist, and steps the frames.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> destroyQueue = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(int frame, Action action)> delayed = new List<(int, Action)>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static string sceneToLoad;
        static int building;
        static int frameCount;
        static float fixedTime;

        /// <summary>Every line the stand-ins printed: sounds, Android calls, ads, logs.</summary>
        public static readonly List<string> Output = new List<string>();
        /// <summary>Exceptions that scripts threw; Unity logs them and goes on.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();
        /// <summary>Runs once a frame after the coroutines, for the plugins' own loops.</summary>
        public static event Action Ticked;

        public static void Print(string line)
        {
            Output.Add(line);
            Console.WriteLine(line);
        }

        /// <summary>Back to a new process: no objects, scenes, prefabs or saved values.</summary>
        public static void Reset()
        {
            foreach (var go in objects.ToList()) DestroyNow(go);
            destroyQueue.Clear();
            coroutines.Clear();
            delayed.Clear();
            scenes.Clear();
            Resources.assets.Clear();
            DG.Tweening.ShortcutExtensions.tweens.Clear();
            UniAndroidPermission.granted.Clear();
            UniAndroidPermission.allowNext = true;
            PlayerPrefs.DeleteAll();
            Output.Clear();
            Errors.Clear();
            Input.Reset();
            Application.systemLanguage = SystemLanguage.English;
            Application.platform = RuntimePlatform.Android;
            WWW.proxy = null;
            Random.InitState(1);
            Time.time = 0;
            sceneToLoad = null;
            fixedTime = 0;
        }

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        /// <summary>Whatever the action creates wakes only when it is done, as a scene does.</summary>
        public static void Build(Action build)
        {
            var before = objects.Count;
            building++;
            try { build(); }
            finally { building--; }
            foreach (var go in objects.Skip(before).Where(g => g.transform.parent == null).ToList()) Activate(go);
        }

        /// <summary>Takes an object out of every scene: it never wakes and Find does not see it.</summary>
        public static GameObject Prefab(GameObject go)
        {
            go.isPrefab = true;
            objects.Remove(go);
            foreach (Transform child in go.transform) Prefab(child.gameObject);
            return go;
        }

        /// <summary>The live objects of the loaded scenes, in the order they were made.</summary>
        public static IEnumerable<GameObject> Objects => objects;

        public static void AfterFrames(int frames, Action action) => delayed.Add((frameCount + frames, action));

        public static void Step(float deltaTime = 1f / 60f)
        {
            frameCount++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            RunStarts();
            while (fixedTime + Time.fixedDeltaTime <= Time.time)
            {
                fixedTime += Time.fixedDeltaTime;
                Each("FixedUpdate");
                foreach (var body in Object.FindObjectsOfType<Rigidbody2D>()) body.Simulate(Time.fixedDeltaTime);
            }
            // No LateUpdate pass follows in this stub, unlike Unity, which calls LateUpdate after
            // Update and the coroutines.
            Each("Update");
            foreach (var c in coroutines.ToList())
            {
                if (!c.owner || !c.owner.gameObject.activeInHierarchy) coroutines.Remove(c);
                else if (c.Ready() && coroutines.Contains(c)) c.Next();
            }
            foreach (var d in delayed.Where(d => d.frame <= frameCount).ToList())
            {
                delayed.Remove(d);
                d.action();
            }
            Ticked?.Invoke();
            foreach (var go in destroyQueue.ToList()) DestroyNow(go);
            destroyQueue.Clear();
            if (sceneToLoad != null) LoadNow();
            Input.EndFrame();
        }

        static void LoadNow()
        {
            var name = sceneToLoad;
            sceneToLoad = null;
            foreach (var go in objects.Where(g => g.transform.parent == null && !g.persistent).ToList()) DestroyNow(go);
            // A name that was never registered throws KeyNotFoundException here, while Unity logs
            // an error and keeps the current scene.
            Build(scenes[name]);
        }

        static IEnumerable<MonoBehaviour> Live() =>
            objects.ToList().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>().ToList());

        static void RunStarts()
        {
            foreach (var b in Live().Where(b => b.awoken && b.enabled && !b.started))
            {
                b.started = true;
                Call(b, "Start");
            }
        }

        static void Each(string method)
        {
            foreach (var b in Live().Where(b => b.started && b.enabled))
                if (b.gameObject.activeInHierarchy) Call(b, method);
        }

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static void Call(Component target, string method)
        {
            var key = (target.GetType(), method);
            if (!methods.TryGetValue(key, out var m))
            {
                for (var t = key.Item1; m == null && t != null; t = t.BaseType)
                    m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[key] = m;
            }
            try { m?.Invoke(target, null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        // Awake, then OnEnable, for each script that is active now and has not had them yet.
        internal static void Activate(GameObject go)
        {
            if (building > 0 || go.isPrefab || go.destroyed || !go.activeInHierarchy) return;
            foreach (var b in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (!b.awoken)
                {
                    b.awoken = true;
                    Call(b, "Awake");
                }
                if (!b.onEnabled && b.enabled && go.activeInHierarchy && !b.destroyed)
                {
                    b.onEnabled = true;
                    Call(b, "OnEnable");
                }
            }
            foreach (Transform child in go.transform) Activate(child.gameObject);
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (var b in go.components.OfType<MonoBehaviour>().Where(b => b.onEnabled).ToList())
            {
                b.onEnabled = false;
                Call(b, "OnDisable");
            }
            foreach (Transform child in go.transform) Deactivate(child.gameObject);
        }

        static void DestroyNow(GameObject go)
        {
            if (go.destroyed) return;
            foreach (Transform child in go.transform) DestroyNow(child.gameObject);
            foreach (var b in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (b.onEnabled) Call(b, "OnDisable");
                if (b.awoken) Call(b, "OnDestroy");
            }
            go.transform.SetParent(null, false);
            go.destroyed = true;
            go.components.ForEach(c => c.destroyed = true);
            objects.Remove(go);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            c.Next();
            return c;
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        object waiting;
        float until;

        internal bool Ready() => waiting is WWW www ? www.isDone : Time.time >= until;

        internal void Next()
        {
            bool more;
            try { more = routine.MoveNext(); }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (!more)
            {
                Engine.coroutines.Remove(this);
                return;
            }
            waiting = routine.Current;
            // Any other yielded value, including a nested coroutine or IEnumerator, only waits one
            // frame in this stub, whereas Unity waits until the nested routine finishes.
            until = waiting is WaitForSeconds w ? Time.time + w.seconds : 0;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    namespace SceneManagement
    {
        public static class SceneManager
        {
            /// <summary>Takes effect at the end of the frame.</summary>
            public static void LoadScene(string sceneName) => Engine.sceneToLoad = sceneName;
        }
    }

    public static class Resources
    {
        internal static readonly SortedDictionary<string, Object> assets = new SortedDictionary<string, Object>(StringComparer.Ordinal);

        /// <summary>For the host: an asset under a Resources folder, at its path without extension.</summary>
        public static void Add(string path, Object asset)
        {
            if (asset is GameObject go) Engine.Prefab(go);
            assets[path] = asset;
        }

        public static T Load<T>(string path) where T : Object => assets.TryGetValue(path, out var a) ? a as T : null;

        /// <summary>
        /// An empty path matches nothing here, because every key would have to start with "/"; in
        /// Unity an empty path loads everything under Resources.
        /// </summary>
        public static T[] LoadAll<T>(string path) where T : Object =>
            assets.Where(a => a.Key.StartsWith(path + "/")).Select(a => a.Value).OfType<T>().ToArray();
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        /// <summary>
        /// Fixed at 0.02 and read-only in this stub; Unity lets the project or scripts change it.
        /// </summary>
        public static float fixedDeltaTime => 0.02f;
    }

    public enum KeyCode { Escape, F }

    public static class Input
    {
        /// <summary>Set by the host: the phone held upright reads (0, -1, 0).</summary>
        public static Vector3 acceleration = new Vector3(0, -1, 0);
        /// <summary>Set by the host: a finger on the screen, and where.</summary>
        public static bool touching;
        public static Vector3 mousePosition;
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);
        /// <summary>
        /// The button number is ignored, so every button reads as the one finger; Unity tells the
        /// buttons apart.
        /// </summary>
        public static bool GetMouseButton(int button) => touching;

        /// <summary>For the host: the key counts as pressed during the next frame.</summary>
        public static void PressKey(KeyCode key) => pressed.Add(key);

        internal static void EndFrame() => pressed.Clear();

        internal static void Reset()
        {
            acceleration = new Vector3(0, -1, 0);
            touching = false;
            pressed.Clear();
        }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Kept only in memory for the life of the process, while Unity writes these values to
        /// storage so they survive a restart.
        /// </summary>
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static bool HasKey(string key) => values.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetString(string key, string value) => values[key] = value;
        public static void DeleteAll() => values.Clear();
    }

    public enum SystemLanguage { Chinese, English, Russian, Ukrainian }

    public enum RuntimePlatform { LinuxPlayer, Android }

    public static class Application
    {
        /// <summary>Set by the host: the phone's language.</summary>
        public static SystemLanguage systemLanguage = SystemLanguage.English;
        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "drink-game-data");
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        public static int width = 1080;
        public static int height = 1920;
        public static int sleepTimeout = SleepTimeout.SystemSetting;
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Print("log: " + message);
        public static void LogError(object message) => Engine.Print("error: " + message);

        public static void LogException(Exception exception)
        {
            Engine.Errors.Add(exception);
            Engine.Print("exception: " + exception);
        }
    }
}
