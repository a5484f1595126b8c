/*
 * A component whose constructor, color change and lifecycle methods have empty bodies.
 */
using UnityEngine;

public class UIBackgroundChanger : MonoBehaviour {

	public UIBackgroundChanger()
	{
	}

	public void ChangeColor()
	{
	}

	// Use this for initialization
	void Start () {
	}

	void OnEnable() {
	}



}
