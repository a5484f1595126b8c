// Stand-in for the Unity engine's scene loading: scenes are builders registered by the host, loaded at the end of a frame.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		internal Scene(string name, int buildIndex)
		{
			this.name = name;
			this.buildIndex = buildIndex;
		}

		public string name { get; }
		public int buildIndex { get; }
	}

	public static class SceneManager
	{
		static readonly SortedDictionary<int, (string name, Action build)> scenes = new SortedDictionary<int, (string, Action)>();
		static Scene active = new Scene("", -1);
		static int pending = -1;

		internal static void Register(int buildIndex, string name, Action build)
		{
			scenes[buildIndex] = (name, build);
		}

		/// Takes effect at the end of the frame.
		public static void LoadScene(int sceneBuildIndex)
		{
			if (!scenes.ContainsKey(sceneBuildIndex))
			{
				Debug.Log("Scene with build index " + sceneBuildIndex + " couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			pending = sceneBuildIndex;
		}

		public static void LoadScene(string sceneName)
		{
			foreach (KeyValuePair<int, (string name, Action build)> s in scenes)
			{
				if (s.Value.name == sceneName)
				{
					pending = s.Key;
					return;
				}
			}
			Debug.Log("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
		}

		public static Scene GetActiveScene()
		{
			return active;
		}

		/// The pending load: every root object not kept is destroyed, then the scene's builder runs
		/// and its objects wake in creation order.
		internal static void ProcessPending()
		{
			if (pending < 0)
				return;
			int index = pending;
			pending = -1;
			foreach (GameObject go in World.objects.ToArray())
			{
				if (!go.destroyed && go.transform.parentT == null && !go.kept && !go.prefab)
					World.DestroyNow(go, false);
			}
			World.Compact();
			(string name, Action build) scene = scenes[index];
			active = new Scene(scene.name, index);
			World.Build(scene.build);
		}

		internal static void Clear()
		{
			scenes.Clear();
			active = new Scene("", -1);
			pending = -1;
		}
	}
}
