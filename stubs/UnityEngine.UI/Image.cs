// Stand-in for the Unity engine's UI Image (state only, no rendering).
namespace UnityEngine.UI
{
	public class Image : MonoBehaviour
	{
		public Sprite sprite;
		public Color color = Color.white;

		private float fill = 1f;

		// As in the engine, the fill amount stays between 0 and 1.
		public float fillAmount
		{
			get { return fill; }
			set { fill = Mathf.Clamp01(value); }
		}
	}
}
