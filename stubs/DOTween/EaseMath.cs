// Part of the tween stand-in: the ease curves, written from their formulas. Each maps the linear time of a
// loop (0..1) to the progress of the value (0 at the start, 1 at the end; OutBack overshoots 1 on the way).
using System;

namespace DG.Tweening
{
	static class EaseMath
	{
		internal static float Evaluate(Ease ease, float t)
		{
			switch (ease)
			{
				case Ease.Linear:
					return t;
				case Ease.InCubic:
					return t * t * t;
				case Ease.OutBack:
				{
					// Overshoots by about 10% before settling: s = 1.70158.
					const float s = 1.70158f;
					float u = t - 1f;
					return u * u * ((s + 1f) * u + s) + 1f;
				}
				case Ease.OutBounce:
					return Bounce(t);
				default:
					// OutQuad, the default: fast at first, slowing to the end.
					return 1f - (1f - t) * (1f - t);
			}
		}

		// Four parabolic arcs of falling heights touching 1 at t = 1/2.75, 2/2.75, 2.5/2.75 and 1.
		static float Bounce(float t)
		{
			const float k = 7.5625f;
			if (t < 1f / 2.75f) return k * t * t;
			if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return k * t * t + 0.75f; }
			if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return k * t * t + 0.9375f; }
			t -= 2.625f / 2.75f;
			return k * t * t + 0.984375f;
		}
	}
}
