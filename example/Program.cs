/*
 * Drives the game without a window. Main points the save folder at --data, brings up scene 0
 * through Host and steps it, then passes each input line to Execute. Execute splits the line into
 * words, and Run maps them onto Host calls (pointer events, frame steps, pause and quit),
 * reflection calls into scene components, toggle taps or the text dump built by Show and its
 * helpers. Exceptions gathered in Host.Exceptions are printed after each command, and the static
 * exceptionsSeen marks how far that list has been reported.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: does the engine's part. Loads scene 0, then runs commands from standard input, one a
/// line, stepping frames; at `quit` or the end of input the game is told the application quits.
/// </summary>
public static class Program
{
	/// <summary>
	/// Returned for an unknown command, a wrong word count, or an argument that fails to parse or
	/// convert.
	/// </summary>
	const string Usage = "commands: down X Y | move X Y | up | wait S | call Type.Method [args] | toggle NAME | pause | resume | show | quit";

	static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
	/// <summary>
	/// Index of the first entry in Host.Exceptions not yet printed; NewExceptions advances it.
	/// </summary>
	static int exceptionsSeen;

	public static int Main(string[] args)
	{
		// The bound i + 1 < args.Length ignores a trailing "--data" with no folder; if the flag is
		// repeated, the last one wins.
		for (int i = 0; i + 1 < args.Length; i++)
		{
			if (args[i] == "--data")
			{
				// The folder is created first, so the game can save into it from the first frame.
				Directory.CreateDirectory(args[i + 1]);
				Application.persistentDataPath = Path.GetFullPath(args[i + 1]);
			}
		}

		Scenes.Register();
		Host.LoadScene(0);
		// As the engine does at a start: after scene 0's Awakes, before its Starts.
		Host.SendPause(false);
		// Two more frames: the scene's Starts run, then those of the shapes the tray deals in them.
		Host.Step();
		Host.Step();
		// Exceptions raised while the scene started are printed before the first command is read.
		Console.Write(NewExceptions());

		string line;
		while ((line = Console.ReadLine()) != null)
		{
			Console.Write(Execute(line));
			// Execute has already sent the quit, so the loop returns rather than falling through
			// to the second quit below.
			if (line.Trim() == "quit")
				return 0;
		}
		// Input that ends without a quit line still tells the game it quits.
		Console.Write(Execute("quit"));
		return 0;
	}

	/// Runs one command and returns what it prints.
	public static string Execute(string line)
	{
		// Runs of spaces or tabs count as one separator, so "  down  1 2 " gives three words;
		// blank lines and lines starting with # do nothing and step no frame.
		string[] w = line.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0 || w[0].StartsWith("#"))
			return "";
		string output;
		try
		{
			output = Run(w);
		}
		catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is OverflowException || ex is ArgumentException)
		{
			output = Usage + "\n";
		}
		// New exceptions are appended even after a usage reply.
		return output + NewExceptions();
	}

	static string Run(string[] w)
	{
		switch (w[0])
		{
			// The word-count guards send, for example, "down 3" to the default branch.
			case "down" when w.Length == 3:
				Host.PointerDown(Point(w));
				// Each pointer event is followed by five frames, so the game reacts before the
				// next command.
				return Frames(5);
			case "move" when w.Length == 3:
				Host.PointerMove(Point(w));
				return Frames(5);
			case "up" when w.Length == 1:
				Host.PointerUp();
				return Frames(5);
			case "wait" when w.Length == 2:
				// Invariant culture, so "0.5" parses the same under any system locale.
				Host.Run(float.Parse(w[1], Inv));
				return "";
			case "call" when w.Length >= 2:
				return Call(w[1], w.Skip(2).ToArray());
			case "toggle" when w.Length == 2:
				return TapToggle(w[1]);
			case "pause" when w.Length == 1:
			case "resume" when w.Length == 1:
				// pause and resume share this branch; the first word chooses the flag.
				Host.SendPause(w[0] == "pause");
				return Frames(1);
			case "show" when w.Length == 1:
				return Show();
			case "quit" when w.Length == 1:
				// No frame is stepped after the quit.
				Host.SendQuit();
				return "";
			default:
				return Usage + "\n";
		}
	}

	static Vector2 Point(string[] w)
	{
		return new Vector2(float.Parse(w[1], Inv), float.Parse(w[2], Inv));
	}

	static string Frames(int n)
	{
		for (int i = 0; i < n; i++)
			Host.Step();
		return "";
	}

	/// What a button's onClick does: a public method of the scene's component of that type.
	static string Call(string target, string[] args)
	{
		// Splitting at the last dot keeps namespace dots in the type: "A.B.Run" gives type "A.B"
		// and method "Run". A dot at position 0, or no dot at all, gets the usage text.
		int dot = target.LastIndexOf('.');
		if (dot <= 0)
			return Usage + "\n";
		// Only GameData's assembly is searched, and by full type name.
		Type type = typeof(GameData).Assembly.GetType(target.Substring(0, dot));
		if (type == null)
			return "no type " + target.Substring(0, dot) + "\n";
		// Host.Find<T> is called through reflection because the type is only known at run time.
		object component = typeof(Host).GetMethod("Find").MakeGenericMethod(type).Invoke(null, null);
		if (component == null)
			return "no active " + type.Name + " in the scene\n";
		// Overloads are told apart only by argument count; among same-count overloads, the first
		// one GetMethods returns wins.
		MethodInfo method = type.GetMethods(BindingFlags.Public | BindingFlags.Instance)
			.FirstOrDefault(m => m.Name == target.Substring(dot + 1) && m.GetParameters().Length == args.Length);
		if (method == null)
			return "no method " + target + " taking " + args.Length + " argument(s)\n";
		ParameterInfo[] ps = method.GetParameters();
		object[] values = new object[args.Length];
		for (int i = 0; i < args.Length; i++)
		{
			Type t = ps[i].ParameterType;
			// Enum arguments are parsed by member name, everything else with Convert under
			// invariant culture; a failure here reaches Execute's filter and gives the usage text.
			values[i] = t.IsEnum ? Enum.Parse(t, args[i]) : Convert.ChangeType(args[i], t, Inv);
		}
		string output = "";
		try
		{
			object result = method.Invoke(component, values);
			if (method.ReturnType != typeof(void))
				output = target + " → " + result + "\n";
		}
		catch (TargetInvocationException ex)
		{
			Console.WriteLine("Exception: " + ex.InnerException);
			Host.Exceptions.Add(ex.InnerException);
		}
		// One frame is stepped even when the call threw.
		return output + Frames(1);
	}

	/// Taps the Toggle on the active object of that name.
	static string TapToggle(string name)
	{
		// With several toggles of that name, the first one found is used.
		Toggle toggle = Host.FindAll<Toggle>().FirstOrDefault(t => t.gameObject.name == name);
		if (toggle == null)
			return "no active toggle " + name + "\n";
		// Flipping isOn stands in for the tap; the new state is reported, then one frame is
		// stepped.
		toggle.isOn = !toggle.isOn;
		return name + " " + (toggle.isOn ? "on" : "off") + "\n" + Frames(1);
	}

	static string NewExceptions()
	{
		// If the list shrank (for example, it was cleared), counting restarts at 0 so entries
		// added after the clear are still printed.
		if (Host.Exceptions.Count < exceptionsSeen)
			exceptionsSeen = 0;
		StringBuilder sb = new StringBuilder();
		for (; exceptionsSeen < Host.Exceptions.Count; exceptionsSeen++)
		{
			Exception ex = Host.Exceptions[exceptionsSeen];
			sb.Append("! ").Append(ex.GetType().Name).Append(": ").Append(ex.Message).Append('\n');
		}
		return sb.ToString();
	}

	/// The screen as text.
	static string Show()
	{
		StringBuilder sb = new StringBuilder();
		string scene = SceneManager.GetActiveScene().name;
		// The Tutorial scene is recognised by name, any scene with a BoardManager is treated as
		// the game, and anything else prints only its name.
		if (scene == "Tutorial")
			ShowTutorial(sb);
		else if (BoardManager.INSTANCE != null)
			ShowGame(sb);
		else
			sb.Append("scene ").Append(scene).Append('\n');

		sb.Append("showing:");
		foreach (Scenes.Entry e in Scenes.Screens)
		{
			GameObject go = e.gameObject;
			// A screen counts as hidden when it is gone, inactive, or scaled to zero width.
			if (go == null || !go.activeInHierarchy || go.transform.lossyScale.x == 0)
				continue;
			sb.Append(' ').Append(e.label);
			if (e.detail != null)
				sb.Append(" (").Append(e.detail()).Append(')');
		}
		return sb.Append('\n').ToString();
	}

	static char TypeChar(BlockType t)
	{
		// Colour types print one-based: enum value 0 gives '1' and 3 gives '4'.
		return t == BlockType.Matched ? 'M' : t == BlockType.Undefined ? '?' : (char)('1' + (int)t);
	}

	static string Pos(Vector3 p)
	{
		// Up to two decimals with trailing zeros dropped: 1.5 gives "1.5", 2 gives "2", 1.234
		// gives "1.23".
		return string.Format(Inv, "({0:0.##}, {1:0.##})", p.x, p.y);
	}

	/// The board from the top row down: each cell's colour type (1-4, M matched) and '#' where a
	/// block sits ('.' free); the row multipliers on the left, the columns' below.
	static void ShowGame(StringBuilder sb)
	{
		GameData data = GameData.INSTANCE;
		GameType mode = GamePlayManager.INSTANCE.playStyle;
		sb.Append("Game, mode ").Append(mode);
		if (ScoreManager.INSTANCE != null)
			sb.Append(", score ").Append(ScoreManager.INSTANCE.score);
		// The best shown depends on the mode: highScore for Normal, timedHighScore otherwise.
		sb.Append(", best ").Append(mode == GameType.Normal ? data.gameDataObject.highScore : data.gameDataObject.timedHighScore);
		if (GoldManager.INSTANCE != null)
			sb.Append(", gold ").Append(GoldManager.INSTANCE.gold).Append(", golden points ").Append(GoldManager.INSTANCE.goldenPoints);
		if (mode == GameType.Timed && TimedGameCounter.INSTANCE != null)
		{
			TextMeshProUGUI left = TimedGameCounter.INSTANCE.GetComponentInChildren<TextMeshProUGUI>();
			sb.Append(", time left ").Append(left != null ? left.text : "?");
		}
		sb.Append('\n');

		SimpleTile[,] cells = new SimpleTile[9, 9];
		foreach (SimpleTile t in Host.FindAll<SimpleTile>())
		{
			// A tile ID holds its one-based row in the tens and its column in the units, so ID 35
			// lands at row 2, column 4; IDs whose digit is 0 or that fall outside 11..99 are left
			// off the grid.
			int r = t.ID / 10 - 1, c = t.ID % 10 - 1;
			if (r >= 0 && r < 9 && c >= 0 && c < 9)
				cells[r, c] = t;
		}
		BonusMultipliersManager bonus = BonusMultipliersManager.INSTANCE;
		// The top row is printed first, matching the screen.
		for (int r = 8; r >= 0; r--)
		{
			// Bonus dictionaries are keyed from 1, so row r looks up r + 1.
			sb.Append(r).Append(" x").Append(Multiplier(bonus == null ? null : bonus.rowBonuses, r + 1)).Append(" |");
			for (int c = 0; c < 9; c++)
			{
				SimpleTile t = cells[r, c];
				// Two characters per cell (type, then occupancy); both are blank where no tile was
				// found.
				sb.Append(' ').Append(t == null ? ' ' : TypeChar(t.blockType)).Append(t == null ? ' ' : t.occupied ? '#' : '.');
			}
			sb.Append('\n');
		}
		sb.Append("       ");
		for (int c = 0; c < 9; c++)
			sb.Append("  ").Append(c);
		sb.Append("\n    x  ");
		for (int c = 0; c < 9; c++)
			sb.Append(' ').Append(Multiplier(bonus == null ? null : bonus.columnBonuses, c + 1)).Append(' ');
		sb.Append('\n');

		sb.Append("tray:");
		if (ShapeManager.INSTANCE != null && ShapeManager.INSTANCE.shapesInTray != null)
		{
			foreach (GameObject go in ShapeManager.INSTANCE.shapesInTray)
			{
				if (go == null)
					continue;
				Shape s = go.GetComponent<Shape>();
				// Its place in the tray, also while the tray itself is scaled away.
				Transform t = go.transform;
				// Adding localPosition to the parent's position skips the parent's scale and
				// rotation.
				Vector3 at = t.parent != null ? t.parent.position + t.localPosition : t.position;
				sb.Append(" [id ").Append(s.shapeID).Append(' ').Append(TypeChar(s.blockType)).Append(" at ").Append(Pos(at));
				// Hidden here means the shape is inactive or its own x scale is zero.
				if (!go.activeInHierarchy || t.localScale.x == 0)
					sb.Append(" hidden");
				sb.Append(']');
			}
		}
		sb.Append('\n');
	}

	static string Multiplier(System.Collections.Generic.Dictionary<int, int> bonuses, int key)
	{
		int v;
		// "?" is printed when there is no manager or the key is missing.
		return bonuses != null && bonuses.TryGetValue(key, out v) ? v.ToString(Inv) : "?";
	}

	/// The step showing: its tiles (type, '#' when a block sits on it) and its shapes.
	static void ShowTutorial(StringBuilder sb)
	{
		// The first TutorialStep found is taken as the one on screen.
		TutorialStep step = Host.FindAll<TutorialStep>().FirstOrDefault();
		if (step == null)
		{
			sb.Append("Tutorial\n");
			return;
		}
		sb.Append("Tutorial, step ").Append(step.id).Append('\n').Append("tiles:");
		foreach (SimpleTile t in step.GetComponentsInChildren<SimpleTile>())
			sb.Append(' ').Append(Pos(t.transform.position)).Append(' ').Append(TypeChar(t.blockType)).Append(t.occupied ? '#' : '.');
		sb.Append("\nshapes:");
		foreach (Shape s in step.GetComponentsInChildren<Shape>())
			sb.Append(' ').Append(s.name).Append(" at ").Append(Pos(s.transform.position));
		sb.Append('\n');
	}
}
