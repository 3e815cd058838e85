// Stand-in for the Unity engine: Application, SystemInfo, Caching, PlayerPrefs, settings holders
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, WP8Player = 21 }
    public enum ThreadPriority { Low = 0, BelowNormal = 1, Normal = 2, High = 4 }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;
        public static event LogCallback logMessageReceivedThreaded;

        public static bool isQuitting { get; private set; }
        /// <summary>
        /// Fixed at Android and not the editor here, unlike Unity, which reports the platform
        /// actually running.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static bool isWebPlayer { get { return false; } }
        public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.BelowNormal;
        public static string persistentDataPath { get { return Folder("persistent"); } }
        public static string temporaryCachePath { get { return Folder("cache"); } }

        static string Folder(string name)
        {
            string path = Path.Combine(Engine.DataFolder, name);
            Directory.CreateDirectory(path);
            return path;
        }

        public static string loadedLevelName { get { return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name; } }
        public static int loadedLevel { get { return UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex; } }
        public static void LoadLevel(string name) { UnityEngine.SceneManagement.SceneManager.LoadScene(name); }
        public static void LoadLevel(int index) { UnityEngine.SceneManagement.SceneManager.LoadScene(index); }
        public static AsyncOperation LoadLevelAsync(string name) { return UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(name); }

        /// <summary>
        /// Unlike Unity, nothing exits. It logs, sends OnApplicationQuit through Engine.SendToAll
        /// once, and keeps isQuitting set until ResetState.
        /// </summary>
        public static void Quit()
        {
            if (isQuitting) return;
            isQuitting = true;
            Debug.Log("Application.Quit");
            Engine.SendToAll("OnApplicationQuit");
        }

        /// <summary>
        /// Only logs the address, while Unity opens it.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }

        internal static void ResetState() { isQuitting = false; }

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            LogCallback a = logMessageReceivedThreaded;
            LogCallback b = logMessageReceived;
            try
            {
                if (a != null) a(condition, stackTrace, type);
                if (b != null) b(condition, stackTrace, type);
            }
            catch (Exception e)
            {
                Console.Out.WriteLine("[Error] log handler: " + e.Message);
            }
        }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get
            {
                string file = Path.Combine(Engine.DataFolder, "device-id.txt");
                // A random GUID is kept in a file, unlike Unity, which derives the identifier from
                // the device.
                if (File.Exists(file)) return File.ReadAllText(file).Trim();
                Directory.CreateDirectory(Engine.DataFolder);
                string id = Guid.NewGuid().ToString("N");
                File.WriteAllText(file, id);
                return id;
            }
        }
        /// <summary>
        /// Fixed values here, unlike Unity, which reports the real device. These strings and the
        /// 4096 memory size never change.
        /// </summary>
        public static string deviceName { get { return "Player Device"; } }
        public static string deviceModel { get { return "Stand-in Phone"; } }
        public static string operatingSystem { get { return "Android OS 8.0.0 / API-26"; } }
        public static int processorCount { get { return Environment.ProcessorCount; } }
        public static int systemMemorySize { get { return 4096; } }
    }

    public static class Caching
    {
        /// <summary>
        /// Empties the folder behind temporaryCachePath, while Unity clears its asset bundle cache.
        /// </summary>
        public static bool CleanCache()
        {
            string path = Application.temporaryCachePath;
            foreach (string f in Directory.GetFiles(path)) File.Delete(f);
            foreach (string d in Directory.GetDirectories(path)) Directory.Delete(d, true);
            return true;
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> s_Values;
        static readonly object s_Lock = new object();

        static string FilePath { get { return Path.Combine(Engine.DataFolder, "playerprefs.json"); } }

        internal static void Unload() { lock (s_Lock) s_Values = null; }

        static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (s_Values == null)
                {
                    s_Values = new Dictionary<string, JsonElement>();
                    if (File.Exists(FilePath))
                    {
                        try
                        {
                            s_Values = JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath)) ?? s_Values;
                        }
                        catch (Exception e)
                        {
                            Debug.LogWarning("PlayerPrefs file unreadable: " + e.Message);
                        }
                    }
                }
                return s_Values;
            }
        }

        static void Set(string key, object value)
        {
            lock (s_Lock)
            {
                Values[key] = JsonSerializer.SerializeToElement(value);
                // Each change is written to disk at once, while Unity writes on Save or on
                // quitting.
                Save();
            }
        }

        static bool TryGet(string key, out JsonElement e)
        {
            lock (s_Lock) return Values.TryGetValue(key, out e);
        }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            JsonElement e;
            int i;
            return TryGet(key, out e) && e.ValueKind == JsonValueKind.Number && e.TryGetInt32(out i) ? i : defaultValue;
        }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue)
        {
            JsonElement e;
            return TryGet(key, out e) && e.ValueKind == JsonValueKind.Number ? (float)e.GetDouble() : defaultValue;
        }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue)
        {
            JsonElement e;
            return TryGet(key, out e) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue;
        }
        public static bool HasKey(string key)
        {
            JsonElement e;
            return TryGet(key, out e);
        }
        public static void DeleteKey(string key)
        {
            lock (s_Lock)
            {
                Values.Remove(key);
                Save();
            }
        }
        public static void DeleteAll()
        {
            lock (s_Lock)
            {
                Values.Clear();
                Save();
            }
        }
        public static void Save()
        {
            lock (s_Lock)
            {
                Directory.CreateDirectory(Engine.DataFolder);
                File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
            }
        }
    }

    public static class QualitySettings
    {
        public static int qualityLevel { get; private set; } = 2;
        public static void SetQualityLevel(int index) { qualityLevel = index; }
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) { qualityLevel = index; }
    }

    public static class RenderSettings
    {
        public static bool fog { get; set; }
        public static float fogDensity { get; set; } = 0.01f;
        public static Color ambientLight { get; set; } = new Color(0.2f, 0.2f, 0.2f, 1f);
    }
}
