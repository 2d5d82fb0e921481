// Stand-in for the Unity engine: static services (Debug, Time, PlayerPrefs, Resources, Application, Input, Screen, Random, JsonUtility, SceneManager), attributes and enums.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public sealed class Debug
    {
        public static void Log(object message) => Write("Log", message);
        public static void LogWarning(object message) => Write("Warning", message);
        public static void LogError(object message) => Write("Error", message);
        public static void LogException(Exception exception, Object context)
        {
            var at = exception.StackTrace?.Split('\n').FirstOrDefault()?.Trim();
            Write("Exception", exception.GetType().Name + ": " + exception.Message + (at is null ? "" : " " + at)
                + (context is null ? "" : " [" + context.name + "]"));
        }
        static void Write(string kind, object message) =>
            Console.Error.WriteLine(kind + ": " + (message?.ToString() ?? "Null").Replace("\r", "").Replace('\n', ' '));
    }

    public sealed class Time
    {
        internal static float delta, scale = 1f;
        public static float time => (float)EngineLoop.time;
        public static float deltaTime => delta;
        public static float timeScale { get { return scale; } set { scale = value; } }
    }

    public sealed class PlayerPrefs
    {
        /// <summary>File backing the prefs (null = memory only); read on first use after it changes, written by Save().</summary>
        public static string FilePath;
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static bool loaded;
        static string loadedFrom;

        static Dictionary<string, object> Data
        {
            get
            {
                if (loaded && loadedFrom == FilePath) return values;
                loaded = true;
                loadedFrom = FilePath;
                values.Clear();
                if (FilePath is not null && File.Exists(FilePath))
                    foreach (var p in File.ReadAllLines(FilePath).Select(l => l.Split('\t')).Where(p => p.Length == 3))
                        values[Unescape(p[0])] = p[1] == "int" ? int.Parse(p[2], CultureInfo.InvariantCulture) : Unescape(p[2]);
                return values;
            }
        }

        public static bool HasKey(string key) => Data.ContainsKey(key);
        public static int GetInt(string key, int defaultValue) => Data.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static string GetString(string key, string defaultValue) => Data.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => Data[key] = value;
        public static void SetString(string key, string value) => Data[key] = value ?? "";
        public static void Save()
        {
            if (FilePath is null) return;
            File.WriteAllLines(FilePath, Data.Select(kv => Escape(kv.Key) + "\t" + (kv.Value is int i
                ? "int\t" + i.ToString(CultureInfo.InvariantCulture) : "string\t" + Escape((string)kv.Value))));
        }

        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        static string Unescape(string s)
        {
            var b = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length) { c = s[++i]; c = c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c; }
                b.Append(c);
            }
            return b.ToString();
        }
    }

    public sealed class Resources
    {
        internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        // The asset types of the paths the game loads untyped (everything else untyped is a prefab).
        static readonly Dictionary<string, Type> untyped = new Dictionary<string, Type> { ["TShirts/TShirt"] = typeof(Material) };

        public static Object Load(string path) => Load(path, untyped.TryGetValue(path, out var t) ? t : typeof(GameObject));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        // Missing art is a blank placeholder: a prefab is a hidden blank template (its clones are active), other assets plain instances.
        static Object Load(string path, Type type)
        {
            string key = type.FullName + ":" + path;
            if (cache.TryGetValue(key, out var o) && o) return o;
            string name = path.Substring(path.LastIndexOf('/') + 1);
            if (type == typeof(GameObject))
                o = new GameObject(name, false) { blank = true, template = true, blankLevel = 1 };
            else
            {
                o = (Object)Activator.CreateInstance(type, true);
                o.name = name;
            }
            return cache[key] = o;
        }
    }

    public enum RuntimePlatform { OSXPlayer = 1, IPhonePlayer = 8, Android = 11 }
    public enum SystemLanguage { English = 10, Russian = 30 }
    public enum KeyCode { J = 106 }

    public sealed class Application
    {
        /// <summary>
        /// Unity reports the platform, language and editor state it is running in; these values are
        /// fixed here.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static SystemLanguage systemLanguage => SystemLanguage.English;
        public static bool isEditor => false;
        public static bool isPlaying => true;
        public static void Quit() => EngineLoop.QuitRequested = true;
    }

    public sealed class Input
    {
        static bool pending, now;
        /// <summary>Makes GetMouseButtonDown(0) true and touchCount 1 during the next frame only.</summary>
        public static void SimulateClick() => pending = true;
        internal static void BeginFrame() { now = pending; pending = false; }
        internal static void EndFrame() => now = false;
        internal static void ClearClick() => pending = false;
        /// <summary>
        /// This is always false here; Unity reports whether the key went down this frame.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) => false;
        public static bool GetMouseButtonDown(int button) => now && button == 0;
        public static int touchCount => now ? 1 : 0;
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public sealed class Screen
    {
        static Resolution current = new Resolution { width = 1280, height = 720 };
        public static Resolution currentResolution => current;
        public static Resolution[] resolutions => new[] { current };
        public static bool fullScreen { get; set; } = true;
        public static int height => current.height;
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            current = new Resolution { width = width, height = height };
            fullScreen = fullscreen;
        }
    }

    public sealed class Random
    {
        static readonly System.Random random = new System.Random();
        /// <summary>
        /// Unity's float Range can return max itself; NextDouble stays below 1, so max is never
        /// returned here.
        /// </summary>
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
        public static int Range(int min, int max) => max <= min ? min : random.Next(min, max);
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
        /// <summary>
        /// Unity fills only public and SerializeField fields. Here private SerializeField fields
        /// keep their defaults, and public properties are filled too.
        /// </summary>
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }

    public sealed class SerializeField : Attribute { }
    public sealed class HideInInspector : Attribute { }
    public sealed class ExecuteInEditMode : Attribute { }
    public sealed class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
    public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type type;
        public RequireComponent(Type requiredComponent) { type = requiredComponent; }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public class SceneManager
    {
        /// <summary>At the end of the frame (or the start of the next one): destroys every object, then calls EngineLoop.SceneLoader.</summary>
        public static void LoadScene(int sceneBuildIndex) => EngineLoop.RequestScene(sceneBuildIndex);
        /// <summary>
        /// Unity loads the named scene; this overload only logs and changes nothing.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            Debug.Log("Scene '" + sceneName + "' is not built here; LoadScene skipped.");
        }
    }
}
