/*
 * Covers what persists or happens around the board: the encrypted save and its restore, the
 * tutorial, timed mode, the option toggles and their effect on sound and camera shake, the daily
 * gift streak, the rating prompt, achievements, score submission and a few menu buttons.
 * Time-based rules are tested by writing past timestamps into Save with HoursAgo and then
 * relaunching or sending resume, which makes the game check them again. Every persistence check
 * reads the save back through Relaunch.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Start, tutorial, modes, save, options, sound, shake, daily gift, rating, achievements.</summary>
public class ProgressTests : GameTest
{
	/// <summary>
	/// The local time h hours before now, formatted as year-month-day_hour-minute-second in the
	/// invariant culture.
	/// </summary>
	static string HoursAgo(double h) => DateTime.Now.AddHours(-h).ToString("yyyy-MM-dd_HH-mm-ss", CultureInfo.InvariantCulture);

	/// <summary>
	/// Text of the first TMP label with that name or with a parent of that name, which covers
	/// labels inside named buttons such as ClassicButton.
	/// </summary>
	static string Text(string name) => Host.FindAll<TMP_Text>().First(t => t.name == name || t.transform.parent?.name == name).text;

	/// Completes row 0 with its tiles matched through the game's placement: its multiplier rises.
	static void ClearMatchedRow()
	{
		GameObject shape = Tray[0];
		// Fills row 0 around the first tray shape's cells, whatever shape it is.
		Occupy(Enumerable.Range(0, 9).Select(c => (c, 0)).Except(Cells(shape, 0, 0)));
		// Matching every tile of row 0, including the ones under the shape, makes the clear all
		// matched.
		for (int c = 0; c < 9; c++)
			Tile(c, 0).Match();
		Drop(shape, 0, 0);
		Host.Run(1);
	}

	[Fact]
	public void FirstStartWritesAnEncryptedSaveAndOpensTheTutorial()
	{
		Launch();
		Host.Run(1);
		string stored = PlayerPrefs.GetString("GameData");
		// The save is kept in playerprefs.json under the key GameData, and the stored string must
		// differ from its decryption.
		Assert.Contains("\"GameData\"", File.ReadAllText(Path.Combine(dataDir, "playerprefs.json")));
		string plain = PlayerPrefsElite.DecryptString(stored);
		Assert.NotEqual(plain, stored);
		Assert.NotNull(GameData.INSTANCE.LoadGameDataFromFile());
		Assert.Equal("Tutorial", SceneManager.GetActiveScene().name);
		NoExceptions();
	}

	[Fact]
	public void TutorialStepsClearTheirLinesAndTheLastOpensTheGame()
	{
		Launch();
		Host.Run(1);
		string printed = "";
		// Step 1: one 1×3 shape; step 3: three shapes; step 5: a matching 1×3 shape.
		foreach (float[] xs in new[] { new float[] { -1 }, new float[] { -3, 0, 3 }, new float[] { -1 } })
		{
			Assert.False(Showing("nextStepButton"));
			// A single shape is dropped at the x it started from. The three shapes of step 3 move
			// from -3, 0 and 3 to -2, 0 and 1. Every drag goes from y -6 to y -3.
			float[] to = xs.Length == 1 ? xs : new float[] { -2, 0, 1 };
			for (int i = 0; i < xs.Length; i++)
				Drag(new Vector2(xs[i], -6), new Vector2(to[i], -3));
			Host.Run(0.5f);
			Assert.True(Showing("nextStepButton"));
			// The first tutorial step's tiles are all empty again, so the step's lines were
			// cleared.
			Assert.All(Host.FindAll<TutorialStep>()[0].GetComponentsInChildren<SimpleTile>(), t => Assert.False(t.occupied));
			// Only the last NextStep's output is kept, for the achievement check.
			printed = Printed(() => Cmd("call TutorialDirector.NextStep"));
		}
		Assert.Contains("achievement unlocked: FastLearner", printed);
		Assert.Equal("Game", SceneManager.GetActiveScene().name);
		Host.Run(0.5f);
		Cmd("call UIManager.RequestTutorial");
		Assert.Equal("Tutorial", SceneManager.GetActiveScene().name);
		NoExceptions();
	}

	[Fact]
	public void TimedModeCountsDownToATimedGameOverAndSubmitsTheTimedBest()
	{
		StartGame();
		int classicBest = Save.highScore;
		Assert.Contains("achievement unlocked: TimedGame", Printed(() => Cmd("call UIManager.StartTimedMode")));
		Assert.True(Save.userAchievements.timedGame);
		Host.Run(0.5f);
		Assert.Equal(GameType.Timed, GamePlayManager.INSTANCE.playStyle);
		Drop(Tray[0], 0, 0);
		// The timer label shows whole seconds counting down, so 120 more seconds must end the
		// game.
		Assert.Equal("119", Text("Time"));
		string printed = Printed(() => Host.Run(120));
		Assert.True(Showing("gameOver"));
		// A timed game ends with no continue offer.
		Assert.False(Showing("continuePopUp"));
		Assert.True(Save.timedHighScore > 0);
		Assert.Equal(classicBest, Save.highScore);
		Assert.Contains("score " + Save.timedHighScore + " submitted to TimedHighScore", printed);
		NoExceptions();
	}

	[Fact]
	public void PauseSavesTheGameEncryptedAndTheNextStartRestoresIt()
	{
		StartGame();
		ClearMatchedRow();
		Drop(Tray[0], 3, 3);
		Host.Run(0.5f);
		Cmd("pause");
		GameDataSaved saved = GameData.INSTANCE.LoadGameDataFromFile();
		Assert.Equal(ScoreManager.INSTANCE.score, saved.gameState.score);
		// Key 1 is row 0, whose multiplier the matched clear raised to 2.
		Assert.Equal(2, saved.savedMultiplierRowBonuses[1]);
		Assert.NotEmpty(saved.savedUsedBlocks);
		string screen = Cmd("show");
		Relaunch();
		// The screen after the relaunch must match the one before it, except for the undo button.
		Assert.Equal(screen.Replace(" lastMoveButton", ""), Cmd("show"));

		// A restored shape leaves a copy of its kind in the pool, as a dealt one does.
		Transform pool = ShapeManager.INSTANCE.transform;
		// A shape id from 1 to 6 that is not in the tray.
		int kind = Enumerable.Range(1, 6).First(k => Tray.All(s => s.GetComponent<Shape>().shapeID != k));
		// Counts the inactive pool children of that kind.
		Func<int> copies = () => Enumerable.Range(0, pool.childCount).Count(i => !pool.GetChild(i).gameObject.activeSelf && pool.GetChild(i).GetComponent<Shape>().shapeID == kind);
		int pooled = copies();
		ShapeManager.INSTANCE.RestoreShapesInTray(new[] { new SerializedShapeInTray { shapeId = kind } }.ToList());
		// Restoring a shape into the tray leaves the number of pooled copies of its kind
		// unchanged.
		Assert.Equal(pooled, copies());
		NoExceptions();
	}

	[Fact]
	public void ASavedGameOverReopensWithTheContinueOffer()
	{
		StartGame();
		// A single ShowGameOver shows the continue offer, and the relaunch must bring it back.
		Cmd("call UIManager.ShowGameOver");
		Relaunch();
		Assert.True(Showing("continuePopUp"));
		// Once the continue is used, the next saved game over reopens as the game-over screen, board kept.
		Cmd("call UIManager.ShowContinueBlock");
		Cmd("call UIManager.HideContinueBlock");
		Occupy(new[] { (4, 4) });
		Cmd("call UIManager.ShowGameOver");
		Relaunch();
		Assert.True(Showing("gameOver"));
		Assert.True(Tile(4, 4).occupied);
		// A restarted game keeps the continue spent and the eraser out across a quit, too.
		Cmd("call UIManager.Restart");
		Host.Run(0.5f);
		Cmd("call UIManager.ShowGameOver");
		Cmd("call UIManager.ShowContinueBlock");
		Cmd("call UIManager.HideContinueBlock");
		Cmd("call UIManager.ShowGameOver");
		Relaunch();
		Assert.True(Showing("gameOver"));
		Cmd("call UIManager.Restart");
		Host.Run(0.5f);
		Cmd("call UIManager.ShowGameOver");
		Cmd("call UIManager.ShowContinueBlock");
		Relaunch();
		// Quitting while the eraser is out reopens the game with the eraser panel.
		Assert.True(Showing("continueBlock"));
		NoExceptions();
	}

	[Fact]
	public void OptionsTogglesChangeTheSaveAndLabelsFollowTheMode()
	{
		StartGame();
		Cmd("call UIManager.ShowOptions");
		Assert.Equal("Restart", Text("ClassicButton"));
		Assert.Equal("Play Timed", Text("TimedButton"));
		Assert.NotNull(Host.FindAll<UnityEngine.UI.Button>().FirstOrDefault(b => b.name == "FacebookButton"));
		// No user name label exists before login.
		Assert.DoesNotContain(Host.FindAll<TMP_Text>(), t => t.name == "FacebookUserName");
		Cmd("toggle SoundToggle");
		Cmd("toggle ShakeToggle");
		Cmd("toggle ShapeOptionsToggle");
		Relaunch();
		Assert.False(Save.soundOn);
		Assert.False(Save.shakeOn);
		Assert.True(Save.shapeOptions);
		Cmd("call UIManager.StartTimedMode");
		Host.Run(0.5f);
		Cmd("call UIManager.ShowOptions");
		// In timed mode, the two button labels swap.
		Assert.Equal("Play Classic", Text("ClassicButton"));
		Assert.Equal("Restart", Text("TimedButton"));
		NoExceptions();
	}

	/// <summary>
	/// Changes an option the way a player does: open the options, toggle, close.
	/// </summary>
	static void ToggleInOptions(string name)
	{
		Cmd("call UIManager.ShowOptions");
		Cmd("toggle " + name);
		Cmd("call UIManager.HideOptions");
	}

	[Fact]
	public void MusicAndEffectsPlayAndStopWhenSoundIsOff()
	{
		StartGame();
		// Music plays from the sound manager's first child.
		AudioSource music = SoundManager.INSTANCE.transform.GetChild(0).GetComponent<AudioSource>();
		Assert.True(music.isPlaying);
		Assert.Contains("♪ PlaceShape", Printed(() => Drop(Tray[0], 0, 0)));
		ToggleInOptions("SoundToggle");
		Assert.False(music.isPlaying);
		// With sound off, the drop prints no ♪ cue at all but still places the shape.
		Assert.DoesNotContain("♪", Printed(() => Drop(Tray[0], 4, 4)));
		Assert.True(Tile(4, 4).occupied);
		NoExceptions();
	}

	[Fact]
	public void APlacementShakesTheCameraUnlessShakeIsOff()
	{
		StartGame();
		Transform cam = Camera.main.transform;
		Vector3 start = cam.position;
		Drop(Tray[0], 0, 0);
		// The camera has moved right after the drop and is back in place one second later.
		Assert.NotEqual(start, cam.position);
		Host.Run(1);
		Assert.Equal(start, cam.position);
		ToggleInOptions("ShakeToggle");
		Drop(Tray[0], 4, 4);
		Assert.True(Tile(4, 4).occupied);
		Assert.Equal(start, cam.position);
		NoExceptions();
	}

	[Fact]
	public void AStartADayAfterTheLastGiftGrantsTheDaysReward()
	{
		StartGame();
		Assert.False(Showing("dailyRewards"));
		int gold = GoldManager.INSTANCE.gold, points = GoldManager.INSTANCE.goldenPoints;
		// 25 hours, more than a day, since the last gift.
		Save.lastGiftTime = HoursAgo(25);
		Relaunch();
		// Day 1 of the streak grants 25 gold and shows the rewards panel.
		Assert.Equal(1, Save.dailyGiftLevel);
		Assert.Equal(gold + 25, GoldManager.INSTANCE.gold);
		Assert.True(Showing("dailyRewards"));
		// From level 3, with another day passed, resume grants the next reward: one golden point.
		Save.dailyGiftLevel = 3;
		Save.lastGiftTime = HoursAgo(25);
		Cmd("resume");
		Assert.Equal(points + 1, GoldManager.INSTANCE.goldenPoints);
		NoExceptions();
	}

	[Fact]
	public void TheStreakWrapsAfterDayFourWaitsADayAndResetsAfterTwo()
	{
		StartGame();
		int gold = GoldManager.INSTANCE.gold;
		// From level 4, the streak wraps to 1 and grants 25 gold.
		Save.dailyGiftLevel = 4;
		Save.lastGiftTime = HoursAgo(25);
		Cmd("resume");
		Assert.Equal(1, Save.dailyGiftLevel);
		// The assert also raises the expected total by 25 for the checks below.
		Assert.Equal(gold += 25, GoldManager.INSTANCE.gold);
		// 23 hours is less than a day, so nothing changes.
		Save.lastGiftTime = HoursAgo(23);
		Cmd("resume");
		Assert.Equal(1, Save.dailyGiftLevel);
		// After 49 hours, more than two days, the streak resets to 0 with no gold, and a reminder
		// is scheduled 86400 s, one day, ahead.
		Save.lastGiftTime = HoursAgo(49);
		Assert.Contains("scheduled in 86400 s: Grab your daily reward", Printed(() => Cmd("resume")));
		Assert.Equal(0, Save.dailyGiftLevel);
		Assert.Equal(gold, GoldManager.INSTANCE.gold);
		NoExceptions();
	}

	[Fact]
	public void PastThreeHundredFiftyTheRatePromptShowsAndRatingOpensTheStore()
	{
		StartGame();
		Save.lastRateRequest = HoursAgo(25);
		// The score is 350 before the drop, so the drop's points take it past 350.
		ScoreManager.INSTANCE.score = 350;
		Drop(Tray[0], 0, 0);
		Assert.True(Showing("rate"));
		Host.Run(1);
		Cmd("call RatePopUp.SelectStar 4");
		string printed = Printed(() => Cmd("call RatePopUp.Rate"));
		Assert.Contains("Rated:4", printed);
		Assert.Contains("OpenURL", printed);
		Assert.True(GameData.INSTANCE.UserRated());
		NoExceptions();
	}

	[Fact]
	public void TheRatePromptWaitsADayAndThreeMinutes()
	{
		StartGame();
		// 24 hours is less than a day and three minutes, so the prompt stays hidden even though
		// the score passes 350.
		Save.lastRateRequest = HoursAgo(24);
		ScoreManager.INSTANCE.score = 350;
		Drop(Tray[0], 0, 0);
		Assert.True(ScoreManager.INSTANCE.score > 350);
		Assert.False(Showing("rate"));
		NoExceptions();
	}

	[Fact]
	public void MultipliersUnlockAchievementsAndGameOverSubmitsTheBest()
	{
		StartGame();
		ClearMatchedRow();
		Assert.Equal(2, BonusMultipliersManager.INSTANCE.rowBonuses[1]);
		Assert.True(Save.userAchievements.firstMultiplier);
		Assert.False(Save.userAchievements.maxMultiplier);
		// Set to 8 so that the next all-matched clear reaches the cap of 9.
		BonusMultipliersManager.INSTANCE.rowBonuses[1] = 8;
		Assert.Contains("achievement unlocked: MaxMultiplier", Printed(ClearMatchedRow));
		Assert.True(Save.userAchievements.maxMultiplier);
		Cmd("call UIManager.ShowGameOver");
		// The first call shows the continue offer; the second reaches game over and submits the
		// best.
		string printed = Printed(() => Cmd("call UIManager.ShowGameOver"));
		Assert.Contains("score " + Save.highScore + " submitted to HighScore", printed);
		NoExceptions();
	}

	[Fact]
	public void ContactFacebookPageTestAdsMainMenuAndFrameRate()
	{
		StartGame();
		Assert.Contains("Mail to support@", Printed(() => Cmd("call UIManager.ContactUs")));
		Assert.Contains("OpenURL", Printed(() => Cmd("call UIManager.GoToFacebookPage")));
		Assert.Contains("test suite", Printed(() => Cmd("call UIManager.ShowTestAds")));
		// While the main menu is open, a drop places nothing.
		Cmd("call UIManager.ShowMainMenu");
		Drop(Tray[0], 0, 0);
		Assert.False(Tile(0, 0).occupied);
		Cmd("call UIManager.HideMainMenu");
		Drop(Tray[0], 0, 0);
		Assert.True(Tile(0, 0).occupied);
		// The Fps label must read 60.
		Assert.Equal("60", Host.Find<Fps>().GetComponent<UnityEngine.UI.Text>().text);
		NoExceptions();
	}

	[Fact]
	public void ATimedGameIsNeverSavedForResume()
	{
		StartGame();
		Drop(Tray[0], 0, 0);
		Cmd("call UIManager.StartTimedMode");
		Host.Run(0.5f);
		Drop(Tray[0], 4, 4);
		Assert.True(Tile(4, 4).occupied);
		Cmd("pause");
		Relaunch();
		// After pause and a relaunch, the game is back in classic mode with an empty board and a
		// score of 0.
		Assert.Equal(GameType.Normal, GamePlayManager.INSTANCE.playStyle);
		Assert.False(Tile(4, 4).occupied);
		Assert.Equal(0, ScoreManager.INSTANCE.score);
		NoExceptions();
	}

	[Fact]
	public void TheBestScoreStaysAcrossRestarts()
	{
		StartGame();
		Drop(Tray[0], 0, 0);
		int best = Save.highScore;
		Assert.True(best > 0);
		Cmd("call UIManager.Restart");
		Host.Run(0.5f);
		Assert.Equal(0, ScoreManager.INSTANCE.score);
		// After a restart, the BestScore label still shows the old best, and it survives a
		// relaunch too.
		Assert.Equal(best.ToString(), Text("BestScore"));
		Relaunch();
		Assert.Equal(best, Save.highScore);
		Assert.Equal(best.ToString(), Text("BestScore"));
		NoExceptions();
	}
}
