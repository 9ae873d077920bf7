// Stands in for the tween library's shortcuts on engine objects (the DO* methods the game's files call).
// Here: each makes a tween whose target is the object it was called on (DOKill and DOTween.Kill find it by
// that); scale, move, local move, rotate (the short way round unless relative), path, shake and punch on
// Transform; anchor and size on RectTransform; fade, colour and fill on UI graphics, CanvasGroup and
// SpriteRenderer.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target, complete);

		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) =>
			TweenManager.Value(target, () => target.localScale, v => target.localScale = v, endValue, duration, ValueMath.Vector3);

		public static Tweener DOScale(this Transform target, float endValue, float duration) =>
			target.DOScale(new Vector3(endValue, endValue, endValue), duration);

		public static Tweener DOScaleX(this Transform target, float endValue, float duration) =>
			TweenManager.Value(target, () => target.localScale.x, v => { Vector3 s = target.localScale; s.x = v; target.localScale = s; },
				endValue, duration, ValueMath.Float);

		public static Tweener DOScaleY(this Transform target, float endValue, float duration) =>
			TweenManager.Value(target, () => target.localScale.y, v => { Vector3 s = target.localScale; s.y = v; target.localScale = s; },
				endValue, duration, ValueMath.Float);

		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration) =>
			TweenManager.Value(target, () => target.position, v => target.position = v, endValue, duration, ValueMath.Vector3);

		public static Tweener DOMoveX(this Transform target, float endValue, float duration) =>
			TweenManager.Value(target, () => target.position.x, v => { Vector3 p = target.position; p.x = v; target.position = p; },
				endValue, duration, ValueMath.Float);

		public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration) =>
			TweenManager.Value(target, () => target.localPosition.x, v => { Vector3 p = target.localPosition; p.x = v; target.localPosition = p; },
				endValue, duration, ValueMath.Float);

		public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration) =>
			TweenManager.Value(target, () => target.localPosition.y, v => { Vector3 p = target.localPosition; p.y = v; target.localPosition = p; },
				endValue, duration, ValueMath.Float);

		// Euler angles (world). Not relative: each axis turns the short way to the end angle.
		public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
			TweenManager.Value(target, () => target.eulerAngles, v => target.eulerAngles = v, endValue, duration, ValueMath.Vector3,
				(from, to) => new Vector3(from.x + DeltaAngle(from.x, to.x), from.y + DeltaAngle(from.y, to.y), from.z + DeltaAngle(from.z, to.z)));

		// From where the target is, through each point (world positions).
		public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear,
			PathMode pathMode = PathMode.Full3D, int resolution = 10)
		{
			// pathMode is passed in but never used here; in DOTween it decides how the target is
			// oriented along the path when a look-at is set.
			PathTweener t = new PathTweener(() => target.position, v => target.position = v, path, pathType, resolution)
				{ target = target, duration = duration };
			TweenManager.Add(t);
			return t;
		}

		public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f) =>
			Shake(target, () => target.localScale, v => target.localScale = v, duration, ShakeTweener.Punch(punch, vibrato, elasticity));

		/// <summary>
		/// The shake offsets come from a random generator seeded by vibrato and duration, so every
		/// call with the same arguments shakes the same way, unlike DOTween, whose shakes are
		/// random each time; DOTween's randomness and fade-out arguments are missing here, and the
		/// shake always shrinks toward the end.
		/// </summary>
		public static Tweener DOShakeRotation(this Transform target, float duration, Vector3 strength, int vibrato = 10) =>
			Shake(target, () => target.localEulerAngles, v => target.localEulerAngles = v, duration, ShakeTweener.Shake(duration, strength, vibrato));

		/// <summary>
		/// The same seeded, repeating shake as DOShakeRotation, unlike DOTween's random one.
		/// </summary>
		public static Tweener DOShakeScale(this Transform target, float duration, Vector3 strength, int vibrato = 10) =>
			Shake(target, () => target.localScale, v => target.localScale = v, duration, ShakeTweener.Shake(duration, strength, vibrato));

		public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration) =>
			TweenManager.Value(target, () => target.anchoredPosition.y, v => { Vector2 p = target.anchoredPosition; p.y = v; target.anchoredPosition = p; },
				endValue, duration, ValueMath.Float);

		public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration) =>
			TweenManager.Value(target, () => target.sizeDelta, v => target.sizeDelta = v, endValue, duration, ValueMath.Vector2);

		// The alpha only, so a colour tween may run beside it.
		public static Tweener DOFade(this Graphic target, float endValue, float duration) =>
			TweenManager.Value(target, () => target.color.a, v => { Color c = target.color; c.a = v; target.color = c; },
				endValue, duration, ValueMath.Float);

		public static Tweener DOColor(this Graphic target, Color endValue, float duration) =>
			TweenManager.Value(target, () => target.color, v => target.color = v, endValue, duration, ValueMath.Color);

		public static Tweener DOFillAmount(this Image target, float endValue, float duration) =>
			TweenManager.Value(target, () => target.fillAmount, v => target.fillAmount = v, endValue, duration, ValueMath.Float);

		public static Tweener DOFade(this CanvasGroup target, float endValue, float duration) =>
			TweenManager.Value(target, () => target.alpha, v => target.alpha = v, endValue, duration, ValueMath.Float);

		public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration) =>
			TweenManager.Value(target, () => target.color.a, v => { Color c = target.color; c.a = v; target.color = c; },
				endValue, duration, ValueMath.Float);

		static Tweener Shake(Transform target, System.Func<Vector3> getter, System.Action<Vector3> setter, float duration,
			System.Func<float, Vector3> offset)
		{
			ShakeTweener t = new ShakeTweener(getter, setter, offset) { target = target, duration = duration, ease = Ease.Linear };
			TweenManager.Add(t);
			return t;
		}

		// The signed turn (-180..180] from one angle to another.
		static float DeltaAngle(float from, float to)
		{
			float d = (to - from) % 360f;
			if (d > 180f) d -= 360f;
			if (d <= -180f) d += 360f;
			return d;
		}
	}
}
