/*
 * Shows the timed-mode countdown. In Normal mode the counter is scaled to zero; otherwise Start
 * reads the game length from GamePlayManager and a coroutine subtracts frame time each frame,
 * showing whole seconds and a radial fill of time left over total, then calls
 * GameOverAndScreenshot once time reaches zero or below.
 */
using System.Collections;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class TimedGameCounter : MonoBehaviour {

	public static TimedGameCounter INSTANCE;
	TextMeshProUGUI tmp;
	Image circle;

	float timedGameTime;

	void Awake() {
		INSTANCE = this;
	}

	// Use this for initialization
	void Start () {
		if (GamePlayManager.INSTANCE.playStyle == GameType.Normal) {
			transform.localScale = Vector3.zero;
		} else {
			transform.localScale = new Vector3 (1, 1, 1);
			tmp = transform.GetComponentInChildren<TextMeshProUGUI> ();
			circle = GetComponent<Image> ();
			timedGameTime = GamePlayManager.INSTANCE.timedGameTime;
			StartCoroutine (CountdownCo ());
		}
	}

	IEnumerator CountdownCo() {
		float time = timedGameTime;
		while (time > 0) {
			// Counting pauses while the options screen is open.
			if (!UIManager.INSTANCE.optionsScreenOn) {
				time -= Time.deltaTime;
				tmp.text = time.ToString ("#");
				circle.fillAmount = time / timedGameTime;
			}
			yield return null;
		}
		UIManager.INSTANCE.GameOverAndScreenshot ();
	}

}
