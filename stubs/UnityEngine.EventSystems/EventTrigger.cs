// Stands in for the engine's pointer event system. Here: EventTrigger only keeps its list of entries
// (event kind + callback); nothing raycasts, the example host fires the entries itself (click, down, over,
// up). EventSystem.current is one shared object so that event data can be built as the game would.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
	public enum EventTriggerType
	{
		PointerEnter = 0,
		PointerExit = 1,
		PointerDown = 2,
		PointerUp = 3,
		PointerClick = 4,
		Drag = 5,
		Drop = 6,
		Scroll = 7,
		UpdateSelected = 8,
		Select = 9,
		Deselect = 10,
		Move = 11,
		InitializePotentialDrag = 12,
		BeginDrag = 13,
		EndDrag = 14,
		Submit = 15,
		Cancel = 16
	}

	public class EventSystem : MonoBehaviour
	{
		static EventSystem shared;

		// The one event system of this host (not part of any scene).
		public static EventSystem current
		{
			get { return shared ?? (shared = new EventSystem()); }
			set { shared = value; }
		}
	}

	public class BaseEventData
	{
		public BaseEventData(EventSystem eventSystem) { currentEventSystem = eventSystem; }

		public EventSystem currentEventSystem { get; private set; }
	}

	public class PointerEventData : BaseEventData
	{
		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

		public Vector2 position;
	}

	public class EventTrigger : MonoBehaviour
	{
		public class TriggerEvent : UnityEvent<BaseEventData> { }

		public class Entry
		{
			public EventTriggerType eventID = EventTriggerType.PointerClick;
			public TriggerEvent callback = new TriggerEvent();
		}

		List<Entry> entries;

		public List<Entry> triggers
		{
			get { return entries ?? (entries = new List<Entry>()); }
			set { entries = value; }
		}
	}
}
