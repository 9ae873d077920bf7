// Stands in for the engine's Canvas, CanvasGroup and ContentSizeFitter. Nothing is laid out or drawn here:
// Canvas keeps enabled and sortingOrder, CanvasGroup its alpha and flags (tweens fade alpha),
// ContentSizeFitter only its enabled flag.
namespace UnityEngine
{
	public class Canvas : Behaviour
	{
		public int sortingOrder;
	}

	public class CanvasGroup : Behaviour
	{
		public float alpha = 1f;
		public bool interactable = true;
		public bool blocksRaycasts = true;
	}
}

namespace UnityEngine.UI
{
	public class ContentSizeFitter : MonoBehaviour
	{
	}
}
