// Stand-in for the Unity engine's Time: frames stepped by the host, each 1/60 s of game time.
namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get { return 1f / 60f; } }

		/// Game time at the start of this frame.
		public static float time { get; private set; }

		public static int frameCount { get; private set; }

		internal static void NextFrame()
		{
			frameCount++;
			time = (float)(frameCount / 60.0);
		}

		internal static void Clear()
		{
			frameCount = 0;
			time = 0f;
		}
	}
}
