using System;
using UnityEngine;

/// <summary>
/// One colour set for the board: a colour for each block type and one for matched tiles. Only
/// the Colors theme paints tiles and blocks with it.
/// </summary>
[Serializable]
public class ColorTheme {

	public ThemeType themeType;

	public Color one;
	public Color two;
	public Color three;
	public Color four;

	public Color matched;

}
