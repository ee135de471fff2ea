// Stand-in for Unity's player: time, input, screen, camera, log, saved preferences, resources and
// the application, on a 1080 x 1920 phone screen whose touches and keys come from Host's commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine {
    public static class Time {
        internal const float frameTime = 1f / 60;
        public static float timeScale = 1;
        public static float deltaTime { get; internal set; } = frameTime;
        public static float realtimeSinceStartup { get; internal set; }
        internal static float time;
        internal static int frameCount;

        /// <summary>
        /// realtimeSinceStartup advances by one fixed frame step, not by wall-clock time as in
        /// Unity.
        /// </summary>
        internal static void nextFrame() {
            frameCount++;
            deltaTime = frameTime * timeScale;
            time += deltaTime;
            realtimeSinceStartup += frameTime;
        }

        internal static void reset() {
            timeScale = 1;
            deltaTime = frameTime;
            realtimeSinceStartup = time = 0;
            frameCount = 0;
        }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended }

    public struct Touch {
        public Vector2 position;
        public TouchPhase phase;
    }

    public enum KeyCode { A, C, D, F, G, H, K, L, P, S, Escape }

    public static class Input {
        internal static List<Touch> touches = new List<Touch>();
        internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();
        public static int touchCount { get { return touches.Count; } }
        public static Touch GetTouch(int index) { return touches[index]; }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key); }
        // Mouse button 0 and the mouse position follow touch 0.
        public static bool GetMouseButton(int button) { return button == 0 && touches.Count > 0 && touches[0].phase != TouchPhase.Ended; }
        public static Vector3 mousePosition { get { return touches.Count > 0 ? touches[0].position : Vector3.zero; } }
    }

    public static class Screen {
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
    }

    // An orthographic camera; the main one is the active camera tagged MainCamera.
    public class Camera : Component {
        public float orthographicSize = 5;
        public float aspect { get { return (float)Screen.width / Screen.height; } }

        public static Camera main {
            get {
                foreach (GameObject go in GameObject.all)
                    if (go.tag == "MainCamera" && go.activeInHierarchy && go.GetComponent<Camera>() is Camera c) return c;
                return null;
            }
        }

        /// <summary>
        /// Ignores the camera's rotation, which Unity applies.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p) {
            Vector3 c = transform.position;
            float h = orthographicSize, w = h * aspect;
            return new Vector3(c.x - w + p.x / Screen.width * 2 * w, c.y - h + p.y / Screen.height * 2 * h, c.z + p.z);
        }

        internal Vector2 worldToScreen(Vector3 p) {
            Vector3 c = transform.position;
            float h = orthographicSize, w = h * aspect;
            return new Vector2((p.x - c.x + w) / (2 * w) * Screen.width, (p.y - c.y + h) / (2 * h) * Screen.height);
        }
    }

    // Log messages go to standard error; the game's reports to standard output.
    public static class Debug {
        public static bool isDebugBuild { get { return false; } }
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
    }

    // Kept in a file under persistentDataPath: read at first use, written on Save.
    public static class PlayerPrefs {
        private static Dictionary<string, object> values;

        private static string file { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }

        private static Dictionary<string, object> prefs {
            get {
                if (values == null) {
                    values = new Dictionary<string, object>();
                    if (File.Exists(file))
                        foreach (KeyValuePair<string, JsonElement> e in JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(file)))
                            values[e.Key] = e.Value.ValueKind == JsonValueKind.Number ? e.Value.GetInt32() : (object)e.Value.GetString();
                }
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue) { return prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static void SetInt(string key, int value) { prefs[key] = value; }
        public static string GetString(string key, string defaultValue) { return prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static void SetString(string key, string value) { prefs[key] = value; }
        public static void DeleteAll() { prefs.Clear(); }
        /// <summary>
        /// Unity also writes the values on quit; here anything not saved is lost.
        /// </summary>
        public static void Save() { File.WriteAllText(file, JsonSerializer.Serialize(prefs)); }
        internal static void unload() { values = null; }
    }

    public class TextAsset : Object {
        public string text { get; internal set; }
    }

    // Reads Resources/<path>.json (a TextAsset) or .png (a Texture2D) beside the program.
    public static class Resources {
        /// <summary>
        /// Always loads a TextAsset, where Unity returns whatever asset is at the path.
        /// </summary>
        public static Object Load(string path) { return Load<TextAsset>(path); }

        public static T Load<T>(string path) where T : Object {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            if (typeof(T) == typeof(Texture2D)) {
                if (!File.Exists(file + ".png")) return null;
                Texture2D tex = new Texture2D(0, 0) { name = Path.GetFileName(path) };
                return tex.LoadImage(File.ReadAllBytes(file + ".png")) ? tex as T : null;
            }
            if (!File.Exists(file + ".json")) return null;
            return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file + ".json") } as T;
        }
    }

    public static class Application {
        private static string dataPath;
        public static string bundleIdentifier = "com.example.game";
        public static bool isEditor { get { return false; } }
        public static bool isMobilePlatform { get { return true; } }

        // Settable here (tests use a fresh folder); by default a folder under the user's home.
        public static string persistentDataPath {
            get {
                string path = dataPath ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", bundleIdentifier);
                Directory.CreateDirectory(path);
                return path;
            }
            set { dataPath = value; }
        }

        public static void OpenURL(string url) { Console.WriteLine("[url] opened " + url); }

        public static void Quit() {
            Console.WriteLine("[app] quit");
            Host.quit = true;
        }

        // Nothing renders the screen, so the picture is blank.
        public static void CaptureScreenshot(string filename) {
            File.WriteAllBytes(Path.Combine(persistentDataPath, filename), new Texture2D(Screen.width, Screen.height).EncodeToPNG());
        }
    }
}
