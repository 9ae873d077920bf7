// Part of the tween stand-in: the kinds of Tweener. ValueTweener moves a value from its start to its end
// (float, int, Vector2, Vector3, Color); PathTweener moves a position along a path through points;
// ShakeTweener adds a shake or punch offset to the start value that dies out, so it ends where it began.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	// Arithmetic a value tween needs: an unclamped lerp, a sum (relative ends) and a distance (speed-based).
	abstract class ValueMath<T>
	{
		internal abstract T Lerp(T a, T b, float f);
		internal abstract T Add(T a, T b);
		internal abstract float Distance(T a, T b);
	}

	static class ValueMath
	{
		internal static readonly ValueMath<float> Float = new FloatMath();
		internal static readonly ValueMath<int> Int = new IntMath();
		internal static readonly ValueMath<Vector2> Vector2 = new Vector2Math();
		internal static readonly ValueMath<Vector3> Vector3 = new Vector3Math();
		internal static readonly ValueMath<Color> Color = new ColorMath();

		sealed class FloatMath : ValueMath<float>
		{
			internal override float Lerp(float a, float b, float f) => a + (b - a) * f;
			internal override float Add(float a, float b) => a + b;
			internal override float Distance(float a, float b) => Math.Abs(b - a);
		}

		sealed class IntMath : ValueMath<int>
		{
			internal override int Lerp(int a, int b, float f) => (int)Math.Round(a + (b - a) * (double)f);
			internal override int Add(int a, int b) => a + b;
			internal override float Distance(int a, int b) => Math.Abs(b - a);
		}

		sealed class Vector2Math : ValueMath<UnityEngine.Vector2>
		{
			internal override UnityEngine.Vector2 Lerp(UnityEngine.Vector2 a, UnityEngine.Vector2 b, float f) => a + (b - a) * f;
			internal override UnityEngine.Vector2 Add(UnityEngine.Vector2 a, UnityEngine.Vector2 b) => a + b;
			internal override float Distance(UnityEngine.Vector2 a, UnityEngine.Vector2 b) => (b - a).magnitude;
		}

		sealed class Vector3Math : ValueMath<UnityEngine.Vector3>
		{
			internal override UnityEngine.Vector3 Lerp(UnityEngine.Vector3 a, UnityEngine.Vector3 b, float f) => a + (b - a) * f;
			internal override UnityEngine.Vector3 Add(UnityEngine.Vector3 a, UnityEngine.Vector3 b) => a + b;
			internal override float Distance(UnityEngine.Vector3 a, UnityEngine.Vector3 b) => (b - a).magnitude;
		}

		sealed class ColorMath : ValueMath<UnityEngine.Color>
		{
			internal override UnityEngine.Color Lerp(UnityEngine.Color a, UnityEngine.Color b, float f) => a + (b - a) * f;
			internal override UnityEngine.Color Add(UnityEngine.Color a, UnityEngine.Color b) => a + b;
			internal override float Distance(UnityEngine.Color a, UnityEngine.Color b)
			{
				UnityEngine.Color d = b - a;
				return (float)Math.Sqrt(d.r * d.r + d.g * d.g + d.b * d.b + d.a * d.a);
			}
		}
	}

	sealed class ValueTweener<T> : Tweener
	{
		readonly Func<T> getter;
		readonly Action<T> setter;
		readonly T endValue;
		readonly ValueMath<T> math;
		readonly Func<T, T, T> shortestEnd;   // rotations: the end nearest the start (not when relative)
		T from, to;

		internal ValueTweener(Func<T> getter, Action<T> setter, T endValue, ValueMath<T> math, Func<T, T, T> shortestEnd)
		{
			this.getter = getter;
			this.setter = setter;
			this.endValue = endValue;
			this.math = math;
			this.shortestEnd = shortestEnd;
		}

		internal override void Startup()
		{
			from = getter();
			if (isRelative) to = math.Add(from, endValue);
			else to = shortestEnd != null ? shortestEnd(from, endValue) : endValue;
			if (isSpeedBased) duration = duration > 0f ? math.Distance(from, to) / duration : 0f;
		}

		// Exactly the start or end value at progress 0 or 1 (no rounding on the way).
		internal override void Apply(int loop, float fraction)
		{
			float p = Progress(loop, fraction);
			setter(p == 0f ? from : p == 1f ? to : math.Lerp(from, to, p));
		}
	}

	sealed class PathTweener : Tweener
	{
		readonly Func<UnityEngine.Vector3> getter;
		readonly Action<UnityEngine.Vector3> setter;
		readonly UnityEngine.Vector3[] waypoints;
		readonly PathType pathType;
		readonly int resolution;
		readonly List<UnityEngine.Vector3> samples = new List<UnityEngine.Vector3>();
		readonly List<float> lengths = new List<float>();   // path length up to each sample

		internal PathTweener(Func<UnityEngine.Vector3> getter, Action<UnityEngine.Vector3> setter, UnityEngine.Vector3[] waypoints,
			PathType pathType, int resolution)
		{
			this.getter = getter;
			this.setter = setter;
			this.waypoints = waypoints ?? new UnityEngine.Vector3[0];
			this.pathType = pathType;
			this.resolution = Math.Max(resolution, 1);
		}

		// The path starts where the target is, then runs through each point. A Catmull-Rom path is a smooth
		// curve through the points; both are sampled and walked at an even speed along their length.
		internal override void Startup()
		{
			List<UnityEngine.Vector3> points = new List<UnityEngine.Vector3> { getter() };
			points.AddRange(waypoints);
			samples.Clear();
			lengths.Clear();
			samples.Add(points[0]);
			for (int i = 0; i + 1 < points.Count; i++)
			{
				if (pathType == PathType.CatmullRom)
				{
					UnityEngine.Vector3 p0 = points[Math.Max(i - 1, 0)], p1 = points[i], p2 = points[i + 1];
					UnityEngine.Vector3 p3 = points[Math.Min(i + 2, points.Count - 1)];
					int steps = resolution * 4;
					for (int s = 1; s <= steps; s++) samples.Add(CatmullRom(p0, p1, p2, p3, (float)s / steps));
				}
				else samples.Add(points[i + 1]);
			}
			float total = 0f;
			lengths.Add(0f);
			for (int i = 1; i < samples.Count; i++)
			{
				total += (samples[i] - samples[i - 1]).magnitude;
				lengths.Add(total);
			}
			if (isSpeedBased) duration = duration > 0f ? total / duration : 0f;
		}

		static UnityEngine.Vector3 CatmullRom(UnityEngine.Vector3 p0, UnityEngine.Vector3 p1, UnityEngine.Vector3 p2, UnityEngine.Vector3 p3, float t)
		{
			float t2 = t * t, t3 = t2 * t;
			return 0.5f * (2f * p1 + (p2 - p0) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * t2 + (3f * p1 - p0 - 3f * p2 + p3) * t3);
		}

		internal override void Apply(int loop, float fraction)
		{
			float p = Progress(loop, fraction);
			if (loopType == LoopType.Incremental) p -= loop;
			setter(At(Math.Min(Math.Max(p, 0f), 1f)));
		}

		UnityEngine.Vector3 At(float p)
		{
			float total = lengths[lengths.Count - 1];
			if (samples.Count == 1 || total <= 0f) return samples[samples.Count - 1];
			float want = p * total;
			int i = lengths.BinarySearch(want);
			if (i >= 0) return samples[i];
			i = ~i;
			if (i >= samples.Count) return samples[samples.Count - 1];
			float a = lengths[i - 1], b = lengths[i];
			return samples[i - 1] + (samples[i] - samples[i - 1]) * ((want - a) / (b - a));
		}
	}

	sealed class ShakeTweener : Tweener
	{
		readonly Func<UnityEngine.Vector3> getter;
		readonly Action<UnityEngine.Vector3> setter;
		readonly Func<float, UnityEngine.Vector3> offset;   // 0 at progress 1
		UnityEngine.Vector3 from;

		internal ShakeTweener(Func<UnityEngine.Vector3> getter, Action<UnityEngine.Vector3> setter, Func<float, UnityEngine.Vector3> offset)
		{
			this.getter = getter;
			this.setter = setter;
			this.offset = offset;
		}

		internal override void Startup() => from = getter();

		internal override void Apply(int loop, float fraction)
		{
			float p = Math.Min(Math.Max(Progress(loop, fraction) - (loopType == LoopType.Incremental ? loop : 0), 0f), 1f);
			setter(p >= 1f ? from : from + offset(p));
		}

		// A shake: `vibrato` points a second, random within `strength` on each axis and shrinking toward the end;
		// the value moves in straight lines from the start through them and back to the start. Seeded, so a run
		// repeats.
		internal static Func<float, UnityEngine.Vector3> Shake(float duration, UnityEngine.Vector3 strength, int vibrato)
		{
			int count = Math.Max((int)Math.Round(vibrato * duration), 2);
			System.Random random = new System.Random(count * 7919 + vibrato);
			UnityEngine.Vector3[] keys = new UnityEngine.Vector3[count + 1];
			for (int i = 1; i < count; i++)
			{
				float fade = 1f - (float)i / count;
				keys[i] = new UnityEngine.Vector3(strength.x * Signed(random), strength.y * Signed(random), strength.z * Signed(random)) * fade;
			}
			return p =>
			{
				float x = p * count;
				int i = Math.Min((int)x, count - 1);
				return keys[i] + (keys[i + 1] - keys[i]) * (x - i);
			};
		}

		static float Signed(System.Random random) => (float)(random.NextDouble() * 2.0 - 1.0);

		// A punch: out toward `punch` first, then swinging back and forth `vibrato` half-times while dying out;
		// elasticity 0 keeps it on the punch's side, 1 swings as far past the start.
		internal static Func<float, UnityEngine.Vector3> Punch(UnityEngine.Vector3 punch, int vibrato, float elasticity)
		{
			return p =>
			{
				float swing = (float)Math.Sin(Math.PI * Math.Max(vibrato, 1) * p);
				if (swing < 0f) swing *= elasticity;
				return punch * (swing * (1f - p));
			};
		}
	}
}
