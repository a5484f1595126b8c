/*
 * Shakes the main camera with DOTween, a small shake and a bigger one, each tuned by Inspector
 * fields for vibrato, strength, duration and easing. Both calls do nothing when the player has
 * turned shaking off in the saved settings.
 */
using UnityEngine;
using DG.Tweening;

public class CameraEffects : MonoBehaviour {

	// Instance

	public static CameraEffects INSTANCE;

	[SerializeField]
	private Ease smallShakeEase;

	[SerializeField]
	private Ease bigShakeEase;

	[Header("SmallShake")]

	[SerializeField]
	[Range (3, 20)]
	private int smallVibe = 10;

	[SerializeField]
	[Range(0.1f, 1.0f)]
	private float smallShakeDuration = 0.5f;

	[Header("BiggerShake")]

	[SerializeField]
	[Range (3, 20)]
	private int bigVibe = 10;

	[SerializeField]
	[Range(0.1f, 0.5f)]
	private float maxShake = 0.3f;

	[SerializeField]
	[Range (0.1f, 1.0f)]
	private float bigShakeDuration = 0.5f;

	// Awake

	void Awake () {

		INSTANCE = this;

	}
		
	// Small shake

	public void SmallShake() {

		// SmallShake still runs when no GameData exists, whereas BiggerShake reads GameData
		// directly.
		if (GameData.INSTANCE != null && !GameData.INSTANCE.gameDataObject.shakeOn) {

			return;

		}

		int value = -1;
		// A random sign flips the shake strength, e.g. side 1 gives -1 times a strength between
		// 0.05 and 0.15.
		int side = UnityEngine.Random.Range (0, 2);

		if (side == 0) {

			value = 1;

		}

		Camera.main.DOShakePosition (smallShakeDuration, value * UnityEngine.Random.Range (0.05f, 0.15f), smallVibe, 90, true).SetEase (smallShakeEase);

	}

	// Bigger shake

	public void BiggerShake() {

		if (!GameData.INSTANCE.gameDataObject.shakeOn) {

			return;

		}

		int value = -1;
		int side = UnityEngine.Random.Range (0, 2);

		if (side == 0) {

			value = 1;

		}

		Camera.main.DOShakePosition (bigShakeDuration, value * UnityEngine.Random.Range (0.1f, maxShake), bigVibe, 90, true).SetEase (bigShakeEase);

	}

}
