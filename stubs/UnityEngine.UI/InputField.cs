// Stands in for the engine's UI InputField. Here: the text and the end-of-edit event; the example host's
// `type` command plays the keyboard (sets text, then invokes onEndEdit).
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class InputField : MonoBehaviour
	{
		public class SubmitEvent : UnityEvent<string> { }

		public string text = "";

		SubmitEvent endEdit = new SubmitEvent();

		public SubmitEvent onEndEdit
		{
			get { return endEdit; }
			set { endEdit = value; }
		}
	}
}
