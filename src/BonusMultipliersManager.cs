/*
 * Keeps a score multiplier for each of the 9 rows and 9 columns and shows it as a text label
 * beside the board. Multipliers are stored in dictionaries keyed by 1-based line number and start
 * at 1; the label list is 0-based, hence the index - 1 lookups. Increases are capped at 9 and also
 * play a sound, animate the label and unlock achievements the first time. RestoreBonuses swaps in
 * saved dictionaries and rewrites the labels.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

using TMPro;

public class BonusMultipliersManager : MonoBehaviour {

	// Instance

	public static BonusMultipliersManager INSTANCE;

	// Prefab

	[SerializeField]
	private GameObject textObject;

	[SerializeField]
	private GameObject textObjectPro;

	/// <summary>
	/// Labels are created in Start, row labels at x = -5 to the left of each row and column labels
	/// at y = 5 above each column.
	/// </summary>
	private List<GameObject> rowTexts;
	private List<GameObject> columnTexts;

	/// <summary>
	/// Keys 1 to 9; every value starts at 1 and is kept at most 9.
	/// </summary>
	public Dictionary<int, int> rowBonuses;
	public Dictionary<int, int> columnBonuses;

	// Awake

	private void Awake() {

		if (INSTANCE == null) {

			INSTANCE = this;

		}

	}

	// Start

	void Start () {

		rowTexts = new List<GameObject> ();

		rowBonuses = new Dictionary<int, int> ();

		columnTexts = new List<GameObject> ();

		columnBonuses = new Dictionary<int, int> ();

		for (int i = 0; i < 9; i++) {

			GameObject textTmp = Instantiate (textObjectPro, Vector3.zero, Quaternion.identity);
			textTmp.transform.SetParent (this.transform);
			textTmp.transform.localPosition = new Vector3 (-5.0f, -4 + i, 0);
			textTmp.name = "row" + (i + 1).ToString ();

			rowBonuses.Add (i + 1, 1);

			rowTexts.Add (textTmp);

			GameObject textTmpColumn = Instantiate (textObjectPro, Vector3.zero, Quaternion.identity);
			textTmpColumn.transform.SetParent (this.transform);
			textTmpColumn.transform.localPosition = new Vector3 (-4 + i, 5.0f, 0);
			textTmpColumn.name = "column" + (i + 1).ToString ();

			columnBonuses.Add (i + 1, 1);

			columnTexts.Add (textTmpColumn);

		}

	}

	// Increase row bonus

	public void IncreaseRowBonus(int index) {

		// Increments and then clamps, so a line already at 9 stays at 9 but still animates, plays
		// the sound and shows "x9".
		rowBonuses [index] = rowBonuses [index] + 1;

		if (rowBonuses [index] > 9) {

			rowBonuses [index] = 9;

		}

		rowTexts [index - 1].GetComponent<TextMeshPro> ().text = "x" + rowBonuses [index].ToString();
		rowTexts [index - 1].transform.DOPunchScale (new Vector3 (0.5f, 0.5f, 0), 1.0f, 3, 1.0f);

		SoundManager.INSTANCE.BonusIncrease ();

		// The achievement flags are stored in the game data, so each achievement unlock is
		// requested only once.
		if (!GameData.INSTANCE.gameDataObject.userAchievements.firstMultiplier) {

			GameData.INSTANCE.gameDataObject.userAchievements.firstMultiplier = true;

			UM_GameServiceManager.Instance.UnlockAchievement ("FirstMultiplier");

		}

		// Reaching the cap unlocks the max-multiplier achievement the first time.
		if (rowBonuses [index] == 9) {

			if (!GameData.INSTANCE.gameDataObject.userAchievements.maxMultiplier) {

				GameData.INSTANCE.gameDataObject.userAchievements.maxMultiplier = true;

				UM_GameServiceManager.Instance.UnlockAchievement ("MaxMultiplier");

			}


		}

	}

	// Increase column bonus

	public void IncreaseColumnBonus(int index) {

		columnBonuses [index] = columnBonuses [index] + 1;

		if (columnBonuses [index] > 9) {

			columnBonuses [index] = 9;

		}

		columnTexts [index - 1].GetComponent<TextMeshPro> ().text = "x" + columnBonuses [index].ToString ();
		columnTexts [index - 1].transform.DOPunchScale (new Vector3 (0.5f, 0.5f, 0), 1.0f, 3, 1.0f);

		SoundManager.INSTANCE.BonusIncrease ();

		if (!GameData.INSTANCE.gameDataObject.userAchievements.firstMultiplier) {

			GameData.INSTANCE.gameDataObject.userAchievements.firstMultiplier = true;

			UM_GameServiceManager.Instance.UnlockAchievement ("FirstMultiplier");

		}

		if (columnBonuses [index] == 9) {

			if (!GameData.INSTANCE.gameDataObject.userAchievements.maxMultiplier) {

				GameData.INSTANCE.gameDataObject.userAchievements.maxMultiplier = true;

				UM_GameServiceManager.Instance.UnlockAchievement ("MaxMultiplier");

			}

		}

	}

	// Get bonus

	public int ReturnRowBonus(int index) {

		// index is 1-based; a key outside 1 to 9 is not present and the dictionary lookup throws.
		return rowBonuses [index];

	}


	// Get bonus

	public int ReturnColumnBonus(int index) {

		return columnBonuses [index];

	}

	// Return wherever the columns in max status

	public bool ColumnBonusesAtMax() {

		// True only when every column value is at least 9; an empty dictionary also returns true.
		foreach (int value in columnBonuses.Values) {

			if (value < 9) {

				return false;

			}

		}

		return true;

	}

	// Return wherever the rows are in max status

	public bool RowBonusesAtMax() {

		foreach (int value in rowBonuses.Values) {

			if (value < 9) {

				return false;

			}

		}

		return true;

	}

	// Restore bonuses

	public void RestoreBonuses(Dictionary<int, int> rows, Dictionary<int, int> cols) {

		// The passed dictionaries are stored as they are and must contain keys 1 to 9.
		rowBonuses = rows;
		columnBonuses = cols;

		// Text

		for (int i = 1; i <= 9; i++) {

			// Only values above 1 rewrite a label; lines at 1 keep the prefab's text.
			if (rowBonuses [i] > 1) {

				rowTexts [i - 1].GetComponent<TextMeshPro> ().text = "x" + rowBonuses [i].ToString ();

			}

		}

		for (int i = 1; i <= 9; i++) {

			if (columnBonuses [i] > 1) {

				columnTexts [i - 1].GetComponent<TextMeshPro> ().text = "x" + columnBonuses [i].ToString ();

			}

		}

	}

}
