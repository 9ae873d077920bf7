// Stands in for the tween library's chained settings and controls. Here: SetDelay, SetEase, SetLoops,
// SetRelative, SetSpeedBased, the OnStart/OnUpdate/OnStepComplete/OnComplete callbacks, Play, Pause, Kill,
// Complete, and Sequence.Append. Settings are read when the tween starts (after its delay).
namespace DG.Tweening
{
	public static class TweenSettingsExtensions
	{
		public static T SetDelay<T>(this T t, float delay) where T : Tween
		{
			if (t != null) t.delay = delay;
			return t;
		}

		public static T SetEase<T>(this T t, Ease ease) where T : Tween
		{
			if (t != null) t.ease = ease == Ease.Unset ? Ease.OutQuad : ease;
			return t;
		}

		public static T SetLoops<T>(this T t, int loops) where T : Tween => t.SetLoops(loops, LoopType.Restart);

		// -1 loops forever; 0 plays once.
		public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
		{
			if (t != null)
			{
				t.loops = loops < 0 ? -1 : loops == 0 ? 1 : loops;
				t.loopType = loopType;
			}
			return t;
		}

		// The end value given is added to the start value.
		public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween
		{
			if (t != null) t.isRelative = isRelative;
			return t;
		}

		// The duration given is a speed (units a second); the real duration is found at the start.
		public static T SetSpeedBased<T>(this T t, bool isSpeedBased = true) where T : Tween
		{
			if (t != null) t.isSpeedBased = isSpeedBased;
			return t;
		}

		public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
		{
			if (t != null) t.onStart = action;
			return t;
		}

		public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
		{
			if (t != null) t.onUpdate = action;
			return t;
		}

		public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			if (t != null) t.onStepComplete = action;
			return t;
		}

		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			if (t != null) t.onComplete = action;
			return t;
		}

		// Adds the tween at the end of the sequence; the sequence plays it from then on.
		public static Sequence Append(this Sequence s, Tween t)
		{
			if (s != null && t != null && t.active) s.Add(s.duration, t);
			return s;
		}
	}

	public static class TweenExtensions
	{
		public static T Play<T>(this T t) where T : Tween
		{
			if (t != null && t.active) t.playing = true;
			return t;
		}

		public static T Pause<T>(this T t) where T : Tween
		{
			if (t != null && t.active) t.playing = false;
			return t;
		}

		// Stops the tween where it is (or at its end, when complete is true); it cannot be played again.
		public static void Kill(this Tween t, bool complete = false)
		{
			if (t != null) t.Kill(complete);
		}

		// Jumps to the end, with the completion callbacks.
		public static void Complete(this Tween t)
		{
			if (t != null) t.DoComplete();
		}
	}
}
