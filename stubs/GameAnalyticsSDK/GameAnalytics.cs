// Stand-in for the analytics SDK's GameAnalytics: plain; each event that would be sent is printed.
using UnityEngine;

namespace GameAnalyticsSDK {

	public static class GameAnalytics {

		public static void NewDesignEvent(string eventName) {
			Debug.Log("Analytics: " + eventName);
		}
	}
}
