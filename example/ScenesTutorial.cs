using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Wiring;

public static partial class Scenes
{
	/// <summary>
	/// "Tutorial": three steps (ids 1, 3 and 5), one shown at a time. Each step is a short row of
	/// tiles at y 0 and the shapes that fill it, waiting below at y -6; block i of the step lands on
	/// tile i (the order TutorialStep matches them in). Step 1: tiles x -1..1, a 1×3 shape at
	/// (-1, -6). Step 3: tiles x -2..2, shapes 1×2 at (-3, -6) → x -2, single at (0, -6) → x 0,
	/// 1×2 at (3, -6) → x 1. Step 5: tiles x -1..1 of type Three, a 1×3 shape of type Three at
	/// (-1, -6): every block matches, is cleared, and the x2 text shows.
	/// </summary>
	public static void BuildTutorial()
	{
		Screens.Clear();

		NewCamera();
		NewColors();
		NewEffects();
		NewSound();

		GameObject canvas = Obj("Canvas", null);
		GameObject next = Obj("NextStepButton", canvas, 0, -9);
		next.AddComponent<Button>();
		Showing("nextStepButton", next);

		TextMeshPro x2 = Label<TextMeshPro>("x2Text", null, "x2", 3, 0);
		Anim(x2.gameObject);
		x2.gameObject.SetActive(false);
		Showing("x2", x2.gameObject);

		GameObject step1 = NewStep(1, "Drag the shape onto the board to fill the line");
		StepTiles(step1, -1, BlockType.Two, BlockType.Three, BlockType.Four);
		StepShape(step1, "Three", -1, new int[,] { { 0, 0 }, { 1, 0 }, { 2, 0 } }, BlockType.One);

		GameObject step3 = NewStep(3, "Fill the line with all three shapes");
		StepTiles(step3, -2, BlockType.Two, BlockType.Three, BlockType.Four, BlockType.Two, BlockType.Three);
		StepShape(step3, "TwoLeft", -3, new int[,] { { 0, 0 }, { 1, 0 } }, BlockType.One);
		StepShape(step3, "Single", 0, new int[,] { { 0, 0 } }, BlockType.One);
		StepShape(step3, "TwoRight", 3, new int[,] { { 0, 0 }, { 1, 0 } }, BlockType.One);
		step3.SetActive(false);

		GameObject step5 = NewStep(5, "Blocks on tiles of their own colour match: a matched line doubles its points");
		StepTiles(step5, -1, BlockType.Three, BlockType.Three, BlockType.Three);
		StepShape(step5, "Three", -1, new int[,] { { 0, 0 }, { 1, 0 }, { 2, 0 } }, BlockType.Three);
		step5.SetActive(false);

		TutorialDirector director = Add<TutorialDirector>("TutorialDirector", null);
		Set(director, "nextStepButton", next);
		director.x2MultiplierText = x2.gameObject;
		Set(director, "tutorialSteps", new TutorialStep[] {
			step1.GetComponent<TutorialStep>(), step3.GetComponent<TutorialStep>(), step5.GetComponent<TutorialStep>() });
	}

	static GameObject NewStep(int id, string hint)
	{
		GameObject step = Obj("Step" + id, null);
		Anim(Label<TextMeshPro>("Hint", step, hint, 0, 4).gameObject, true);
		TutorialStep s = step.AddComponent<TutorialStep>();
		s.id = id;
		s.destroyLines = true;
		return step;
	}

	static void StepTiles(GameObject step, float x0, params BlockType[] types)
	{
		for (int i = 0; i < types.Length; i++)
			NewTile(Obj("Tile" + i, step, x0 + i, 0), Theme(types[i], true), types[i]);
	}

	/// A shape waiting at (x, -6), coloured here: in the tutorial Shape.Start leaves colours be.
	static void StepShape(GameObject step, string name, float x, int[,] cells, BlockType type)
	{
		NewShape(Obj(name, step, x, -6), 0, 1, cells, Theme(type), type);
	}
}
