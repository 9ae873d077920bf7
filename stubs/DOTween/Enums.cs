// Stands in for the tween library's enums and delegates (ease curves, loop kinds, rotate and path modes,
// callbacks, getter/setter). Here: only the values the game's files use, plus OutQuad, the default ease.
namespace DG.Tweening
{
	public delegate void TweenCallback();

	public enum Ease
	{
		Unset,
		Linear,
		OutQuad,
		InCubic,
		OutBack,
		OutBounce
	}

	public enum LoopType
	{
		Restart,
		Yoyo,
		Incremental
	}

	public enum RotateMode
	{
		Fast
	}

	public enum PathType
	{
		Linear,
		CatmullRom
	}

	public enum PathMode
	{
		Ignore,
		Full3D
	}
}

namespace DG.Tweening.Core
{
	public delegate T DOGetter<out T>();
	public delegate void DOSetter<in T>(T pNewValue);
}
