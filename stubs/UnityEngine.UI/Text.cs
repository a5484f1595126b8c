// Stand-in for the Unity engine's UI Text (the legacy text label; state only, no rendering).
namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		public string text = "";
	}
}
