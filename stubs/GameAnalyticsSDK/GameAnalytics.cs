// Stand-in for the GameAnalytics SDK (an analytics service): it prints each event.
using UnityEngine;

namespace GameAnalyticsSDK
{
	public enum GAProgressionStatus { Undefined, Start, Complete, Fail }

	public static class GameAnalytics
	{
		public static void Initialize()
		{
			Debug.Log("GameAnalytics: initialized");
		}

		public static void NewProgressionEvent(GAProgressionStatus status, string progression)
		{
			Debug.Log("GameAnalytics: " + status + " " + progression);
		}
	}
}
