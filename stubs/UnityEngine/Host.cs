// Stand-in for Unity's player loop and its static services (SceneManager, Time, Input, Screen, Application,
// Debug, Resources, PlayerPrefs, coroutines). The host program fills the build table, boots and steps frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        internal sealed class SceneState
        {
            public string name;
            public int index;
        }

        internal sealed class Routine
        {
            public MonoBehaviour owner;
            public Stack<IEnumerator> stack = new Stack<IEnumerator>();
            public object wait;
            public float resumeAt;
            public int frame;
            public bool done;
        }

        internal sealed class Timed
        {
            public MonoBehaviour owner;
            public string method;
            public float due;

            public Timed(MonoBehaviour owner, string method, float due) { this.owner = owner; this.method = method; this.due = due; }
        }

        public static Action<string> Output = Console.WriteLine;
        public static bool QuitRequested { get; internal set; }
        private static int frameCount;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static readonly List<Timed> invokes = new List<Timed>();
        internal static readonly SceneState keptScene = new SceneState { name = "DontDestroyOnLoad", index = -1 };
        internal static SceneState activeScene;
        private static SceneState buildingScene;
        private static readonly List<GameObject> built = new List<GameObject>();
        private static readonly List<KeyValuePair<string, Action>> buildTable = new List<KeyValuePair<string, Action>>();
        private static readonly List<KeyValuePair<int, LoadSceneMode>> pendingLoads = new List<KeyValuePair<int, LoadSceneMode>>();
        private static readonly List<Object> pendingDestroys = new List<Object>();
        private static readonly List<KeyValuePair<Object, float>> timedDestroys = new List<KeyValuePair<Object, float>>();
        private static readonly Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();

        public static void Print(string line) { Output(line); }

        // The next build index gets this scene; the builder creates what the scene holds.
        public static void AddScene(string name, Action build) { buildTable.Add(new KeyValuePair<string, Action>(name, build)); }

        public static void Boot(string version)
        {
            Application.version = version;
            Load(0, LoadSceneMode.Single);
        }

        public static void Frame(float dt)
        {
            frameCount++;
            Time.deltaTime = dt;
            Time.time += dt;
            for (int pass = 0; pass < 10 && Scripts().Any(mb => !mb.started); pass++)
            {
                foreach (MonoBehaviour mb in Scripts().Where(mb => !mb.started)) { mb.started = true; Send(mb, "Start", null); }
            }
            Run("FixedUpdate");
            PhysicsWorld.Step(dt);
            Run("Update");
            foreach (Routine r in routines.ToList()) if (!(r.wait is WaitForEndOfFrame) && Ready(r)) Step(r);
            foreach (Timed t in invokes.Where(t => t.due <= Time.time).ToList()) { invokes.Remove(t); if (t.owner != null) Send(t.owner, t.method, null); }
            foreach (var d in timedDestroys.Where(d => d.Value <= Time.time).ToList()) { timedDestroys.Remove(d); pendingDestroys.Add(d.Key); }
            DG.Tweening.DOTween.Tick(dt);
            Run("LateUpdate");
            foreach (Routine r in routines.ToList()) if (r.wait is WaitForEndOfFrame && Ready(r)) Step(r);
            Input.EndFrame();
            CnControls.CnInputManager.EndFrame();
            foreach (Object o in pendingDestroys.ToList()) DestroyNow(o);
            pendingDestroys.Clear();
            var loads = pendingLoads.ToList();
            pendingLoads.Clear();
            foreach (var load in loads) Load(load.Key, load.Value);
        }

        public static void Touch(GameObject a, GameObject b) { PhysicsWorld.Touch(a, b); }

        public static void Leave(GameObject a, GameObject b) { PhysicsWorld.Leave(a, b); }

        internal static IEnumerable<MonoBehaviour> Scripts()
        {
            return objects.Where(go => !go.destroyed && go.activeInHierarchy).SelectMany(go => go.components.OfType<MonoBehaviour>())
                .Where(mb => mb.awoken && mb.isEnabled).ToList();
        }

        private static void Run(string message)
        {
            foreach (MonoBehaviour mb in Scripts()) if (mb.started && !mb.destroyed && mb.isActiveAndEnabled) Send(mb, message, null);
        }

        // The app loses or regains the screen, as when another app's window comes and goes.
        internal static void Focus(bool focus)
        {
            foreach (MonoBehaviour mb in Scripts()) Send(mb, "OnApplicationFocus", focus);
        }

        internal static void Register(GameObject go)
        {
            objects.Add(go);
            go.sceneState = buildingScene ?? activeScene;
            if (buildingScene != null) built.Add(go);
        }

        internal static void Added(Component c)
        {
            if (buildingScene == null && c is MonoBehaviour mb && c.gameObject.activeInHierarchy) Awaken(mb);
        }

        private static void Awaken(MonoBehaviour mb)
        {
            if (mb.awoken || mb.destroyed) return;
            mb.awoken = true;
            Send(mb, "Awake", null);
            if (mb.isEnabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Send(mb, "OnEnable", null);
        }

        internal static void Activated(GameObject go)
        {
            if (buildingScene != null) return;
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (!mb.awoken) Awaken(mb);
                else if (mb.isEnabled) Send(mb, "OnEnable", null);
            }
            foreach (Transform child in go.transform.children.ToList()) if (child.gameObject.active) Activated(child.gameObject);
        }

        internal static void Deactivated(GameObject go)
        {
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
            {
                routines.RemoveAll(r => r.owner == mb);
                if (mb.awoken && mb.isEnabled) Send(mb, "OnDisable", null);
            }
            foreach (Transform child in go.transform.children.ToList()) if (child.gameObject.active) Deactivated(child.gameObject);
        }

        // Calls a script's message by name, private ones too; an exception is printed and play goes on, as in Unity.
        internal static void Send(MonoBehaviour mb, string message, object arg)
        {
            string key = mb.GetType().FullName + "." + message;
            if (!messages.TryGetValue(key, out MethodInfo method))
            {
                for (Type t = mb.GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == message && m.GetParameters().Length <= 1);
                }
                messages[key] = method;
            }
            if (method == null) return;
            try
            {
                object result = method.Invoke(mb, method.GetParameters().Length == 0 ? null : new[] { arg });
                if (result is IEnumerator routine) StartCoroutine(mb, routine);
            }
            catch (TargetInvocationException e)
            {
                Print("[exception] " + e.InnerException.GetType().Name + ": " + e.InnerException.Message + " in " + mb.GetType().Name + "." + message
                    + "\n" + string.Join("\n", e.InnerException.StackTrace.Split('\n').Take(4)));
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var r = new Routine { owner = owner };
            r.stack.Push(routine);
            routines.Add(r);
            Step(r);
            return new Coroutine(r);
        }

        private static bool Ready(Routine r)
        {
            if (r.owner == null || !r.owner.gameObject.activeInHierarchy) { routines.Remove(r); return false; }
            object w = r.wait;
            if (w is WaitForSeconds || w is WaitForSecondsRealtime) return Time.time >= r.resumeAt;
            if (w is CustomYieldInstruction c) return !c.keepWaiting;
            if (w is Coroutine co) return co.routine.done;
            return w is WaitForEndOfFrame || r.frame < frameCount;
        }

        private static void Step(Routine r)
        {
            while (r.stack.Count > 0)
            {
                IEnumerator top = r.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Print("[exception] " + e.GetType().Name + ": " + e.Message + " in coroutine of " + r.owner.GetType().Name); moved = false; r.stack.Clear(); break; }
                if (!moved) { r.stack.Pop(); continue; }
                if (top.Current is IEnumerator inner && !(inner is CustomYieldInstruction)) { r.stack.Push(inner); continue; }
                r.wait = top.Current;
                r.frame = frameCount;
                if (r.wait is WaitForSeconds s) r.resumeAt = Time.time + s.seconds;
                if (r.wait is WaitForSecondsRealtime rs) r.resumeAt = Time.time + rs.waitTime;
                return;
            }
            r.done = true;
            routines.Remove(r);
        }

        internal static void Destroy(Object obj, float t)
        {
            if (t > 0f) timedDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
            else if (!ReferenceEquals(obj, null)) pendingDestroys.Add(obj);
        }

        private static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is Component c)
            {
                Ended(c);
                c.gameObject.components.Remove(c);
                return;
            }
            var go = (GameObject)obj;
            foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
            foreach (Component comp in go.components.ToList()) Ended(comp);
            go.transform.parentTransform?.children.Remove(go.transform);
            go.destroyed = true;
            objects.Remove(go);
        }

        private static void Ended(Component c)
        {
            if (c is MonoBehaviour mb && mb.awoken) { if (mb.isActiveAndEnabled) Send(mb, "OnDisable", null); Send(mb, "OnDestroy", null); }
            c.destroyed = true;
            routines.RemoveAll(r => r.owner == c);
        }

        // As Unity does, a scene that is not in the build table is not loaded: the error is logged and the game goes on.
        internal static void QueueLoad(int index, LoadSceneMode mode, string scene)
        {
            if (index < 0 || index >= buildTable.Count) Print("[error] Scene " + scene + " couldn't be loaded because it has not been added to the build settings");
            else pendingLoads.Add(new KeyValuePair<int, LoadSceneMode>(index, mode));
        }

        internal static int IndexOf(string name) { return buildTable.FindIndex(s => s.Key == name); }

        private static void Load(int index, LoadSceneMode mode)
        {
            var scene = new SceneState { name = buildTable[index].Key, index = index };
            if (mode == LoadSceneMode.Single)
            {
                foreach (GameObject root in objects.Where(go => go.transform.parent == null && go.sceneState != keptScene).ToList()) DestroyNow(root);
                activeScene = scene;
            }
            buildingScene = scene;
            built.Clear();
            try { buildTable[index].Value(); }
            finally { buildingScene = null; }
            foreach (GameObject go in built.ToList())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList()) Awaken(mb);
            }
            SceneManager.sceneLoaded?.Invoke(new Scene(scene.name, index), mode);
        }
    }

    public abstract class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly Host.Routine routine;

        internal Coroutine(Host.Routine routine) { this.routine = routine; }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current { get { return null; } }

        public bool MoveNext() { return keepWaiting; }

        public void Reset() { }
    }

    public sealed class WaitForSecondsRealtime : CustomYieldInstruction
    {
        public float waitTime;

        public WaitForSecondsRealtime(float time) { waitTime = time; }

        public override bool keepWaiting { get { return false; } }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        private readonly Func<bool> predicate;

        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }

        public override bool keepWaiting { get { return !predicate(); } }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public enum KeyCode { None, Escape, Space }

    // The host presses keys and taps for one frame and sets the device's tilt.
    public static class Input
    {
        private static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        private static bool tapped;

        public static Vector3 acceleration { get; set; }

        public static void PressKey(KeyCode key) { keysDown.Add(key); }

        public static void Tap() { tapped = true; }

        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }

        public static bool GetMouseButtonDown(int button) { return button == 0 && tapped; }

        public static bool GetButton(string buttonName) { return buttonName == "Fire1" ? tapped : buttonName == "Jump" && keysDown.Contains(KeyCode.Space); }

        internal static void EndFrame() { keysDown.Clear(); tapped = false; }
    }

    public enum ScreenOrientation { Portrait, LandscapeLeft, LandscapeRight, AutoRotation }

    public static class Screen
    {
        public static int width { get { return 1920; } }
        public static ScreenOrientation orientation { get; set; }
        public static bool autorotateToLandscapeLeft { get; set; }
        public static bool autorotateToLandscapeRight { get; set; }
    }

    public static class Application
    {
        public static string version { get; internal set; } = "";
        public static int targetFrameRate { get; set; }
        public static bool isEditor { get { return false; } }

        // The save folder: the setting GAME_SAVE_DIR, else "save" in the current folder.
        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_SAVE_DIR");
                dir = Path.GetFullPath(string.IsNullOrEmpty(dir) ? "save" : dir);
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        public static void OpenURL(string url) { Host.Print("[url] " + url); }

        public static void Quit()
        {
            Host.Print("[quit]");
            Host.QuitRequested = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Host.Print("[log] " + message); }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    // Loads what src/Resources ships: Resources/<path>.txt as a TextAsset, Resources/<path>.png as a Sprite.
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            if (typeof(T) == typeof(TextAsset) && File.Exists(file + ".txt")) return (T)(Object)new TextAsset { name = path, text = File.ReadAllText(file + ".txt") };
            if (typeof(T) == typeof(Sprite) && File.Exists(file + ".png")) return (T)(Object)new Sprite { name = Path.GetFileName(path) };
            return null;
        }
    }

    // Kept in a file in the save folder, as a device keeps them between launches.
    public static class PlayerPrefs
    {
        private static string File { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        private static Dictionary<string, string> Read()
        {
            return System.IO.File.Exists(File) ? System.IO.File.ReadAllLines(File).Select(l => l.Split(new[] { '=' }, 2)).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
        }

        public static int GetInt(string key, int defaultValue = 0) { return Read().TryGetValue(key, out string v) ? int.Parse(v) : defaultValue; }

        public static void SetInt(string key, int value)
        {
            Dictionary<string, string> prefs = Read();
            prefs[key] = value.ToString();
            System.IO.File.WriteAllLines(File, prefs.Select(p => p.Key + "=" + p.Value));
        }

        public static void Save() { }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public Scene(string name, int buildIndex) { this.name = name; this.buildIndex = buildIndex; }

        public string name { get; }
        public int buildIndex { get; }
    }

    // Loads take effect at the end of the frame, in the order asked.
    public static class SceneManager
    {
        public static Action<Scene, LoadSceneMode> sceneLoaded;

        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single) { Host.QueueLoad(sceneBuildIndex, mode, "with build index " + sceneBuildIndex); }

        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) { Host.QueueLoad(Host.IndexOf(sceneName), mode, "'" + sceneName + "'"); }

        public static Scene GetActiveScene() { return new Scene(Host.activeScene.name, Host.activeScene.index); }
    }
}
