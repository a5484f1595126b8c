using UnityEngine;

public class UIShape : MonoBehaviour {
	
	public int shapeID;

	// Use this for initialization
	void Start () {
	
	}
}
