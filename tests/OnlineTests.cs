/*
 * Checks the game's online features in the test host: a video-driven multiplier bonus, doubled
 * golden points, the Facebook login and its options UI, cloud save and load, friends' scores and
 * invites, and the refusals when a login is missing. Actions go through Cmd calls and pointer
 * events. Results are read from shown panels, printed output, manager fields, and UIManager's
 * private fields read by reflection.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class OnlineTests : GameTest
{
	/// <summary>
	/// Reads a private instance field of the live UIManager by name. A wrong name makes GetField
	/// return null and the GetValue call throw.
	/// </summary>
	static T UI<T>(string field) => (T)typeof(UIManager).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(UIManager.INSTANCE);

	[Fact]
	public void MovieBonusRaisesItsLineAfterAVideo()
	{
		StartGame();
		var bonus = BonusMultipliersManager.INSTANCE;
		var nine = new Dictionary<int, int>();
		var rows = new Dictionary<int, int>();
		// Every column multiplier is set to 9, and every row to 9 except row 3 at 1, so row 3 is
		// the one line left below the cap of 9.
		for (int i = 1; i <= 9; i++) { nine[i] = 9; rows[i] = i == 3 ? 1 : 9; }
		bonus.RestoreBonuses(rows, nine);
		MovieBonus movie = MovieBonus.INSTANCE;
		// The bonus must still be hidden at 29 s and showing by 31 s.
		Host.Run(29);
		Assert.False(movie.transform.GetChild(0).gameObject.activeSelf);
		Host.Run(2);
		Assert.True(movie.transform.GetChild(0).gameObject.activeSelf);
		Assert.True(movie.GetComponent<Collider2D>().enabled);
		Assert.Equal(new Vector3(5, -2, 0), movie.transform.position);
		// A press and a release on the bonus, two frames apart, act as a click.
		Host.PointerDown(movie.transform.position);
		Frames(2);
		Host.PointerUp();
		Host.Run(1.5f);
		// Row 3 went from 1 to 2.
		Assert.Equal(2, bonus.rowBonuses[3]);
		Assert.False(movie.transform.GetChild(0).gameObject.activeSelf);
		NoExceptions();
	}

	[Fact]
	public void MovieBonusNeverInTimedGames()
	{
		StartGame();
		Cmd("call UIManager.StartTimedMode");
		// Forty seconds is past the 31 by which a classic game showed the bonus.
		Host.Run(40);
		Assert.Equal(GameType.Timed, GamePlayManager.INSTANCE.playStyle);
		Assert.False(MovieBonus.INSTANCE.transform.GetChild(0).gameObject.activeSelf);
		NoExceptions();
	}

	[Fact]
	public void VideoDoublesGoldenPointsFor180Seconds()
	{
		StartGame();
		Cmd("call DoubleGoldenPointsButton.StartVideoAd");
		Assert.True(GoldManager.INSTANCE.doubleUp);
		Host.Run(1);
		// After one second, the timer label reads 2:59 of the 180 seconds.
		Assert.Contains("doubleGoldenPoints (Golden points are doubled ! 2:59)", Cmd("show"));
		GameObject shape = Tray[0];
		var cells = Cells(shape, 0, 0);
		// Tiles painted the shape's own colour make every block match, so each one earns golden
		// points.
		foreach (var p in cells)
			Tile(p.c, p.r).blockType = shape.GetComponent<Shape>().blockType;
		int before = GoldManager.INSTANCE.goldenPoints;
		Drop(shape, 0, 0);
		// Doubled: two golden points per matching block, so a three-block shape adds 6.
		Assert.Equal(before + 2 * cells.Count, GoldManager.INSTANCE.goldenPoints);
		Host.Run(180);
		Assert.False(GoldManager.INSTANCE.doubleUp);
		Assert.False(Showing("doubleGoldenPoints"));
		NoExceptions();
	}

	[Fact]
	public void FacebookLoginShowsThePlayerAndLogoutTheButton()
	{
		StartGame();
		Cmd("call UIManager.ShowOptions");
		Cmd("call UIManager.LoginToFacebook");
		Assert.True(PlayFabManager.INSTANCE.loggedIn);
		Assert.False(UI<GameObject>("facebookButton").activeSelf);
		// After login, the name label shows Local Player and the photo holds a sprite.
		Assert.Equal("Local Player", UI<TextMeshProUGUI>("facebookUserName").text);
		Assert.NotNull(UI<Image>("facebookUserPhoto").sprite);
		Assert.True(UI<Image>("facebookUserPhoto").gameObject.activeSelf);
		Cmd("call UIManager.LogOutFromFacebook");
		Assert.True(UI<GameObject>("facebookButton").activeSelf);
		Assert.False(UI<TextMeshProUGUI>("facebookUserName").gameObject.activeSelf);
		NoExceptions();
	}

	[Fact]
	public void CloudSaveAndLoadBringsTheSavedGameBack()
	{
		StartGame();
		Cmd("call UIManager.LoginToFacebook");
		int gold = GoldManager.INSTANCE.gold;
		// A game in progress in the save: its board, blocks, tray and multipliers come back too.
		Drop(Tray[0], 0, 0);
		// pause writes the local save before the upload, so the upload holds this game with its
		// placed shape.
		Cmd("pause");
		Host.Run(0.5f);
		Cmd("call UIManager.SaveDataToFacebook");
		Host.Run(0.5f);
		Assert.True(Showing("savingProgress"));
		// The 500 gold added after the upload must be gone once the cloud game is loaded.
		GoldManager.INSTANCE.AddGold(500);
		Cmd("call UIManager.LoadDataFromFacebook");
		// The load prompt does not appear at once; it must show within 1.5 s.
		Assert.False(Showing("loadCloudGame"));
		Host.Run(1.5f);
		Assert.True(Showing("loadCloudGame"));
		Cmd("call PlayFabManager.LoadPlayfabGame");
		Host.Run(0.5f);
		Assert.Equal(gold, GoldManager.INSTANCE.gold);
		Assert.True(Tile(0, 0).occupied);
		// After a relaunch, the loaded gold is still there.
		Relaunch();
		Assert.Equal(gold, GoldManager.INSTANCE.gold);
		NoExceptions();
	}

	[Fact]
	public void FriendsScoresListTheBestAndInvitesAnswer()
	{
		StartGame();
		Cmd("call UIManager.LoginToFacebook");
		Cmd("call FacebookFriendsManager.Show");
		Host.Run(0.5f);
		// Without publish permission, opening the friends list asks for it first.
		Assert.True(Showing("fbLoginPublish"));
		Cmd("call UIManager.LoginToFacebookWithPublish");
		Save.highScore = 321;
		// The first call shows the continue offer; the second reaches the game-over screen with
		// the best of 321.
		Cmd("call UIManager.ShowGameOver");
		Cmd("call UIManager.ShowGameOver");
		// The list is opened twice and must still hold one row, so reopening does not add rows.
		for (int i = 0; i < 2; i++)
		{
			Cmd("call FacebookFriendsManager.Show");
			Host.Run(0.5f);
			Assert.Contains("friends (1 rows)", Cmd("show"));
		}
		Transform list = FacebookFriendsManager.INSTANCE.transform.GetChild(0);
		// The first child is the friend row showing 321, and the second is the invite button.
		Assert.Equal("321", list.GetChild(0).GetComponent<FacebookFriendUI>().friendScoreText.text);
		Assert.Equal("InviteButton", list.GetChild(1).name);
		Assert.Contains("Invite sent: 1", Printed(() => Cmd("call UIManager.InviteFacebookFriends")));
		NoExceptions();
	}

	[Fact]
	public void CloudSaveRefusedWithoutLogins()
	{
		StartGame();
		Cmd("call UIManager.SaveDataToFacebook");
		Host.Run(0.5f);
		Assert.Contains("popUp (Login first:", Cmd("show"));
		Assert.False(Showing("savingProgress"));
		Cmd("call UIManager.LoginToFacebook");
		// The backend session lost while Facebook stays in.
		PlayFabManager.INSTANCE.loggedIn = false;
		Cmd("call UIManager.SaveDataToFacebook");
		Host.Run(0.5f);
		// With Facebook still logged in but the backend session gone, the popup reports an error
		// instead.
		Assert.Contains("popUp (Error:", Cmd("show"));
		Assert.False(Showing("savingProgress"));
		NoExceptions();
	}

	[Fact]
	public void ScoreNotPostedWithoutPublishPermission()
	{
		StartGame();
		Cmd("call UIManager.LoginToFacebook");
		Cmd("call UIManager.ShowGameOver");
		// Only the second call reaches the game-over screen, so only its output is checked.
		string printed = Printed(() => Cmd("call UIManager.ShowGameOver"));
		Assert.True(Showing("gameOver"));
		// No request to /me/scores may be printed without publish permission.
		Assert.DoesNotContain("/me/scores", printed);
		NoExceptions();
	}
}
