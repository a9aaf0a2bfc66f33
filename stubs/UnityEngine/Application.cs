// Stand-in for UnityEngine.Application, Time, Screen, SystemInfo, Debug and AsyncOperation.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum LogType { Error, Assert, Warning, Log, Exception }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; private set; }
        public float progress { get; private set; }
        internal void Complete() { isDone = true; progress = 1f; }
    }

    public static class Application
    {
        /// <summary>The platform the game believes it runs on (setting GAME_PLATFORM, e.g. Android; default the Linux player).</summary>
        public static RuntimePlatform platform
        {
            get { RuntimePlatform p; return Enum.TryParse(Environment.GetEnvironmentVariable("GAME_PLATFORM"), out p) ? p : RuntimePlatform.LinuxPlayer; }
        }
        public static int targetFrameRate { get; set; }
        public static string dataPath { get { return Engine.DataPath; } }
        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                // Unlike Unity's per-user folder, this comes from GAME_DATA_DIR or a
                // PersistentData folder under the data path, and the folder is created on each
                // read.
                if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Engine.DataPath, "PersistentData");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }
        public static NetworkReachability internetReachability
        {
            // Reachability only reflects whether GAME_SERVER is set, and the carrier-data value is
            // never returned.
            get { return string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_SERVER")) ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork; }
        }
        public static string loadedLevelName { get { return Engine.LoadedLevel; } }
        public static void LoadLevel(string name) { Engine.RequestLevel(name, null); }
        public static AsyncOperation LoadLevelAsync(string name) { var op = new AsyncOperation(); Engine.RequestLevel(name, op); return op; }
        public static void Quit() { Debug.Log("Application.Quit"); Engine.QuitRequested = true; }
        /// <summary>
        /// Unity opens the URL in the browser; this stub only logs it.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("Application.OpenURL " + url); }
    }

    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float timeSinceLevelLoad { get { return time - s_LevelStart; } }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; private set; }
        static float s_LevelStart;
        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt; unscaledTime += dt;
            deltaTime = dt * timeScale; time += deltaTime;
        }
        internal static void LevelLoaded() { s_LevelStart = time; }
        internal static void Reset() { time = deltaTime = unscaledTime = unscaledDeltaTime = s_LevelStart = 0f; frameCount = 0; timeScale = 1f; }
    }

    public static class Screen
    {
        /// <summary>
        /// Unlike Unity's read-only width and height, these can be set; they start at 1280 by 720.
        /// </summary>
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
        public static int sleepTimeout { get; set; }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier { get { return Environment.GetEnvironmentVariable("GAME_DEVICE_ID") ?? Environment.MachineName.ToLowerInvariant() + "-device"; } }
    }

    public static class Debug
    {
        public static event Action<string, LogType> Logged;
        static void Write(object message, LogType type)
        {
            string s = message == null ? "Null" : message.ToString();
            if (Logged != null) Logged(s, type);
            else Console.Error.WriteLine((type == LogType.Log ? "" : type + ": ") + s);
        }
        public static void Log(object message) { Write(message, LogType.Log); }
        public static void LogWarning(object message) { Write(message, LogType.Warning); }
        public static void LogError(object message) { Write(message, LogType.Error); }
        public static void LogException(Exception e) { Write(e, LogType.Exception); }
    }
}
