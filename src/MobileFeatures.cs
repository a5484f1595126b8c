using UnityEngine;

/// <summary>
/// Leaderboards and the store page: the bests go to the game service, and rating opens the
/// store.
/// </summary>
public class MobileFeatures : MonoBehaviour
{
    public static MobileFeatures INSTANCE;

    [Header("Leaderboards")]
    public string HighScoreLeaderboardID = "HighScore";
    public string TimedHighScoreLeaderboardID = "TimedHighScore";

    void Awake()
    {
        INSTANCE = this;
    }

    /// <summary>
    /// Sends the saved classic best, which ScoreManager keeps up to date during play.
    /// </summary>
    public void SetHighScore()
    {
        UM_GameServiceManager.Instance.SubmitScore(HighScoreLeaderboardID, GameData.INSTANCE.gameDataObject.highScore);
    }

    public void SetTimedHighScore()
    {
        UM_GameServiceManager.Instance.SubmitScore(TimedHighScoreLeaderboardID, GameData.INSTANCE.gameDataObject.timedHighScore);
    }

    /// <summary>
    /// Marks the save as rated, which GameData.UserRated reports.
    /// </summary>
    public void Rate()
    {
        Application.OpenURL("https://store.example/app");
        GameData.INSTANCE.gameDataObject.userRated = true;
    }
}
