// Stand-in for the Unity engine's TextureFormat (the engine's numbers).
namespace UnityEngine
{
	public enum TextureFormat
	{
		ARGB32 = 5,
		RGB24 = 3,
		RGBA32 = 4
	}
}
