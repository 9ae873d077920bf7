// Stands in for the tween library's entry class. Here: Sequence, To (a tween of any float/int through a getter
// and setter, or of a plain start value), IsTweening and Kill by target; TweenManager plays every live tween
// once a frame on the engine's player loop (Host.FrameUpdate, Time.deltaTime) and forgets them all when the
// host is cleared (Host.Cleared).
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
	public static class DOTween
	{
		public static Sequence Sequence()
		{
			Sequence s = new Sequence();
			TweenManager.Add(s);
			return s;
		}

		public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) =>
			TweenManager.Value(null, () => getter(), v => setter(v), endValue, duration, ValueMath.Float);

		public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration) =>
			TweenManager.Value(null, () => getter(), v => setter(v), endValue, duration, ValueMath.Int);

		// A tween of a value that lives only in the setter: from startValue to endValue.
		public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration) =>
			TweenManager.Value(null, () => startValue, v => setter(v), endValue, duration, ValueMath.Float);

		// Whether a live tween (not killed, not complete) has this target.
		public static bool IsTweening(object target)
		{
			foreach (Tween t in TweenManager.Live())
				if (t.active && !t.IsComplete() && Matches(t, target)) return true;
			return false;
		}

		// Kills the tweens of this target (completing them first when asked); gives how many.
		public static int Kill(object target, bool complete = false)
		{
			int count = 0;
			foreach (Tween t in TweenManager.Live())
			{
				if (!t.active || !Matches(t, target)) continue;
				t.Kill(complete);
				count++;
			}
			return count;
		}

		static bool Matches(Tween t, object target) => target != null && ReferenceEquals(t.target, target);
	}

	static class TweenManager
	{
		static readonly List<Tween> tweens = new List<Tween>();
		static bool hooked;

		internal static void Add(Tween t)
		{
			if (!hooked)
			{
				hooked = true;
				Host.FrameUpdate += Update;
				Host.Cleared += Clear;
			}
			tweens.Add(t);
		}

		// The top-level tweens (children of a sequence are played by it).
		internal static Tween[] Live() => tweens.FindAll(t => t.sequenceParent == null).ToArray();

		internal static Tweener Value<T>(object target, Func<T> getter, Action<T> setter, T endValue, float duration,
			ValueMath<T> math, Func<T, T, T> shortestEnd = null)
		{
			ValueTweener<T> t = new ValueTweener<T>(getter, setter, endValue, math, shortestEnd) { target = target, duration = duration };
			Add(t);
			return t;
		}

		// One frame: every tween that was live at its start moves on by Time.deltaTime. Tweens made during the
		// frame start on the next one. A tween whose target was destroyed is killed; one whose callback throws is
		// reported and killed, so that the others go on.
		static void Update()
		{
			float dt = Time.deltaTime;
			foreach (Tween t in tweens.ToArray())
			{
				if (!t.active || t.sequenceParent != null) continue;
				if (t.TargetDestroyed)
				{
					t.Kill(false);
					continue;
				}
				try
				{
					t.Advance(dt);
				}
				catch (Exception e)
				{
					Host.Report(e, null, "a tween");
					t.active = false;
				}
			}
			tweens.RemoveAll(t => !t.active || t.sequenceParent != null);
		}

		static void Clear()
		{
			foreach (Tween t in tweens)
			{
				t.active = false;
				t.playing = false;
			}
			tweens.Clear();
		}
	}
}
