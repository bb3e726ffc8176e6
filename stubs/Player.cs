// Stand-in for Unity's player services (UnityEngine), not the engine: the console takes the log and
// what the renderer would draw, on a 1920-wide screen; PlayerPrefs live in one file.
using System.Text.Json;

namespace UnityEngine {
    public static class Debug {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public struct Rect(float x, float y, float width, float height) {
        public override string ToString() => $"(x:{x}, y:{y}, width:{width}, height:{height})";
    }

    public static class Screen {
        public static int width => 1920;
    }

    public static class GUI {
        public static void Box(Rect position, string text) => Console.WriteLine($"GUI.Box {position} {text}");
        public static void Label(Rect position, string text) => Console.WriteLine($"GUI.Label {position} {text}");
    }

    /// <summary>
    /// Kept in the file that UNITY_PLAYERPREFS names (PlayerPrefs.json in the working directory if
    /// unset), so that a later run loads what an earlier one saved.
    /// </summary>
    public static class PlayerPrefs {
        private static readonly string _path = Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS") ?? "PlayerPrefs.json";
        private static readonly Dictionary<string, string> _prefs = File.Exists(_path)
            ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(_path)) : new();

        public static bool HasKey(string key) => _prefs.ContainsKey(key);
        public static string GetString(string key) => _prefs.GetValueOrDefault(key, "");

        public static void SetString(string key, string value) {
            _prefs[key] = value;
            File.WriteAllText(_path, JsonSerializer.Serialize(_prefs));
        }

        public static void DeleteKey(string key) {
            _prefs.Remove(key);
            File.WriteAllText(_path, JsonSerializer.Serialize(_prefs));
        }
    }

    public enum RuntimePlatform { LinuxPlayer, Android }

    public static class Application {
        // The setting UNITY_PLATFORM names the platform; unset, it is the desktop player.
        public static RuntimePlatform platform =>
            Enum.TryParse(Environment.GetEnvironmentVariable("UNITY_PLATFORM"), out RuntimePlatform p) ? p : RuntimePlatform.LinuxPlayer;
    }
}
