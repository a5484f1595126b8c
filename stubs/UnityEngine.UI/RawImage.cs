// Stand-in for the Unity engine's UI RawImage (state only, no rendering).
namespace UnityEngine.UI
{
	public class RawImage : MonoBehaviour
	{
		public Texture texture;
	}
}
