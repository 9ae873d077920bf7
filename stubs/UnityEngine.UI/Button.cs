// Stands in for the engine's UI Button. Here: interactable and the onClick event; nothing is pressed by a
// pointer, the example host's `click` invokes onClick when the button is interactable and active.
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Button : MonoBehaviour
	{
		public class ButtonClickedEvent : UnityEvent { }

		public bool interactable = true;

		ButtonClickedEvent clicked = new ButtonClickedEvent();

		public ButtonClickedEvent onClick
		{
			get { return clicked; }
			set { clicked = value; }
		}
	}
}
