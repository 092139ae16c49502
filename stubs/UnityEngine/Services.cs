// Stand-in for the Unity engine: screen, device, network, random numbers, logging, PlayerPrefs
// (kept in a file), the inspector attributes and scene loading.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Screen
    {
        public static int width = 1920, height = 1080;
        public static int sleepTimeout;
    }
    public static class SleepTimeout { public const int NeverSleep = -1; }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public static class Application
    {
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
    }
    public static class SystemInfo { public static string deviceModel = "Headless host"; }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        /// <summary>Both ends included.</summary>
        public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
        /// <summary>The maximum excluded.</summary>
        public static int Range(int min, int max) { return max > min ? random.Next(min, max) : min; }
    }

    public static class Debug
    {
        /// <summary>
        /// Messages only go to standard output, with a text prefix for warnings and errors, unlike
        /// Unity, which sends them to its console and log with a log type.
        /// </summary>
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    /// <summary>Settings kept in a text file, one "key, type, value" line each, so they last between runs.</summary>
    public static class PlayerPrefs
    {
        /// <summary>The file; PLAYERPREFS_FILE names another.</summary>
        public static string path = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Assembly-CSharp", "playerprefs.txt");
        static Dictionary<string, string> values;

        static Dictionary<string, string> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, string>();
                if (File.Exists(path))
                    foreach (string line in File.ReadAllLines(path))
                    {
                        string[] kv = line.Split('\t');
                        if (kv.Length == 2) values[kv[0]] = kv[1];
                    }
                return values;
            }
        }
        static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            var lines = new List<string>();
            foreach (var kv in Values) lines.Add(kv.Key + "\t" + kv.Value);
            File.WriteAllLines(path, lines);
        }
        /// <summary>Forgets what was read, so the file is read again.</summary>
        internal static void Reload() { values = null; }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static int GetInt(string key, int defaultValue = 0) { return Values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue; }
        public static void SetInt(string key, int value) { SetString(key, value.ToString()); }
        public static string GetString(string key, string defaultValue = "") { return Values.TryGetValue(key, out string v) ? v : defaultValue; }
        /// <summary>
        /// Each set or DeleteAll rewrites the whole file at once, unlike Unity, which writes prefs
        /// to disk on PlayerPrefs.Save or when the application quits.
        /// </summary>
        public static void SetString(string key, string value) { Values[key] = value; Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }
    }

    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public class RequireComponent : Attribute { public RequireComponent(Type type) { } }
    [AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
}

namespace UnityEngine.UI
{
    /// <summary>Player.cs names this namespace; none of its types is used.</summary>
    internal static class Namespace { }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene { public string name; }

    public static class SceneManager
    {
        static Scene active;
        /// <summary>The host learns here which scene LoadScene asks for.</summary>
        public static event Action<string> sceneRequested;

        public static Scene GetActiveScene() { return active; }
        public static void SetActiveScene(string name) { active.name = name; }
        /// <summary>
        /// Only raises sceneRequested and keeps the active scene as it was, unlike Unity, which
        /// loads the named scene in place of the open ones.
        /// </summary>
        public static void LoadScene(string sceneName) { sceneRequested?.Invoke(sceneName); }
    }
}
