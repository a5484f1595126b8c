/*
 * Builds the square board of tiles, detects and clears full rows and columns after each placement,
 * and decides when the game is over. CreateBoard fills a flat list and a row-by-column grid with
 * the same tiles; every later check indexes the grid, while the ID-based lookups use the flat
 * list. CheckBoard starts three coroutines at once: the row and column clears run in parallel and
 * add score and multipliers, and the possible-move scan waits a second before it decides whether
 * any tray shape still fits. The fitting placement the scan finds is kept as hint tiles for
 * ShowHints and HideHints.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using SVGImporter;

public class BoardManager : MonoBehaviour {

	// Instance

	public static BoardManager INSTANCE;

	// Variables

	public int rows;
	/// <summary>
	/// The clearing, animation and multiplier code index tiles 0 to 8 directly, which matches a
	/// board where both rows and columns are 9.
	/// </summary>
	public int columns;

	[SerializeField]
	private GameObject simpleBoardtile;

	// Tiles in the board

	private List<SimpleTile> boardTiles;

	/// <summary>
	/// Indexed as [row][column]; row 0 sits at the bottom (y = -4) and column 0 at the left (x =
	/// -4).
	/// </summary>
	private List<List<SimpleTile>> squareBoardTiles;

	// Hints

	private List<SimpleTile> hintTiles;
	/// <summary>
	/// Flipped by both ShowHints and HideHints, so the two calls are expected to alternate.
	/// </summary>
	private bool hintsShown = false;

	// Flags

	private bool checkedRows;
	/// <summary>
	/// Each flag is set false when its line check starts and true when it ends.
	/// </summary>
	private bool checkedColumns;

	// Game Texts

	private GameObject noMoreMovesText;

	// Awake

	void Awake () {

		// Only the first instance to wake registers itself; later copies leave the static
		// reference alone.
		if (INSTANCE == null) {
			INSTANCE = this;
		}

		Application.targetFrameRate = 60;

	}

	// Start

	private void Start() {

		CreateBoard ();

		hintTiles = new List<SimpleTile> ();

		UIManager.INSTANCE.lastMoveButton.SetActive (false);

	}

	// Creates the board, with tiles

	private void CreateBoard() {

		boardTiles = new List<SimpleTile>();

		squareBoardTiles = new List<List<SimpleTile>> ();

		// Hold the types of the tile below and the tile to the left; Undefined means there is no
		// neighbour on that side.
		BlockType previousRowBlockType = BlockType.Undefined;
		BlockType previousColumnBlockType = BlockType.Undefined;

		for (int i = 0; i < rows; i++) {

			List<SimpleTile> currentTiles = new List<SimpleTile> ();

			for (int j = 0; j < columns; j++) {

				// With 9 columns, x runs from -4 to 4 and y from -4 to 4, so the board is centred
				// on the manager's origin.
				GameObject tile = Instantiate (simpleBoardtile, new Vector3(-4 + j, -4 + i, 0), Quaternion.identity);
				// Each tile is also named "Tile" plus its row and column digits and given ID
				// (row+1)*10+(column+1); for example i=2, j=4 gives ID 35, which GetTileById and
				// the saved data use to find it.
				tile.transform.SetParent (this.transform);

				// Set name

				tile.name = "Tile" + (i + 1).ToString () + (j + 1).ToString();

				// Scale down

				tile.transform.localScale = new Vector3 (0.5f, 0.5f, 0.5f);

				if (i > 0) {
					previousRowBlockType = squareBoardTiles [i - 1] [j].blockType;
				} else {
					previousRowBlockType = BlockType.Undefined;
				}

				if (j > 0) {
					previousColumnBlockType = currentTiles [j - 1].blockType;
				} else {
					previousColumnBlockType = BlockType.Undefined;
				}

				// The neighbour types are weighted in, so same-coloured clusters form more often
				// than with a uniform pick.
				BlockType tileBlockType = ColorsManager.INSTANCE.RandomBlockTypeMatchingPrevious (previousRowBlockType, previousColumnBlockType);

				tile.GetComponent<SimpleTile> ().blockType = tileBlockType;

				// Theme colors

				if (ColorsManager.INSTANCE.colorTheme.themeType == ThemeType.Colors) {
					// Tint and base colour are only set for the Colors theme; other themes keep
					// the prefab's look.
					tile.GetComponent<SVGRenderer> ().color = ColorsManager.INSTANCE.ThemeColorForBlockType (tileBlockType);
					tile.GetComponent<SimpleTile> ().SetBaseColor ();
				}

				// Set ID

				tile.GetComponent<SimpleTile> ().ID = (i + 1) * 10 + (j + 1);

				// Save in array

				boardTiles.Add (tile.GetComponent<SimpleTile> ());

				// Save in the square array

				currentTiles.Insert (j, tile.GetComponent<SimpleTile> ());

			}

			// Save rows

			squareBoardTiles.Insert (i, currentTiles);

		}

		// Deserialize if needed

		if (!GameData.INSTANCE.gameDataObject.gameState.emptyState) {
			// Runs after every tile exists, because restoring looks tiles up by ID.
			SerializeManager.INSTANCE.DeserializeIntoScene ();
		}

	}

	// Check the board

	public void CheckBoard() {

		// Nothing is scored or checked while the eraser shape is active.
		if (GameData.INSTANCE.gameDataObject.gameState.eraserShapeOn) {
			return;
		}

		UIManager.INSTANCE.ResetPeakButton ();

		// All three coroutines start in the same frame and run side by side, each advancing on its
		// own waits.
		StartCoroutine (CheckHorizontalLines ());
		StartCoroutine (CheckVerticalLines ());
		StartCoroutine ("CheckForPossibleMoves");

		System.GC.Collect ();

	}

	// Check horizontal lines

	IEnumerator CheckHorizontalLines() {

		int numberOfLinesCompleted = 0;

		int scoreToAdd = 0;

		int lineNumber = 0;

		checkedRows = false;

		for (int i = 0; i < rows; i++) {

			bool lineCompleted = true;

			for (int j = 0; j < columns; j++) {

				// One empty tile is enough to rule out the row, so the scan stops there.
				if (!squareBoardTiles [i] [j].occupied) {

					lineCompleted = false;

					break;

				}

			}

			if (lineCompleted) {

				UIManager.INSTANCE.lastMoveButton.SetActive (false);

				numberOfLinesCompleted++;

				// The base of 20 points per line is scaled by that row's 1-based multiplier.
				scoreToAdd += 20 * BonusMultipliersManager.INSTANCE.ReturnRowBonus (i + 1);

				// Clears from the centre outward: column 4, then 3 and 5, 2 and 6, 1 and 7, 0 and
				// 8, pausing 0.025 s after each step, so one row takes about 0.125 s.
				for (int k = 0; k < 5; k++) {

					if (k == 0) {

						squareBoardTiles [i] [4].Clear ();

					} else {

						squareBoardTiles [i] [4 - k].Clear ();
						squareBoardTiles [i] [4 + k].Clear ();

					}

					lineNumber = i;

					yield return new WaitForSeconds (0.025f);

				}

				// When every tile in the line is matched, the row's multiplier goes up and the
				// tiles are recoloured; otherwise only the normal line sound plays.
				bool bonus = true;

				for (int j = 0; j < columns; j++) {

					if (!squareBoardTiles [i] [j].matched) {

						bonus = false;

					}

				}

				if (bonus) {

					BonusMultipliersManager.INSTANCE.IncreaseRowBonus (i + 1);

					for (int j = 0; j < columns; j++) {

						squareBoardTiles [i] [j].Recolor ();

					}

				} else {

					SoundManager.INSTANCE.LineCompletedNormal ();

				}

			}

		}

		// Combo bonus for several lines in one check; for example, two rows with multipliers 1 and
		// 3 give 20 + 60 + 10 = 90. Five or more lines add no combo points.
		if (numberOfLinesCompleted > 1) {

			if (numberOfLinesCompleted == 2) {

				scoreToAdd += 10;

			}

			if (numberOfLinesCompleted == 3) {

				scoreToAdd += 25;

			}

			if (numberOfLinesCompleted == 4) {

				scoreToAdd += 50;

			}

		}

		if (numberOfLinesCompleted > 0) {

			ScoreManager.INSTANCE.AddScore (scoreToAdd, true);

			ScorePopUps.INSTANCE.AddToPopUpScore (scoreToAdd);

			// The popup appears at the centre tile of the last completed row.
			ScorePopUps.INSTANCE.PresentPopUpScore (squareBoardTiles [lineNumber] [4].transform.position);
			CameraEffects.INSTANCE.BiggerShake ();

		}

		checkedRows = true;

	}

	// Check vertical lines

	IEnumerator CheckVerticalLines() {

		int numberOfLinesCompleted = 0;

		int scoreToAdd = 0;

		int lineNumber = 0;

		checkedColumns = false;

		// Same as the row check with rows and columns swapped; column multipliers are used and the
		// popup sits at row 4 of the last column.
		for (int i = 0; i < columns; i++) {

			bool lineCompleted = true;

			for (int j = 0; j < rows; j++) {

				if (!squareBoardTiles [j] [i].occupied) {

					lineCompleted = false;

					break;

				}

			}

			if (lineCompleted) {

				UIManager.INSTANCE.lastMoveButton.SetActive (false);

				numberOfLinesCompleted++;

				scoreToAdd += 20 * BonusMultipliersManager.INSTANCE.ReturnColumnBonus (i + 1);

				for (int k = 0; k < 5; k++) {

					if (k == 0) {

						squareBoardTiles [4] [i].Clear ();

					} else {

						squareBoardTiles [4 - k] [i].Clear ();
						squareBoardTiles [4 + k] [i].Clear ();

					}

					lineNumber = i;

					yield return new WaitForSeconds (0.025f);

				}

				bool bonus = true;

				for (int j = 0; j < rows; j++) {

					if (!squareBoardTiles [j] [i].matched) {

						bonus = false;

					}

				}

				if (bonus) {

					BonusMultipliersManager.INSTANCE.IncreaseColumnBonus (i + 1);

					for (int j = 0; j < columns; j++) {

						squareBoardTiles [j] [i].Recolor ();

					}

				} else {

					SoundManager.INSTANCE.LineCompletedNormal ();

				}

			}

		}

		if (numberOfLinesCompleted > 1) {

			if (numberOfLinesCompleted == 2) {

				scoreToAdd += 10;

			}

			if (numberOfLinesCompleted == 3) {

				scoreToAdd += 25;

			}

			if (numberOfLinesCompleted == 4) {

				scoreToAdd += 50;

			}

		}

		if (numberOfLinesCompleted > 0) {

			ScoreManager.INSTANCE.AddScore (scoreToAdd, true);

			ScorePopUps.INSTANCE.AddToPopUpScore (scoreToAdd);

			ScorePopUps.INSTANCE.PresentPopUpScore (squareBoardTiles [4] [lineNumber].transform.position);
			CameraEffects.INSTANCE.BiggerShake ();

		}

		checkedColumns = true;

	}

	// Check for possible moves

	IEnumerator CheckForPossibleMoves() {

		// The one-second delay lets the clear coroutines started in the same call free their tiles
		// before the scan, since each completed line takes about 0.125 s.
		yield return new WaitForSeconds (1.0f);

		bool noMoreMoves = true;

		// With an empty tray the scan ends without declaring game over.
		if (ShapeManager.INSTANCE.numberOfShapesInTray == 0) {
			
			yield break;

		}

		// Loop through shapes

		for (int i = 0; i < ShapeManager.INSTANCE.shapesInTray.Count; i++) {

			bool foundIt = false;

			// Loop through tiles until the shape fits

			for (int j = 0; j < rows; j++) {

				bool foundInRow = false;

				for (int k = 0; k < columns; k++) {

					bool shapeFits = false;

					if (!squareBoardTiles [j] [k].occupied) {

						Shape shapeToCheck = ShapeManager.INSTANCE.shapesInTray [i].GetComponent<Shape> ();

						bool canFit = true;

						// hintTiles is rebuilt for each anchor tried; once a fit is found the
						// loops break, so it keeps the anchor plus the tiles of that placement.
						hintTiles.Clear ();
						hintTiles.Add (squareBoardTiles [j] [k]);

						for (int p = 0; p < shapeToCheck.gridPositions.Count; p++) {

							// Shape offsets are added to the anchor: y moves across rows and x
							// across columns, and any cell outside 0..rows-1 or 0..columns-1
							// rejects the placement.
							int endRow = (int)shapeToCheck.gridPositions [p].y + j;
							int endColumn = (int)shapeToCheck.gridPositions [p].x + k;

							if (endRow > rows - 1 || endColumn > columns - 1 || endRow < 0 || endColumn < 0) {

								// Out of bounds

								canFit = false;

								break;

							} else {

								if (squareBoardTiles [endRow] [endColumn].occupied) {

									canFit = false;

									break;

								} else {

									hintTiles.Add (squareBoardTiles [endRow] [endColumn]);

								}

							}

						}

						if (canFit) {

							shapeFits = true;

						}

					} else {

						hintTiles.Clear ();
						continue;

					}

					if (shapeFits) {

						foundInRow = true;

						break;

					}

				}

				if (foundInRow) {

					foundIt = true;

					break;

				}

			}

			if (foundIt) {

				noMoreMoves = false;

				break;

			}

		}

		// The game ends only when no tray shape fits at any empty anchor.
		if (noMoreMoves) {

			UIManager.INSTANCE.GameOverAndScreenshot ();

		}

	}


	SimpleTile TileByID(int ID) {

		for (int i = 0; i < boardTiles.Count; i++) {

			if (boardTiles [i].ID == ID) {

				return boardTiles [i];

			}

		}

		return null;

	}

	/// <summary>
	/// Restarts the hint tweens only when hints were hidden, then flips the flag.
	/// </summary>
	public void ShowHints() {

		for (int i = 0; i < hintTiles.Count; i++) {

			if (!hintsShown) {

				hintTiles [i].GetComponent<DOTweenAnimation> ().DORestart (false);

			}

		}

		hintsShown = !hintsShown;

	}



	public void HideHints() {

		for (int i = 0; i < hintTiles.Count; i++) {

			// Pausing leaves tiles at a mid-tween size, so the scale is reset to the board's 0.5.
			hintTiles [i].GetComponent<DOTweenAnimation> ().DOPause ();
			hintTiles [i].transform.localScale = new Vector3 (0.5f, 0.5f, 0.5f);

		}

		hintsShown = !hintsShown;

	}

	// Animate row

	public void AnimateRow(int index, bool autoIncrease) {

		StartCoroutine (AnimateRowCoroutine (index, autoIncrease));

	}

	/// <summary>
	/// Bounces tiles from column 8 down to 0, 0.1 s apart; occupied tiles also bounce their block
	/// by a smaller amount.
	/// </summary>
	IEnumerator AnimateRowCoroutine (int index, bool autoIncrease) {

		for (int i = 0; i < 9; i++) {

			// Bounce

			float boardScale = squareBoardTiles [index] [8 - i].transform.localScale.x;

			squareBoardTiles [index] [8 - i].transform.DOPunchScale (new Vector3 (boardScale * 0.4f, boardScale * 0.4f, boardScale), 0.5f, 1, 1.0f);

			// Bounce the block

			if (squareBoardTiles [index] [8 - i].occupied) {

				float blockScale = squareBoardTiles [index] [8 - i].correspondentBlock.transform.localScale.x;

				squareBoardTiles [index] [8 - i].correspondentBlock.transform.DOPunchScale (new Vector3 (blockScale * 0.3f, blockScale * 0.3f, blockScale), 0.5f, 1, 1.0f);

			}

			yield return new WaitForSeconds (0.1f);

		}

		// The multiplier is raised after the animation, using the 1-based row number.
		if (autoIncrease) {

			BonusMultipliersManager.INSTANCE.IncreaseRowBonus (index + 1);

		}

	}

	// Animate column

	public void AnimateColumn(int index, bool autoIncrease) {

		StartCoroutine (AnimateColumnCoroutine (index, autoIncrease));

	}

	IEnumerator AnimateColumnCoroutine (int index, bool autoIncrease) {

		// Bounces rows 0 to 8 of the column, bottom to top.
		for (int i = 0; i < 9; i++) {
			
			// Bounce

			float boardScale = squareBoardTiles [i] [index].transform.localScale.x;

			squareBoardTiles [i] [index].transform.DOPunchScale (new Vector3 (boardScale * 0.4f, boardScale * 0.4f, boardScale), 0.5f, 1, 1.0f);

			// Bounce the block

			if (squareBoardTiles [i] [index].occupied) {

				float blockScale = squareBoardTiles [i] [index].correspondentBlock.transform.localScale.x;

				squareBoardTiles [i] [index].correspondentBlock.transform.DOPunchScale (new Vector3 (blockScale * 0.3f, blockScale * 0.3f, blockScale), 0.5f, 1, 1.0f);

			}

			yield return new WaitForSeconds (0.1f);

		}

		if (autoIncrease) {

			BonusMultipliersManager.INSTANCE.IncreaseColumnBonus (index + 1);

		}

	}

	// Save tiles

	public void SaveTiles() {

		// The flag is set only while every tile is handed to the serializer, and cleared
		// afterwards.
		SerializeManager.INSTANCE.gettingData = true;

		for (int i = 0; i < boardTiles.Count; i++) {

			SerializeManager.INSTANCE.SerializeSimpleTile (boardTiles [i]);

		}

		SerializeManager.INSTANCE.gettingData = false;

	}

	// Get tile by Id

	public SimpleTile GetTileById(int Id) {

		for (int i = 0; i < boardTiles.Count; i++) {

			if (boardTiles [i].ID == Id) {

				return boardTiles [i];

			}

		}

		return null;

	}

	// Restore tiles

	public void RestoreTiles(List<SerializedBoardTile> serializedTiles) {

		// Copies each saved state onto the live tile with the same ID; colours are refreshed only
		// under the Colors theme.
		for (int i = 0; i < serializedTiles.Count; i++) {

			SimpleTile sTile = GetTileById (serializedTiles [i].tileID);

			sTile.occupied = serializedTiles [i].tileOccupied;
			sTile.matched = serializedTiles [i].tileMatched;
			sTile.blockType = serializedTiles [i].tileBlockType;

			if (ColorsManager.INSTANCE.colorTheme.themeType == ThemeType.Colors) {

				sTile.SetColor ();

			}

		}

	}

	// Increase a multiplier

	public void IncreaseARandomMultiplier() {

		GameAnalyticsSDK.GameAnalytics.NewDesignEvent ("GoldOptions:Multiplier");

		StartCoroutine (IncreaseARandomMultiplierCo ());

	}

	IEnumerator IncreaseARandomMultiplierCo() {

		// Not enough gold plays the error sound and charges nothing.
		if (GoldManager.INSTANCE.gold < GoldManager.INSTANCE.randomMultiplierCost) {

			SoundManager.INSTANCE.PlaceShapeError ();
			yield break;

		}


		GoldManager.INSTANCE.AddGold (-GoldManager.INSTANCE.randomMultiplierCost);

		UIManager.INSTANCE.HideGoldShop ();

		yield return new WaitForSeconds (0.75f);

		// Loops only while some multiplier is below 9, so the random search always has a target.
		if (!BonusMultipliersManager.INSTANCE.ColumnBonusesAtMax () || !BonusMultipliersManager.INSTANCE.RowBonusesAtMax ()) {

			while (true) {
				
				// A random pick chooses rows or columns and an index 0 to 8; a line already at 9
				// is skipped and retried on the next frame.
				int arrayIndex = UnityEngine.Random.Range (0, 2);

				int index = UnityEngine.Random.Range (0, 9);

				if (arrayIndex == 0) {

					if (BonusMultipliersManager.INSTANCE.ReturnRowBonus (9 - index) < 9) {

						AnimateRow (8 - index, true);
						break;

					}

				} else {

					if (BonusMultipliersManager.INSTANCE.ReturnColumnBonus (9 - index) < 9) {

						AnimateColumn (8 - index, true);
						break;

					}

				}

				yield return null;

			}

		}

		yield return null;

	}

	public BlockType RandomBlockType () {

		// The integer Range excludes its upper bound, so this yields 1 to 4 and the default case
		// is never reached.
		int randomType = UnityEngine.Random.Range (1, 5);

		BlockType bt = BlockType.One;

		switch (randomType) {

			case 1:

				bt = BlockType.One;

				break;

			case 2:

				bt = BlockType.Two;

				break;

			case 3:

				bt = BlockType.Three;

				break;

			case 4:

				bt = BlockType.Four;

				break;

			default:

				break;

		}

		return bt;

	}

}
