// Stand-in for the Unity engine's AudioClip (a named length of sound; no samples).
namespace UnityEngine
{
	public class AudioClip : Object
	{
		// Length in seconds.
		public float length { get; private set; }

		private AudioClip() { }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			AudioClip clip = new AudioClip();
			clip.name = name;
			clip.length = frequency > 0 ? (float)lengthSamples / frequency : 0f;
			return clip;
		}
	}
}
