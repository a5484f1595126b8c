// Stand-in for the Unity engine's UI Slider (its default range 0 to 1; state only, no rendering).
namespace UnityEngine.UI
{
	public class Slider : MonoBehaviour
	{
		private float m_Value;

		public float value
		{
			get { return m_Value; }
			set { m_Value = Mathf.Clamp01(value); }
		}
	}
}
