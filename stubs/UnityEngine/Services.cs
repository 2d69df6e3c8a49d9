// Stand-in for the Unity engine's services: application, input, time, screen, random numbers, saved
// preferences, resources and web requests. What a device would do (quit, open a link, vibrate) is logged.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Engine.Log.Add(message.ToString());
        }

        public static void LogError(object message)
        {
            Engine.Log.Add("Error: " + message);
        }
    }

    public static class Application
    {
        public static int targetFrameRate;
        public static SystemLanguage systemLanguage = SystemLanguage.English;

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            Engine.QuitRequested = true;
        }

        public static void OpenURL(string url)
        {
            Debug.Log("Application.OpenURL: " + url);
        }

        /// <summary>Loads scene level once the current frame ends.</summary>
        public static void LoadLevel(int level)
        {
            Engine.pendingLevel = level;
        }
    }

    public static class Handheld
    {
        public static void Vibrate()
        {
            Debug.Log("Handheld.Vibrate");
        }
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key)
        {
            return Engine.key == key;
        }
    }

    public static class Time
    {
        public static float deltaTime
        {
            get { return 1f / 60f; }
        }

        public static float time
        {
            get { return (float)Engine.time; }
        }
    }

    public static class Screen
    {
        public static int width = 1080;
        public static int height = 1920;
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();

        /// <summary>The maximum is excluded.</summary>
        public static int Range(int min, int max)
        {
            return max > min ? random.Next(min, max) : min;
        }

        /// <summary>The maximum is included.</summary>
        public static float Range(float min, float max)
        {
            return min + (max - min) * (float)(random.Next(0, 1 << 24) / (double)((1 << 24) - 1));
        }
    }

    /// <summary>Kept in a JSON file that the host chooses; every change is written at once.</summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, JsonElement> values = new Dictionary<string, JsonElement>();
        private static string path;

        internal static void Open(string file)
        {
            path = file;
            values = File.Exists(file)
                ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(file))
                : new Dictionary<string, JsonElement>();
        }

        public static bool HasKey(string key)
        {
            return values.ContainsKey(key);
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number ? v.GetInt32() : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value);
        }

        public static void SetString(string key, string value)
        {
            Set(key, value);
        }

        private static void Set(string key, object value)
        {
            values[key] = JsonSerializer.SerializeToElement(value);
            File.WriteAllText(path, JsonSerializer.Serialize(values));
        }
    }

    public static class Resources
    {
        /// <summary>Text assets only: the .txt files copied beside the build under Resources/.</summary>
        public static T Load<T>(string path) where T : Object
        {
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            return File.Exists(file) ? new TextAsset { name = path, text = File.ReadAllText(file) } as T : null;
        }
    }

    /// <summary>
    /// A real HTTP GET. Asking whether it is done waits up to a frame's time for the answer, so
    /// frames stepped while it loads take real time.
    /// </summary>
    public class WWW
    {
        private static readonly HttpClient client = new HttpClient();
        private readonly Task<byte[]> _task;

        public WWW(string url)
        {
            _task = Task.Run(() => client.GetByteArrayAsync(url));
        }

        public bool isDone
        {
            get { return ((IAsyncResult)_task).AsyncWaitHandle.WaitOne(TimeSpan.FromSeconds(Time.deltaTime)); }
        }

        public string error
        {
            get { return _task.IsFaulted ? _task.Exception.InnerException.Message : null; }
        }

        public string text
        {
            get { return _task.IsCompletedSuccessfully ? Encoding.UTF8.GetString(_task.Result) : string.Empty; }
        }

        public Texture2D texture
        {
            get { return _task.IsCompletedSuccessfully && _task.Result.Length > 0 ? new Texture2D() : null; }
        }
    }
}
