// Stand-in for the Unity engine's player loop: the host program (example/) and the tests drive it frame by frame.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	/// The engine's own loop, driven by the host program and the tests.
	public static class Host
	{
		/// Raised by Reset(): stand-ins with static state clear it here.
		public static event Action Resetting;

		/// What messages and coroutines threw (printed as they happened); cleared by Reset().
		public static List<Exception> Exceptions = new List<Exception>();

		/// Destroys every object at once (scene, kept and prefabs), clears the registered scenes,
		/// the pointer, time and what waits; then raises Resetting.
		public static void Reset()
		{
			World.Clear();
			Coroutine.Clear();
			MonoBehaviour.ClearInvokes();
			Collider2D.Clear();
			SceneManager.Clear();
			Input.Clear();
			Time.Clear();
			Exceptions.Clear();
			Resetting?.Invoke();
		}

		public static void RegisterScene(int buildIndex, string name, Action build)
		{
			SceneManager.Register(buildIndex, name, build);
		}

		/// As SceneManager.LoadScene, then one frame so that it takes effect.
		public static void LoadScene(int buildIndex)
		{
			SceneManager.LoadScene(buildIndex);
			Step();
		}

		/// One frame: physics (triggers, then WaitForFixedUpdate) → pointer → Start and Update →
		/// coroutines and invokes → LateUpdate → WaitForEndOfFrame → destroys → scene load.
		public static void Step()
		{
			Time.NextFrame();
			Collider2D.Step();
			Coroutine.Resume(Coroutine.Wait.Fixed);
			Input.Phase();
			World.StartAndUpdate();
			Coroutine.Resume(Coroutine.Wait.Frame);
			MonoBehaviour.RunInvokes();
			World.LateUpdate();
			Coroutine.Resume(Coroutine.Wait.EndOfFrame);
			World.ProcessDestroys();
			SceneManager.ProcessPending();
			World.Compact();
		}

		/// Mathf.RoundToInt(seconds * 60) frames, at least one.
		public static void Run(float seconds)
		{
			int frames = Math.Max(1, Mathf.RoundToInt(seconds * 60));
			for (int i = 0; i < frames; i++)
				Step();
		}

		/// Presses the pointer at a world point; OnMouseDown goes out in the next frame's pointer phase.
		public static void PointerDown(Vector2 world)
		{
			Input.Press(world);
		}

		public static void PointerMove(Vector2 world)
		{
			Input.Point(world);
		}

		public static void PointerUp()
		{
			Input.Release();
		}

		public static void SendPause(bool paused)
		{
			SendToAll("OnApplicationPause", paused);
		}

		public static void SendQuit()
		{
			SendToAll("OnApplicationQuit", null);
		}

		static void SendToAll(string message, object arg)
		{
			foreach (MonoBehaviour mb in World.woken.ToArray())
			{
				if (!mb.destroyed && mb.enabledValue && mb.gameObject.live)
					Messages.Send(mb, message, arg);
			}
		}

		/// A new GameObject kept out of the scene: it and its children (also those parented later)
		/// are never woken, updated, hit or found; Instantiate copies it into the scene.
		public static GameObject Prefab(string name)
		{
			GameObject go = new GameObject(name);
			go.prefab = true;
			return go;
		}

		/// The first component of T (or a subclass / interface) on an active scene object, or null.
		public static T Find<T>() where T : class
		{
			T[] all = FindAll<T>();
			return all.Length > 0 ? all[0] : null;
		}

		/// All of them, in creation order of their objects.
		public static T[] FindAll<T>() where T : class
		{
			List<T> found = new List<T>();
			foreach (GameObject go in World.objects)
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is T t)
							found.Add(t);
			return found.ToArray();
		}
	}
}
