// Stand-in for the Unity engine's Mathf.
using System;

namespace UnityEngine
{
	public static class Mathf
	{
		public static int FloorToInt(float f) => (int)Math.Floor(f);

		// The engine rounds halves to even, as Math.Round does.
		public static int RoundToInt(float f) => (int)Math.Round(f);

		public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
		public static float Clamp01(float value) => Clamp(value, 0f, 1f);
	}
}
