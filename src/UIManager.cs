/*
 * Drives the game's screens, showing and hiding the options, game-over, continue pop-up, gold shop
 * and main-menu panels and keeping a public flag per panel for other code to read. Game end goes
 * through GameOverAndScreenshot, which captures the board and then runs the classic or timed
 * game-over flow. The classic flow first offers a one-time continue that swaps in the eraser
 * block. Restart and StartTimedMode reset the saved game state, set the play style and reload
 * scene 0; other buttons forward to Facebook, PlayFab, ads and mail helpers.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;
using DG.Tweening;
using System.Collections;
using GameAnalyticsSDK;
using SA.Common.Pattern;

public enum AdOrigin {
	MovieBanner,
	MovieMultiplier,
	DoubleGoldenPoints
}

public class UIManager : MonoBehaviour {

	/// <summary>
	/// Set in Awake to the last-awakened instance; other components reach the UI through it.
	/// </summary>
	public static UIManager INSTANCE;

	[SerializeField]
	private GameObject optionsScreen;
	[SerializeField]
	private GameObject gameOverScreen;
	[SerializeField]
	private GameObject mainMenuScreen;
	[SerializeField]
	private GameObject goldShop;
	[SerializeField]
	private GameObject tutorial;
	[SerializeField]
	private GameObject continueBlock;
	[SerializeField]
	private GameObject newShapesTray;
	[SerializeField]
	private GameObject continueButton;
	[SerializeField]
	private GameObject peakButton;
	[SerializeField]
	private GameObject continuePopUp;

	public GameObject lastMoveButton;

	[Header("OptionsScreen")]
	[SerializeField]
	private Toggle soundToggle;
	[SerializeField]
	private Toggle shakeToggle;
	[SerializeField]
	private Toggle shapeOptionsToggle;


	[Header("Facebook area")]
	[SerializeField]
	private GameObject facebookButton;
	[SerializeField]
	private Image facebookUserPhoto;
	[SerializeField]
	private TextMeshProUGUI facebookUserName;
	[SerializeField]
	private GameObject facebookButtonScores;
	[SerializeField]
	private GameObject facebookButtonInvites;


	[Header("Restart Buttons")]
	[SerializeField]
	private TextMeshProUGUI classicButtonText;
	[SerializeField]
	private TextMeshProUGUI timedButtonText;

	[Header("Screenshot")]
	[SerializeField]
	private RawImage screenshotPlaceholder;


	/// <summary>
	/// Show and Hide methods set these; the timed countdown pauses on optionsScreenOn, and
	/// ShowOptions and ShowGoldShop refuse to open while continuePopUpOn is true.
	/// </summary>
	[HideInInspector]
	public bool optionsScreenOn, mainMenuOn, gameOverOn, continuePopUpOn, goldShopOn, tutorialOn;

	private Texture2D tex;

	void Awake() {
		INSTANCE = this;
	}


	/// <summary>
	/// Leaves the game-over screen alone when the saved state already says the game is over, so a
	/// reloaded finished game still shows it.
	/// </summary>
	void Start() {
		
		optionsScreen.SetActive (false);
		optionsScreenOn = false;
		if (!(GameData.INSTANCE.gameDataObject != null && GameData.INSTANCE.gameDataObject.gameState.gameOver)) {
			gameOverScreen.SetActive (false);
			gameOverOn = false;
		}

		mainMenuScreen.SetActive (false);
		mainMenuOn = false;

		Application.targetFrameRate = 60;
	}


	public void Restart()
	{
		
		GameData.INSTANCE.gameDataObject.gameState = new GameState ();
		GameData.INSTANCE.gameDataObject.totalGamesPlayed++;
		// Design events fire only at milestones 1, 10, 25, 50 and 100: the 25th game logs one, the
		// 26th logs nothing.
		switch(GameData.INSTANCE.gameDataObject.totalGamesPlayed) {
		case 1:
			GameAnalytics.NewDesignEvent ("Games Played : 1");
			break;
		case 10:
			GameAnalytics.NewDesignEvent ("Games Played : 10");
			break;
		case 25:
			GameAnalytics.NewDesignEvent ("Games Played : 25");
			break;
		case 50:
			GameAnalytics.NewDesignEvent ("Games Played : 50");
			break;
		case 100:
			GameAnalytics.NewDesignEvent ("Games Played : 100");
			break;
		}
		GamePlayManager.INSTANCE.playStyle = GameType.Normal;

		SceneManager.LoadScene (0);
	}

	/// <summary>
	/// Like Restart but for timed play: tells the serializer not to save game state, switches to
	/// Timed, and unlocks the timed achievement once, guarded by the saved timedGame flag; it does
	/// not count a game played.
	/// </summary>
	public void StartTimedMode()
	{
		SerializeManager.INSTANCE.DontSaveGameState ();
		GameAnalytics.NewDesignEvent ("PlayTimed");
		GameData.INSTANCE.gameDataObject.gameState = new GameState ();
		GamePlayManager.INSTANCE.playStyle = GameType.Timed;

		if(!GameData.INSTANCE.gameDataObject.userAchievements.timedGame) {
			GameData.INSTANCE.gameDataObject.userAchievements.timedGame = true;
			Singleton<UM_GameServiceManager>.Instance.UnlockAchievement ("TimedGame");
		}
		SceneManager.LoadScene (0);
	}

	/// <summary>
	/// Syncs the toggles from saved settings and relabels the two buttons so the current mode's
	/// button reads Restart and the other offers to switch mode.
	/// </summary>
	public void ShowOptions() {
		if (continuePopUpOn)
			return;
		optionsScreenOn = true;
		optionsScreen.SetActive (true);
		optionsScreen.GetComponent<DOTweenAnimation> ().DORestart ();
		soundToggle.isOn = GameData.INSTANCE.gameDataObject.soundOn;
		shakeToggle.isOn = GameData.INSTANCE.gameDataObject.shakeOn;
		if (GamePlayManager.INSTANCE.playStyle == GameType.Normal) {
			classicButtonText.text = "Restart";
			timedButtonText.text = "Play Timed";
		} else {
			classicButtonText.text = "Play Classic";
			timedButtonText.text = "Restart";
		}

		CheckFacebookStatus ();
	}

	/// <summary>
	/// Shows either the login button or the user's name, photo, invite and score buttons, never
	/// both sets.
	/// </summary>
	public void CheckFacebookStatus() {
		if (FBManager.INSTANCE.UserLoggedIn ()) {
			facebookButton.SetActive (false);
			facebookUserName.gameObject.SetActive (true);
			facebookUserPhoto.gameObject.SetActive (true);
			facebookButtonInvites.SetActive (true);
			facebookButtonScores.SetActive (true);
			facebookUserName.text = FBManager.INSTANCE.userName;
			facebookUserPhoto.sprite = FBManager.INSTANCE.userPic;
		} else {
			facebookButton.SetActive (true);
			facebookUserName.gameObject.SetActive (false);
			facebookUserPhoto.gameObject.SetActive (false);
			facebookButtonInvites.SetActive (false);
			facebookButtonScores.SetActive (false);
		}
	}

	//****** TUTORIAL *****//
	public void ShowTutorial() {
		SerializeManager.INSTANCE.GetData (true);
		SceneManager.LoadScene ("Tutorial");
	}

	public void RequestTutorial() {
		GameAnalytics.NewDesignEvent ("TutorialRequest");
		ShowTutorial ();
	}


	/// <summary>
	/// Logs a quit only when the app is pausing, not resuming, while tutorialOn is set.
	/// </summary>
	void OnApplicationPause(bool paused) {		
		if (paused && tutorialOn)
			GameAnalytics.NewDesignEvent ("TutorialQuit");
	}

	void OnApplicationQuit() {		
		if(tutorialOn)
			GameAnalytics.NewDesignEvent ("TutorialQuit");
	}

	public void HideTutorial() {
		tutorialOn = false;
	}

	//****** END TUTORIAL ******//



	public void ToggleSound() {
		// Turning sound off stops the music; turning it on starts a track.
		GameData.INSTANCE.gameDataObject.soundOn = soundToggle.isOn;
		if(!GameData.INSTANCE.gameDataObject.soundOn)
			SoundManager.INSTANCE.StopMusic ();
		else
			SoundManager.INSTANCE.ChangeTrack ();
	}

	public void ToggleShake() {
		GameData.INSTANCE.gameDataObject.shakeOn = shakeToggle.isOn;
	}

	public void ToggleShapeOptions() {
		GameData.INSTANCE.gameDataObject.shapeOptions = shapeOptionsToggle.isOn;
	}

	/// <summary>
	/// Clears the flag at once but leaves the panel active while its tween plays backwards.
	/// </summary>
	public void HideOptions() {
		optionsScreenOn = false;
		optionsScreen.GetComponent<DOTweenAnimation> ().DOPlayBackwards ();
	}


	/// <summary>
	/// Two-stage: if no continue was used and the pop-up is not showing, the call only opens the
	/// pop-up; otherwise it shows an interstitial and the game-over screen and records scores.
	/// gameOver is set first so a reload shows game over even during the pop-up.
	/// </summary>
	public void ShowGameOver() {
		GameData.INSTANCE.gameDataObject.gameState.gameOver = true;

		if ((!GameData.INSTANCE.gameDataObject.gameState.usedContinue) && !continuePopUp.activeInHierarchy) {
			continuePopUp.SetActive (true);
			continuePopUpOn = true;
			continuePopUp.GetComponent<DOTweenAnimation> ().DORestart ();
			return;
		}
		
		AdsManager.INSTANCE.ShowInterstitial ();

		SoundManager.INSTANCE.FadeOutAndChangeTrack ();
		
		gameOverOn = true;
		gameOverScreen.SetActive (true);
		continuePopUp.SetActive (false);
		continuePopUpOn = false;

		SerializeManager.INSTANCE.GetData (true);
		GameData.INSTANCE.gameDataObject.gameState.gameOver = true;
		// The high score is always sent to MobileFeatures, but to Facebook only with login and
		// publish permission.
		MobileFeatures.INSTANCE.SetHighScore ();
		if (FBManager.INSTANCE.UserLoggedIn ()) {
			if (FBManager.INSTANCE.UserLoggedInWithPublishPermission ()) {
				FBManager.INSTANCE.SetScore ();
			}
		}
	}

	public void HideContinuePopUp() {
		continuePopUp.SetActive (false);
		continuePopUpOn = false;
	}


	/// <summary>
	/// Timed games get no continue offer and go straight to the ad, game-over screen and timed high
	/// score.
	/// </summary>
	public void ShowTimedGameOver() {
		AdsManager.INSTANCE.ShowInterstitial ();

		SoundManager.INSTANCE.FadeOutAndChangeTrack ();
		
		gameOverOn = true;
		gameOverScreen.SetActive (true);
		continuePopUp.SetActive (false);

		MobileFeatures.INSTANCE.SetTimedHighScore ();


	}

	/// <summary>
	/// Also clears the saved gameOver flag, so Start will hide the screen after a reload.
	/// </summary>
	public void HideGameOver(){
		gameOverOn = false;
		GameData.INSTANCE.gameDataObject.gameState.gameOver = false;
		gameOverScreen.SetActive (false);
	}

	public void ShowMainMenu() {
		mainMenuOn = true;
		mainMenuScreen.SetActive (true);
	}

	public void HideMainMenu() {
		mainMenuOn = false;
		mainMenuScreen.SetActive (false);
	}

	/// <summary>
	/// Accepts the continue: closes game-over and options, swaps the shape tray for the eraser
	/// block and sets usedContinue so later game overs skip the offer.
	/// </summary>
	public void ShowContinueBlock() {
		HideGameOver ();
		HideOptions ();
		continueBlock.SetActive (true);
		newShapesTray.SetActive (false);
		continuePopUp.GetComponent<DOTweenAnimation> ().DOPlayBackwards ();
		continuePopUpOn = false;
		SoundManager.INSTANCE.ChangeTrack ();
		GameData.INSTANCE.gameDataObject.gameState.eraserShapeOn = true;
		GameData.INSTANCE.gameDataObject.gameState.usedContinue = true;
	}

	/// <summary>
	/// Spends gold for the same eraser block a continue grants, leaving usedContinue untouched;
	/// with gold 40 and cost 50 it only plays the error sound, while gold 50 succeeds and leaves 0.
	/// </summary>
	public void ShowBomb() {
		if (GoldManager.INSTANCE.gold < GoldManager.INSTANCE.bombCost) {			
			SoundManager.INSTANCE.PlaceShapeError ();
			return;
		} else {
			GoldManager.INSTANCE.AddGold(-GoldManager.INSTANCE.bombCost);
			HideGoldShop ();
			GameAnalytics.NewDesignEvent ("GoldOptions:Bomb");
			continueBlock.SetActive (true);
			newShapesTray.SetActive (false);
			GameData.INSTANCE.gameDataObject.gameState.eraserShapeOn = true;
			return;
		}
	}

	/// <summary>
	/// Undoes both ShowContinueBlock and ShowBomb by restoring the tray and clearing eraserShapeOn.
	/// </summary>
	public void HideContinueBlock() {
		continueBlock.SetActive (false);
		newShapesTray.SetActive (true);
		GameData.INSTANCE.gameDataObject.gameState.eraserShapeOn = false;
	}


	public void ResetPeakButton() {
	}

	public void ShowGoldShop() {
		if (continuePopUpOn)
			return;
		goldShop.SetActive (true);
		goldShop.GetComponent<DOTweenAnimation> ().DORestart ();
		goldShopOn = true;
		GameAnalytics.NewDesignEvent ("GoldShop:Entered");
	}

	/// <summary>
	/// Like HideOptions, this only plays the tween backwards.
	/// </summary>
	public void HideGoldShop() {
		goldShop.GetComponent<DOTweenAnimation> ().DOPlayBackwards ();
		goldShopOn = false;
	}

	/// <summary>
	/// Overlays are hidden first, and the read waits for the end of the frame so the rendered board
	/// is in the buffer. The capture takes 900/1080 of the screen's width and 900/1920 of its height,
	/// so it stays on any screen; on a 1080x1920 screen it is a 900-pixel square read from (90, 510).
	/// </summary>
	private IEnumerator PostScreenshot() {
		PrepareForScreenshot ();
		yield return new WaitForEndOfFrame ();
		int width = 900 * Screen.width / 1080;
		int height = 900 * Screen.height / 1920;
		tex = new Texture2D (width, height, TextureFormat.RGB24, false);
		tex.ReadPixels (new Rect (Screen.width / 2 - width / 2, Screen.height / 2 - height / 2, width, height), 0, 0);
		tex.Apply ();
		yield return new WaitForEndOfFrame ();
		// Restores the three layers PrepareForScreenshot scaled to zero.
		ShapeManager.INSTANCE.transform.localScale = new Vector3 (1, 1, 1);
		ScorePopUps.INSTANCE.transform.localScale = new Vector3 (1, 1, 1);
		EffectsManager.INSTANCE.transform.localScale = new Vector3 (1, 1, 1);
		SetScreenshot (tex);
		screenshotPlaceholder.gameObject.GetComponent<ScreenShot> ().SetScores ();
		if (GamePlayManager.INSTANCE.playStyle == GameType.Normal) {
			ShowGameOver ();
		} else {
			ShowTimedGameOver ();
		}
	}

	public void SetScreenshot(Texture texture) {
		screenshotPlaceholder.texture = texture;
	}

	/// <summary>
	/// Hides layers by scaling them to zero rather than deactivating them, so they can be scaled
	/// back to 1 afterwards.
	/// </summary>
	private void PrepareForScreenshot() {
		MovieBonus.INSTANCE.Hide ();
		ShapeManager.INSTANCE.transform.localScale = Vector3.zero;
		ScorePopUps.INSTANCE.transform.localScale = Vector3.zero;
		EffectsManager.INSTANCE.transform.localScale = Vector3.zero;
		lastMoveButton.SetActive (false);
	}

	/// <summary>
	/// Called by the timed countdown when time runs out; starts the capture coroutine.
	/// </summary>
	public void GameOverAndScreenshot() {
		StartCoroutine(PostScreenshot());
	}


	public void ShowTestAds() {
		AdsManager.INSTANCE.ShowTestSuite ();
	}


	public void ApplyLastMove() {
		GamePlayManager.INSTANCE.ApplyLastMove ();
	}

	public void GoldDisplayScrollLeft() {
	}

	public void GoToFacebookPage() {
		Application.OpenURL ("https://social.example/game-page/");
	}

	public void LoadPlayFabSave() {
		PlayFabManager.INSTANCE.LoadDataFromSave ();
	}

	/// <summary>
	/// The mail body is three blank lines followed by platform, device type, device model, OS,
	/// product name and app version joined by "//".
	/// </summary>
	public void ContactUs() {
		UM_ShareUtility.SendMail (string.Empty,
			string.Empty + System.Environment.NewLine + System.Environment.NewLine + System.Environment.NewLine +
			Application.platform.ToString () + 
			"//" + SystemInfo.deviceType + 
			"//" + SystemInfo.deviceModel + 
			"//" + SystemInfo.operatingSystem +
			"//" + Application.productName +
			"//"+ Application.version,
			"support@studio.example");
	}

	public void RestartClassic() {
		GamePlayManager.INSTANCE.playStyle = GameType.Normal;
		Restart ();
	}

	/// <summary>
	/// Needs both a Facebook login and a PlayFab login, each missing one giving its own pop-up;
	/// only with both does the save start and the progress indicator show.
	/// </summary>
	public void SaveDataToFacebook() {	
		if (!FBManager.INSTANCE.UserLoggedIn ()) {
			PopUpManager.INSTANCE.Show("Login first", "You need to login to your facebook account in order to save your progress");
		} else {
			if (PlayFabManager.INSTANCE.loggedIn) {
				PlayFabManager.INSTANCE.SaveDataToFacebook ();
				SavingProgressFacebook.INSTANCE.Show ();
			} else {
				PopUpManager.INSTANCE.Show("Error", "There seems to be a problem. Please try again later");
			}						
		}
	}

	/// <summary>
	/// Same checks as SaveDataToFacebook, but no progress indicator is shown.
	/// </summary>
	public void LoadDataFromFacebook() {
		if (!FBManager.INSTANCE.UserLoggedIn ()) {
			PopUpManager.INSTANCE.Show("Login first", "You need to login to your facebook account in order to load your progress");
		} else {
			if (PlayFabManager.INSTANCE.loggedIn) {
				PlayFabManager.INSTANCE.LoadDataFromFacebook ();
			} else {
				PopUpManager.INSTANCE.Show("Error", "There seems to be a problem. Please try again later");
			}						
		}
	}
		
	public void LoginToFacebook() {
		FBManager.INSTANCE.Login ();
	}

	public void LoginToFacebookWithPublish() {
		FBManager.INSTANCE.LoginWithPublish (null);
	}

	/// <summary>
	/// Refreshes the Facebook area so the login button reappears.
	/// </summary>
	public void LogOutFromFacebook() {
		FBManager.INSTANCE.LogOut ();
		CheckFacebookStatus ();
	}

	public void InviteFacebookFriends() {
		FBManager.INSTANCE.InviteFriends ();
	}
}
