// Stand-in for the Unity engine's Texture (a size; no pixels).
namespace UnityEngine
{
	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }

		protected Texture() { }
	}
}
