using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test starts the program afresh on an empty data folder, builds its scenes through example/'s
/// builders and steps frames through the engine stand-in's host calls, as a player would drive it.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected readonly string dataDir;

	protected GameTest()
	{
		Host.Reset();
		dataDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dataDir);
		Application.persistentDataPath = dataDir;
		UnityEngine.Random.InitState(7);
		Scenes.Register();
	}

	public void Dispose()
	{
		Host.Reset();
		Directory.Delete(dataDir, true);
	}

	/// The program starts: scene 0 loads and its Starts run.
	protected void Launch()
	{
		Host.LoadScene(0);
		Host.SendPause(false);
		Host.Step();
	}

	/// The program quits (saving as the game does) and starts again on the same data folder.
	protected void Relaunch()
	{
		Host.SendQuit();
		Host.Step();
		Host.Reset();
		Scenes.Register();
		Launch();
		Host.Run(0.5f);
	}

	/// A player who has been through the first start: a save exists and the game opens directly.
	protected void StartGame()
	{
		Launch();
		Host.Run(1);
		Relaunch();
	}

	protected static string Cmd(string line) => Program.Execute(line);

	/// Drags from one world point to another and lets go, as the example's down / move / up do.
	protected static void Drag(Vector2 from, Vector2 to)
	{
		Host.PointerDown(from);
		Frames(5);
		Host.PointerMove(to);
		Frames(5);
		Host.PointerUp();
		Frames(5);
	}

	protected static void Frames(int n)
	{
		for (int i = 0; i < n; i++)
			Host.Step();
	}

	/// A dragged shape floats 3 units above the finger: this drops its (0, 0) block on cell (c, r).
	protected static void Drop(GameObject shape, int c, int r)
	{
		Drag(shape.transform.position, new Vector2(-4 + c, -4 + r - 3));
	}

	protected static SimpleTile Tile(int c, int r) => BoardManager.INSTANCE.GetTileById((r + 1) * 10 + (c + 1));

	protected static List<GameObject> Tray => ShapeManager.INSTANCE.shapesInTray;

	/// The cells a shape's blocks cover when its (0, 0) block is on (c, r).
	protected static List<(int c, int r)> Cells(GameObject shape, int c, int r)
	{
		return shape.GetComponentsInChildren<ShapeBlock>()
			.Select(b => (c + Mathf.RoundToInt(b.transform.localPosition.x), r + Mathf.RoundToInt(b.transform.localPosition.y)))
			.ToList();
	}

	/// Puts blocks of a type on cells, through the game's own restore of placed blocks.
	protected static void Occupy(IEnumerable<(int c, int r)> cells, BlockType type = BlockType.One)
	{
		var blocks = cells.Select(p => new SerializedUsedBlock { correspondentTileId = Tile(p.c, p.r).ID, usedBlockType = type }).ToList();
		ShapeManager.INSTANCE.RestoreUsedBlocks(blocks);
		foreach (var p in cells)
			Tile(p.c, p.r).occupied = true;
	}

	protected static GameDataSaved Save => GameData.INSTANCE.gameDataObject;

	/// What the program prints while the action runs (the sound stand-in prints "♪ clip").
	protected static string Printed(Action action)
	{
		TextWriter was = Console.Out;
		var sw = new StringWriter();
		Console.SetOut(sw);
		try { action(); }
		finally { Console.SetOut(was); }
		return sw.ToString();
	}

	/// Whether the example's `show` lists that screen or pop-up as showing.
	protected static bool Showing(string label) => Cmd("show").Split('\n').Last(l => l.StartsWith("showing:")).Split(' ').Contains(label);

	protected static void NoExceptions() => Assert.Empty(Host.Exceptions);
}
