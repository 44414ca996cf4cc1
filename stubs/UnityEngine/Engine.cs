// Stand-in for the Unity engine's main loop and services (Time, Input, Application, scene
// loading, PlayerPrefs, WWW, QualitySettings, Resources, Debug): a plain replacement, not Unity.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>The engine's main loop: the host and the tests run it frame by frame.</summary>
    public static class Engine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static string pendingLevel;
        internal static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();

        /// <summary>Builds the objects of the named scene; the host sets it.</summary>
        public static Action<string> SceneLoader;

        public static IEnumerable<GameObject> Roots { get { return roots.ToList(); } }

        /// <summary>Runs one frame: a pending scene load, then Start and Update of every live
        /// behaviour.</summary>
        public static void Frame(float deltaTime = 1f / 30f)
        {
            if (pendingLevel != null)
            {
                string level = pendingLevel;
                pendingLevel = null;
                foreach (GameObject go in roots.ToList())
                    if (!go.keep) go.DestroyNow();
                SceneLoader?.Invoke(level);
            }
            Time.deltaTime = deltaTime;
            // realtimeSinceStartup grows by the frame time each call passes in, not by wall-clock
            // time as in Unity, so a test's "wait 60" takes no real time.
            Time.realtimeSinceStartup += deltaTime;
            foreach (GameObject go in roots.ToList().SelectMany(r => r.Subtree()))
                foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
                    mb.Tick();
            keysUp.Clear();
        }

        public static void KeyUp(KeyCode key) { keysUp.Add(key); }

        /// <summary>Drops every object and the clock, and keeps player prefs in the given file.</summary>
        public static void Reset(string prefsFile)
        {
            foreach (GameObject go in roots.ToList()) go.DestroyNow();
            roots.Clear();
            pendingLevel = null;
            keysUp.Clear();
            Time.realtimeSinceStartup = 0;
            QualitySettings.level = 0;
            PlayerPrefs.Open(prefsFile);
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
    }

    public enum KeyCode { Return }

    public static class Input
    {
        public static bool GetKeyUp(KeyCode key) { return Engine.keysUp.Contains(key); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    public static class Application
    {
        /// <summary>
        /// Only prints the URL; Unity opens it in the system browser.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }

        /// <summary>The scene changes at the next frame.</summary>
        public static void LoadLevel(string name) { Engine.pendingLevel = name; }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get
            {
                // Built from the MD5 of the machine and user names, so it stays the same for one
                // user on one machine; Unity takes the identifier from the platform instead.
                byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
                return Convert.ToHexString(hash).ToLowerInvariant();
            }
        }
    }

    public static class QualitySettings
    {
        internal static int level;
        /// <summary>
        /// There are three fixed names here, whereas Unity reads the levels from the project's
        /// quality settings. SetQualityLevel stores any index without a range check.
        /// </summary>
        public static string[] names = { "Low", "Normal", "High" };
        public static int GetQualityLevel() { return level; }
        public static void SetQualityLevel(int index) { level = index; }
    }

    /// <summary>Player prefs kept in a JSON file, so that they outlive a restart.</summary>
    public static class PlayerPrefs
    {
        private static string _file = "playerprefs.json";
        private static Dictionary<string, string> _values;

        internal static void Open(string file)
        {
            _file = file;
            _values = null;
        }

        private static Dictionary<string, string> Values
        {
            get
            {
                if (_values == null)
                    _values = File.Exists(_file)
                        ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(_file))
                        : new Dictionary<string, string>();
                return _values;
            }
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out string v) ? v : defaultValue;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue;
        }

        public static void SetString(string key, string value) { Values[key] = value ?? string.Empty; }
        public static void SetInt(string key, int value) { Values[key] = value.ToString(); }
        public static void Save() { File.WriteAllText(_file, JsonSerializer.Serialize(Values)); }
    }

    /// <summary>A GET through HttpClient, which takes its proxy from http_proxy. The stand-in
    /// finishes the request when it is made.</summary>
    public class WWW
    {
        public bool isDone { get; private set; }
        public string error { get; private set; }
        public string text { get; private set; }
        public string url { get; private set; }

        public WWW(string url)
        {
            this.url = url;
            try
            {
                using (var client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) })
                {
                    HttpResponseMessage response = client.GetAsync(url).Result;
                    text = response.Content.ReadAsStringAsync().Result;
                    if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                error = e.GetBaseException().Message;
            }
            isDone = true;
        }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public static class Resources
    {
        /// <summary>Reads Resources/PATH.txt beside the program.</summary>
        public static Object Load(string path)
        {
            // Only a .txt file comes back, as a TextAsset; Unity's Resources.Load finds any asset
            // type in the project's Resources folders.
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            return File.Exists(file) ? new TextAsset { name = path, text = File.ReadAllText(file) } : null;
        }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white { get { return new Color(1, 1, 1); } }
    }
}
