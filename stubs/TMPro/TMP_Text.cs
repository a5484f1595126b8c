// Stand-in for TextMesh Pro's TMP_Text, the base of its text components (state only, no rendering).
using UnityEngine;

namespace TMPro
{
	public class TMP_Text : MonoBehaviour
	{
		public string text = "";
		public float fontSize = 36f;
		public Color color = Color.white;
	}
}
