// Stand-in for the Unity engine's Texture2D (a blank texture: no pixels kept).
namespace UnityEngine
{
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height) { }

		// Nothing is drawn here, so there are no screen pixels to read.
		public void ReadPixels(Rect source, int destX, int destY) { }

		public void Apply() { }
	}
}
