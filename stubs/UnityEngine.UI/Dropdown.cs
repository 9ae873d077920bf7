// Stands in for the engine's UI Dropdown. Here: the option list, the chosen value and the caption Text that
// shows the chosen option (wired by the scene). Setting value to another option refreshes the caption and
// fires onValueChanged, as the engine does; nothing opens a list on screen.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Dropdown : MonoBehaviour
	{
		public class OptionData
		{
			public string text;

			public OptionData() { }
			public OptionData(string text) { this.text = text; }
		}

		public class DropdownEvent : UnityEvent<int> { }

		public Text captionText;

		List<OptionData> optionList = new List<OptionData>();
		DropdownEvent changed = new DropdownEvent();
		int chosen;

		public List<OptionData> options
		{
			get { return optionList; }
			set { optionList = value; RefreshShownValue(); }
		}

		public DropdownEvent onValueChanged
		{
			get { return changed; }
			set { changed = value; }
		}

		public int value
		{
			get { return chosen; }
			set
			{
				int v = optionList.Count == 0 ? 0 : Mathf.Clamp(value, 0, optionList.Count - 1);
				if (v == chosen) return;
				chosen = v;
				RefreshShownValue();
				changed.Invoke(chosen);
			}
		}

		// The caption shows the chosen option's text.
		public void RefreshShownValue()
		{
			if (captionText != null)
				captionText.text = chosen < optionList.Count ? optionList[chosen].text : "";
		}
	}
}
