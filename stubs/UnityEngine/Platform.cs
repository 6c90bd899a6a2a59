// Stand-in for the Unity engine's player services (UnityEngine): Application, Screen, Input, PlayerPrefs, Resources,
// Debug, WWW and the Android Java bridge (a stand-in for the phone that prints the intents it is asked to start).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXPlayer = 1, WindowsPlayer = 2, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

    public enum KeyCode { Escape = 27 }

    public static class Application
    {
        private static string dataPath = Path.Combine(Path.GetTempPath(), "unity-persistent-data");

        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
        public static string identifier { get; set; } = "com.example.game";
        public static string version { get; set; } = "1.0";
        public static string productName { get; set; } = "Game";

        /// <summary>Setting it makes the folder and reads PlayerPrefs from it afresh.</summary>
        public static string persistentDataPath
        {
            get { Directory.CreateDirectory(dataPath); return dataPath; }
            set { dataPath = value; PlayerPrefs.Unload(); }
        }

        /// <summary>
        /// Only logs the address, while Unity opens it on the device.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("[OpenURL] " + url); }

        public static void Quit()
        {
            Debug.Log("[Application] Quit");
            Host.Quit();
            PlayerPrefs.Save();
        }
    }

    public static class Screen
    {
        /// <summary>
        /// The size is a fixed phone portrait default that callers may set, while Unity's Screen
        /// reports the real display.
        /// </summary>
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
    }

    public static class Input
    {
        private static bool mouse, previousMouse;
        private static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), previousKeys = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; set; }

        /// <summary>
        /// Only button 0 is tracked, so every other button reads as not pressed, unlike Unity.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && mouse; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouse && !previousMouse; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && !mouse && previousMouse; }
        public static bool GetKey(KeyCode key) { return keys.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key) && !previousKeys.Contains(key); }

        /// <summary>The host presses or releases the mouse button (a touch on the phone).</summary>
        public static void SetMouseButton(bool pressed) { mouse = pressed; }

        public static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed)
                keys.Add(key);
            else
                keys.Remove(key);
        }

        internal static void EndFrame()
        {
            previousMouse = mouse;
            previousKeys.Clear();
            previousKeys.UnionWith(keys);
        }

        internal static void Reset()
        {
            mouse = previousMouse = false;
            keys.Clear();
            previousKeys.Clear();
        }
    }

    /// <summary>Kept in a file in Application.persistentDataPath.</summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, string> values;

        private static string file { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        private static Dictionary<string, string> data
        {
            get
            {
                if (values == null)
                    values = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();
                return values;
            }
        }

        internal static void Unload() { values = null; }

        public static bool HasKey(string key) { return data.ContainsKey(key); }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return data.TryGetValue(key, out var s) && int.TryParse(s, out var v) ? v : defaultValue;
        }

        public static void SetInt(string key, int value) { data[key] = value.ToString(); }

        public static string GetString(string key, string defaultValue = "")
        {
            return data.TryGetValue(key, out var s) ? s : defaultValue;
        }

        public static void SetString(string key, string value) { data[key] = value; }

        public static void DeleteAll() { data.Clear(); }

        public static void Save() { File.WriteAllText(file, JsonSerializer.Serialize(data)); }
    }

    /// <summary>Loads from the Resources folder beside the program: images as Sprite, other files as TextAsset.</summary>
    public static class Resources
    {
        private static readonly string[] images = { ".png", ".jpg", ".jpeg" };

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        public static Object Load(string path, Type systemTypeInstance)
        {
            var folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? string.Empty);
            var name = Path.GetFileName(path);
            var file = Directory.Exists(folder)
                ? Directory.GetFiles(folder).FirstOrDefault(t => Path.GetFileNameWithoutExtension(t) == name)
                : null;
            if (file == null)
                return null;
            Object asset = images.Contains(Path.GetExtension(file).ToLowerInvariant())
                ? new Sprite(name)
                : (Object)new TextAsset(name, File.ReadAllBytes(file));
            return systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Out.WriteLine(message); }
        public static void LogWarning(object message) { Console.Out.WriteLine("Warning: " + message); }
        public static void LogException(Exception exception) { Console.Out.WriteLine("Exception: " + exception); }
    }

    /// <summary>A real HTTP GET. The frames run faster than real time, so the answer is waited for at once.</summary>
    public class WWW : IDisposable
    {
        private readonly Task<string> request;

        /// <summary>
        /// Unity's WWW returns at once and finishes later, but here isDone is already true when the
        /// constructor returns.
        /// </summary>
        public WWW(string url)
        {
            request = Task.Run(async () =>
            {
                using (var client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) })
                {
                    var response = await client.GetAsync(url);
                    response.EnsureSuccessStatusCode();
                    return await response.Content.ReadAsStringAsync();
                }
            });
            ((IAsyncResult)request).AsyncWaitHandle.WaitOne();
        }

        public bool isDone { get { return request.IsCompleted; } }

        public string error
        {
            get { return request.IsFaulted ? request.Exception.GetBaseException().Message : null; }
        }

        public string text { get { return request.IsCompletedSuccessfully ? request.Result : string.Empty; } }

        public void Dispose() { request.Dispose(); }
    }

    /// <summary>The phone's Java side: an object keeps what it is given, and an activity prints the intent it starts.</summary>
    public class AndroidJavaObject
    {
        private static readonly Dictionary<string, string> constants = new Dictionary<string, string>
        {
            { "ACTION_SEND", "android.intent.action.SEND" },
            { "EXTRA_SUBJECT", "android.intent.extra.SUBJECT" },
            { "EXTRA_TEXT", "android.intent.extra.TEXT" },
        };

        protected readonly string className;
        private readonly List<string> calls = new List<string>();

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            if (args.Length > 0)
                calls.Add("(" + string.Join(", ", args) + ")");
        }

        /// <summary>
        /// Returns this same object cast to ReturnType, while Unity returns the Java method's
        /// result.
        /// </summary>
        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            Call(methodName, args);
            return (ReturnType)(object)this;
        }

        public void Call(string methodName, params object[] args)
        {
            if (methodName == "startActivity")
                Debug.Log("[Android] startActivity " + args[0]);
            else
                calls.Add(methodName + "(" + string.Join(", ", args) + ")");
        }

        /// <summary>
        /// A string field gives its mapped intent name or else its own name, and any other type
        /// gives a new object named after the field, while Unity reads the real Java static.
        /// </summary>
        public FieldType GetStatic<FieldType>(string fieldName)
        {
            if (typeof(FieldType) == typeof(string))
                return (FieldType)(object)(constants.TryGetValue(fieldName, out var value) ? value : fieldName);
            return (FieldType)(object)new AndroidJavaObject(className + "." + fieldName);
        }

        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
        {
            return (ReturnType)(object)new AndroidJavaObject(className + "." + methodName, args);
        }

        public override string ToString()
        {
            return className + (calls.Count == 0 ? string.Empty : " " + string.Join(" ", calls));
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
