// Stand-in for Unity's core services: Time, Debug, Input, Screen, Application, Random, PlayerPrefs, Resources, TextAsset, SystemInfo.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    // Settings from environment variables, read when first needed and re-read after EngineLoop.Reset.
    static class Settings
    {
        static readonly Dictionary<string, string> cache = new Dictionary<string, string>();
        internal static void Clear() { cache.Clear(); }
        internal static string Get(string name, Func<string> fallback)
        {
            if (!cache.TryGetValue(name, out string v))
            {
                v = Environment.GetEnvironmentVariable(name);
                if (string.IsNullOrEmpty(v)) v = fallback();
                cache[name] = v;
            }
            return v;
        }
        internal static string AppFolder
        {
            get { return Path.GetDirectoryName((Assembly.GetEntryAssembly() ?? typeof(Settings).Assembly).Location) ?? AppContext.BaseDirectory; }
        }
    }

    public static class Time
    {
        public static float deltaTime { get { return EngineLoop.inFixed ? EngineLoop.fixedDeltaTime : EngineLoop.deltaTime; } }
        public static float unscaledDeltaTime { get { return EngineLoop.unscaledDeltaTime; } }
        public static float smoothDeltaTime { get { return deltaTime; } }
        public static float fixedDeltaTime { get { return EngineLoop.fixedDeltaTime; } set { EngineLoop.fixedDeltaTime = value; } }
        public static float fixedUnscaledDeltaTime { get { return EngineLoop.fixedDeltaTime; } }
        public static float time { get { return (float)EngineLoop.time; } }
        public static float fixedTime { get { return (float)EngineLoop.fixedTime; } }
        public static float unscaledTime { get { return (float)EngineLoop.unscaledTime; } }
        public static float realtimeSinceStartup { get { return (float)EngineLoop.unscaledTime; } }
        public static float timeSinceLevelLoad { get { return (float)EngineLoop.time; } }
        public static float timeScale { get { return EngineLoop.timeScale; } set { EngineLoop.timeScale = value; } }
        public static float maximumDeltaTime { get; set; } = 0.3333333f;
        public static int frameCount { get { return EngineLoop.FrameCount; } }
    }

    public static class Debug
    {
        public static bool isDebugBuild { get { return true; } }
        public static void Log(object message) { Write(message); }
        public static void Log(object message, Object context) { Write(message); }
        public static void LogFormat(string format, params object[] args) { Write(string.Format(format, args)); }
        public static void LogWarning(object message) { Write(message); }
        public static void LogWarning(object message, Object context) { Write(message); }
        public static void LogWarningFormat(string format, params object[] args) { Write(string.Format(format, args)); }
        public static void LogError(object message) { Write(message); }
        public static void LogError(object message, Object context) { Write(message); }
        public static void LogErrorFormat(string format, params object[] args) { Write(string.Format(format, args)); }
        public static void LogException(Exception exception)
        {
            Write(exception.GetType().Name + ": " + exception.Message + Environment.NewLine + exception.StackTrace);
            EngineLoop.RaiseException(exception);
        }
        public static void LogException(Exception exception, Object context) { LogException(exception); }
        public static void Assert(bool condition) { if (!condition) Write("Assertion failed"); }
        public static void Assert(bool condition, object message) { if (!condition) Write(message); }
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f) { }
        public static void Break() { }
        static void Write(object message) { Console.Out.WriteLine(message == null ? "Null" : message.ToString()); }
    }

    public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32, Menu = 319, Mouse0 = 323, Mouse1 = 324 }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        public static Vector3 mousePosition { get { return EngineLoop.MousePosition; } }
        public static int touchCount { get { return 0; } }
        public static Touch GetTouch(int index) { throw new ArgumentOutOfRangeException(nameof(index)); }
        public static bool GetMouseButton(int button) { return false; }
        public static bool GetMouseButtonDown(int button) { return false; }
        public static bool GetMouseButtonUp(int button) { return false; }
        public static bool GetKey(KeyCode key) { return false; }
        public static bool GetKeyDown(KeyCode key) { return false; }
        public static bool GetKeyUp(KeyCode key) { return false; }
        public static bool multiTouchEnabled { get; set; }
    }

    public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation, Landscape = 3 }

    public static class Screen
    {
        public static int width { get; private set; } = 1080;
        public static int height { get; private set; } = 1920;
        public static float dpi { get { return 480f; } }
        public static bool fullScreen { get; set; } = true;
        public static int sleepTimeout { get; set; }
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
        public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; fullScreen = fullscreen; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11,
        LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static string persistentDataPath
        {
            get
            {
                string p = Settings.Get("HEX_DATA", () => Path.Combine(Settings.AppFolder, "data"));
                Directory.CreateDirectory(p);
                return p;
            }
        }
        public static string dataPath { get { return Settings.AppFolder; } }
        public static string streamingAssetsPath { get { return Path.Combine(Settings.AppFolder, "StreamingAssets"); } }
        public static string temporaryCachePath { get { return Path.Combine(persistentDataPath, "cache"); } }
        public static RuntimePlatform platform
        {
            get { return Enum.TryParse(Settings.Get("HEX_PLATFORM", () => "Android"), out RuntimePlatform p) ? p : RuntimePlatform.Android; }
        }
        public static bool isMobilePlatform { get { return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer; } }
        public static bool isEditor { get { return platform == RuntimePlatform.OSXEditor || platform == RuntimePlatform.WindowsEditor || platform == RuntimePlatform.LinuxEditor; } }
        public static bool isPlaying { get { return true; } }
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        public static string version { get { return "1.0"; } }
        public static string productName { get { return "HexMerge"; } }
        public static string identifier { get { return "com.hexmerge"; } }
        public static SystemLanguage systemLanguage { get { return SystemLanguage.Chinese; } }
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
        public static string LastOpenedUrl { get; private set; }
        public static void OpenURL(string url) { LastOpenedUrl = url; Debug.Log("OpenURL " + url); }
        public static void Quit() { EngineLoop.QuitRequested = true; }
    }

    public enum SystemLanguage { Chinese = 6, English = 10, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42 }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier { get { return Environment.MachineName.GetHashCode().ToString("x8") + "hexdevice"; } }
        public static string deviceModel { get { return "HexPlayer " + Environment.OSVersion.Platform; } }
        public static string deviceName { get { return Environment.MachineName; } }
        public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
        public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes >> 20); } }
        public static int processorCount { get { return Environment.ProcessorCount; } }
        public static string graphicsDeviceName { get { return "none"; } }
    }

    public static class Random
    {
        static System.Random rng;
        static System.Random Rng
        {
            get
            {
                if (rng == null)
                {
                    string s = Settings.Get("HEX_SEED", () => "");
                    rng = int.TryParse(s, out int seed) ? new System.Random(seed) : new System.Random();
                }
                return rng;
            }
        }
        internal static void Reseed() { rng = null; }
        public static void InitState(int seed) { rng = new System.Random(seed); }
        public static int Range(int min, int max) { return min >= max ? min : Rng.Next(min, max); }
        public static float Range(float min, float max) { return min + (float)Rng.NextDouble() * (max - min); }
        public static float value { get { return (float)Rng.NextDouble(); } }
        public static Vector2 insideUnitCircle
        {
            get
            {
                double a = Rng.NextDouble() * Math.PI * 2, r = Math.Sqrt(Rng.NextDouble());
                return new Vector2((float)(Math.Cos(a) * r), (float)(Math.Sin(a) * r));
            }
        }
        public static Vector3 insideUnitSphere
        {
            get
            {
                Vector3 v;
                do v = new Vector3(value * 2 - 1, value * 2 - 1, value * 2 - 1); while (v.sqrMagnitude > 1f);
                return v;
            }
        }
        public static Quaternion rotation { get { return Quaternion.Euler(value * 360f, value * 360f, value * 360f); } }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "prefs.json"); } }

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, string>();
                    try
                    {
                        if (File.Exists(FilePath)) values = JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) ?? values;
                    }
                    catch (Exception e)
                    {
                        Debug.Log("PlayerPrefs: " + e.Message);
                    }
                }
                return values;
            }
        }

        internal static void Unload() { values = null; }

        static void Set(string key, string v) { Values[key] = v; Save(); }
        static string Get(string key, char type) { return Values.TryGetValue(key, out string v) && v.Length > 0 && v[0] == type ? v.Substring(2) : null; }

        public static void SetInt(string key, int value) { Set(key, "i:" + value.ToString(System.Globalization.CultureInfo.InvariantCulture)); }
        public static void SetFloat(string key, float value) { Set(key, "f:" + value.ToString("R", System.Globalization.CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Set(key, "s:" + value); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { string v = Get(key, 'i'); return v != null ? int.Parse(v, System.Globalization.CultureInfo.InvariantCulture) : defaultValue; }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { string v = Get(key, 'f'); return v != null ? float.Parse(v, System.Globalization.CultureInfo.InvariantCulture) : defaultValue; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return Get(key, 's') ?? defaultValue; }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }
        public static void Save()
        {
            string path = FilePath;
            File.WriteAllText(path + ".tmp", JsonSerializer.Serialize(Values));
            File.Move(path + ".tmp", path, true);
        }
    }

    public class TextAsset : Object
    {
        readonly byte[] data;
        public TextAsset() : this("") { }
        public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text); }
        internal TextAsset(byte[] bytes) { data = bytes; }
        public string text
        {
            get
            {
                int skip = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(data, skip, data.Length - skip);
            }
        }
        public byte[] bytes { get { return data; } }
        public override string ToString() { return text; }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        static string Folder { get { return Settings.Get("HEX_RESOURCES", () => Path.Combine(Settings.AppFolder, "Resources")); } }

        /// <summary>Registers an asset (a prefab from EngineLoop.CreatePrefab, a Sprite, ...) at a Resources path.</summary>
        public static void Register(string path, Object asset) { registered[path] = asset; }

        internal static void Clear()
        {
            foreach (Object o in registered.Values) if (o is GameObject g && Object.IsAlive(g)) EngineLoop.DestroyNow(g);
            registered.Clear();
            loaded.Clear();
        }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static Object Load(string path, Type type)
        {
            if (registered.TryGetValue(path, out Object asset) && Object.IsAlive(asset))
            {
                if (type.IsInstanceOfType(asset)) return asset;
                if (asset is GameObject g && typeof(Component).IsAssignableFrom(type)) return g.GetComponent(type);
                if (asset is Texture2D tex && type == typeof(Sprite)) return Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
            }
            string key = type.FullName + ":" + path;
            if (loaded.TryGetValue(key, out Object cached)) return cached;
            Object result = FromFile(path, type);
            if (result == null)
            {
                if (type == typeof(Sprite)) result = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
                else if (type == typeof(Texture2D) || type == typeof(Texture)) result = new Texture2D(4, 4);
                else if (type == typeof(AudioClip)) result = new AudioClip();
                else if (type == typeof(Font)) result = new Font();
                else if (type == typeof(Material)) result = new Material((Shader)null);
                else return null;
            }
            result.name = path;   // the whole Resources path, so placeholders of different folders stay distinguishable
            loaded[key] = result;
            return result;
        }

        static Object FromFile(string path, Type type)
        {
            string dir = Path.Combine(Folder, Path.GetDirectoryName(path) ?? "");
            if (!Directory.Exists(dir)) return null;
            foreach (string file in Directory.GetFiles(dir, Path.GetFileName(path) + ".*"))
            {
                string ext = Path.GetExtension(file).ToLowerInvariant();
                if (ext == ".meta") continue;
                bool image = ext == ".png" || ext == ".jpg" || ext == ".jpeg";
                if (image && (type == typeof(Sprite) || type == typeof(Texture2D) || type == typeof(Texture) || type == typeof(Object)))
                {
                    var tex = new Texture2D(2, 2);
                    tex.LoadImage(File.ReadAllBytes(file));
                    tex.name = Path.GetFileName(path);
                    return type == typeof(Sprite) ? Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f)) : tex;
                }
                if (!image && (type == typeof(TextAsset) || type == typeof(Object))) return new TextAsset(File.ReadAllBytes(file));
            }
            return null;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            var list = new List<T>();
            foreach (var kv in registered) if ((kv.Key == path || kv.Key.StartsWith(path + "/")) && kv.Value is T t) list.Add(t);
            return list.ToArray();
        }
        public static void UnloadAsset(Object asset) { }
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get { return true; } }
        public float progress { get { return 1f; } }
        public bool allowSceneActivation { get; set; } = true;
    }
}
