/*
 * Shows the frame rate as the rounded inverse of the last frame time; a 0.02-second frame shows
 * 50.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Fps : MonoBehaviour
{
  private Text counter;


  void Start()
  {
    counter = GetComponent<Text>();
  }

  void Update()
  {
    counter.text = Mathf.RoundToInt(1 / Time.deltaTime).ToString();
  }
}
