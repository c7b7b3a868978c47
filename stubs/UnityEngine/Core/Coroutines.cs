// Stand-in for Unity's coroutines, yield instructions, AsyncOperation and Invoke scheduling.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
        /// <summary>
        /// A handler added after Finish has run is never called here, while Unity calls a handler
        /// registered after completion straight away.
        /// </summary>
        public event Action<AsyncOperation> completed;
        internal void Finish() { isDone = true; completed?.Invoke(this); }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal float resumeAt;
        internal int frame;
        internal bool done;
    }

    internal static class Coroutines
    {
        static readonly List<Coroutine> running = new List<Coroutine>();

        public static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner };
            c.stack.Push(routine);
            running.Add(c);
            Advance(c);
            return c;
        }

        public static void Stop(MonoBehaviour owner, Func<Coroutine, bool> match)
        {
            foreach (var c in running.Where(c => c.owner == (object)owner && match(c)).ToArray()) { c.done = true; running.Remove(c); }
        }

        static void Advance(Coroutine c)
        {
            c.frame = Time.frameCount;
            c.wait = null;
            while (!c.done)
            {
                var top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); more = false; c.stack.Clear(); }
                if (!more)
                {
                    if (c.stack.Count > 0) c.stack.Pop();
                    if (c.stack.Count == 0) { c.done = true; running.Remove(c); }
                    continue;
                }
                var y = top.Current;
                if (y is IEnumerator e2 && !(y is CustomYieldInstruction)) { c.stack.Push(e2); continue; }
                c.wait = y;
                if (y is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
                return;
            }
        }

        static bool Ready(Coroutine c, int phase)
        {
            var w = c.wait;
            if (w is WaitForEndOfFrame) return phase == 2;
            if (w is WaitForFixedUpdate) return phase == 1;
            if (phase != 0) return false;
            if (w is WaitForSeconds) return Time.time >= c.resumeAt;
            if (w is Coroutine other) return other.done;
            if (w is AsyncOperation op) return op.isDone;
            if (w is CustomYieldInstruction cy) return !cy.keepWaiting;
            return c.frame < Time.frameCount;
        }

        // phase 0: after Update, 1: after FixedUpdate, 2: end of frame.
        public static void Run(int phase)
        {
            foreach (var c in running.ToArray())
            {
                if (c.done || !Ready(c, phase)) continue;
                if (!c.owner || !c.owner.gameObject.activeInHierarchy) { c.done = true; running.Remove(c); continue; }
                Advance(c);
            }
        }

        public static void Clear() { foreach (var c in running) c.done = true; running.Clear(); }
    }

    internal static class Invokes
    {
        class Entry { public MonoBehaviour owner; public string name; public float at, rate; }
        static readonly List<Entry> entries = new List<Entry>();

        public static void Add(MonoBehaviour owner, string name, float time, float rate) { entries.Add(new Entry { owner = owner, name = name, at = Time.time + time, rate = rate }); }
        public static void Cancel(MonoBehaviour owner, string name) { entries.RemoveAll(e => e.owner == (object)owner && (name == null || e.name == name)); }
        public static void Clear() { entries.Clear(); }

        public static void Run()
        {
            foreach (var e in entries.Where(e => e.at <= Time.time).ToArray())
            {
                if (!entries.Contains(e)) continue;
                if (e.rate > 0f) e.at += e.rate; else entries.Remove(e);
                // A method name with no match is skipped silently, because Messages.Send returns
                // false without logging; Unity logs an error that the invoked method couldn't be
                // called.
                if (!e.owner) entries.Remove(e); else Messages.Call(e.owner, e.name);
            }
        }
    }
}
