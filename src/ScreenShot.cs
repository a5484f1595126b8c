/*
 * Fills three labels with the current score, the current mode's high score from GameData and the
 * mode name, "Classic" for Normal play and "Timed" otherwise; SetScores reads ScoreManager and
 * GamePlayManager, so both must exist when it is called.
 */
#region

using UnityEngine;
using TMPro;

#endregion

public class ScreenShot : MonoBehaviour
{

	#region Public Variables
	[SerializeField] private TextMeshProUGUI score;
	[SerializeField] private TextMeshProUGUI highScore;
	[SerializeField] private TextMeshProUGUI gameType;
	#endregion

	#region Private Variables
	#endregion

	#region Singleton implementation
	#endregion

	#region Main Functions
	#endregion

	#region Other Functions

	public void SetScores(){
		if(GamePlayManager.INSTANCE.playStyle == GameType.Normal){
			score.text = ScoreManager.INSTANCE.score.ToString();
			highScore.text = GameData.INSTANCE.gameDataObject.highScore.ToString();
			gameType.text = "Classic";
		}else{
			score.text = ScoreManager.INSTANCE.score.ToString();
			highScore.text = GameData.INSTANCE.gameDataObject.timedHighScore.ToString();
			gameType.text = "Timed";
		}
	}

	#endregion
}
