// Stand-in for the Unity engine's services: time, screen, touch input, log, application, resources
// and PlayerPrefs (kept in a file under persistentDataPath so progress survives a restart).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_seconds;
        internal float m_until;
        public WaitForSeconds(float seconds) { m_seconds = seconds; }
    }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1f;
    }

    public static class Screen
    {
        public static int width { get; private set; } = 640;
        public static int height { get; private set; } = 1136;
        public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; }
    }

    /// <summary>Touches are set by the host, as the phone's screen would report them.</summary>
    public static class Input
    {
        static Touch[] s_touches = new Touch[0];
        public static int touchCount { get { return s_touches.Length; } }
        public static Touch GetTouch(int index) { return s_touches[index]; }
        public static void SetTouches(params Touch[] touches) { s_touches = touches; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("ERROR: " + message); }
    }

    public static class Application
    {
        public static int targetFrameRate = -1;
        public static string persistentDataPath = "save";
        public static void LoadLevel(string name) { Engine.s_pendingLevel = name; }
        public static void OpenURL(string url) { Console.WriteLine("open URL: " + url); }
    }

    public static class Resources
    {
        public static Object Load(string path)
        {
            Object o;
            return Engine.s_prefabs.TryGetValue(path, out o) ? o : null;
        }
        /// <summary>
        /// Does nothing here; Unity frees the assets that nothing references and returns an
        /// AsyncOperation.
        /// </summary>
        public static void UnloadUnusedAssets() { }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> s_values;
        static string s_file;

        static string File { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }
        static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (s_values == null || s_file != File)
                {
                    s_file = File;
                    s_values = System.IO.File.Exists(s_file)
                        ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(System.IO.File.ReadAllText(s_file))
                        : new Dictionary<string, JsonElement>();
                }
                return s_values;
            }
        }
        static void Set(string key, object value)
        {
            Values[key] = JsonSerializer.SerializeToElement(value);
            Directory.CreateDirectory(Application.persistentDataPath);
            // Every Set rewrites the whole file at once, whereas Unity keeps changes in memory
            // until PlayerPrefs.Save or a normal quit.
            System.IO.File.WriteAllText(s_file, JsonSerializer.Serialize(s_values));
        }
        public static int GetInt(string key, int defaultValue = 0)
        {
            JsonElement v;
            return Values.TryGetValue(key, out v) && v.ValueKind == JsonValueKind.Number ? v.GetInt32() : defaultValue;
        }
        public static string GetString(string key, string defaultValue = "")
        {
            JsonElement v;
            return Values.TryGetValue(key, out v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue;
        }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }
    }

    /// <summary>The immediate-mode GUI: Button is true once after the host clicks its text.</summary>
    public static class GUI
    {
        internal static string s_clicked;
        public static readonly HashSet<string> s_shown = new HashSet<string>();
        public static void Click(string text) { s_clicked = text; }
        /// <summary>
        /// The position is ignored and a button is matched only by its text, so two buttons with
        /// the same text both report the click; Unity hit-tests the rectangle.
        /// </summary>
        public static bool Button(Rect position, string text)
        {
            s_shown.Add(text);
            return s_clicked == text;
        }
    }
}
