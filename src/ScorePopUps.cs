/*
 * Shows a floating "+points" label over a world position, drawn from a pool of this object's
 * children that Start deactivates. Callers first accumulate points with AddToPopUpScore.
 * PresentPopUpScore then takes the first inactive child, sets its text and a font size that grows
 * with the total, restarts its DOTween animation and zeroes the total for the next pop-up.
 */
#region

using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;

#endregion

public class ScorePopUps : MonoBehaviour
{

	#region Public Variables
	public static ScorePopUps INSTANCE;
	#endregion

	#region Private Variables
	private List<GameObject> popups;
	private int score;
	[SerializeField] private int fontIncrease1 = 8;
	[SerializeField] private int fontIncrease2 = 20;
	[SerializeField] private int fontIncrease3 = 40;
	[SerializeField] private int fontIncrease4 = 80;
	#endregion

	#region Singleton implementation
	private void Awake()
	{
		if (INSTANCE == null) 
		{
			INSTANCE = this;
		}
	}
	#endregion

	#region Main Functions
	/// <summary>
	/// Fill list with children objects
	/// </summary>
	void Start()
	{
		popups = new List<GameObject>();
		for(int i = 0; i < transform.childCount; i++){
			transform.GetChild(i).gameObject.SetActive(false);
			popups.Add(transform.GetChild(i).gameObject);

		}
		score = 0;
	}
	/// <summary>
	/// Find free popUp
	/// </summary>
	/// <returns>The free pop.</returns>
	GameObject FindFreePop(){
		// Activates and returns the first inactive child; returns null when every pooled child is
		// active.
		for(int i = 0; i < popups.Count; i++){
			if(!popups[i].activeInHierarchy){
				popups[i].SetActive(true);
				return popups[i];
			}
		}
		return null;
	}
	/// <summary>
	/// Add num to score
	/// </summary>
	/// <param name="amount">Amount.</param>
	public void AddToPopUpScore(int amount){
		score+=amount;
	}

	/// <summary>
	///Show score over a given position
	/// </summary>
	/// <param name="position">Position.</param>
	public void PresentPopUpScore(Vector3 position){
		GameObject popUp = FindFreePop();
		popUp.transform.position = position;
		popUp.GetComponentInChildren<TextMeshPro>().text = "+" + score.ToString();

		// Each threshold passed adds one to the base size of 11: a total of 25 passes 8 and 20,
		// giving size 13, and the largest possible size is 15.
		int fontSizeSteps = 0;
		if(score > fontIncrease1){
			fontSizeSteps++;
		}
		if(score > fontIncrease2){
			fontSizeSteps++;
		}
		if(score > fontIncrease3){
			fontSizeSteps++;
		}
		if(score > fontIncrease4){
			fontSizeSteps++;
		}

		popUp.GetComponentInChildren<TextMeshPro>().fontSize = 11 + fontSizeSteps;
		popUp.GetComponentInChildren<MeshRenderer>().sortingOrder = 100;
		popUp.GetComponentInChildren<DOTweenAnimation>().DORestart();
		score = 0;
	}

	#endregion





}
