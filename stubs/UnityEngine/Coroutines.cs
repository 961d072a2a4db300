// Stand-in for the Unity engine (not a rebuild of it): coroutines and the yield instructions that the
// scripts use. A coroutine runs to its first yield when started, then resumes in the player loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForSecondsRealtime : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float time) { seconds = time; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal Func<bool> wait;
        internal bool endOfFrame;
        internal int yieldFrame;
    }

    internal static class Coroutines
    {
        internal static readonly List<Coroutine> all = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            // A null routine starts nothing and gives null with no error. Unity's StartCoroutine
            // throws on a null routine.
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, methodName = methodName };
            c.stack.Push(routine);
            all.Add(c);
            Advance(c);
            return c;
        }

        internal static void Stop(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (Coroutine c in all.Where(c => c.owner == (object)owner && !c.done && which(c)).ToArray())
            {
                c.done = true;
                all.Remove(c);
            }
        }

        // Runs the coroutine until it yields something to wait for, or ends.
        static void Advance(Coroutine c)
        {
            while (!c.done)
            {
                if (!c.owner || !c.owner.gameObject.activeInHierarchy) { Finish(c); return; }
                IEnumerator top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Engine.LogException(e); Finish(c); return; }
                if (c.done) return;
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) { Finish(c); return; }
                    continue;
                }
                object y = top.Current;
                c.yieldFrame = Time.frameCount;
                switch (y)
                {
                    case IEnumerator nested: c.stack.Push(nested); continue;
                    case WaitForSeconds w: { float at = Time.time + w.seconds; c.wait = () => Time.time >= at; break; }
                    case WaitForSecondsRealtime w: { float at = Time.realtimeSinceStartup + w.seconds; c.wait = () => Time.realtimeSinceStartup >= at; break; }
                    case WaitForEndOfFrame _: c.wait = null; c.endOfFrame = true; break;
                    case Coroutine other: c.wait = () => other.done; break;
                    case AsyncOperation op: c.wait = () => op.isDone; break;
                    default: c.wait = null; break;
                }
                return;
            }
        }

        static void Finish(Coroutine c)
        {
            c.done = true;
            all.Remove(c);
        }

        // Resumes the coroutines whose wait is over: after Update, or at the end of the frame.
        internal static void Resume(bool endOfFrame)
        {
            foreach (Coroutine c in all.ToArray())
            {
                if (c.done || c.endOfFrame != endOfFrame) continue;
                if (!c.owner || !c.owner.gameObject.activeInHierarchy) { Finish(c); continue; }
                if (!endOfFrame && Time.frameCount <= c.yieldFrame) continue;
                if (c.wait != null && !c.wait()) continue;
                c.wait = null; c.endOfFrame = false;
                Advance(c);
            }
        }
    }
}
