// Stand-in for Unity's sound, animation, sprites, textures and 2D physics types. Clips and sprites
// are blank placeholders; a source reports each sound it starts; an Animator plays named clips of
// a declared length and, as an animation event does, calls the clip's end method on its GameObject.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine {
    public class AudioClip : Object {
        public float length;
        public AudioClip(string name, float length) { this.name = name; this.length = length; }
    }

    public class AudioSource : Behaviour {
        public AudioClip clip;
        public float pitch = 1, volume = 1;
        public bool playOnAwake = true;
        private bool playing;
        private float startedAt;

        public bool isPlaying { get { return playing && clip != null && Time.realtimeSinceStartup - startedAt < clip.length; } }

        public void Play() {
            playing = true;
            startedAt = Time.realtimeSinceStartup;
            report(clip);
        }

        public void Stop() { playing = false; }

        public void PlayOneShot(AudioClip oneShot) { report(oneShot); }

        private void report(AudioClip played) {
            Console.WriteLine("[sound] " + (played == null ? "none" : played.name) + " pitch " + pitch.ToString("0.###", CultureInfo.InvariantCulture)
                + " volume " + volume.ToString("0.###", CultureInfo.InvariantCulture));
        }

        private void OnEnable() {
            if (playOnAwake && clip != null) Play();
        }
    }

    public class Animator : Behaviour {
        private Dictionary<string, (float length, string endEvent)> clips = new Dictionary<string, (float, string)>();
        private string playing;
        private float endAt;

        // Declares a clip, as the animation asset would: its length and the method its end calls.
        public void addClip(string clipName, float length, string endEvent = null) { clips[clipName] = (length, endEvent); }

        public void Play(string stateName) {
            if (!clips.TryGetValue(stateName, out (float length, string endEvent) clip)) {
                Debug.LogWarning("Animator.GotoState: State could not be found");
                return;
            }
            playing = stateName;
            endAt = Time.time + clip.length;
        }

        private void Update() {
            if (playing != null && Time.time >= endAt - 1e-4f) {
                string endEvent = clips[playing].endEvent;
                playing = null;
                if (endEvent != null) MonoBehaviour.sendMessage(gameObject, endEvent);
            }
        }
    }

    public class SpriteRenderer : Component {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Sprite : Object {
        public Texture2D texture { get; private set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, name = texture.name }; }
    }

    public enum TextureFormat { RGB24 }

    // Keeps its pixels (RGBA); PNG and JPG go through StbImageSharp and StbImageWriteSharp.
    public class Texture2D : Object {
        internal byte[] pixels;
        public int width { get; private set; }
        public int height { get; private set; }

        public Texture2D(int width, int height) { resize(width, height, new byte[width * height * 4]); }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }

        internal void resize(int newWidth, int newHeight, byte[] newPixels) {
            width = newWidth;
            height = newHeight;
            pixels = newPixels;
        }

        // No renderer draws the screen, so what is read is blank.
        public void ReadPixels(Rect source, int destX, int destY) {
            for (int y = destY; y < Math.Min(height, destY + (int)source.height); y++)
                Array.Clear(pixels, (y * width + destX) * 4, Math.Max(0, Math.Min(width - destX, (int)source.width)) * 4);
        }

        public void Apply() { }

        public byte[] EncodeToPNG() {
            using (MemoryStream stream = new MemoryStream()) {
                new ImageWriter().WritePng(pixels, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream);
                return stream.ToArray();
            }
        }

        public byte[] EncodeToJPG() {
            using (MemoryStream stream = new MemoryStream()) {
                new ImageWriter().WriteJpg(pixels, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream, 75);
                return stream.ToArray();
            }
        }

        // As in Unity, null data throws; data that is no image gives false.
        public bool LoadImage(byte[] data) {
            if (data == null) throw new ArgumentNullException("data");
            try {
                ImageResult image = ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
                resize(image.Width, image.Height, image.Data);
                return true;
            } catch (Exception) {
                return false;
            }
        }
    }

    public class GUIText : Component {
        public string text = "";
    }

    // 2D physics is not simulated: these exist as types only.
    public class Collider2D : Component { }

    public class BoxCollider2D : Collider2D { }

    public struct RaycastHit2D {
        public Vector2 point;
    }
}
