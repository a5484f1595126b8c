using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The two scenes of the build, made in code as the editor would have saved them: 0 "Game" and
/// 1 "Tutorial".
/// </summary>
public static partial class Scenes
{
	/// A screen or pop-up of the scene being played: the label `show` prints, its object, and
	/// what it says (or null).
	public class Entry
	{
		public string label;
		public GameObject gameObject;
		public Func<string> detail;
	}

	public static readonly List<Entry> Screens = new List<Entry>();

	public static void Register()
	{
		Host.RegisterScene(0, "Game", BuildGame);
		Host.RegisterScene(1, "Tutorial", BuildTutorial);
	}

	static void Showing(string label, GameObject go, Func<string> detail = null)
	{
		Screens.Add(new Entry { label = label, gameObject = go, detail = detail });
	}
}
