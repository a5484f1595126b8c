// Stand-in for the Unity engine's AudioSource (a clip that starts prints one line, standing in for the speaker).
using System;

namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;

		private bool playing;
		private float startTime;

		// True from Play until Stop, or until the clip has run its length at this pitch (unless it loops).
		public bool isPlaying
		{
			get
			{
				if (!playing || clip == null)
					return false;
				if (loop || pitch == 0f)
					return true;
				return Time.time - startTime < clip.length / Math.Abs(pitch);
			}
		}

		public void Play()
		{
			if (clip == null)
				return;
			playing = true;
			startTime = Time.time;
			Console.Out.WriteLine("♪ " + clip.name);
		}

		public void Stop()
		{
			playing = false;
		}

		public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
		{
			if (clip == null)
				return;
			Console.Out.WriteLine("♪ " + clip.name);
		}
	}
}
