/*
 * A tutorial step that, when DestroyLines runs, clears its demo blocks after a 0.1 second delay
 * and then tells TutorialDirector to offer the next step. Step 3 proceeds only on the third call,
 * as t3steps counts 3 to 2 to 1 to 0; step 5 also shows the x2 multiplier text and clears only
 * blocks whose green channel matches the matched color.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SVGImporter;
using DG.Tweening;

public class TutorialStep : MonoBehaviour {

	public int id;
	public bool destroyLines;

	int t3steps = 3;

	/// <summary>
	/// Restarts the tween on each child text so its animation replays when the step is shown.
	/// </summary>
	void Start() {
		TMPro.TextMeshPro[] tmps = GetComponentsInChildren<TMPro.TextMeshPro> ();
		for (int i = 0; i < tmps.Length; i++) {
			tmps [i].GetComponent<DG.Tweening.DOTweenAnimation> ().DORestart ();
		}
	}

	public void DestroyLines() {
		StartCoroutine (DestroyLinesCo());
	}

	IEnumerator DestroyLinesCo() {
		yield return new WaitForSeconds (0.1f);
		if (id == 3) {
			t3steps--;
			if (t3steps > 0)
				yield break;
		}
		if(id == 5) {
			TutorialDirector.INSTANCE.x2MultiplierText.SetActive (true);
			TutorialDirector.INSTANCE.x2MultiplierText.GetComponent<DG.Tweening.DOTweenAnimation> ().DORestart ();
		}
		if (destroyLines) {
			// Cleared first so the blocks are removed only once per step.
			destroyLines = false;
			ShapeBlock[] shapeBlocks = GetComponentsInChildren<ShapeBlock> ();
			SimpleTile[] simpleTiles = GetComponentsInChildren<SimpleTile> ();
			for (int i = 0; i < shapeBlocks.Length; i++) {
				Color shapeBlockColor = shapeBlocks[i].GetComponent<SVGRenderer> ().color;
				if (id == 5 && shapeBlockColor.g != ColorsManager.INSTANCE.matchedColor.g)
					continue;
				shapeBlocks [i].transform.DOScale (0, 0.65f).SetEase (Ease.InOutQuad);
				EffectsManager.INSTANCE.SimpleExplosionAtPosition (shapeBlocks [i].transform.position, shapeBlockColor, false);
				// Uses the same index for tiles and blocks, so child order must pair each block
				// with its tile.
				simpleTiles [i].occupied = false;
			}
		}
		SoundManager.INSTANCE.LineCompletedNormal ();
		TutorialDirector.INSTANCE.PrepareForNextStep ();
	}

}
