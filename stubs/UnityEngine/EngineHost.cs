// Stand-in for the Unity player: the frame loop, scene loading (UnityEngine.SceneManagement),
// Time, Input, Cursor, Application, Debug, JsonUtility and coroutine yields. A host program
// registers how each scene is built and calls RunFrame once a frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using DG.Tweening;

namespace UnityEngine
{
    public static class EngineHost
    {
        public const float FrameTime = 0.02f;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static readonly List<Object> toDestroy = new List<Object>();
        private static string pendingScene;
        private static bool loading;
        internal static double now;
        internal static int frameCount;

        public static IEnumerable<GameObject> All => objects.ToList();

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        internal static void LoadScene(string name) => pendingScene = name;

        /// <summary>Destroys every object and clears time, input and the quit request.</summary>
        public static void Reset()
        {
            objects.ToList().ForEach(DestroyNow);
            toDestroy.Clear();
            pendingScene = null;
            now = 0;
            frameCount = 0;
            Input.Clear();
            Application.quitRequested = false;
            Tweens.active.Clear();
            Physics.Clear();
        }

        public static void RunFrame()
        {
            if (pendingScene != null)
            {
                var scene = pendingScene;
                pendingScene = null;
                LoadNow(scene);
            }
            foreach (var mb in Running().Where(mb => !mb.started))
            {
                mb.started = true;
                mb.Send("Start");
            }
            // One FixedUpdate runs every frame, its step scaled by timeScale; Unity instead runs
            // as many fixed steps as elapsed time calls for, and none while timeScale is 0.
            Time.deltaTime = Time.fixedDeltaTime * Time.timeScale;
            Send("FixedUpdate");
            Physics.Step(Time.deltaTime);
            // Every frame lasts exactly 0.02 s times timeScale, where Unity measures the real
            // frame time.
            Time.deltaTime = FrameTime * Time.timeScale;
            Send("Update");
            foreach (var c in Behaviours().SelectMany(mb => mb.coroutines.ToList()))
            {
                if (c.frame == frameCount || (c.waiting != null && c.waiting()))
                {
                    continue;
                }
                c.waiting = null;
                Step(c);
            }
            Tweens.Update(Time.deltaTime);
            var destroy = toDestroy.ToList();
            toDestroy.Clear();
            destroy.ForEach(DestroyNow);
            now += Time.deltaTime;
            frameCount++;
            Input.EndFrame();
        }

        /// <summary>The window loses or regains focus; losing it frees the cursor.</summary>
        public static void SetFocus(bool hasFocus)
        {
            if (!hasFocus)
            {
                Cursor.lockState = CursorLockMode.None;
                Cursor.visible = true;
            }
            Send("OnApplicationFocus", hasFocus);
        }

        internal static IEnumerable<MonoBehaviour> Behaviours() =>
            objects.ToList().SelectMany(go => go.components.OfType<MonoBehaviour>().ToList());

        private static IEnumerable<MonoBehaviour> Running() => Behaviours().Where(mb => mb.onEnabled && !mb.destroyed);

        internal static void Send(string message, params object[] args)
        {
            foreach (var mb in Running())
            {
                mb.Send(message, args);
            }
        }

        private static void LoadNow(string name)
        {
            foreach (var go in objects.ToList().Where(go => !Root(go).keep))
            {
                DestroyNow(go);
            }
            if (!scenes.TryGetValue(name, out var build))
            {
                Debug.LogError($"Scene '{name}' couldn't be loaded");
                return;
            }
            int first = objects.Count;
            loading = true;
            build();
            loading = false;
            foreach (var go in objects.Skip(first).ToList())
            {
                go.components.OfType<MonoBehaviour>().ToList().ForEach(Refresh);
            }
        }

        internal static GameObject Root(GameObject go)
        {
            var t = go.transform;
            while (t.parent != null)
            {
                t = t.parent;
            }
            return t.gameObject;
        }

        internal static void Added(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                Refresh(mb);
            }
        }

        internal static void Refresh(GameObject go)
        {
            go.components.OfType<MonoBehaviour>().ToList().ForEach(Refresh);
            foreach (var child in go.transform.children.ToList())
            {
                Refresh(child.gameObject);
            }
        }

        /// <summary>Awake once the object is active, then OnEnable or OnDisable as its state changes.</summary>
        internal static void Refresh(MonoBehaviour mb)
        {
            if (loading || mb.destroyed)
            {
                return;
            }
            if (mb.gameObject.activeInHierarchy && !mb.awoken)
            {
                mb.awoken = true;
                mb.Send("Awake");
            }
            bool active = mb.gameObject.activeInHierarchy;
            bool want = active && mb.enabled;
            if (want && !mb.onEnabled)
            {
                mb.onEnabled = true;
                mb.Send("OnEnable");
            }
            else if (!want && mb.onEnabled)
            {
                mb.onEnabled = false;
                mb.Send("OnDisable");
            }
            if (!active)
            {
                mb.coroutines.ForEach(c => c.stack.Clear());
                mb.coroutines.Clear();
            }
        }

        /// <summary>Runs a coroutine up to its next yield; a nested IEnumerator runs to its end first.</summary>
        internal static void Step(Coroutine c)
        {
            while (!c.done)
            {
                var top = c.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                    c.stack.Clear();
                    break;
                }
                if (!moved)
                {
                    c.stack.Pop();
                    continue;
                }
                switch (top.Current)
                {
                    case System.Collections.IEnumerator nested:
                        c.stack.Push(nested);
                        continue;
                    case YieldInstruction y:
                        c.waiting = y.Begin();
                        return;
                    case Coroutine other:
                        c.waiting = () => !other.done;
                        return;
                    default:
                        return;
                }
            }
            c.owner.coroutines.Remove(c);
        }

        internal static void DestroyLater(Object obj) => toDestroy.Add(obj);

        private static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                go.transform.children.ToList().ForEach(c => DestroyNow(c.gameObject));
                go.components.ToList().ForEach(DestroyNow);
                go.disposables.ForEach(d => d.Dispose());
                go.transform.SetParent(null);
                objects.Remove(go);
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    if (mb.onEnabled)
                    {
                        mb.onEnabled = false;
                        mb.Send("OnDisable");
                    }
                    if (mb.awoken)
                    {
                        mb.Send("OnDestroy");
                    }
                    mb.coroutines.Clear();
                }
                c.gameObject.components.Remove(c);
            }
            obj.destroyed = true;
        }
    }

    public class YieldInstruction
    {
        /// <summary>Returns what keeps the coroutine waiting while true.</summary>
        internal virtual Func<bool> Begin() => null;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        private readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;

        internal override Func<bool> Begin()
        {
            // The wait is seconds times timeScale on a clock that already runs scaled, read once
            // at the yield; Unity waits the full seconds of scaled time, so at timeScale 0.5 a 1 s
            // wait ends after 0.5 s of game time here but 1 s in Unity, and at 0 it ends at once
            // here but never in Unity.
            double end = EngineHost.now + seconds * Time.timeScale - 1e-6;
            return () => EngineHost.now < end;
        }
    }

    internal sealed class WaitWhileTrue : YieldInstruction
    {
        private readonly Func<bool> condition;

        public WaitWhileTrue(Func<bool> condition) => this.condition = condition;

        internal override Func<bool> Begin() => condition;
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; } = EngineHost.FrameTime;
        public static float fixedDeltaTime => EngineHost.FrameTime;
        public static float time => (float)EngineHost.now;
        public static float timeScale { get; set; } = 1f;
    }

    /// <summary>
    /// Only these keys exist, numbered unlike Unity's KeyCode, and mouse buttons count on from
    /// Mouse0.
    /// </summary>
    public enum KeyCode
    {
        None,
        C,
        W,
        LeftShift,
        LeftControl,
        Mouse0
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        /// <summary>
        /// An axis the host never set reads 0, where Unity throws for an axis not defined in its
        /// input settings; values come back exactly as set, with no smoothing.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0f;
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);

        /// <summary>Set by the host; Down and Up show in the next frame only.</summary>
        public static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed ? held.Add(key) : held.Remove(key))
            {
                (pressed ? down : up).Add(key);
            }
        }

        public static void SetAxis(string axisName, float value) => axes[axisName] = value;

        internal static void EndFrame()
        {
            down.Clear();
            up.Clear();
        }

        internal static void Clear()
        {
            held.Clear();
            EndFrame();
            axes.Clear();
        }
    }

    public enum CursorLockMode
    {
        None,
        Locked
    }

    public static class Cursor
    {
        public static CursorLockMode lockState { get; set; }
        public static bool visible { get; set; } = true;
    }

    public static class Application
    {
        private static string _persistentDataPath;

        public static bool quitRequested { get; internal set; }

        /// <summary>A folder under the user's application data, made before it is handed out.</summary>
        public static string persistentDataPath
        {
            get
            {
                // Unity builds this path from the company and product name; here it is a fixed
                // folder under the user's application data, created on every read.
                var path = _persistentDataPath ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.Create), "Program");
                Directory.CreateDirectory(path);
                return path;
            }
            set => _persistentDataPath = value;
        }

        /// <summary>
        /// Unity's Quit ends the player; here it only sets quitRequested, which the host's loops
        /// check.
        /// </summary>
        public static void Quit() => quitRequested = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);

        public static void DrawRay(Vector3 start, Vector3 dir, Color color)
        {
        }
    }

    public static class JsonUtility
    {
        private static JsonSerializerOptions Options(bool pretty) => new JsonSerializerOptions { IncludeFields = true, WriteIndented = pretty };

        /// <summary>
        /// System.Text.Json with IncludeFields writes public fields and public properties, whereas
        /// Unity's JsonUtility writes public and [SerializeField] fields and no properties.
        /// </summary>
        public static string ToJson(object obj, bool prettyPrint) => JsonSerializer.Serialize(obj, obj.GetType(), Options(prettyPrint));
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, Options(false));
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>As in Unity, the scene loads at the start of the next frame.</summary>
        public static void LoadScene(string sceneName) => EngineHost.LoadScene(sceneName);
    }
}
