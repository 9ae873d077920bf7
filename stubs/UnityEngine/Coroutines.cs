// Stand-in for the engine's coroutine machinery: YieldInstruction, Coroutine, WaitForSeconds (game time),
// WaitUntil and CustomYieldInstruction (keepWaiting). Here: a coroutine runs
// at once up to its first yield, then is resumed by Host.Frame after Update; a yielded IEnumerator runs
// nested, a yielded Coroutine is waited for; coroutines end with their object or when it is deactivated.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => !predicate();
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;          // the one that was started (for StopCoroutine(IEnumerator))
        internal string methodName;            // when started by name
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitingFor;            // what the innermost routine yielded
        internal double resumeAt;              // WaitForSeconds: game time to resume at
        internal int yieldFrame;               // frame of the yield: a yield always waits for a later frame
        internal bool done;
    }

    // The scheduler (internal): Host.Frame calls Step() after Update.
    static class Coroutines
    {
        static readonly List<Coroutine> running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName = null)
        {
            if (routine == null) return null;
            if (!Object.Alive(owner) || !owner.gameObject.activeInHierarchy)
            {
                Console.Error.WriteLine("Coroutine couldn't be started because the game object '" + owner?.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            c.stack.Push(routine);
            running.Add(c);
            Advance(c);
            return c;
        }

        // Runs the coroutine until it yields something to wait for, or ends.
        static void Advance(Coroutine c)
        {
            c.waitingFor = null;
            while (!c.done)
            {
                if (!Object.Alive(c.owner)) { Finish(c); return; }
                IEnumerator top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e)
                {
                    Host.Report(e, c.owner, "coroutine");
                    Finish(c);
                    return;
                }
                if (c.done) return;   // stopped from inside
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) { Finish(c); return; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested && !(y is CustomYieldInstruction))
                {
                    c.stack.Push(nested);
                    continue;
                }
                if (y is CustomYieldInstruction custom && !custom.keepWaiting) continue;
                if (y is Coroutine other && other.done) continue;
                c.waitingFor = y;
                c.yieldFrame = Time.frameCount;
                if (y is WaitForSeconds w) c.resumeAt = Time.timeDouble + w.seconds;
                return;
            }
        }

        static void Finish(Coroutine c)
        {
            c.done = true;
            running.Remove(c);
        }

        static bool Ready(Coroutine c)
        {
            object y = c.waitingFor;
            if (Time.frameCount <= c.yieldFrame) return false;
            switch (y)
            {
                case WaitForSeconds _: return Time.timeDouble + 1e-6 >= c.resumeAt;
                case CustomYieldInstruction custom: return !custom.keepWaiting;
                case Coroutine other: return other.done;
                default: return true;
            }
        }

        internal static void Step()
        {
            foreach (Coroutine c in running.ToArray())
            {
                if (c.done) continue;
                if (!Object.Alive(c.owner)) { Finish(c); continue; }
                if (Ready(c)) Advance(c);
            }
        }

        internal static void Stop(MonoBehaviour owner, Coroutine routine)
        {
            if (routine != null && ReferenceEquals(routine.owner, owner)) Finish(routine);
        }

        internal static void Stop(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine c in running.ToArray())
                if (ReferenceEquals(c.owner, owner) && c.routine == routine) Finish(c);
        }

        internal static void Stop(MonoBehaviour owner, string methodName)
        {
            foreach (Coroutine c in running.ToArray())
                if (ReferenceEquals(c.owner, owner) && c.methodName == methodName) Finish(c);
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine c in running.ToArray())
                if (ReferenceEquals(c.owner, owner)) Finish(c);
        }

        internal static void Clear()
        {
            foreach (Coroutine c in running) c.done = true;
            running.Clear();
        }
    }
}
