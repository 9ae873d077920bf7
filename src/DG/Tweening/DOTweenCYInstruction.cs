/*
 * Wraps a DOTween tween in Unity CustomYieldInstruction classes, so a coroutine that yields one of
 * them resumes when the tween reaches a given state. Each class keeps the tween it was given and
 * checks it again in keepWaiting on every frame. Once the tween is no longer active, for example
 * after it is killed, every class stops waiting.
 */
using UnityEngine;

#pragma warning disable 1591
namespace DG.Tweening
{
    /// <summary>
    /// Extends an existing CustomYieldInstruction class (Unity 5.3+) for tweeners and sequences
    /// </summary>
    public static class DOTweenCYInstruction
    {
        public class WaitForCompletion : CustomYieldInstruction
        {
            readonly Tween t;

            public WaitForCompletion(Tween tween)
            {
                this.t = tween;
            }

            public override bool keepWaiting { get { return t.active && !t.IsComplete(); } }
        }

        public class WaitForRewind : CustomYieldInstruction
        {
            readonly Tween t;

            public WaitForRewind(Tween tween)
            {
                this.t = tween;
            }

            public override bool keepWaiting
            {
                // Waits until the tween has played once and is back at its start. Position times
                // completed loops plus one must reach zero, which holds for any loop count when
                // the position is 0.
                get { return t.active && (!t.playedOnce || t.position * (t.CompletedLoops() + 1) > 0); }
            }
        }

        public class WaitForKill : CustomYieldInstruction
        {
            readonly Tween t;

            public WaitForKill(Tween tween)
            {
                this.t = tween;
            }

            public override bool keepWaiting { get { return t.active; } }
        }

        public class WaitForElapsedLoops : CustomYieldInstruction
        {
            readonly Tween t;
            readonly int elapsedLoops;

            public WaitForElapsedLoops(Tween tween, int elapsedLoops)
            {
                this.t = tween;
                this.elapsedLoops = elapsedLoops;
            }

            /// <summary>
            /// Resumes once the completed loop count reaches elapsedLoops; a value of 0 or less
            /// never waits.
            /// </summary>
            public override bool keepWaiting { get { return t.active && t.CompletedLoops() < elapsedLoops; } }
        }

        public class WaitForPosition : CustomYieldInstruction
        {
            readonly Tween t;
            readonly float position;

            public WaitForPosition(Tween tween, float position)
            {
                this.t = tween;
                this.position = position;
            }

            /// <summary>
            /// Position within the current loop is multiplied by completed loops plus one. At 0.5
            /// with one loop done this gives 1, so a target of 0.8 is met at that point.
            /// </summary>
            public override bool keepWaiting { get { return t.active && t.position * (t.CompletedLoops() + 1) < position; } }
        }

        public class WaitForStart : CustomYieldInstruction
        {
            readonly Tween t;

            public WaitForStart(Tween tween)
            {
                this.t = tween;
            }

            public override bool keepWaiting { get { return t.active && !t.playedOnce; } }
        }
    }
}
#pragma warning restore 1591
