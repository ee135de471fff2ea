// Stand-in for DOTween: tweens of scale, shake, volume and sprite alpha, and sequences of them, run
// frame by frame in scaled time by one hidden runner behaviour ("[DOTween]").
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace DG.Tweening {
    public delegate void TweenCallback();

    public abstract class Tween {
        internal object id, target;
        internal int loops = 1;
        internal TweenCallback onComplete;
        internal bool killed, nested;
        internal readonly int born = Time.frameCount;
        private int loopsDone;

        internal virtual bool gone { get { return target is Object o && o == null; } }

        // Plays on from where it is: returns the time left over when this pass ends, or -1.
        internal abstract float play(float dt);
        internal abstract void rewind();
        internal void restart() { loopsDone = 0; rewind(); }

        // Returns the time left over once the last loop ends (after OnComplete), or -1.
        internal float advance(float dt) {
            while ((dt = play(dt)) >= 0) {
                if (++loopsDone >= loops) { onComplete?.Invoke(); return dt; }
                rewind();
            }
            return -1;
        }
    }

    // Takes its start value at its first update; set gets the fraction done, 1 for the end value.
    public class Tweener : Tween {
        private readonly float duration;
        private readonly Action begin;
        private readonly Action<float> set;
        private float elapsed;
        private bool begun;

        internal Tweener(object target, float duration, Action begin, Action<float> set) {
            this.target = target;
            this.duration = duration;
            this.begin = begin;
            this.set = set;
        }

        internal override float play(float dt) {
            if (!begun) { begun = true; begin?.Invoke(); }
            elapsed += dt;
            bool done = elapsed + 1e-4f >= duration;
            set?.Invoke(done ? 1 : elapsed / duration);
            return done ? Math.Max(0, elapsed - duration) : -1;
        }

        internal override void rewind() { elapsed = 0; }
    }

    // Its parts run in order, each from the time the one before left over.
    public class Sequence : Tween {
        private readonly List<Tween> parts = new List<Tween>();
        private int index;

        internal override bool gone { get { return parts.Exists(p => p.gone); } }

        public Sequence Append(Tween t) { t.nested = true; parts.Add(t); return this; }
        public Sequence AppendInterval(float interval) { parts.Add(new Tweener(null, interval, null, null)); return this; }
        public Sequence AppendCallback(TweenCallback callback) { parts.Add(new Tweener(null, 0, null, null) { onComplete = callback }); return this; }
        public Sequence PrependInterval(float interval) { parts.Insert(0, new Tweener(null, interval, null, null)); return this; }

        internal override float play(float dt) {
            for (; index < parts.Count; index++) if ((dt = parts[index].advance(dt)) < 0) return -1;
            return dt;
        }

        internal override void rewind() {
            index = 0;
            foreach (Tween p in parts) p.restart();
        }
    }

    public static class DOTween {
        private static Runner runner;

        public static Sequence Sequence() { return add(new Sequence()); }

        // Kills (without OnComplete) every tween whose id or target is that object.
        public static void Kill(object targetOrId) {
            if (runner == null || targetOrId == null) return;
            foreach (Tween t in runner.tweens) if (same(t.id, targetOrId) || same(t.target, targetOrId)) t.killed = true;
        }

        internal static T add<T>(T t) where T : Tween {
            if (runner == null || !Behaviour.all.Contains(runner)) runner = new GameObject("[DOTween]").AddComponent<Runner>();
            runner.tweens.Add(t);
            return t;
        }

        private static bool same(object a, object b) { return ReferenceEquals(a, b) || a != null && !(a is Object) && a.Equals(b); }

        // A tween made in a frame first moves in the next frame's update.
        private sealed class Runner : MonoBehaviour {
            internal readonly List<Tween> tweens = new List<Tween>();

            private void Update() {
                foreach (Tween t in tweens.ToArray()) {
                    if (t.killed || t.nested || t.born >= Time.frameCount) continue;
                    try { t.killed = t.gone || t.advance(Time.deltaTime) >= 0; }
                    catch (Exception e) { t.killed = true; Debug.LogError(e); }
                }
                tweens.RemoveAll(t => t.killed || t.nested);
            }
        }
    }

    public static class ShortcutExtensions {
        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration) {
            Vector3 from = default;
            return DOTween.add(new Tweener(t, duration, () => from = t.localScale, k => t.localScale = k >= 1 ? endValue : from + (endValue - from) * k));
        }

        // Random angles within ±strength, shrinking to none: it ends at the start angles.
        public static Tweener DOShakeRotation(this Transform t, float duration, Vector3 strength) {
            Vector3 from = default;
            return DOTween.add(new Tweener(t, duration, () => from = t.localEulerAngles, k => t.localEulerAngles = k >= 1 ? from
                : from + new Vector3(shake(strength.x), shake(strength.y), shake(strength.z)) * (1 - k)));
        }

        public static Tweener DOFade(this AudioSource source, float endValue, float duration) {
            float from = 0;
            return DOTween.add(new Tweener(source, duration, () => from = source.volume, k => source.volume = k >= 1 ? endValue : from + (endValue - from) * k));
        }

        public static Tweener DOFade(this SpriteRenderer renderer, float endValue, float duration) {
            float from = 0;
            return DOTween.add(new Tweener(renderer, duration, () => from = renderer.color.a, k => renderer.color.a = k >= 1 ? endValue : from + (endValue - from) * k));
        }

        private static float shake(float strength) { return UnityEngine.Random.Range(-strength, strength); }
    }

    public static class TweenSettingsExtensions {
        public static T SetId<T>(this T t, object id) where T : Tween { t.id = id; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }
}
