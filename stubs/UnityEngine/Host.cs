// Stand-in for the Unity player loop and the phone's screen: runs the frames (1/60 s each), takes
// the host commands in place of touches, keys and button presses, prints the screen as text, and
// unloads the scene between tests.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine.UI;

namespace UnityEngine {
    public static class Host {
        public static bool quit;

        // One frame: input, Start and Update of the active behaviours, coroutines, end of frame.
        public static void Frame() {
            Time.nextFrame();
            Behaviour.updateAll();
            Coroutine.resumeAll(false);
            Coroutine.resumeAll(true);
            Object.destroyPending();
            Input.keysDown.Clear();
            Input.keysUp.Clear();
        }

        public static void Wait(float seconds) {
            Input.touches.Clear();
            for (int i = 0; i < Math.Round(seconds * 60) && !quit; i++) Frame();
        }

        private static void touch(float x, float y, TouchPhase phase) {
            Input.touches.Clear();
            Input.touches.Add(new Touch { position = new Vector2(x, y), phase = phase });
            Frame();
        }

        public static void Tap(float x, float y) {
            touch(x, y, TouchPhase.Began);
            touch(x, y, TouchPhase.Ended);
            Input.touches.Clear();
        }

        public static void Hold(float x, float y, float seconds) {
            touch(x, y, TouchPhase.Began);
            for (int i = 0; i < Math.Round(seconds * 60) && !quit; i++) touch(x, y, TouchPhase.Stationary);
            touch(x, y, TouchPhase.Ended);
            Input.touches.Clear();
        }

        public static void Key(KeyCode key) {
            Input.keysDown.Add(key);
            Frame();
            Input.keysUp.Add(key);
            Frame();
        }

        // A press on the button at path, only where it is active in the hierarchy; its frame runs to its end.
        public static bool Click(string path) {
            Button button = GameObject.Find(path)?.GetComponent<Button>();
            if (button == null) {
                Console.Error.WriteLine("no active button at " + path);
                return false;
            }
            try { button.onClick.Invoke(); }
            catch (Exception e) { Debug.LogError(e); }
            Frame();
            return true;
        }

        public static bool Scroll(string path, float value) {
            Scrollbar scrollbar = GameObject.Find(path)?.GetComponent<Scrollbar>();
            if (scrollbar == null) {
                Console.Error.WriteLine("no active scrollbar at " + path);
                return false;
            }
            try { scrollbar.value = value; }
            catch (Exception e) { Debug.LogError(e); }
            Frame();
            return true;
        }

        // The screen as text: active texts (path: text), buttons, and sprites' rectangles in pixels.
        public static string Show() {
            StringBuilder screen = new StringBuilder();
            foreach (GameObject root in GameObject.all.Where(go => go.transform.parent == null).ToArray()) show(root, screen);
            return screen.ToString();
        }

        private static void show(GameObject go, StringBuilder screen) {
            if (!go.activeSelf) return;
            string path = go.path();
            foreach (Component c in go.components) {
                if (c is Text text) screen.AppendLine(path + ": " + text.text.Replace("\n", "\\n"));
                else if (c is GUIText guiText) screen.AppendLine(path + ": " + guiText.text.Replace("\n", "\\n"));
                else if (c is Button) screen.AppendLine("button " + path);
                else if (c is SpriteRenderer && Camera.main is Camera camera) {
                    Vector3 p = go.transform.position, s = go.transform.localScale;
                    Vector2 min = camera.worldToScreen(new Vector3(p.x - s.x / 2, p.y, 0)), max = camera.worldToScreen(new Vector3(p.x + s.x / 2, p.y + s.y, 0));
                    screen.AppendLine(FormattableString.Invariant($"sprite {path} x {min.x:0}..{max.x:0} y {min.y:0}..{max.y:0}"));
                }
            }
            foreach (Transform child in go.transform.children.ToArray()) show(child.gameObject, screen);
        }

        // Runs one frame, then the host commands until quit, the end of input, or Application.Quit.
        public static void Run(TextReader input) {
            Frame();
            string line;
            while (!quit && (line = input.ReadLine()) != null) {
                string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0) continue;
                try {
                    switch (words[0]) {
                        case "wait": Wait(number(words[1])); break;
                        case "tap": Tap(number(words[1]), number(words[2])); break;
                        case "hold": Hold(number(words[1]), number(words[2]), number(words[3])); break;
                        case "key": Key(Enum.Parse<KeyCode>(words[1])); break;
                        case "click": Click(string.Join(" ", words.Skip(1))); break;
                        case "scroll": Scroll(string.Join(" ", words.Skip(1).Take(words.Length - 2)), number(words[words.Length - 1])); break;
                        case "show": Console.Write(Show()); break;
                        case "quit": quit = true; break;
                        default: Console.Error.WriteLine("unknown command: " + line); break;
                    }
                } catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException) {
                    Console.Error.WriteLine("bad command: " + line);
                }
            }
        }

        private static float number(string word) { return float.Parse(word, CultureInfo.InvariantCulture); }

        // Destroys every object of the scene and resets the player and the ad SDKs' state, as a
        // new start of the game would.
        public static void Unload() {
            foreach (GameObject root in GameObject.all.Where(go => go.transform.parent == null).ToArray()) root.destroyNow();
            GameObject.all.Clear();
            Behaviour.all.Clear();
            Coroutine.running.Clear();
            Object.pendingDestroy.Clear();
            Input.touches.Clear();
            Input.keysDown.Clear();
            Input.keysUp.Clear();
            Time.reset();
            PlayerPrefs.unload();
            GoogleMobileAds.Api.RewardBasedVideoAd.unload();
            Advertisements.Advertisement.unload();
            quit = false;
        }
    }
}
