// Stand-in for UnityEngine's static services: Time, Application, Screen, Input, Debug, Resources,
// SceneManager, PlayerPrefs, the yield instructions and AsyncOperation.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        static float scaledTime, unscaled, scale = 1f;
        internal static bool inFixed;
        public static int frameCount { get; private set; }
        public static float time => scaledTime;
        public static float timeScale { get => scale; set => scale = value; }
        public static float deltaTime => inFixed ? fixedDeltaTime * scale : Engine.FrameTime * scale;
        public static float unscaledDeltaTime => Engine.FrameTime;
        public static float unscaledTime => unscaled;
        public static float realtimeSinceStartup => unscaled;
        public static float fixedDeltaTime { get; set; } = Engine.FrameTime;
        public static float fixedTime => scaledTime;
        internal static void BeginFrame() { frameCount++; scaledTime += Engine.FrameTime * scale; unscaled += Engine.FrameTime; }
        internal static void Reset() { scaledTime = unscaled = 0; scale = 1f; frameCount = 0; }
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum SystemLanguage { Japanese = 22, English = 10, Unknown = 42 }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static SystemLanguage systemLanguage = SystemLanguage.Japanese;
        public static string persistentDataPath = Path.Combine(Directory.GetCurrentDirectory(), "save");
        public static int targetFrameRate = -1;
        public static bool isPlaying => true;
        public static bool isMobilePlatform => platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer;
        public static string version = "1.0";
        public static void OpenURL(string url) => Engine.Output("url: " + url);
        public static void Quit() => Engine.Output("quit: Application.Quit");
    }

    public static class Screen
    {
        public static int width = 1920, height = 1080;
        public static bool fullScreen = true;
        public static int sleepTimeout;
        public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
        public static bool autorotateToPortrait, autorotateToPortraitUpsideDown, autorotateToLandscapeLeft = true, autorotateToLandscapeRight = true;
    }
    public enum ScreenOrientation { Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5 }
    public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

    public enum KeyCode { None = 0, Escape = 27, Space = 32, Return = 13, Mouse0 = 323 }

    public static class Input
    {
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        static bool mouseDown;
        public static Vector3 mousePosition;
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKey(KeyCode key) => down.Contains(key);
        public static bool GetMouseButtonDown(int button) => mouseDown;
        public static bool GetMouseButton(int button) => mouseDown;
        public static int touchCount => 0;
        /// <summary>Presses a key (or the mouse) for the next frame only; the player calls this.</summary>
        public static void Press(KeyCode key) { down.Add(key); Engine.AfterUpdate += Release; }
        public static void Click(Vector3 at) { mousePosition = at; mouseDown = true; Engine.AfterUpdate += Release; }
        static void Release() { down.Clear(); mouseDown = false; Engine.AfterUpdate -= Release; }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }
    public interface ILogger { bool logEnabled { get; set; } LogType filterLogType { get; set; } }
    public class Logger : ILogger { public bool logEnabled { get; set; } = true; public LogType filterLogType { get; set; } = LogType.Log; }

    public static class Debug
    {
        public static ILogger unityLogger { get; } = new Logger();
        public static Action<string> Sink = s => Console.Error.WriteLine(s);
        static void Write(string kind, object m) { if (unityLogger.logEnabled) Sink(kind + m); }
        public static void Log(object message) => Write("", message);
        public static void Log(object message, Object context) => Write("", message);
        public static void LogWarning(object message) => Write("warning: ", message);
        public static void LogError(object message) => Write("error: ", message);
        public static void LogError(object message, Object context) => Write("error: ", message);
        public static void LogFormat(string format, params object[] args) => Write("", string.Format(format, args));
        public static void LogException(Exception e) => Write("exception: ", e);
        public static void DrawLine(Vector3 a, Vector3 b, Color color, float duration = 0) { }
        public static void DrawLine(Vector3 a, Vector3 b) { }
        public static void DrawRay(Vector3 a, Vector3 dir, Color color, float duration = 0) { }
        public static void DrawRay(Vector3 a, Vector3 dir) { }
        public static void Assert(bool condition) { if (!condition) Write("assert: ", "failed"); }
    }

    public static class Resources
    {
        /// <summary>Folder holding Resources/*.json; defaults to the program's own folder.</summary>
        public static string Root = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        public static Object Load(string path) => Load(path, typeof(Object));
        public static Object Load(string path, Type type)
        {
            if (Engine.resources.TryGetValue(path, out var asset) && type.IsInstanceOfType(asset)) return asset;
            if (!typeof(ScriptableObject).IsAssignableFrom(type)) return null;
            var file = Path.Combine(Root, path + ".json");
            if (!File.Exists(file)) return null;
            var obj = (Object)JsonSerializer.Deserialize(File.ReadAllText(file), type, new JsonSerializerOptions { IncludeFields = true });
            obj.name = Path.GetFileName(path);
            return obj;
        }
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { isDone = true, progress = 1f };
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static int GetInt(string key, int def = 0) => values.TryGetValue(key, out var v) ? (int)v : def;
        public static void SetInt(string key, int value) => values[key] = value;
        public static string GetString(string key, string def = "") => values.TryGetValue(key, out var v) ? (string)v : def;
        public static void SetString(string key, string value) => values[key] = value;
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void Save() { }
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        internal float seconds; float until = -1;
        public WaitForSecondsRealtime(float time) { seconds = time; }
        public override bool keepWaiting { get { if (until < 0) until = Time.realtimeSinceStartup + seconds; return Time.realtimeSinceStartup < until; } }
    }
    public abstract class CustomYieldInstruction : System.Collections.IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }
    public sealed class WaitUntil : CustomYieldInstruction { readonly Func<bool> p; public WaitUntil(Func<bool> predicate) { p = predicate; } public override bool keepWaiting => !p(); }
    public sealed class WaitWhile : CustomYieldInstruction { readonly Func<bool> p; public WaitWhile(Func<bool> predicate) { p = predicate; } public override bool keepWaiting => p(); }

    public class AsyncOperation : YieldInstruction
    {
        internal string scene;
        int frames;
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
        public int priority { get; set; }
        public event Action<AsyncOperation> completed;

        // Loading takes ten frames; progress stops at 0.9 until activation is allowed.
        internal void Step()
        {
            if (isDone) return;
            frames++;
            progress = Math.Min(0.9f, frames * 0.09f);
            if (progress >= 0.9f && allowSceneActivation)
            {
                Engine.RemoveLoad(this);
                Engine.Activate(scene);
                progress = 1f; isDone = true;
                completed?.Invoke(this);
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
        public bool IsValid() => name != null;
    }
    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        internal static void RaiseLoaded(string name) => sceneLoaded?.Invoke(new Scene { name = name }, LoadSceneMode.Single);
        public static Scene GetActiveScene() => new Scene { name = Engine.ActiveScene };
        public static void LoadScene(string sceneName) => Engine.RequestScene(sceneName);
        public static void LoadScene(string sceneName, LoadSceneMode mode) => Engine.RequestScene(sceneName);
        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            var op = new AsyncOperation { scene = sceneName };
            Engine.AddLoad(op);
            return op;
        }
    }
}
