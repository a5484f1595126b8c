/*
 * Supplies colours and block types for tiles. At Start it picks the active theme from the saved
 * theme id and maps each BlockType to that theme's colour. The two matching-previous methods build
 * a weighted pool in a reused list, so new tiles tend to repeat their neighbours' colour or type.
 */
using System.Collections.Generic;
using UnityEngine;

public class ColorsManager : MonoBehaviour {

	// Instance

	public static ColorsManager INSTANCE;

	public Color simpleTileColor;
	public Color matchedColor;
	public Color hintColor;

	public Color[] gameColors;

	/// <summary>
	/// Reused pools, cleared at the start of each call so one call's entries never carry into the
	/// next.
	/// </summary>
	private List<Color> extraColors;
	private List<BlockType> extraBlockTypes;

	public ColorTheme colorTheme;

	[Header("All themes")]

	public ColorTheme[] allThemes;

	// Awake

	private void Awake() {

		if (INSTANCE == null) {

			INSTANCE = this;

		}

	}

	private void Start() {

		// The saved id indexes allThemes directly, so it must be within the array's range.
		colorTheme = allThemes [GameData.INSTANCE.gameDataObject.colorThemeUsedId];

	}

	public Color RandomColor () {

		return gameColors [UnityEngine.Random.Range (0, gameColors.Length)];

	}

	public Color RandomColorMatchingPrevious(Color color1, Color color2) {

		if (extraColors == null) {

			extraColors = new List<Color> ();

		}

		extraColors.Clear ();

		extraColors.AddRange (gameColors);

		// Black stands for "no neighbour"; an equal second colour is not added twice.
		if (color1 != Color.black) {

			extraColors.Add (color1);
			extraColors.Add (color1);

		}

		if (color2 != Color.black && color2 != color1) {

			extraColors.Add (color2);
			extraColors.Add (color2);

		}

		return extraColors [UnityEngine.Random.Range (0, extraColors.Count)];

	}


	public BlockType RandomBlockTypeMatchingPrevious(BlockType type1, BlockType type2) {

		if (extraBlockTypes == null) {

			extraBlockTypes = new List<BlockType> ();

		}

		extraBlockTypes.Clear ();

		extraBlockTypes.Add (BlockType.One);
		extraBlockTypes.Add (BlockType.Two);
		extraBlockTypes.Add (BlockType.Three);
		extraBlockTypes.Add (BlockType.Four);

		// Each neighbour type adds two extra entries, even when both are the same type; for
		// example, neighbours Two and Two give 8 entries, five of them Two.
		if (type1 != BlockType.Undefined) {

			extraBlockTypes.Add (type1);
			extraBlockTypes.Add (type1);

		}

		if (type2 != BlockType.Undefined) {

			extraBlockTypes.Add (type2);
			extraBlockTypes.Add (type2);

		}

		return extraBlockTypes [UnityEngine.Random.Range (0, extraBlockTypes.Count)];

	}

	public Color ThemeColorForBlockType(BlockType bt) {

		Color returnColor = new Color ();

		switch (bt) {

			case BlockType.One:
				returnColor = colorTheme.one;
				break;

			case BlockType.Two:
				returnColor = colorTheme.two;
				break;

			case BlockType.Three:
				returnColor = colorTheme.three;
				break;

			case BlockType.Four:
				returnColor = colorTheme.four;
				break;

			case BlockType.Matched:
				returnColor = colorTheme.matched;
				break;

			case BlockType.Undefined:
				returnColor = Color.black;
				break;

			// Any type not listed keeps the zero-initialised colour, black with alpha 0.
			default:

				break;

		}

		return returnColor;

	}

	public Color FullAlphaColorFromColor(Color color) {

		color.a = 1.0f;

		return color;

	}

	public Color LowAlphaColorFromColor(Color color) {

		color.a = 0.50980395f;

		return color;

	}


}
