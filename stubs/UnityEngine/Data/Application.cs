// Stand-in for the Unity engine's Application (running as a phone game).
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		public static RuntimePlatform platform => RuntimePlatform.Android;
		public static bool isMobilePlatform => true;
		public static bool isPlaying => true;
		public static int targetFrameRate { get; set; } = -1;
		public static string productName => "Puzzle Game";
		public static string version => "1.0";

		// Where saves live; the host and the tests may point it at another folder.
		public static string persistentDataPath { get; set; } =
			Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "puzzle-game");

		// No browser here: the address is printed.
		public static void OpenURL(string url)
		{
			Console.Out.WriteLine("OpenURL: " + url);
		}
	}
}
