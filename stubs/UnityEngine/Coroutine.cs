// Stand-in for Unity's coroutines: a started routine runs to its first yield at once, then resumes
// in Host's frames on null, WaitForSeconds (scaled time), WaitForEndOfFrame, WaitForFixedUpdate,
// a nested IEnumerator or Coroutine, or an AsyncOperation; it stops when its GameObject goes inactive.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public class AsyncOperation : YieldInstruction {
        public bool isDone { get; internal set; }
    }

    public sealed class Coroutine : YieldInstruction {
        internal static readonly List<Coroutine> running = new List<Coroutine>();
        internal static int endOfFrameCount;
        private readonly MonoBehaviour owner;
        private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        private object waitFor;
        private float resumeAt;
        private int yieldFrame, yieldEnd;
        internal bool done;

        private Coroutine(MonoBehaviour owner, IEnumerator routine) {
            this.owner = owner;
            stack.Push(routine);
        }

        internal static Coroutine start(MonoBehaviour owner, IEnumerator routine) {
            Coroutine c = new Coroutine(owner, routine);
            running.Add(c);
            c.step();
            return c;
        }

        private void step() {
            while (stack.Count > 0) {
                if (owner.destroyed || !owner.gameObject.activeInHierarchy) break;
                IEnumerator top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogError(e); break; }
                if (!more) { stack.Pop(); continue; }
                if (top.Current is IEnumerator nested) { stack.Push(nested); continue; }
                waitFor = top.Current;
                yieldFrame = Time.frameCount;
                yieldEnd = endOfFrameCount;
                if (waitFor is WaitForSeconds w) resumeAt = Time.time + w.seconds;
                return;
            }
            done = true;
        }

        private bool ready(bool endOfFrame) {
            switch (waitFor) {
                case WaitForEndOfFrame _: return endOfFrame && endOfFrameCount > yieldEnd;
                case WaitForSeconds _: return !endOfFrame && Time.time >= resumeAt - 1e-4f;
                case Coroutine c: return c.done;
                case AsyncOperation op: return op.isDone;
                // WaitForFixedUpdate lands here and resumes on the next frame, as null does; Unity
                // resumes it after the next physics step.
                default: return !endOfFrame && Time.frameCount > yieldFrame;
            }
        }

        internal static void resumeAll(bool endOfFrame) {
            if (endOfFrame) endOfFrameCount++;
            foreach (Coroutine c in running.ToArray()) if (!c.done && c.ready(endOfFrame)) c.step();
            sweep();
        }

        // Stops the coroutines whose behaviour is gone or inactive.
        internal static void sweep() {
            foreach (Coroutine c in running) if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) c.done = true;
            running.RemoveAll(c => c.done);
        }
    }
}
