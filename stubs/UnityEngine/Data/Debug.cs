// Stand-in for the Unity engine's Debug (the console is standard output).
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message)
		{
			Console.Out.WriteLine(message ?? "Null");
		}

		public static void LogWarning(object message)
		{
			Console.Out.WriteLine("Warning: " + (message ?? "Null"));
		}
	}
}
