// Stand-in for the Unity engine (not a rebuild of it): time, input, screen, application, log,
// PlayerPrefs kept in a file, Resources and the device (AndroidJavaClass prints its calls).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        /// <summary>
        /// This is the sum of the frame steps passed to BeginFrame, not the wall clock that Unity
        /// reports.
        /// </summary>
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; private set; }

        internal static void BeginFrame(float dt)
        {
            frameCount++;
            unscaledTime += dt;
            deltaTime = dt * timeScale; time += deltaTime;
        }

        internal static void Reset() { time = deltaTime = unscaledTime = 0f; timeScale = 1f; fixedDeltaTime = 0.02f; frameCount = 0; }
    }

    public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32 }

    public struct Touch
    {
        public Vector2 position { get; set; }
    }

    /// <summary>Holds the state that the caller of the player loop (a test) sets.</summary>
    public static class Input
    {
        static readonly bool[] buttons = new bool[3];
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        /// <summary>
        /// The array is empty and never filled, so touchCount is always zero, whereas Unity reports
        /// the touches on the device.
        /// </summary>
        static readonly Touch[] touches = new Touch[0];

        public static Vector3 mousePosition { get; set; }
        public static int touchCount { get { return touches.Length; } }
        public static Touch GetTouch(int index) { return touches[index]; }
        public static bool GetMouseButton(int button) { return buttons[button]; }
        public static bool GetKey(KeyCode key) { return keys.Contains(key); }

        public static void SetMouseButton(int button, bool down) { buttons[button] = down; }
        public static void SetKey(KeyCode key, bool down) { if (down) keys.Add(key); else keys.Remove(key); }

        internal static void Reset()
        {
            Array.Clear(buttons, 0, 3);
            keys.Clear(); mousePosition = Vector3.zero;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// These are fixed sizes that any code may set. In Unity, width and height have no setter
        /// and come from the display.
        /// </summary>
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
        public static float dpi { get; set; } = 420f;
        public static int sleepTimeout { get; set; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; }
    }

    public static class Shader
    {
        public static void WarmupAllShaders() { }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            // The value is the DEVICE_ID environment variable when it is set, else standin- plus
            // the lower-cased machine name. Unity derives this from the device.
            get { return Environment.GetEnvironmentVariable("DEVICE_ID") ?? "standin-" + Environment.MachineName.ToLowerInvariant(); }
        }
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
        Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean,
        Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian,
        Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown,
    }

    public static class Application
    {
        /// <summary>The device language; the DEVICE_LANGUAGE environment variable names it (English by default).</summary>
        public static SystemLanguage systemLanguage { get; set; } = DeviceLanguage();
        public static int targetFrameRate { get; set; } = -1;
        public static readonly List<string> OpenedUrls = new List<string>();

        static SystemLanguage DeviceLanguage()
        {
            return Enum.TryParse(Environment.GetEnvironmentVariable("DEVICE_LANGUAGE"), out SystemLanguage l) ? l : SystemLanguage.English;
        }

        /// <summary>
        /// The address is only recorded in OpenedUrls and logged; nothing opens it as Unity would.
        /// </summary>
        public static void OpenURL(string url) { OpenedUrls.Add(url); Debug.Log("OpenURL " + url); }

        /// <summary>
        /// This only logs and sets Engine.QuitRequested. Unlike Unity, the call itself does not end
        /// the program.
        /// </summary>
        public static void Quit() { Debug.Log("Application.Quit"); Engine.QuitRequested = true; }
    }

    public static class Debug
    {
        public static void Log(object message) { Write(message?.ToString() ?? "Null"); }
        public static void LogError(object message) { Write("Error: " + message); }

        internal static void Write(string line)
        {
            Engine.Log.Add(line);
            if (Engine.Echo) Console.WriteLine(line);
        }
    }

    /// <summary>Kept in a JSON file: the PLAYERPREFS_FILE environment variable names it (playerprefs.json in the
    /// working folder by default), so that progress survives a restart.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> values;

        public static string FilePath
        {
            get { return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.json"; }
        }

        static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, JsonElement>();
                if (File.Exists(FilePath))
                    values = JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath)) ?? values;
                return values;
            }
        }

        /// <summary>Forgets what is in memory; the next read loads the file again.</summary>
        public static void Reload() { values = null; }

        static void Put(string key, object value) { Values[key] = JsonSerializer.SerializeToElement(value); }

        public static void SetInt(string key, int value) { Put(key, value); }
        public static void SetFloat(string key, float value) { Put(key, value); }
        public static void SetString(string key, string value) { Put(key, value); }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            return Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number && e.TryGetInt32(out int v) ? v : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue)
        {
            return Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number ? e.GetSingle() : defaultValue;
        }

        public static string GetString(string key, string defaultValue)
        {
            return Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue;
        }

        /// <summary>
        /// Only this call writes the file. Unity also saves PlayerPrefs when the application quits,
        /// which Quit here does not do.
        /// </summary>
        public static void Save()
        {
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values, new JsonSerializerOptions { WriteIndented = true }));
        }
    }

    public class TextAsset : Object
    {
        readonly byte[] data;
        internal TextAsset(byte[] bytes) { data = bytes; }
        public string text { get { return System.Text.Encoding.UTF8.GetString(data); } }
    }

    /// <summary>A blank placeholder: no image data, only its name.</summary>
    public class Sprite : Object { }

    /// <summary>A blank placeholder: no sound data, only its name.</summary>
    public class AudioClip : Object { }

    /// <summary>TextAssets come from the Resources folder beside the program, prefabs from the host's
    /// definitions; sprites and audio clips are blank placeholders named after the path.</summary>
    public static class Resources
    {
        public static string Folder { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) == typeof(GameObject)) return Engine.Prefab(path) as T;
            if (typeof(T) == typeof(TextAsset)) return LoadText(path) as T;
            // A placeholder comes back for any path, even one with no asset, where Unity returns
            // null. The untyped Load below likewise never returns null.
            if (typeof(T) == typeof(Sprite)) return new Sprite { name = path } as T;
            if (typeof(T) == typeof(AudioClip)) return new AudioClip { name = path } as T;
            return Load(path) as T;
        }

        /// <summary>Untyped: a prefab, else a text file, else a blank AudioClip (the one other asset kind
        /// that the scripts load untyped).</summary>
        public static Object Load(string path)
        {
            return (Object)Engine.Prefab(path) ?? (Object)LoadText(path) ?? new AudioClip { name = path };
        }

        static TextAsset LoadText(string path)
        {
            string dir = Path.GetDirectoryName(Path.Combine(Folder, path));
            if (!Directory.Exists(dir)) return null;
            string file = Directory.GetFiles(dir, Path.GetFileName(path) + ".*").OrderBy(f => f).FirstOrDefault();
            return file == null ? null : new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
        }

        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true, progress = 1f }; }
    }

    /// <summary>The device is not rebuilt: each call is printed.</summary>
    public class AndroidJavaObject : IDisposable
    {
        protected readonly string className;
        public AndroidJavaObject(string className, params object[] args) { this.className = className; Debug.Log("AndroidJavaObject " + className); }

        public void Call(string methodName, params object[] args) { Print(methodName, args); }
        public T Call<T>(string methodName, params object[] args) { Print(methodName, args); return Result<T>(methodName); }
        public T CallStatic<T>(string methodName, params object[] args) { Print(methodName, args); return Result<T>(methodName); }
        public T GetStatic<T>(string fieldName) { return Result<T>(fieldName); }
        public void Dispose() { }

        void Print(string methodName, object[] args)
        {
            Debug.Log("Android " + className + "." + methodName + "(" + string.Join(", ", args.Select(a => a is AndroidJavaObject j ? j.className : a)) + ")");
        }

        /// <summary>
        /// No Java runs. A string result is the class name and member joined by a dot, an
        /// AndroidJavaObject result is a new object named that way, and any other type gives its
        /// default.
        /// </summary>
        T Result<T>(string name)
        {
            if (typeof(T) == typeof(string)) return (T)(object)(className + "." + name);
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(className + "." + name);
            return default(T);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
