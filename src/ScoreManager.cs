/*
 * Keeps the running score for the current mode, shows it on the Text or TextMeshProUGUI found on
 * the same object, and keeps that mode's saved high score in GameData up to date. Writing the
 * score property stores a new record and repositions the high-score label's two children. Start
 * resets the score. On a connected mobile device, Start first raises the saved high score to the
 * player's all-time global leaderboard score. AddScore counts the label up one point at a time in
 * a coroutine, then DisplayScore writes the final value.
 */
#region

using System.Collections;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

#endregion

public class ScoreManager : MonoBehaviour {

	#region Public Variables

	/// <summary>
	/// Set by the first instance to wake; later instances leave it unchanged.
	/// </summary>
	public static ScoreManager INSTANCE;
	public int score {
		get { return _score; }
		set { 
			_score = value;

			if(GamePlayManager.INSTANCE.playStyle == GameType.Normal && _score > GameData.INSTANCE.gameDataObject.highScore){
				GameData.INSTANCE.gameDataObject.highScore = _score;
				highScoreTextPro.text = GameData.INSTANCE.gameDataObject.highScore.ToString();
				int numberSize = highScoreTextPro.text.Length;
				// Each child sits 30 units per digit plus 30 from the centre, mirrored: a record
				// of 120 has 3 digits, so child 0 goes to x = -120 and child 1 to x = 120.
				highScoreTextPro.transform.GetChild(0).transform.localPosition = new Vector3((-numberSize*30)-30, 0, 0);
				highScoreTextPro.transform.GetChild(1).transform.localPosition = new Vector3((numberSize*30)+30, 0, 0);
			}

			if(GamePlayManager.INSTANCE.playStyle == GameType.Timed && _score > GameData.INSTANCE.gameDataObject.timedHighScore){
				GameData.INSTANCE.gameDataObject.timedHighScore = _score;
				highScoreTextPro.text = GameData.INSTANCE.gameDataObject.timedHighScore.ToString();
				int numberSize = highScoreTextPro.text.Length;
				highScoreTextPro.transform.GetChild(0).transform.localPosition = new Vector3((-numberSize*30)-30, 0, 0);
				highScoreTextPro.transform.GetChild(1).transform.localPosition = new Vector3((numberSize*30)+30, 0, 0);
			}
		}
	}
	#endregion

	#region Private Variables
	private Text scoreText;
	private TextMeshProUGUI scoreTextPro;
	[SerializeField] private TextMeshProUGUI highScoreTextPro;
	private bool meshPro;
	private int _score;
	#endregion

    #region Singleton implementation
    private void Awake()
    {
        if (INSTANCE == null) 
        {
            INSTANCE = this;
        }
    }
    #endregion

    #region Main Functions
    /// <summary>
    /// Text or TextMeshPro
    /// </summary>
    void Start()
    {
        if (GetComponent<Text>() != null)
        {
            meshPro = false;
            scoreText = GetComponent<Text>();
        }else if (GetComponent<TextMeshProUGUI>() != null)
        {
			meshPro = true;
			scoreTextPro = GetComponent<TextMeshProUGUI>();
        }

        // Assigned through the property, so the high-score check runs before the label shows 0.
        score = 0;
		if(!meshPro){
        	scoreText.text = score.ToString();
		}else{
			scoreTextPro.text = score.ToString();
		}

		if(GamePlayManager.INSTANCE.playStyle== GameType.Normal){
			// A larger leaderboard score replaces the local record and a smaller one is ignored;
			// without a connected service the local value is shown as is.
			if(Application.isMobilePlatform && UM_GameServiceManager.Instance.IsConnected){
				UM_Leaderboard leaderBoard = UM_GameServiceManager.Instance.GetLeaderboard(MobileFeatures.INSTANCE.HighScoreLeaderboardID);
				UM_Score playerScore = leaderBoard.GetCurrentPlayerScore(UM_TimeSpan.ALL_TIME, UM_CollectionType.GLOBAL);
				int leaderboardScore = System.Convert.ToInt32(playerScore.LongScore);
				if(leaderboardScore > GameData.INSTANCE.gameDataObject.highScore){
					GameData.INSTANCE.gameDataObject.highScore = leaderboardScore;
				}
			}
			highScoreTextPro.text = GameData.INSTANCE.gameDataObject.highScore.ToString();
		}else{
			if(Application.isMobilePlatform && UM_GameServiceManager.Instance.IsConnected){
				UM_Leaderboard leaderBoard = UM_GameServiceManager.Instance.GetLeaderboard(MobileFeatures.INSTANCE.TimedHighScoreLeaderboardID);
				UM_Score playerScore = leaderBoard.GetCurrentPlayerScore(UM_TimeSpan.ALL_TIME, UM_CollectionType.GLOBAL);
				int leaderboardScore = System.Convert.ToInt32(playerScore.LongScore);
				if(leaderboardScore > GameData.INSTANCE.gameDataObject.timedHighScore){
					GameData.INSTANCE.gameDataObject.timedHighScore = leaderboardScore;
				}
			}
			highScoreTextPro.text = GameData.INSTANCE.gameDataObject.timedHighScore.ToString();
		}
    }


	/// <summary>
	/// Adds a score with animation
	/// </summary>
	/// <param name="amount">Amount.</param>
	/// <param name="animated">If set to <c>true</c> animated.</param>
    public void AddScore(int amount, bool animated)
    {
        // The coroutine runs up to its first yield before StartCoroutine returns, so score already
        // includes amount when the check below runs.
        StartCoroutine(ScoreAdd(amount, animated));


		if(score > 350 && GameData.INSTANCE.RateAvailable()){
			RatePopUp.INSTANCE.Show();
		}
    }
    IEnumerator ScoreAdd(int amount, bool animated)
    {
        // The property jumps to the final total at once, so anything reading score mid-animation
        // sees the total; only the label lags.
        int startScore = score;
        score += amount;
        if (animated)
        {
            transform.DOScale(1.3f, .5f);
        }

        // Spreads the count-up over about 0.3 seconds plus frame delays: adding 10 waits 0.03 s
        // per point. An amount of 0 or less skips the loop and only writes the final score.
        float interval = .3f / amount;
        while (amount > 0)
        {
            startScore++;
            amount--;
            yield return new WaitForSeconds(interval);
			if(!meshPro){
				scoreText.text = startScore.ToString();
			}else{
				scoreTextPro.text = startScore.ToString();
			}
        }

        if (animated)
        {
            transform.DOScale(1f, .2f);
        }

        // Rewrites the label from score, which also covers any change made while this coroutine
        // was counting.
        DisplayScore();
    }

	#endregion

	#region Other Functions
	public void DisplayScore(){
		if(!meshPro){
			scoreText.text = score.ToString();
		}else{
			scoreTextPro.text = score.ToString();
		}
	}
	#endregion




}
