// Stand-in for UnityEngine (Unity's engine API): Time, Input, Screen, Application, QualitySettings, PlayerPrefs, Resources, Debug, LayerMask.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public static class Input
    {
        static readonly bool[] pressed = new bool[3];
        static readonly int[] downFrame = { -1, -1, -1 }, upFrame = { -1, -1, -1 };

        /// <summary>
        /// mousePosition can be assigned here, unlike Unity, where it is read-only and follows the
        /// real pointer.
        /// </summary>
        public static Vector3 mousePosition { get; set; }
        public static Gyroscope gyro { get; } = new Gyroscope();

        public static bool GetMouseButtonDown(int button) => downFrame[button] == Time.frameCount;
        public static bool GetMouseButtonUp(int button) => upFrame[button] == Time.frameCount;

        // Host: press or release; Down/Up report it during the next frame.
        public static void SetMouseButton(int button, bool pressed)
        {
            if (Input.pressed[button] == pressed) return;
            Input.pressed[button] = pressed;
            (pressed ? downFrame : upFrame)[button] = Time.frameCount + 1;
        }

        internal static void Reset()
        {
            mousePosition = Vector3.zero;
            Array.Clear(pressed);
            Array.Fill(downFrame, -1);
            Array.Fill(upFrame, -1);
            gyro.enabled = false;
            gyro.attitude = Quaternion.identity;
        }
    }

    public class Gyroscope
    {
        public bool enabled { get; set; }
        public Quaternion attitude { get; set; } = Quaternion.identity;
    }

    public static class Screen
    {
        /// <summary>
        /// Width and height can be assigned here and start at 1080 by 1920, whereas Unity's are
        /// read-only and report the real window or display.
        /// </summary>
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
    }

    public enum RuntimePlatform { WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }

    public static class Application
    {
        /// <summary>
        /// platform can be set here and starts as Android; in Unity it is read-only and reports the
        /// running player.
        /// </summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
        public static int targetFrameRate { get; set; } = -1;

        public static string temporaryCachePath
        {
            get { var p = Path.Combine(Path.GetTempPath(), "BreakfastStory"); Directory.CreateDirectory(p); return p; }
        }
    }

    public enum ColorSpace { Gamma = 0, Linear = 1 }

    public static class QualitySettings
    {
        public static ColorSpace activeColorSpace { get; set; } = ColorSpace.Gamma;
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in this in-memory dictionary for the life of the process, unlike Unity,
        /// which saves them to the device's preferences storage.
        /// </summary>
        internal static readonly Dictionary<string, int> data = new Dictionary<string, int>();
        public static bool HasKey(string key) => data.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => data.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetInt(string key, int value) => data[key] = value;
        public static void DeleteKey(string key) => data.Remove(key);
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        /// <summary>
        /// Load finds only what Add registered under the exact same path string; Unity searches the
        /// project's Resources folders instead.
        /// </summary>
        public static Object Load(string path) => assets.TryGetValue(path, out var a) && a ? a : null;

        // Host: registers an asset; its hierarchy leaves the scene (no life cycle, not found by scene queries).
        public static void Add(string path, Object asset)
        {
            assets[path] = asset;
            (asset as GameObject ?? (asset as Component)?.gameObject)?.MakeAsset();
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Write(message == null ? "Null" : message.ToString());
        public static void Log(object message, Object context) => Log(message);
        public static void LogError(object message) => Write("Error: " + (message == null ? "Null" : message.ToString()));
        public static void LogError(object message, Object context) => LogError(message);

        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) =>
            Host.DrawLog.Add(FormattableString.Invariant(
                $"Debug.DrawLine ({start.x:0.##}, {start.y:0.##}, {start.z:0.##}) -> ({end.x:0.##}, {end.y:0.##}, {end.z:0.##}) color=({color.r:0.##}, {color.g:0.##}, {color.b:0.##}, {color.a:0.##}) {duration:0.##}s"));

        static void Write(string line)
        {
            Host.Log.Add(line);
            Console.WriteLine(line);
        }
    }

    public struct LayerMask
    {
        static readonly string[] builtIn = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
        internal static readonly Dictionary<string, int> user = new Dictionary<string, int>();
        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int intVal) => new LayerMask { value = intVal };

        // Built-in layers, then each new name gets the next free user layer from 8 (the project's settings are not here).
        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            int i = Array.IndexOf(builtIn, layerName);
            if (i >= 0) return i;
            if (!user.TryGetValue(layerName, out i))
            {
                if (user.Count > 23) return -1;
                user[layerName] = i = 8 + user.Count;
            }
            return i;
        }

        public static int GetMask(params string[] layerNames)
        {
            int m = 0;
            foreach (var n in layerNames) { int l = NameToLayer(n); if (l >= 0) m |= 1 << l; }
            return m;
        }
    }
}
