// Stand-in for Unity's core services: Time, Debug, Input, Screen, Application, Random, PlayerPrefs, Resources, TextAsset.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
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
        public static float fixedDeltaTime { get { return EngineLoop.fixedDeltaTime; } set { EngineLoop.fixedDeltaTime = value; } }
    }

    public static class Debug
    {
        public static void Log(object message) { Write(message); }
        /// <summary>
        /// Writes to standard output just like Log, whereas Unity records this as an error entry in
        /// its log.
        /// </summary>
        public static void LogError(object message) { Write(message); }
        public static void LogException(Exception exception)
        {
            Write(exception.GetType().Name + ": " + exception.Message + Environment.NewLine + exception.StackTrace);
        }
        static void Write(object message) { Console.Out.WriteLine(message == null ? "Null" : message.ToString()); }
    }

    public static class Input
    {
        public static Vector3 mousePosition { get { return EngineLoop.MousePosition; } }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1080 by 1920 here, unlike Unity, which reports the real screen or window size.
        /// </summary>
        public static int width { get; } = 1080;
        public static int height { get; } = 1920;
    }

    public enum RuntimePlatform { OSXEditor = 0, WindowsPlayer = 2, IPhonePlayer = 8, Android = 11 }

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
        public static RuntimePlatform platform
        {
            // Comes from the HEX_PLATFORM setting with Android as fallback, not from the platform
            // actually running as in Unity.
            get { return Enum.TryParse(Settings.Get("HEX_PLATFORM", () => "Android"), out RuntimePlatform p) ? p : RuntimePlatform.Android; }
        }
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>
        /// Only sets a flag for the loop to read, while in a Unity player Quit shuts the
        /// application down.
        /// </summary>
        public static void Quit() { EngineLoop.QuitRequested = true; }
    }

    public static class Random
    {
        static System.Random rng;
        static System.Random Rng
        {
            get
            {
                if (rng == null)
                    rng = int.TryParse(Settings.Get("HEX_SEED", () => ""), out int seed) ? new System.Random(seed) : new System.Random();
                return rng;
            }
        }
        internal static void Reseed() { rng = null; }
        public static int Range(int min, int max) { return min >= max ? min : Rng.Next(min, max); }
        /// <summary>
        /// Never returns max, since NextDouble stays below 1, while Unity's float Range can return
        /// both ends.
        /// </summary>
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
    }

    // Kept in <persistentDataPath>/prefs.json, written on every change.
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
        static string Get(string key, char type) { return Values.TryGetValue(key, out string v) && v.Length > 1 && v[0] == type ? v.Substring(2) : null; }

        public static void SetInt(string key, int value) { Set(key, "i:" + value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Set(key, "s:" + value); }
        public static int GetInt(string key, int defaultValue = 0) { string v = Get(key, 'i'); return v != null ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return Get(key, 's') ?? defaultValue; }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        static void Save()
        {
            string path = FilePath;
            File.WriteAllText(path + ".tmp", JsonSerializer.Serialize(Values));
            File.Move(path + ".tmp", path, true);
        }
    }

    public class TextAsset : Object
    {
        internal TextAsset(string text) { this.text = text; }
        public string text { get; }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        static string Folder { get { return Path.Combine(Settings.AppFolder, "Resources"); } }

        /// <summary>Registers an asset (a prefab from EngineLoop.CreatePrefab) at a Resources path.</summary>
        public static void Register(string path, Object asset) { registered[path] = asset; }

        internal static void Clear()
        {
            foreach (Object o in registered.Values) if (o is GameObject g && Object.IsAlive(g)) EngineLoop.DestroyNow(g);
            registered.Clear();
            loaded.Clear();
        }

        // A registered asset; else a text file under the Resources folder as TextAsset;
        // else a blank Sprite or AudioClip named by the path; else null.
        public static T Load<T>(string path) where T : Object
        {
            Type type = typeof(T);
            if (registered.TryGetValue(path, out Object asset) && Object.IsAlive(asset) && asset is T t) return t;
            string key = type.FullName + ":" + path;
            if (loaded.TryGetValue(key, out Object cached)) return (T)cached;
            Object result = type == typeof(TextAsset) ? FromFile(path) : null;
            if (result == null)
            {
                // These placeholders stand in for missing sprites and clips, where Unity's
                // Resources.Load gives null.
                if (type == typeof(Sprite)) result = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
                else if (type == typeof(AudioClip)) result = new AudioClip();
                else return null;
            }
            result.name = path;   // the whole Resources path, so placeholders of different folders stay distinguishable
            loaded[key] = result;
            return (T)result;
        }

        static TextAsset FromFile(string path)
        {
            string dir = Path.Combine(Folder, Path.GetDirectoryName(path) ?? "");
            if (!Directory.Exists(dir)) return null;
            string[] files = Directory.GetFiles(dir, Path.GetFileName(path) + ".*");
            return files.Length > 0 ? new TextAsset(File.ReadAllText(files[0])) : null;
        }
    }
}
