/*
 * Steps through the tutorial: Start shows only the first step, a finished step calls
 * PrepareForNextStep to reveal the next-step button, and NextStep hides the current step and shows
 * the following one. After the last step it unlocks an achievement, logs completion and loads the
 * Game scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using GameAnalyticsSDK;
using SA.Common.Pattern;

public class TutorialDirector : MonoBehaviour {

	public static TutorialDirector INSTANCE;

	[SerializeField]
	private int index;

	[SerializeField]
	private GameObject nextStepButton;

	public GameObject x2MultiplierText;

	[Header("Steps")]
	[SerializeField]
	private TutorialStep[] tutorialSteps;

	private int t3steps = 3;

	// Use this for initialization
	void Awake () {
		INSTANCE = this;
	}
	
	void Start () {
		GameAnalytics.NewDesignEvent ("Tutorial:Started");
		index = 0;
		for(int i=0; i<tutorialSteps.Length;i++) {
			tutorialSteps [i].gameObject.SetActive (false);
		}
		// Needs at least one step assigned, or this indexing throws.
		tutorialSteps [index].gameObject.SetActive (true);

		nextStepButton.SetActive (false);


	}

	public void PrepareForNextStep() {
		nextStepButton.SetActive (true);
	}

	public void NextStep() {

		nextStepButton.SetActive (false);
		x2MultiplierText.SetActive (false);
		tutorialSteps [index].gameObject.SetActive (false);
		index++;
		if(index < tutorialSteps.Length) {
			tutorialSteps [index].gameObject.SetActive (true);
		} else { 
			Singleton<UM_GameServiceManager>.Instance.UnlockAchievement ("FastLearner");
			GameAnalytics.NewDesignEvent ("Tutorial:Finished");
			SceneManager.LoadScene ("Game");
		}
	}
}
