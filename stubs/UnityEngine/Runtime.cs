// Stand-in for UnityEngine's static services: Time, Application, Screen, Input, Debug, Resources,
// SceneManager, WaitForSeconds and AsyncOperation.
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
        public static float deltaTime => inFixed ? fixedDeltaTime : Engine.FrameTime * scale;
        public static float unscaledDeltaTime => Engine.FrameTime;
        public static float realtimeSinceStartup => unscaled;
        /// <summary>
        /// Tied to the frame time here, whereas Unity's fixedDeltaTime is a separate step that can
        /// be set.
        /// </summary>
        public static float fixedDeltaTime => Engine.FrameTime;
        internal static void BeginFrame() { frameCount++; scaledTime += Engine.FrameTime * scale; unscaled += Engine.FrameTime; }
        internal static void Reset() { scaledTime = unscaled = 0; scale = 1f; frameCount = 0; }
    }

    public enum RuntimePlatform { IPhonePlayer = 8, Android = 11 }
    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }
    public enum SystemLanguage { Japanese = 22 }

    public static class Application
    {
        /// <summary>
        /// Fixed to Android here, unlike Unity, which reports the platform actually running.
        /// </summary>
        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static SystemLanguage systemLanguage = SystemLanguage.Japanese;
        public static string persistentDataPath = Path.Combine(Directory.GetCurrentDirectory(), "save");
        public static int targetFrameRate = -1;
        /// <summary>
        /// OpenURL and Quit only print a line, where Unity opens the address and closes the player.
        /// </summary>
        public static void OpenURL(string url) => Engine.Output("url: " + url);
        public static void Quit() => Engine.Output("quit: Application.Quit");
    }

    public static class Screen
    {
        public static int width = 1920, height = 1080;
    }

    public enum KeyCode { Escape = 27 }

    public static class Input
    {
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        public static Vector3 mousePosition;
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetMouseButtonDown(int button) => false;     // the player has no mouse
        /// <summary>Presses a key for the next frame only; the player calls this.</summary>
        public static void Press(KeyCode key) { down.Add(key); Engine.AfterUpdate += Release; }
        static void Release() { down.Clear(); Engine.AfterUpdate -= Release; }
        internal static void Reset() => down.Clear();
    }

    public interface ILogger { bool logEnabled { get; set; } }
    public class Logger : ILogger { public bool logEnabled { get; set; } = true; }

    public static class Debug
    {
        public static ILogger unityLogger { get; } = new Logger();
        static readonly Action<string> Sink = s => Console.Error.WriteLine(s);
        static void Write(string kind, object m) { if (unityLogger.logEnabled) Sink(kind + m); }
        public static void Log(object message) => Write("", message);
        public static void LogWarning(object message) => Write("warning: ", message);
        public static void LogError(object message) => Write("error: ", message);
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
            // Only ScriptableObject types are read, from JSON files under Root. Other types come
            // back null unless Engine.resources already holds them. Unity, by contrast, loads any
            // asset type from Resources folders.
            if (!typeof(ScriptableObject).IsAssignableFrom(type)) return null;
            var file = Path.Combine(Root, path + ".json");
            if (!File.Exists(file)) return null;
            var obj = (Object)JsonSerializer.Deserialize(File.ReadAllText(file), type, new JsonSerializerOptions { IncludeFields = true });
            obj.name = Path.GetFileName(path);
            return Engine.resources[path] = obj;
        }
        /// <summary>
        /// Finishes at once here, whereas Unity's unload runs over later frames.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { isDone = true, progress = 1f };
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public class AsyncOperation : YieldInstruction
    {
        internal string scene;
        int frames;
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;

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
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.RequestScene(sceneName);
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation { scene = sceneName };
            Engine.AddLoad(op);
            return op;
        }
    }
}
