// Stand-in for UnityEngine.Application, Screen, Cursor, Debug, PlayerPrefs, Resources and small enums (Unity engine, not available here).
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class Application
    {
        public static string productName { get; set; } = "Program";
        public static string version { get; set; } = "1.0";
        /// <summary>
        /// Fixed at false, whereas Unity returns true when running inside the Editor.
        /// </summary>
        public static bool isEditor => false;
        public static int targetFrameRate { get; set; } = -1;
        // Set by Quit(); the host reads it and stops its frame loop.
        public static bool quitRequested;
        // PROGRAM_DATA if set, else ~/.local/share/Program; read each call (tests change it), created if missing.
        public static string persistentDataPath
        {
            get
            {
                string p = Environment.GetEnvironmentVariable("PROGRAM_DATA");
                if (string.IsNullOrEmpty(p)) p = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "Program");
                Directory.CreateDirectory(p);
                return p.Replace('\\', '/').TrimEnd('/');
            }
        }
        public static string dataPath => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, productName + "_Data").Replace('\\', '/');
        /// <summary>
        /// Only prints the URL in this stub, while Unity hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("[url] " + url);
        public static void Quit() { Console.WriteLine("[quit]"); quitRequested = true; }
    }

    public enum FullScreenMode { ExclusiveFullScreen, FullScreenWindow, MaximizedWindow, Windowed }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static FullScreenMode fullScreenMode { get; set; } = FullScreenMode.FullScreenWindow;
        /// <summary>
        /// Only records the values, while Unity also resizes the real window and reports its actual
        /// size through width and height.
        /// </summary>
        public static void SetResolution(int width, int height, FullScreenMode fullscreenMode)
        {
            Screen.width = width; Screen.height = height; fullScreenMode = fullscreenMode;
        }
    }

    public enum CursorLockMode { None, Locked, Confined }

    public static class Cursor
    {
        /// <summary>
        /// Both values are only stored, while Unity also hides or locks the operating-system
        /// cursor.
        /// </summary>
        public static bool visible { get; set; } = true;
        public static CursorLockMode lockState { get; set; }
    }

    public static class Debug
    {
        static string Str(object o) => o == null ? "Null" : o.ToString();
        public static void Log(object message) => Console.WriteLine("[log] " + Str(message));
        public static void LogWarning(object message) => Console.WriteLine("[warn] " + Str(message));
        public static void LogError(object message) => Console.WriteLine("[error] " + Str(message));
        /// <summary>
        /// Prints only the type and message, while Unity also logs the exception's stack trace.
        /// </summary>
        public static void LogException(Exception e) => Console.WriteLine("[error] " + e.GetType().FullName + ": " + e.Message);
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> registry = new Dictionary<string, Object>();
        static string Key(string path) => path.Replace('\\', '/').Trim('/');
        // The host registers what a Resources folder would hold, by path without extension.
        public static void Register(string path, Object obj) { registry[Key(path)] = obj; }
        public static Object Load(string path) => registry.TryGetValue(Key(path), out var o) ? o : null;
        public static T Load<T>(string path) where T : Object => Load(path) as T;
    }

    // Kept as JSON in <persistentDataPath>/PlayerPrefs.json, written on each change; reloaded when the folder changes
    // or after Engine.Reset.
    public static class PlayerPrefs
    {
        static Dictionary<string, object> prefs;
        static string folder;
        static PlayerPrefs() { Engine.OnReset += () => prefs = null; }
        static string File_(string dir) => Path.Combine(dir, "PlayerPrefs.json");
        static Dictionary<string, object> Prefs
        {
            get
            {
                string dir = Application.persistentDataPath;
                if (prefs == null || dir != folder)
                {
                    folder = dir;
                    prefs = File.Exists(File_(dir)) ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(File_(dir))) ?? new Dictionary<string, object>() : new Dictionary<string, object>();
                }
                return prefs;
            }
        }
        static void Set(string key, object v) { Prefs[key] = v; Save(); }
        public static void Save() { var p = Prefs; File.WriteAllText(File_(folder), JsonConvert.SerializeObject(p)); }
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);
        public static int GetInt(string key, int defaultValue = 0) => Prefs.TryGetValue(key, out var v) && (v is long || v is int) ? Convert.ToInt32(v) : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Prefs.TryGetValue(key, out var v) && (v is double || v is float) ? Convert.ToSingle(v) : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Prefs.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static bool HasKey(string key) => Prefs.ContainsKey(key);
        public static void DeleteKey(string key) { if (Prefs.Remove(key)) Save(); }
        public static void DeleteAll() { Prefs.Clear(); Save(); }
    }

    public enum Space { World, Self }
    public enum TouchScreenKeyboardType { Default }
    public enum TextureFormat { RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : Attribute { public readonly float height; public SpaceAttribute() { height = 8; } public SpaceAttribute(float height) { this.height = height; } }
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public class ContextMenu : Attribute
    {
        public readonly string menuItem; public readonly bool validate;
        public ContextMenu(string itemName) : this(itemName, false) { }
        public ContextMenu(string itemName, bool isValidateFunction) { menuItem = itemName; validate = isValidateFunction; }
    }
    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute { public string fileName { get; set; } public string menuName { get; set; } public int order { get; set; } }
    [AttributeUsage(AttributeTargets.Class)] public class ExecuteAlways : Attribute { }
}

// Imported by src with nothing used; a namespace reaches other assemblies only through a type in it.
namespace UnityEngine.Serialization { internal static class NamespaceMarker { } }
namespace UnityEngine.Playables { internal static class NamespaceMarker { } }
namespace UnityEngine.Android { internal static class NamespaceMarker { } }
