// Stand-in for Unity's runtime services: Time (advanced by EngineHost, not the wall clock), Input (keys the
// host pressed in this frame), Debug (standard output / error), Application, PlayerPrefs (kept in memory,
// read from and written to a file in persistentDataPath), Resources (TextAssets read from the Resources
// folder beside the program; any other asset a blank placeholder) and the attributes the game uses.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Time is a set of counters that only the host writes, so it never follows the wall clock.
    /// PlayerPrefs reads its JSON file on first use and keeps every value in one dictionary, typed
    /// by the boxed value, and Save splits them back into a table per type. Resources caches assets
    /// by type name and path, and makes a new one when the cached asset was destroyed.
    /// persistentDataPath falls back to a game-data folder in the temp directory, and each Reset
    /// returns a service to its starting state.
    /// </summary>
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float timeScale { get; set; } = 1;
        public static float fixedDeltaTime { get; set; } = 0.02f;

        internal static void Reset()
        {
            time = deltaTime = unscaledTime = unscaledDeltaTime = realtimeSinceStartup = 0;
            frameCount = 0;
            timeScale = 1;
            fixedDeltaTime = 0.02f;
        }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        Mouse0 = 323, Mouse1, Mouse2
    }

    public static class Input
    {
        internal static HashSet<KeyCode> sPressed = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> sPending = new HashSet<KeyCode>();

        public static bool multiTouchEnabled { get; set; } = true;
        public static bool GetKey(KeyCode key) => sPressed.Contains(key);
        /// <summary>
        /// In this stub GetKeyDown is the same test as GetKey, true for any key in this frame's
        /// set; in Unity it is true only in the frame the key went down.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) => sPressed.Contains(key);
        /// <summary>
        /// In this stub GetKeyUp is true in the frame the key is pressed; in Unity it is true in
        /// the frame the key is released.
        /// </summary>
        public static bool GetKeyUp(KeyCode key) => sPressed.Contains(key);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Out.WriteLine(message);
        public static void LogWarning(object message) => Console.Out.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
        public static void LogException(Exception exception) => Console.Error.WriteLine("Exception: " + exception);
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English,
        Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian,
        Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian,
        Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified,
        ChineseTraditional, Unknown
    }

    public static class Application
    {
        /// <summary>The environment variable that sets persistentDataPath (README).</summary>
        public const string DataPathVariable = "GAME_DATA_PATH";

        static string sPersistentDataPath;

        /// <summary>A desktop player by default; tests may set another.</summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>
        /// A fixed value in this stub; in Unity this is the bundle identifier set in the player
        /// settings.
        /// </summary>
        public static string identifier => "com.example.game";
        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");

        public static string persistentDataPath
        {
            get
            {
                if (sPersistentDataPath == null)
                {
                    sPersistentDataPath = Environment.GetEnvironmentVariable(DataPathVariable);
                    if (string.IsNullOrEmpty(sPersistentDataPath))
                    {
                        sPersistentDataPath = Path.Combine(Path.GetTempPath(), "game-data");
                    }
                }
                Directory.CreateDirectory(sPersistentDataPath);
                return sPersistentDataPath;
            }
        }

        /// <summary>From the current culture: zh gives Chinese.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                CultureInfo culture = CultureInfo.CurrentCulture;
                while (!culture.Parent.Equals(CultureInfo.InvariantCulture))
                {
                    culture = culture.Parent;
                }
                if (culture.TwoLetterISOLanguageName == "zh")
                {
                    return SystemLanguage.Chinese;
                }
                return Enum.TryParse(culture.EnglishName, out SystemLanguage language) ? language : SystemLanguage.Unknown;
            }
        }

        /// <summary>
        /// In this stub the URL is only logged; in Unity it is opened.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);

        internal static void Reset(string dataPath)
        {
            sPersistentDataPath = dataPath;
            platform = RuntimePlatform.LinuxPlayer;
            targetFrameRate = -1;
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> sValues;

        /// <summary>The file's form: one table a type, as Unity keeps each key with its type.</summary>
        class Store
        {
            public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> Floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
        }

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Dictionary<string, object> Values
        {
            get
            {
                if (sValues == null)
                {
                    sValues = new Dictionary<string, object>();
                    if (File.Exists(FilePath))
                    {
                        Store store = JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath));
                        foreach (var kv in store.Ints) { sValues[kv.Key] = kv.Value; }
                        foreach (var kv in store.Floats) { sValues[kv.Key] = kv.Value; }
                        foreach (var kv in store.Strings) { sValues[kv.Key] = kv.Value; }
                    }
                }
                return sValues;
            }
        }

        static T Get<T>(string key, T defaultValue) => Values.TryGetValue(key, out object v) && v is T t ? t : defaultValue;

        public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
        public static float GetFloat(string key, float defaultValue = 0) => Get(key, defaultValue);
        public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
        public static void SetInt(string key, int value) => Values[key] = value;
        public static void SetFloat(string key, float value) => Values[key] = value;
        public static void SetString(string key, string value) => Values[key] = value;
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteAll() => Values.Clear();

        /// <summary>
        /// Values reach the file only through this call in this stub; Unity also writes them when
        /// the application quits.
        /// </summary>
        public static void Save()
        {
            Store store = new Store();
            foreach (KeyValuePair<string, object> kv in Values)
            {
                switch (kv.Value)
                {
                    case int i: store.Ints[kv.Key] = i; break;
                    case float f: store.Floats[kv.Key] = f; break;
                    case string text: store.Strings[kv.Key] = text; break;
                }
            }
            File.WriteAllText(FilePath, JsonSerializer.Serialize(store));
        }

        internal static void Reset() => sValues = null;
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }

        public string text { get; }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> sLoaded = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path) => Load(path, typeof(Object));

        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = systemTypeInstance.Name + ":" + path;
            if (!sLoaded.TryGetValue(key, out Object asset) || !asset)
            {
                asset = Create(path, systemTypeInstance);
                if (asset != null)
                {
                    asset.name = Path.GetFileName(path);
                    sLoaded[key] = asset;
                }
            }
            return asset;
        }

        static Object Create(string path, Type type)
        {
            if (type == typeof(TextAsset))
            {
                string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
                string file = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
                return file == null ? null : new TextAsset(File.ReadAllText(file));
            }
            if (type == typeof(GameObject) || type == typeof(Object))
            {
                // A prefab is an engine asset: a lone GameObject outside every scene until instantiated.
                return new GameObject(Path.GetFileName(path), false);
            }
            // In this stub a component type always loads as null; in Unity, Resources.Load gives
            // the matching component on a prefab's root.
            if (typeof(Component).IsAssignableFrom(type))
            {
                return null;
            }
            return (Object)Activator.CreateInstance(type, true);
        }

        public static void UnloadAsset(Object assetToUnload)
        {
            foreach (string key in sLoaded.Where(kv => kv.Value == assetToUnload).Select(kv => kv.Key).ToList())
            {
                sLoaded.Remove(key);
            }
        }

        internal static void Reset() => sLoaded.Clear();
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ExecuteInEditMode : Attribute
    {
    }
}
