// Stands in for the tween library's Tween, Tweener and Sequence. Here: a tween waits out its delay, then takes
// its start value (Startup) and plays its loops on the engine's frames (TweenManager), calling OnStart,
// OnUpdate, OnStepComplete and OnComplete; on completion it is killed (autokill). A Sequence plays its
// children one after another on its own clock, once (its own loops and ease are not played).
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
	public abstract class Tween
	{
		internal object target;

		internal float delay;
		internal float duration;          // seconds a loop (speed-based: units a second until Startup)
		internal int loops = 1;           // -1: forever
		internal LoopType loopType = LoopType.Restart;
		internal Ease ease = Ease.OutQuad;
		internal bool isRelative, isSpeedBased;
		internal bool autoKill = true;
		internal TweenCallback onStart, onUpdate, onStepComplete, onComplete, onKill;
		internal Sequence sequenceParent;

		internal bool playing = true;
		bool started, completed;
		float elapsed;                    // time since it began playing, delay included
		int completedLoops;
		float loopPosition;

		public bool active { get; internal set; } = true;

		public bool playedOnce { get; private set; }

		// Time into the current loop (seconds).
		public float position => loopPosition;

		public bool IsComplete() => completed;

		public int CompletedLoops() => completedLoops;

		// Takes the start values (and, speed-based, turns the speed into a duration).
		internal abstract void Startup();

		// Shows the state at `fraction` (0..1, linear time) of loop number `loop`.
		internal abstract void Apply(int loop, float fraction);

		// Delay plus every loop (one loop when it loops forever): the room it takes in a Sequence.
		internal float FullDuration => delay + duration * Math.Max(loops, 1);

		// The eased progress for a value tween: Yoyo plays odd loops backwards, Incremental adds a loop's change
		// per completed loop.
		internal float Progress(int loop, float fraction)
		{
			switch (loopType)
			{
				case LoopType.Yoyo:
					return loop % 2 == 1 ? EaseMath.Evaluate(ease, 1f - fraction) : EaseMath.Evaluate(ease, fraction);
				case LoopType.Incremental:
					return loop + EaseMath.Evaluate(ease, fraction);
				default:
					return EaseMath.Evaluate(ease, fraction);
			}
		}

		internal bool TargetDestroyed => target is UnityEngine.Object o && o == null;

		internal void Advance(float deltaTime)
		{
			if (!active || !playing || completed) return;
			GoTo(elapsed + deltaTime);
		}

		internal void GoTo(float time)
		{
			if (!active || completed) return;
			elapsed = time;
			if (!started)
			{
				if (time < delay) return;
				Begin();
				if (!active) return;
			}

			float t = time - delay;
			if (duration <= 0f)
			{
				// Nothing to play: straight to the end.
				int last = loops < 0 ? 0 : loops - 1;
				Apply(last, 1f);
				completedLoops = last + 1;
				Finish();
				return;
			}

			int reached = (int)Math.Floor(t / duration);
			if (loops >= 0 && reached > loops) reached = loops;
			while (completedLoops < reached)
			{
				Apply(completedLoops, 1f);
				completedLoops++;
				if (loops >= 0 && completedLoops >= loops)
				{
					Finish();
					return;
				}
				onStepComplete?.Invoke();
				if (!active) return;
			}

			loopPosition = t - completedLoops * duration;
			Apply(completedLoops, loopPosition / duration);
			onUpdate?.Invoke();
		}

		void Begin()
		{
			started = true;
			Startup();
			playedOnce = true;
			onStart?.Invoke();
		}

		void Finish()
		{
			completed = true;
			loopPosition = duration;
			onUpdate?.Invoke();
			if (!active) return;
			onStepComplete?.Invoke();
			if (!active) return;
			onComplete?.Invoke();
			if (autoKill && sequenceParent == null) Kill(false);
		}

		// Jumps to the end of the last loop (of the current one when it loops forever) with its callbacks.
		internal void DoComplete()
		{
			if (!active || completed) return;
			if (!started)
			{
				Begin();
				if (!active) return;
			}
			int last = loops < 0 ? completedLoops : loops - 1;
			Apply(last, 1f);
			completedLoops = last + 1;
			Finish();
		}

		internal void Kill(bool complete)
		{
			if (!active) return;
			if (complete) DoComplete();
			if (!active) return;
			active = false;
			playing = false;
			onKill?.Invoke();
		}
	}

	// A tween of one value (or of a path, a shake or a punch) on a target.
	public abstract class Tweener : Tween
	{
	}

	public sealed class Sequence : Tween
	{
		readonly List<(float start, Tween tween)> children = new List<(float, Tween)>();

		internal Sequence()
		{
			ease = Ease.Linear;
		}

		internal void Add(float start, Tween tween)
		{
			if (tween == null || tween == this) return;
			tween.sequenceParent = this;
			children.Add((start, tween));
			duration = Math.Max(duration, start + tween.FullDuration);
		}

		internal override void Startup() { }

		// Children play in order on the sequence's clock; one starts (takes its start value) only when its turn
		// comes, after the ones before it have played up to that time.
		internal override void Apply(int loop, float fraction)
		{
			float time = fraction * duration;
			foreach ((float start, Tween tween) in children.ToArray())
			{
				if (!tween.active || time < start) continue;
				if (tween.TargetDestroyed) { tween.Kill(false); continue; }
				tween.GoTo(time - start);
			}
		}
	}
}
