// Stand-in for the backend SDK's settings: plain; the chosen transport is kept (no network here).
using UnityEngine;

namespace PlayFab {

	public static class PlayFabSettings {

		static PlayFabSettings() {
			Host.Resetting += () => RequestType = WebRequestType.UnityWww;
		}

		public static WebRequestType RequestType = WebRequestType.UnityWww;
	}
}
