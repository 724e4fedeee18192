// Stand-in for the Unity engine (UnityEngine): the static services and yield instructions that the
// gameplay scripts call. Not Unity's code; members marked "host side" are not Unity API.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            System.Console.WriteLine(message);
        }
    }

    /// <summary>Stored values, kept in memory for the life of the process.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            return values.TryGetValue(key, out object value) && value is int stored ? stored : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }

        public static string GetString(string key)
        {
            return values.TryGetValue(key, out object value) && value is string stored ? stored : "";
        }

        public static void SetString(string key, string value)
        {
            values[key] = value;
        }

        public static void DeleteAll()
        {
            values.Clear();
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
    }

    public enum KeyCode
    {
        Escape
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }

        /// <summary>Host side, not Unity API: the key is down during the next frame step.</summary>
        public static void Press(KeyCode key)
        {
            keysDown.Add(key);
        }
    }

    public static class Application
    {
        // The scenes in the build, by index: the main menu and the gameplay scene.
        static readonly string[] levelNames = { "Main_Menu", "Gameplay" };
        internal static int levelToLoad = -1;

        public static int loadedLevel { get; internal set; }

        public static string loadedLevelName { get { return levelNames[loadedLevel]; } }

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadLevel(int index)
        {
            levelToLoad = index;
        }

        public static void LoadLevel(string name)
        {
            levelToLoad = System.Array.IndexOf(levelNames, name);
        }

        public static void OpenURL(string url)
        {
            Debug.Log("Application.OpenURL: " + url);
        }
    }

    public static class Handheld
    {
        public static void Vibrate()
        {
            Debug.Log("Handheld.Vibrate");
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class WaitUntil
    {
        internal readonly System.Func<bool> predicate;

        public WaitUntil(System.Func<bool> predicate)
        {
            this.predicate = predicate;
        }
    }
}
