/*
 * Block, game-mode and theme enumerations; only BlockType is serializable.
 */
using System;

[Serializable]
public enum BlockType {
	One,
	Two,
	Three,
	Four,
	Matched,
	Undefined
}

public enum GameType {
	Normal,
	Timed
}

public enum ThemeType {
	Colors,
	Vectors
}
