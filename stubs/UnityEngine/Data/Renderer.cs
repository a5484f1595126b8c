// Stand-in for the Unity engine's Renderer (draw order only; nothing is drawn).
namespace UnityEngine
{
	public class Renderer : Component
	{
		public int sortingOrder;
	}
}
