// Stand-in for the Unity engine (UnityEngine): Debug, Time, Application, Screen, QualitySettings, Input, AudioListener,
// PlayerPrefs (one JSON file in Engine.PrefsFolder), JsonUtility, Resources, the attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Debug
    {
        static void Write(string kind, object message)
        {
            string line = kind + message;
            Engine.Log.Add(line);
            Console.WriteLine(line);
        }
        public static void Log(object message) { Write("", message); }
        public static void LogWarning(object message) { Write("Warning: ", message); }
        public static void LogError(object message) { Write("Error: ", message); }
        public static void LogException(Exception exception) { Write("Exception: ", exception); }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public enum SystemLanguage { Korean, Japanese, Thai }
    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static string persistentDataPath
        {
            get { string p = Path.Combine(Engine.PrefsFolder, "data"); Directory.CreateDirectory(p); return p; }
        }
        /// <summary>
        /// Always Korean here, whereas Unity reports the device's language.
        /// </summary>
        public static SystemLanguage systemLanguage { get { return SystemLanguage.Korean; } }
        public static NetworkReachability internetReachability
        {
            get { return Engine.Offline ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork; }
        }
        public static int targetFrameRate { get; set; } = -1;
        public static void OpenURL(string url) { Engine.OpenedUrls.Add(url); Debug.Log("OpenURL " + url); }
        public static void Quit() { Engine.QuitRequested = true; Debug.Log("Application.Quit"); }
    }

    public static class Screen
    {
        /// <summary>
        /// Both sizes are fixed at 720 by 1280, whereas Unity reports the real screen or window.
        /// </summary>
        public static int width { get { return 720; } }
        public static int height { get { return 1280; } }
        public static int sleepTimeout { get; set; }
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;
    }

    public static class Input
    {
        /// <summary>
        /// Always false here, so no key press ever reaches game code.
        /// </summary>
        public static bool GetKeyDown(string name) { return false; }
    }

    public static class AudioListener
    {
        public static float volume { get; set; } = 1;
    }

    public static class PlayerPrefs
    {
        class Data { public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>(); public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>(); }
        static Data data;
        static string file;

        // Reads the file in Engine.PrefsFolder; later writes go back to that same file.
        internal static void Load()
        {
            file = Path.Combine(Engine.PrefsFolder, "playerprefs.json");
            data = File.Exists(file) ? JsonSerializer.Deserialize<Data>(File.ReadAllText(file)) : new Data();
        }
        static Data D { get { if (data == null) Load(); return data; } }

        public static void Save()
        {
            string json = JsonSerializer.Serialize(D);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, json);
        }
        public static bool HasKey(string key) { return D.ints.ContainsKey(key) || D.strings.ContainsKey(key); }
        public static void DeleteKey(string key) { D.ints.Remove(key); D.strings.Remove(key); Save(); }
        public static int GetInt(string key, int defaultValue = 0) { return D.ints.TryGetValue(key, out int v) ? v : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return D.strings.TryGetValue(key, out string v) ? v : defaultValue; }
        /// <summary>
        /// Each set or delete writes the whole file at once, whereas Unity may hold changes until
        /// Save or quit.
        /// </summary>
        public static void SetInt(string key, int value) { D.strings.Remove(key); D.ints[key] = value; Save(); }
        public static void SetString(string key, string value) { D.ints.Remove(key); D.strings[key] = value; Save(); }
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
        public static string ToJson(object obj) { return obj == null ? "" : JsonSerializer.Serialize(obj, obj.GetType(), options); }
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path) { return Load(path, typeof(Object)); }

        static Object Load(string path, Type type)
        {
            string shortName = Path.GetFileName(path);
            if (type == typeof(TextAsset))
            {
                foreach (string ext in new[] { ".xml", ".txt", ".json", ".bytes" })
                {
                    string file = Path.Combine(Engine.ResourcesFolder, path + ext);
                    if (File.Exists(file)) return new TextAsset(File.ReadAllText(file)) { name = shortName };
                }
                return null;
            }
            // A blank sprite is given for any path, even one with no file, whereas Unity returns
            // null for a missing asset.
            if (type == typeof(Sprite)) return Sprite.Blank(shortName);
            if (type != typeof(GameObject) && !typeof(Component).IsAssignableFrom(type)) return null;
            bool comp = type != typeof(GameObject) && type != typeof(Transform);
            GameObject g;
            // A prefab is built on demand for any path that has none, whereas Unity returns null
            // when no such resource exists.
            if (!Engine.resourcePrefabs.TryGetValue(path, out g) || !g || (comp && g.GetComponent(type) == null))
                Engine.resourcePrefabs[path] = g = Engine.CreatePrefab(path, comp ? new[] { type } : new Type[0]);
            return type == typeof(GameObject) ? g : (Object)g.GetComponent(type);
        }
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Method)] public class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
    [AttributeUsage(AttributeTargets.Class)] public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public Type m_Type;
        public RequireComponent(Type requiredComponent) { m_Type = requiredComponent; }
    }
}
