// Stand-in for the Unity engine's MonoBehaviour: the base of scripts, with coroutines and Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken;
		[NonSerialized] internal bool enableSent;
		[NonSerialized] internal bool started;

		class Invocation
		{
			internal MonoBehaviour owner;
			internal string method;
			internal float due;
			internal int frame;
		}

		static readonly List<Invocation> invocations = new List<Invocation>();

		/// Runs the routine at once up to its first yield; it goes on in later frames.
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null)
				return null;
			if (destroyed || !gameObject.activeInHierarchy)
			{
				Debug.Log("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			return Coroutine.Start(this, routine);
		}

		/// The method of that name (any access level) that returns IEnumerator, run as a coroutine.
		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo m = Messages.Find(GetType(), methodName);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType) || m.GetParameters().Length != 0)
			{
				Debug.Log("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			IEnumerator routine;
			try { routine = (IEnumerator)m.Invoke(this, null); }
			catch (TargetInvocationException ex) { Messages.Report(ex.InnerException ?? ex); return null; }
			return StartCoroutine(routine);
		}

		/// Calls the method of that name after the delay in game time (at the earliest next frame).
		public void Invoke(string methodName, float time)
		{
			if (destroyed)
				return;
			invocations.Add(new Invocation { owner = this, method = methodName, due = Time.time + time, frame = Time.frameCount });
		}

		public void CancelInvoke()
		{
			invocations.RemoveAll(i => ReferenceEquals(i.owner, this));
		}

		/// The frame's due invocations, in the order they were asked for.
		internal static void RunInvokes()
		{
			Invocation[] list = invocations.ToArray();
			foreach (Invocation inv in list)
			{
				if (inv.frame >= Time.frameCount || Time.time + 0.0001f < inv.due)
					continue;
				if (!invocations.Remove(inv) || inv.owner.destroyed)
					continue;
				MethodInfo m = Messages.Find(inv.owner.GetType(), inv.method);
				if (m == null || m.GetParameters().Length != 0)
				{
					Debug.Log("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.method + " couldn't be called.");
					continue;
				}
				Messages.Send(inv.owner, inv.method);
			}
		}

		internal static void ClearInvokes()
		{
			invocations.Clear();
		}
	}
}
