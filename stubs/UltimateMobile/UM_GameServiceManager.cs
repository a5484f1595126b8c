// Stand-in for the mobile plug-in's game services (player sign-in, achievements, leaderboards): plain;
// one local player, and what would be sent to the service is kept on this object for the run and printed.
using System.Collections.Generic;
using SA.Common.Pattern;
using UnityEngine;

public class UM_GameServiceManager : Singleton<UM_GameServiceManager> {

	private bool connected;
	private readonly HashSet<string> unlockedAchievements = new HashSet<string>();
	private readonly Dictionary<string, long> bestScores = new Dictionary<string, long>();

	public bool IsConnected {
		get { return connected; }
	}

	public void Connect() {
		if (connected) {
			return;
		}
		connected = true;
		Debug.Log("Game services: signed in as the local player");
	}

	/// Dropped when not signed in, as the service would; shown once, the first time.
	public void UnlockAchievement(string id) {
		if (!connected) {
			Debug.Log("Game services: not signed in, achievement " + id + " not sent");
			return;
		}
		if (unlockedAchievements.Add(id)) {
			Debug.Log("Game services: achievement unlocked: " + id);
		}
	}

	/// The board keeps the player's best; a lower score leaves it as it is.
	public void SubmitScore(string leaderboardId, long score) {
		if (!connected) {
			Debug.Log("Game services: not signed in, score " + score + " for " + leaderboardId + " not sent");
			return;
		}
		long best;
		if (!bestScores.TryGetValue(leaderboardId, out best) || score > best) {
			best = score;
			bestScores[leaderboardId] = best;
		}
		Debug.Log("Game services: score " + score + " submitted to " + leaderboardId + " (best " + best + ")");
	}

	public UM_Leaderboard GetLeaderboard(string id) {
		return new UM_Leaderboard(this, id);
	}

	internal long BestScore(string leaderboardId) {
		long best;
		bestScores.TryGetValue(leaderboardId, out best);
		return best;
	}
}
