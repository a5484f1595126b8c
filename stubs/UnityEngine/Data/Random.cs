// Stand-in for the Unity engine's Random (one seedable generator).
namespace UnityEngine
{
	public static class Random
	{
		private static System.Random generator = new System.Random();

		public static void InitState(int seed) { generator = new System.Random(seed); }

		// A number between 0 and 1, both included.
		public static float value => generator.Next(0, (1 << 24) + 1) / (float)(1 << 24);

		// Between min (included) and max (excluded); min when max is not above it.
		public static int Range(int min, int max) => max > min ? generator.Next(min, max) : min;

		// Between min and max, both included.
		public static float Range(float min, float max) => min + (max - min) * value;
	}
}
