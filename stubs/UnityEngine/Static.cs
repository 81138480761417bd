// Stand-in for the Unity engine (not Unity's code): Time, Input, Debug, Application, PlayerPrefs,
// Resources, QualitySettings, SystemInfo, Screen, the yield instructions and the attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        internal static float realtime;
    }

    public enum KeyCode { None, R, T, Escape }

    public struct Touch
    {
        public int fingerId;
    }

    // True for the one frame after the host gives the input.
    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Host.Keys.Contains(key);
        /// <summary>
        /// Only button 0 can ever report a press here, whereas Unity also reports the right and
        /// middle buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && Host.Tapped;
        public static int touchCount => Host.Touched ? 1 : 0;
        public static Touch GetTouch(int index) =>
            index < touchCount ? new Touch { fingerId = index } : throw new ArgumentException("Index out of bounds.");
    }

    public static class Debug
    {
        public static void Log(object message, Object context = null) => Console.WriteLine(message);
        public static void LogWarning(object message, Object context = null) => Console.WriteLine("Warning: " + message);
        public static void LogWarningFormat(string format, params object[] args) => LogWarning(string.Format(format, args));
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Application
    {
        public static string persistentDataPath
        {
            get
            {
                var path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "EndlessRoad");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>
        /// The address is only printed and never opened, unlike Unity.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);

        public static void Quit()
        {
            Console.WriteLine("Quit");
            Host.SendToAll("OnApplicationQuit");
            PlayerPrefs.Save();
            Host.HasQuit = true;
        }
    }

    // Kept in a text file in Application.persistentDataPath, one "key<TAB>i|s<TAB>value" a line.
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> _values;
        private static string _file;

        private static Dictionary<string, object> Values
        {
            get
            {
                var file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
                if (file == _file) return _values;
                _file = file;
                _values = new Dictionary<string, object>();
                if (File.Exists(file))
                    foreach (var parts in File.ReadAllLines(file).Select(l => l.Split('\t', 3)).Where(p => p.Length == 3))
                        _values[parts[0]] = parts[1] == "i" ? int.Parse(parts[2]) : parts[2];
                return _values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => Values[key] = value;
        public static void SetString(string key, string value) => Values[key] = value;
        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static void Save()
        {
            var values = Values;
            File.WriteAllLines(_file, values.Select(p => $"{p.Key}\t{(p.Value is int ? "i" : "s")}\t{p.Value}"));
        }
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object => Host.Resources.TryGetValue(path, out var o) ? o as T : null;
    }

    public static class QualitySettings
    {
        private static int _level = 5;
        public static void SetQualityLevel(int index, bool applyExpensiveChanges = true) => _level = index;
        public static int GetQualityLevel() => _level;
    }

    public static class SystemInfo
    {
        /// <summary>This machine's memory in MB; the host may set it.</summary>
        public static int systemMemorySize { get; set; } = (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes >> 20);
    }

    public static class Screen
    {
        /// <summary>
        /// The value is only stored and has no effect on sleep, unlike Unity on handheld devices.
        /// </summary>
        public static int sleepTimeout = SleepTimeout.SystemSetting;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForSecondsRealtime
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float time) { seconds = time; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is ignored, so AddComponent here adds no required component, whereas Unity adds
        /// it as well.
        /// </summary>
        public RequireComponent(System.Type requiredComponent) { }
    }
}
