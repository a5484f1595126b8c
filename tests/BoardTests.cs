/*
 * Plays whole games on the 9 by 9 block board through the shared GameTest helpers and checks the
 * rules by their visible results: score, gold, golden points, tile flags, the three-slot tray,
 * shown panels and printed sound cues. Each test starts its own game and sets the board up
 * directly through tile fields with Occupy, Paint and Match. It then acts only through the game:
 * Drop for placements, Cmd "call Class.Method" for buttons, and Host.Run or Frames to let time
 * pass. Checks made after a Host.Run rely on the game's animations finishing within that time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The board: start, placing, lines, tray, game over, continue, gold shop, undo, hints, restart, shape options.</summary>
public class BoardTests : GameTest
{
	/// <summary>
	/// Column and row indices 0 to 8, matching the 81 tiles the first test counts.
	/// </summary>
	static readonly int[] N = Enumerable.Range(0, 9).ToArray();

	/// <summary>
	/// Select is lazy, so each enumeration looks the tiles up again through Tile at the moment it
	/// is read.
	/// </summary>
	static IEnumerable<SimpleTile> Tiles(IEnumerable<(int c, int r)> cells) => cells.Select(p => Tile(p.c, p.r));

	static int Score => ScoreManager.INSTANCE.score;

	/// Puts one shape of that id and colour alone in the tray's first slot, through the game's restore of the tray.
	static GameObject Deal(int id, BlockType type = BlockType.One)
	{
		// posX -3.5 is the x of the left tray slot, as the slot positions checked in the first
		// test show.
		ShapeManager.INSTANCE.RestoreShapesInTray(new List<SerializedShapeInTray> { new SerializedShapeInTray { shapeId = id, shapeBlockType = type, posX = -3.5f } });
		Frames(2);
		return Tray[0];
	}

	static void Paint(IEnumerable<(int c, int r)> cells, BlockType type)
	{
		// Changes only each tile's colour and leaves its occupied and matched flags as they were.
		foreach (SimpleTile t in Tiles(cells))
			t.blockType = type;
	}

	/// Every cell of the columns (or rows) given, less the ones listed.
	static List<(int c, int r)> Lines(IEnumerable<int> cols, IEnumerable<int> rows, IEnumerable<(int c, int r)> but) =>
		cols.SelectMany(c => N.Select(r => (c, r))).Concat(rows.SelectMany(r => N.Select(c => (c, r)))).Distinct().Except(but).ToList();

	[Fact]
	public void GameStartsOnAColouredBoardWithThreeShapesAndTheBest()
	{
		Launch();
		Host.Run(1);
		// The best is set on the loaded save and written to file before the relaunch, so the
		// BestScore label can only show 57 by reading the save back.
		Save.highScore = 57;
		GameData.INSTANCE.SaveGameDataToFile();
		Relaunch();
		Assert.Equal("Game", SceneManager.GetActiveScene().name);
		Assert.Equal(81, Host.FindAll<SimpleTile>().Length);
		var tiles = N.SelectMany(c => N.Select(r => Tile(c, r))).ToList();
		// Every fresh tile carries a colour from One to Four and starts empty. The next check asks
		// for at least three distinct colours, so a board painted in one or two colours fails.
		Assert.All(tiles, t => { Assert.InRange(t.blockType, BlockType.One, BlockType.Four); Assert.False(t.occupied); });
		Assert.True(tiles.Select(t => t.blockType).Distinct().Count() > 2);
		Assert.Equal(new[] { -3.5f, 0f, 3.5f }, Tray.Select(s => s.transform.position.x));
		Assert.All(Tray, s => Assert.True(s.activeInHierarchy));
		// The first deal gives three different shapes.
		Assert.Equal(3, Tray.Select(s => s.GetComponent<Shape>().shapeID).Distinct().Count());
		Assert.Equal(0, Score);
		Assert.Equal("57", Host.FindAll<TextMeshProUGUI>().First(t => t.gameObject.name == "BestScore").text);
		NoExceptions();
	}

	[Fact]
	public void PlacingScoresPerBlockAndMatchesEarnGoldAndABadDropReturns()
	{
		StartGame();
		GameObject shape = Deal(3, BlockType.One);
		var cells = Cells(shape, 0, 0);
		Paint(cells, BlockType.Two);
		// Only tile (1, 0) gets the shape's own colour One, so exactly one block lands on a
		// matching tile.
		Tile(1, 0).blockType = BlockType.One;
		int gold = GoldManager.INSTANCE.gold, golden = GoldManager.INSTANCE.goldenPoints;
		Drop(shape, 0, 0);
		// Three blocks: two on unmatched tiles at 1 point each and one on the matching tile at 2,
		// which also earns one gold and one golden point, so 1 + 2 + 1 = 4.
		Assert.Equal(1 + 2 + 1, Score);
		Assert.Equal(gold + 1, GoldManager.INSTANCE.gold);
		Assert.Equal(golden + 1, GoldManager.INSTANCE.goldenPoints);
		Assert.All(Tiles(cells), t => Assert.True(t.occupied));
		Assert.True(Tile(1, 0).matched);

		// Onto the occupied tiles, then off the board: back to its slot, with the error sound.
		GameObject next = Deal(2);
		// (0, 0) is now covered by the first shape, and column 12 is past the nine columns, so
		// both drops must fail.
		foreach (var to in new[] { (0, 0), (12, 0) })
		{
			string heard = Printed(() => Drop(next, to.Item1, to.Item2));
			Assert.Contains("♪ PlaceShapeError", heard);
			// (-3.5, -8) is the left slot's resting position, so the shape went back to its place
			// and not only back into the tray list.
			Assert.Equal(new Vector3(-3.5f, -8, 0), next.transform.position);
			Assert.Contains(next, Tray);
			Assert.Equal(4, Score);
		}
		NoExceptions();
	}

	[Fact]
	public void AFullRowClearsFor20TimesItsMultiplierAndAllMatchedRaisesIt()
	{
		StartGame();
		// The multiplier manager numbers rows from 1, so this raises board row 0 from 1 to 2
		// before the placement.
		BonusMultipliersManager.INSTANCE.IncreaseRowBonus(1);
		GameObject shape = Deal(3, BlockType.One);
		var cells = Cells(shape, 0, 0);
		// The rest of row 0 holds matched blocks, and the shape matches its tiles: an all-matched row at x2.
		var rest = Lines(new int[0], new[] { 0 }, cells);
		Occupy(rest);
		foreach (SimpleTile t in Tiles(rest))
			t.Match();
		// The shape was dealt in colour One, so painting its tiles One makes the whole row matched
		// once it lands.
		Paint(cells, BlockType.One);
		Drop(shape, 0, 0);
		Host.Run(1);
		// Three blocks on matching tiles at 2 points each, plus 20 for the row times its
		// multiplier of 2: 6 + 40 = 46.
		Assert.Equal(3 * 2 + 20 * 2, Score);
		Assert.All(N, c => Assert.False(Tile(c, 0).occupied));
		// The all-matched clear raised the multiplier from 2 to 3.
		Assert.Equal(3, BonusMultipliersManager.INSTANCE.ReturnRowBonus(1));

		// The multiplier stops at 9.
		for (int i = 0; i < 8; i++)
			BonusMultipliersManager.INSTANCE.IncreaseRowBonus(1);
		// Eight more raises from 3 would reach 11 without the cap, so reading 9 shows the cap.
		Assert.Equal(9, BonusMultipliersManager.INSTANCE.ReturnRowBonus(1));
		NoExceptions();
	}

	[Fact]
	public void TheThirdShapePlacedRefillsTheTray()
	{
		StartGame();
		// The tray is copied before any drop, because Tray shrinks as shapes are placed.
		List<GameObject> first = Tray.ToList();
		for (int i = 0; i < 3; i++)
		{
			Assert.Equal(3 - i, Tray.Count);
			Drop(first[i], 0, 3 * i);
		}
		// Half a second lets the refill run. The new shapes must be new objects, visible, and
		// grown past a scale of 0.7.
		Host.Run(0.5f);
		Assert.Equal(3, Tray.Count);
		Assert.Empty(Tray.Intersect(first));
		Assert.All(Tray, s => Assert.True(s.activeInHierarchy && s.transform.lossyScale.x > 0.7f));
		NoExceptions();
	}

	[Fact]
	public void LinesInOneDirectionGetAComboACrossingScoresBothAndAClearCannotBeUndone()
	{
		StartGame();
		int score = 0;
		// Two rows: 2 × 20 + 10; three columns: 3 × 20 + 25; a row and a column: 20 + 20, no combo.
		foreach (var (id, c, r, lines, bonus) in new[] { (4, 0, 0, 2, 10), (3, 3, 0, 3, 25), (1, 8, 8, 2, 0) })
		{
			GameObject shape = Deal(id);
			var cells = Cells(shape, c, r);
			// Fills the rest of every line the shape crosses: shape 4 completes only its rows,
			// shape 3 only its three columns, and shape 1 both the row and the column through (8,
			// 8).
			Occupy(Lines(id == 4 ? new int[0] : cells.Select(p => p.c), id == 3 ? new int[0] : cells.Select(p => p.r), cells));
			// The shapes are dealt in colour One, so tiles painted Two keep every block at 1
			// point.
			Paint(cells, BlockType.Two);
			Drop(shape, c, r);
			Host.Run(1.2f);
			// The running total adds 1 per block, 20 per line at multiplier 1 and the combo, so
			// shape 4 adds its block count + 40 + 10.
			score += cells.Count + 20 * lines + bonus;
			Assert.Equal(score, Score);
			Assert.All(cells, p => Assert.False(Tile(p.c, p.r).occupied));

			// A move that cleared lines cannot be undone.
			List<GameObject> tray = Tray.ToList();
			Cmd("call UIManager.ApplyLastMove");
			Assert.Equal(score, Score);
			// The tray is compared in order, so an undo that put a shape back would change it.
			Assert.Equal(tray, Tray);
		}
		// Every row and column multiplier, numbered 1 to 9, is still 1 after the three clears.
		Assert.All(N, i => Assert.Equal(1, BonusMultipliersManager.INSTANCE.ReturnColumnBonus(i + 1)));
		Assert.All(N, i => Assert.Equal(1, BonusMultipliersManager.INSTANCE.ReturnRowBonus(i + 1)));
		NoExceptions();
	}

	[Fact]
	public void NoRoomShowsTheCardThenTheContinueOfferThenGameOverAndSubmitsTheBest()
	{
		StartGame();
		// Places shape 1 if the tray holds it, otherwise the first shape, at the corner.
		Drop(Tray.FirstOrDefault(s => s.GetComponent<Shape>().shapeID == 1) ?? Tray[0], 0, 0);
		Host.Run(1.2f);
		// Free cells only on a broken diagonal: no full line, no two free cells side by side.
		Occupy(N.SelectMany(c => N.Select(r => (c, r))).Where(p => p.r != (p.c + 4) % 9 && !Tile(p.c, p.r).occupied).ToList());
		// The game is asked to check the board now, because no placement has happened since the
		// tiles were filled.
		BoardManager.INSTANCE.CheckBoard();
		Host.Run(1.2f);
		// The first time there is no room, the game shows the continue offer, not game over.
		Assert.True(UIManager.INSTANCE.continuePopUpOn);
		Assert.True(Showing("continuePopUp"));
		Assert.False(Showing("gameOver"));

		// Calling ShowGameOver again replaces the offer with the game-over screen.
		Cmd("call UIManager.ShowGameOver");
		Assert.True(Showing("gameOver"));
		Assert.False(Showing("continuePopUp"));
		ScreenShot card = Host.Find<ScreenShot>();
		// The score card is the ScreenShot object: its RawImage must hold a captured texture and
		// its Score label the final score.
		Assert.NotNull(card.GetComponent<UnityEngine.UI.RawImage>().texture);
		Assert.Equal(Score.ToString(), card.GetComponentsInChildren<TextMeshProUGUI>().First(t => t.gameObject.name == "Score").text);
		Assert.True(Score > 0);
		// The score becomes the best both in the save and on the all-time global leaderboard.
		Assert.Equal(Score, Save.highScore);
		Assert.Equal(Score, UM_GameServiceManager.Instance.GetLeaderboard(MobileFeatures.INSTANCE.HighScoreLeaderboardID)
			.GetCurrentPlayerScore(UM_TimeSpan.ALL_TIME, UM_CollectionType.GLOBAL).LongScore);
		NoExceptions();
	}

	[Fact]
	public void TheContinueEraserClearsTheBlocksUnderItAndIsOfferedOnce()
	{
		StartGame();
		// Fills columns 2 to 6 of rows 3 to 5, a 5 by 3 block, so an eraser clearing 3 by 3 leaves
		// columns 2 and 6 filled.
		Occupy(Enumerable.Range(2, 5).SelectMany(c => Enumerable.Range(3, 3).Select(r => (c, r))).ToList());
		Cmd("call UIManager.ShowContinueBlock");
		Assert.True(Showing("continueBlock"));
		// The eraser is the shape tagged Eraser. Dropped at (4, 4) it must clear columns and rows
		// 3 to 5, as the checks below expect.
		Drop(Host.FindAll<Shape>().First(s => s.gameObject.tag == "Eraser").gameObject, 4, 4);
		Host.Run(1);
		Assert.All(Enumerable.Range(3, 3).SelectMany(c => Enumerable.Range(3, 3).Select(r => Tile(c, r))), t => Assert.False(t.occupied));
		Assert.True(Tile(2, 4).occupied && Tile(6, 4).occupied);
		Assert.False(Showing("continueBlock"));
		// The tray shapes show again once the eraser is used.
		Assert.All(Tray, s => Assert.True(s.activeInHierarchy));

		// The continue is spent: the next game over goes straight to its screen.
		Cmd("call UIManager.ShowGameOver");
		Assert.True(Showing("gameOver"));
		// continuePopUpOn stays false: the offer is not made twice in one game.
		Assert.False(UIManager.INSTANCE.continuePopUpOn);
		NoExceptions();
	}

	[Fact]
	public void GoldShopItemsSpendTheirGoldOrAreRefusedWhenShort()
	{
		StartGame();
		GoldManager gm = GoldManager.INSTANCE;
		// Brings gold to exactly 29 whatever it was. Every item below must cost more than 29 for
		// the refusals to happen.
		gm.AddGold(29 - gm.gold);
		List<GameObject> tray = Tray.ToList();
		string[] items = { "ShapeManager.RefreshShapes", "ShapeManager.GoldenShapes", "BoardManager.IncreaseARandomMultiplier", "UIManager.ShowBomb" };
		// All four items are tried at 29 gold. Each refusal prints the error cue once.
		string heard = Printed(() => { foreach (string item in items) Cmd("call " + item); Host.Run(1); });
		// Splitting on the cue gives one more piece than there are cues, so four refusals give
		// five pieces.
		Assert.Equal(4, heard.Split("♪ PlaceShapeError").Length - 1);
		Assert.Equal(29, gm.gold);
		Assert.Equal(tray, Tray);
		Assert.False(Showing("continueBlock"));

		// Tops gold up to exactly the sum of the four costs, so buying all four in turn ends at 0.
		gm.AddGold(gm.newShapesCost + gm.goldenShapesCost + gm.randomMultiplierCost + gm.bombCost - 29);
		Cmd("call " + items[0]);
		Host.Run(0.5f);
		Assert.Equal(3, Tray.Count);
		Assert.Empty(Tray.Intersect(tray));
		Cmd("call " + items[1]);
		Host.Run(0.5f);
		// Golden shapes turn every tray shape into the Matched type.
		Assert.All(Tray, s => Assert.Equal(BlockType.Matched, s.GetComponent<Shape>().blockType));
		Cmd("call " + items[2]);
		Host.Run(2);
		var bonus = BonusMultipliersManager.INSTANCE;
		// Eighteen multipliers at 1 sum to 18, so 19 means exactly one was raised by 1.
		Assert.Equal(19, bonus.rowBonuses.Values.Sum() + bonus.columnBonuses.Values.Sum());
		// After three purchases, only the bomb's cost is left.
		Assert.Equal(gm.bombCost, gm.gold);
		Cmd("call " + items[3]);
		// The bomb opens the same continueBlock eraser panel as the continue offer, and spends the
		// last gold.
		Assert.True(Showing("continueBlock"));
		Assert.Equal(0, gm.gold);
		NoExceptions();
	}

	[Fact]
	public void UndoTakesBackTheLastPlacementAndItsShapeComesBackAlone()
	{
		StartGame();
		// A 1×3 first: placed again after the undo, a wide shape must keep its blocks on their tiles.
		ShapeManager.INSTANCE.RestoreShapesInTray(new[] { 3, 1, 5 }.Select((id, i) => new SerializedShapeInTray { shapeId = id, posX = (i - 1) * 3.5f }).ToList());
		Frames(2);
		GameObject shape = Tray[0];
		List<GameObject> others = Tray.Skip(1).ToList();
		Shape s = shape.GetComponent<Shape>();
		var cells = Cells(shape, 0, 0);
		// The other tiles get a colour different from the shape's, and tile (0, 0) gets the
		// shape's own colour, so exactly one block matches. That is why the score is the block
		// count plus 1.
		Paint(cells, (BlockType)(((int)s.blockType + 1) % 4));
		Tile(0, 0).blockType = s.blockType;
		// The undo must bring back these colours and clear the matched flag that the placement
		// set.
		var types = Tiles(cells).Select(t => t.blockType).ToList();
		int gold = GoldManager.INSTANCE.gold, golden = GoldManager.INSTANCE.goldenPoints;
		Drop(shape, 0, 0);
		Assert.Equal(cells.Count + 1, Score);

		Cmd("call UIManager.ApplyLastMove");
		Assert.All(Tiles(cells), t => Assert.False(t.occupied || t.matched));
		Assert.Equal(types, Tiles(cells).Select(t => t.blockType));
		Assert.Equal(0, Score);
		Assert.Equal(gold, GoldManager.INSTANCE.gold);
		Assert.Equal(golden, GoldManager.INSTANCE.goldenPoints);
		Assert.Equal(3, Tray.Count);
		// The undone shape is the one tray member not among the others. Single fails if none or
		// more than one turn up.
		GameObject back = Tray.Except(others).Single();
		Frames(2);
		Assert.Equal((s.shapeID, s.blockType), (back.GetComponent<Shape>().shapeID, back.GetComponent<Shape>().blockType));
		Assert.Equal(new Vector3(-3.5f, -8, 0), back.transform.position);
		Assert.True(back.activeInHierarchy && back.transform.localScale.x > 0.7f);
		// While the undone shape waits alone, the other two sit at scale 0. They return to 0.75
		// once it is placed.
		Assert.All(others, o => Assert.Equal(0, o.transform.localScale.x));

		Drop(back, 4, 4);
		Assert.All(others, o => Assert.Equal(0.75f, o.transform.localScale.x));
		Host.Run(0.5f);
		Cmd("pause"); // the save reads each placed block's tile
		NoExceptions();
	}

	[Fact]
	public void HintsShowWhereATrayShapeFits()
	{
		StartGame();
		Drop(Tray[0], 0, 0);
		Host.Run(1.2f);
		Cmd("call BoardManager.ShowHints");
		// Hinted tiles are those shrunk below 0.49, while resting tiles are at 0.5. The ID decodes
		// as c = ID % 10 - 1 and r = ID / 10 - 1, so ID 35 gives column 4, row 2.
		var hinted = Host.FindAll<SimpleTile>().Where(t => t.transform.localScale.x < 0.49f).Select(t => (c: t.ID % 10 - 1, r: t.ID / 10 - 1)).OrderBy(p => p).ToList();
		Assert.NotEmpty(hinted);
		Assert.All(Tiles(hinted), t => Assert.False(t.occupied));
		// Some tray shape, placed at the smallest hinted column and row, must cover exactly the
		// hinted tiles, so the hints show one placement.
		Assert.Contains(Tray, s => Cells(s, hinted[0].c, hinted.Min(p => p.r)).OrderBy(p => p).SequenceEqual(hinted));

		Cmd("call BoardManager.HideHints");
		Frames(5);
		// After HideHints and five frames, every tile is back at 0.5.
		Assert.All(Host.FindAll<SimpleTile>(), t => Assert.Equal(0.5f, t.transform.localScale.x));
		NoExceptions();
	}

	[Fact]
	public void RestartStartsAnEmptyBoardAndPlayClassicLeavesTimedMode()
	{
		StartGame();
		int played = Save.totalGamesPlayed;
		// Restart, a switch to timed mode and a return to classic must each begin an empty game
		// with a full tray.
		foreach (string call in new[] { "Restart", "StartTimedMode", "RestartClassic" })
		{
			Drop(Tray[0], 0, 0);
			Assert.True(Score > 0);
			Cmd("call UIManager." + call);
			Host.Run(0.5f);
			Assert.Equal(call == "StartTimedMode" ? GameType.Timed : GameType.Normal, GamePlayManager.INSTANCE.playStyle);
			Assert.Equal(0, Score);
			Assert.All(Host.FindAll<SimpleTile>(), t => Assert.False(t.occupied));
			Assert.Equal(3, Tray.Count);
		}
		// Only two of the three calls add to totalGamesPlayed.
		Assert.Equal(played + 2, Save.totalGamesPlayed);
		NoExceptions();
	}

	[Fact]
	public void WithShapeOptionsOnAShapeDroppedOnDeleteLeavesTheTray()
	{
		StartGame();
		// With the setting off (a new save's), the hidden Delete zone takes nothing.
		GameObject kept = Tray[1];
		// (-3, 4) is where the Delete zone sits, as the later drag shows.
		Drag(kept.transform.position, new Vector2(-3, 4));
		Assert.Equal(3, Tray.Count);
		Assert.Contains(kept, Tray);
		Assert.Equal(0f, kept.transform.localPosition.x);
		Cmd("call UIManager.ShowOptions");
		Cmd("toggle ShapeOptionsToggle");
		Cmd("call UIManager.HideOptions");
		// The shape an undo brought back alone: once it leaves, the hidden ones show again.
		Drop(Tray[0], 0, 0);
		Cmd("call UIManager.ApplyLastMove");
		// After the undo, the shape brought back is the last one in Tray.
		GameObject shape = Tray[2];
		Host.PointerDown(shape.transform.position);
		Host.PointerMove(new Vector2(-3, 4));
		// Thirty frames held over the zone let both option targets appear.
		Frames(30);
		Assert.True(Showing("shapeOptionDelete") && Showing("shapeOptionRotate"));
		Host.PointerUp();
		Frames(30);
		Assert.DoesNotContain(shape, Tray);
		// == goes through Object's operator, which treats a destroyed object as null.
		Assert.True(shape == null);
		Assert.Equal(2, Tray.Count);
		// The two hidden shapes show again at 0.75.
		Assert.All(Tray, o => Assert.Equal(0.75f, o.transform.localScale.x));
		Assert.False(Showing("shapeOptionDelete"));
		// Deleting gives no points, and the undone placement's points were taken back.
		Assert.Equal(0, Score);
		NoExceptions();
	}
}
