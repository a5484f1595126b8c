// Stand-in for the Chartboost ad network SDK's Chartboost class (plain; no network, nothing drawn):
// an interstitial shows and closes at once, a rewarded video is ready once the network is
// initialised, plays at once and calls back its reward, and the test suite prints the network's state.
using System;
using UnityEngine;

namespace ChartboostSDK {
	public static class Chartboost {
		/// <summary>
		/// Raised when a rewarded video has played to the end, with its location and reward amount.
		/// </summary>
		public static event Action<CBLocation, int> didCompleteRewardedVideo;

		/// <summary>
		/// What one completed video is worth; the real network takes it from the app's settings.
		/// </summary>
		private const int RewardPerVideo = 1;

		private static bool initialized;
		private static int interstitialsShown;
		private static int rewardedVideosCompleted;

		static Chartboost() {
			Host.Resetting += () => {
				initialized = false;
				interstitialsShown = 0;
				rewardedVideosCompleted = 0;
				didCompleteRewardedVideo = null;
			};
		}

		public static void Create() {
			initialized = true;
			Debug.Log("Chartboost: initialised");
		}

		public static bool isInitialized() {
			return initialized;
		}

		public static void showInterstitial(CBLocation location) {
			if (!initialized) {
				Debug.Log("Chartboost: not initialised, no interstitial at " + location);
				return;
			}
			interstitialsShown++;
			Debug.Log("Chartboost: interstitial at " + location + " shown and closed");
		}

		public static bool hasRewardedVideo(CBLocation location) {
			return initialized;
		}

		public static void showRewardedVideo(CBLocation location) {
			if (!hasRewardedVideo(location)) {
				Debug.Log("Chartboost: no rewarded video ready at " + location);
				return;
			}
			rewardedVideosCompleted++;
			Debug.Log("Chartboost: rewarded video at " + location + " played to the end");
			if (didCompleteRewardedVideo != null)
				didCompleteRewardedVideo(location, RewardPerVideo);
		}

		public static void showTestSuite() {
			Debug.Log("Chartboost test suite: initialised " + initialized + ", interstitials shown " + interstitialsShown +
				", rewarded videos completed " + rewardedVideosCompleted + ", rewarded video ready " + hasRewardedVideo(CBLocation.Default));
		}
	}
}
