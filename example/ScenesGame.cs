using System.Collections.Generic;
using System.Globalization;
using DG.Tweening;
using SVGImporter;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Wiring;

public static partial class Scenes
{
	/// <summary>
	/// "Game": the 9×9 board at the origin (cell (c, r) at (-4 + c, -4 + r)), the tray of three
	/// shapes below it at (0, -8) (slots at x -3.5, 0 and 3.5), the option drop zones above it at
	/// (-3, 7) and (3, 7), the UI on a canvas. Made in the order their Starts need: the kept
	/// managers, the camera and colours, the tray, multipliers, score, gold, UI, the save's reader,
	/// and the board last (its Start restores a saved game into the others).
	/// </summary>
	public static void BuildGame()
	{
		Screens.Clear();

		// Kept across scenes by their own Awake; a reload's copies destroy themselves.
		Add<GameData>("GameData", null);
		Add<GamePlayManager>("GamePlayManager", null);
		Add<PlayFabManager>("PlayFabManager", null);

		NewCamera();
		NewColors();
		NewEffects();
		NewSound();

		// The tray and its pool of shapes; placed blocks move to UsedShapes.
		GameObject used = Obj("UsedShapes", null);
		GameObject tray = Obj("ShapeTray", null, 0, -8);
		Anim(tray, true);
		ShapeManager shapes = tray.AddComponent<ShapeManager>();
		shapes.usedShapesParent = used.transform;
		shapes.shapesInTray = new List<GameObject>();
		Set(shapes, "allShapes", new List<GameObject> {
			ShapePrefab("Single", 1, 2, new int[,] { { 0, 0 } }),
			ShapePrefab("Two", 2, 2, new int[,] { { 0, 0 }, { 1, 0 } }),
			ShapePrefab("Three", 3, 2, new int[,] { { 0, 0 }, { 1, 0 }, { 2, 0 } }),
			ShapePrefab("TwoUp", 4, 2, new int[,] { { 0, 0 }, { 0, 1 } }),
			ShapePrefab("Square", 5, 1, new int[,] { { 0, 0 }, { 1, 0 }, { 0, 1 }, { 1, 1 } }),
			ShapePrefab("L", 6, 3, new int[,] { { 0, 0 }, { 1, 0 }, { 0, 1 } }),
		});
		GameObject usedBlock = Host.Prefab("UsedBlock");
		NewBlock(usedBlock, "ShapeBlock", Color.white, BlockType.One);
		usedBlock.transform.localScale = new Vector3(0.95f, 0.95f, 0.95f);
		Set(shapes, "usedBlockPrefabForSerialization", usedBlock);

		// Row labels left of the board, column labels above it.
		GameObject label = Host.Prefab("MultiplierLabel");
		label.AddComponent<TextMeshPro>().text = "x1";
		label.AddComponent<MeshRenderer>();
		Set(Add<BonusMultipliersManager>("Multipliers", null), "textObjectPro", label);

		GameObject canvas = Obj("Canvas", null);
		GameObject scoreText = Obj("Score", canvas, 0, 8);
		scoreText.AddComponent<TextMeshProUGUI>().text = "0";
		ScoreManager score = scoreText.AddComponent<ScoreManager>();
		TextMeshProUGUI best = Label<TextMeshProUGUI>("BestScore", canvas, "0", 0, 9);
		Add<SVGImage>("CrownLeft", best.gameObject);
		Add<SVGImage>("CrownRight", best.gameObject);
		Set(score, "highScoreTextPro", best);

		Add<GoldManager>("GoldManager", null);
		Add<AdsManager>("AdsManager", null);
		Add<MobileFeatures>("MobileFeatures", null);
		Add<FBManager>("FBManager", null);

		// The continue block (eraser) sits over the tray, which it replaces while shown.
		GameObject continueBlock = Obj("ContinueBlock", null, 0, -8);
		GameObject eraser = Obj("Eraser", continueBlock);
		eraser.tag = "Eraser";
		NewShape(eraser, 0, 1, new int[,] { { 0, 0 }, { -1, -1 }, { 0, -1 }, { 1, -1 }, { -1, 0 }, { 1, 0 }, { -1, 1 }, { 0, 1 }, { 1, 1 } },
			Theme(BlockType.Matched), BlockType.Matched, "EraserBlock");
		continueBlock.SetActive(false);
		Showing("continueBlock", continueBlock);

		BuildUI(canvas, tray, continueBlock);

		// Floating "+N" labels; each hides itself when its tween ends so it can be reused.
		GameObject popUps = Obj("ScorePopUps", null);
		for (int i = 0; i < 5; i++)
		{
			GameObject p = Obj("ScorePopUp" + i, popUps);
			p.AddComponent<TextMeshPro>();
			p.AddComponent<MeshRenderer>();
			Anim(p, false, 0.6f).onComplete = () => p.SetActive(false);
		}
		popUps.AddComponent<ScorePopUps>();

		// Hidden until its timer places it beside a row (x 5) or under a column (y -5).
		GameObject movie = Obj("MovieBonus", null, 5, -5);
		GameObject clapper = Obj("Clapper", movie);
		Art(clapper, Color.white, 20);
		clapper.SetActive(false);
		Box(movie, 1, 1).enabled = false;
		movie.AddComponent<MovieBonus>();
		Showing("movieBonus", clapper, () => string.Format(CultureInfo.InvariantCulture, "at ({0}, {1})", movie.transform.position.x, movie.transform.position.y));

		// The shape options' drop zones above the board, shown while a shape is held (if set).
		GameObject options = Obj("ShapeOptionsTray", null, 0, 7);
		foreach (string zone in new[] { "Delete", "Rotate" })
		{
			GameObject z = Obj(zone, options, zone == "Delete" ? -3 : 3, 0);
			Art(z, Color.white, 5);
			Box(z, 2, 2);
			Anim(z);
			z.AddComponent<ShapeOptionDrop>();
			Showing("shapeOption" + zone, z);
		}
		options.AddComponent<ShapeOptionsTray>();

		Add<SerializeManager>("SerializeManager", null);

		// Last: its Start makes the board and restores a saved game into the managers above.
		GameObject tile = Host.Prefab("Tile");
		NewTile(tile, Color.white, BlockType.One);
		tile.AddComponent<DOTweenAnimation>().endValueV3 = new Vector3(0.5f, 0.5f, 0.5f);
		BoardManager board = Add<BoardManager>("Board", null);
		board.rows = 9;
		board.columns = 9;
		Set(board, "simpleBoardtile", tile);
	}

	static GameObject ShapePrefab(string name, int id, int probability, int[,] cells)
	{
		GameObject p = Host.Prefab("Shape" + name);
		NewShape(p, id, probability, cells, Color.white, BlockType.One);
		return p;
	}

	/// The canvas: screens (hidden), buttons, texts, toggles and the pop-ups (active at scale zero,
	/// as their Awake sets the INSTANCE the game reaches them by).
	static void BuildUI(GameObject canvas, GameObject tray, GameObject continueBlock)
	{
		UIManager ui = Add<UIManager>("UIManager", canvas);

		GameObject options = Obj("OptionsScreen", canvas);
		Anim(options);
		options.SetActive(false);
		Toggle sound = NewToggle("SoundToggle", options, true, () => ui.ToggleSound());
		Toggle shake = NewToggle("ShakeToggle", options, true, () => ui.ToggleShake());
		Toggle shapeOptions = NewToggle("ShapeOptionsToggle", options, false, () => ui.ToggleShapeOptions());
		TextMeshProUGUI classic = Label<TextMeshProUGUI>("Text", Obj("ClassicButton", options), "Restart");
		TextMeshProUGUI timed = Label<TextMeshProUGUI>("Text", Obj("TimedButton", options), "Play Timed");
		GameObject facebook = Obj("FacebookArea", options);
		GameObject fbButton = Obj("FacebookButton", facebook);
		fbButton.AddComponent<Button>();
		Image fbPhoto = Add<Image>("FacebookUserPhoto", facebook);
		TextMeshProUGUI fbName = Add<TextMeshProUGUI>("FacebookUserName", facebook);
		GameObject fbScores = Obj("FacebookScoresButton", facebook);
		fbScores.AddComponent<Button>();
		GameObject fbInvites = Obj("FacebookInvitesButton", facebook);
		fbInvites.AddComponent<Button>();

		GameObject gameOver = Obj("GameOverScreen", canvas);
		GameObject card = Obj("ScreenshotCard", gameOver);
		RawImage cardImage = card.AddComponent<RawImage>();
		ScreenShot shot = card.AddComponent<ScreenShot>();
		Set(shot, "score", Add<TextMeshProUGUI>("Score", card));
		Set(shot, "highScore", Add<TextMeshProUGUI>("Best", card));
		Set(shot, "gameType", Add<TextMeshProUGUI>("Mode", card));
		gameOver.SetActive(false);

		GameObject mainMenu = Obj("MainMenu", canvas);
		mainMenu.SetActive(false);
		GameObject goldShop = Obj("GoldShop", canvas);
		Anim(goldShop);
		goldShop.SetActive(false);
		GameObject tutorial = Obj("TutorialPanel", canvas);
		tutorial.SetActive(false);
		GameObject continuePopUp = Obj("ContinuePopUp", canvas);
		Anim(continuePopUp);
		GameObject continueButton = Obj("ContinueButton", continuePopUp);
		continueButton.AddComponent<Button>();
		continuePopUp.SetActive(false);
		GameObject peak = Obj("PeakButton", canvas);
		peak.AddComponent<Button>();
		GameObject lastMove = Obj("LastMoveButton", canvas);
		lastMove.AddComponent<Button>();

		Set(ui, "optionsScreen", options);
		Set(ui, "gameOverScreen", gameOver);
		Set(ui, "mainMenuScreen", mainMenu);
		Set(ui, "goldShop", goldShop);
		Set(ui, "tutorial", tutorial);
		Set(ui, "continueBlock", continueBlock);
		Set(ui, "newShapesTray", tray);
		Set(ui, "continueButton", continueButton);
		Set(ui, "peakButton", peak);
		Set(ui, "continuePopUp", continuePopUp);
		ui.lastMoveButton = lastMove;
		Set(ui, "soundToggle", sound);
		Set(ui, "shakeToggle", shake);
		Set(ui, "shapeOptionsToggle", shapeOptions);
		Set(ui, "facebookButton", fbButton);
		Set(ui, "facebookUserPhoto", fbPhoto);
		Set(ui, "facebookUserName", fbName);
		Set(ui, "facebookButtonScores", fbScores);
		Set(ui, "facebookButtonInvites", fbInvites);
		Set(ui, "classicButtonText", classic);
		Set(ui, "timedButtonText", timed);
		Set(ui, "screenshotPlaceholder", cardImage);

		Showing("options", options);
		Showing("gameOver", gameOver);
		Showing("mainMenu", mainMenu);
		Showing("goldShop", goldShop);
		Showing("continuePopUp", continuePopUp);
		Showing("lastMoveButton", lastMove);

		// Pop-ups.
		GameObject daily = Obj("DailyRewardsPopUp", canvas);
		Anim(daily);
		DailyRewardsPopUp dailyPopUp = daily.AddComponent<DailyRewardsPopUp>();
		for (int i = 1; i <= 4; i++)
		{
			SVGImage reward = Add<SVGImage>("Reward" + i, daily);
			Label<TextMeshProUGUI>("Day", reward.gameObject, "Day " + i);
			Set(dailyPopUp, "reward" + i, reward);
		}
		TextMeshProUGUI rewardText = Add<TextMeshProUGUI>("RewardText", daily);
		Set(dailyPopUp, "rewardText", rewardText);
		Showing("dailyRewards", daily, () => rewardText.text);

		GameObject rate = Obj("RatePopUp", canvas);
		Anim(rate);
		RatePopUp ratePopUp = rate.AddComponent<RatePopUp>();
		for (int i = 1; i <= 5; i++)
			Set(ratePopUp, "star" + i, Add<SVGImage>("Star" + i, rate));
		Showing("rate", rate);

		GameObject popUp = Obj("PopUp", canvas);
		Anim(popUp);
		PopUpManager popUpManager = popUp.AddComponent<PopUpManager>();
		TextMeshProUGUI title = Add<TextMeshProUGUI>("Title", popUp);
		TextMeshProUGUI description = Add<TextMeshProUGUI>("Description", popUp);
		Set(popUpManager, "titleText", title);
		Set(popUpManager, "descriptionText", description);
		Showing("popUp", popUp, () => title.text + ": " + description.text);

		GameObject fbLogin = Obj("FBLoginPopUp", canvas);
		Anim(fbLogin);
		fbLogin.AddComponent<FBLoginPopUp>();
		Showing("fbLogin", fbLogin);

		GameObject fbPublish = Obj("FBLoginPublishPopUp", canvas);
		Anim(fbPublish);
		fbPublish.AddComponent<FBLoginPublishPopUp>();
		Showing("fbLoginPublish", fbPublish);

		GameObject loadGame = Obj("LoadPlayFabGamePopUp", canvas);
		Anim(loadGame);
		loadGame.AddComponent<LoadPlayFabGamePopUp>();
		Showing("loadCloudGame", loadGame);

		GameObject saving = Obj("SavingProgressFacebook", canvas);
		Anim(saving);
		Add<Slider>("Slider", saving);
		saving.AddComponent<SavingProgressFacebook>();
		Showing("savingProgress", saving);

		GameObject friends = Obj("FacebookFriends", canvas);
		Anim(friends);
		GameObject list = Obj("List", friends);
		GameObject invite = Obj("InviteButton", list);
		invite.AddComponent<Button>();
		GameObject row = Host.Prefab("FriendRow");
		FacebookFriendUI rowUI = row.AddComponent<FacebookFriendUI>();
		rowUI.friendPhoto = Add<Image>("Photo", row);
		rowUI.friendNameText = Add<TextMeshProUGUI>("Name", row);
		rowUI.friendScoreText = Add<TextMeshProUGUI>("Score", row);
		FacebookFriendsManager friendsManager = friends.AddComponent<FacebookFriendsManager>();
		Set(friendsManager, "listTransform", list.transform);
		Set(friendsManager, "friendUIPrefab", row);
		Set(friendsManager, "inviteMoreButton", invite.transform);
		Showing("friends", friends, () => (list.transform.childCount - 1) + " rows");

		GameObject doubler = Obj("DoubleGoldenPointsButton", canvas);
		doubler.AddComponent<Button>();
		TextMeshProUGUI doublerTimer = Add<TextMeshProUGUI>("Timer", doubler);
		doubler.AddComponent<DoubleGoldenPointsButton>();
		Showing("doubleGoldenPoints", doublerTimer.gameObject, () => doublerTimer.text);

		GameObject counter = Obj("TimedGameCounter", canvas);
		counter.AddComponent<Image>();
		Add<TextMeshProUGUI>("Time", counter);
		counter.AddComponent<TimedGameCounter>();

		Add<Text>("Fps", canvas).gameObject.AddComponent<Fps>();
	}

	/// A toggle showing the new save's value, whose change runs its UIManager method.
	static Toggle NewToggle(string name, GameObject parent, bool on, System.Action listener)
	{
		Toggle t = Add<Toggle>(name, parent);
		t.isOn = on;
		t.onValueChanged.AddListener(value => listener());
		return t;
	}
}
