// Stand-in for the Unity engine's coroutines and the yield instructions they wait on (in game time).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	/// Resumes the first frame whose game time has passed the given seconds.
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	/// Resumes after the next physics step.
	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}

	/// Resumes at the end of the frame, after LateUpdate.
	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	/// A running routine of a script. Yield it from another routine to wait until it ends.
	public sealed class Coroutine : YieldInstruction
	{
		internal enum Wait { Running, Frame, Seconds, Fixed, EndOfFrame, Routine }

		static readonly List<Coroutine> running = new List<Coroutine>();

		readonly MonoBehaviour owner;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		readonly List<Coroutine> waiters = new List<Coroutine>();
		bool done;
		Wait wait;
		float resumeAt;
		int frame;

		Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			stack.Push(routine);
		}

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine(owner, routine);
			running.Add(c);
			c.Advance();
			return c;
		}

		/// Runs the routine up to its next yield, going into nested routines at once.
		void Advance()
		{
			wait = Wait.Running;
			while (!done)
			{
				IEnumerator top = stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception ex)
				{
					Messages.Report(ex);
					End();
					return;
				}
				if (done)
					return; // stopped from inside
				if (!moved)
				{
					stack.Pop();
					if (stack.Count == 0)
					{
						End();
						return;
					}
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested)
				{
					stack.Push(nested);
					continue;
				}
				frame = Time.frameCount;
				if (y is Coroutine other)
				{
					if (other.done)
						continue;
					wait = Wait.Routine;
					other.waiters.Add(this);
				}
				else if (y is WaitForSeconds ws)
				{
					wait = Wait.Seconds;
					resumeAt = Time.time + ws.seconds;
				}
				else if (y is WaitForFixedUpdate)
					wait = Wait.Fixed;
				else if (y is WaitForEndOfFrame)
					wait = Wait.EndOfFrame;
				else
					wait = Wait.Frame;
				return;
			}
		}

		void End()
		{
			done = true;
			Coroutine[] list = waiters.ToArray();
			waiters.Clear();
			foreach (Coroutine w in list)
			{
				if (!w.done && w.wait == Wait.Routine)
					w.Advance();
			}
		}

		/// In the Frame phase: `yield return null` from an earlier frame and due WaitForSeconds.
		bool Due(Wait phase)
		{
			if (done)
				return false;
			if (phase != Wait.Frame || wait == Wait.Fixed || wait == Wait.EndOfFrame)
				return wait == phase;
			return frame < Time.frameCount && (wait == Wait.Frame || (wait == Wait.Seconds && Time.time + 0.0001f >= resumeAt));
		}

		/// Resumes, in start order, the routines due in that phase of the frame (each at most once).
		internal static void Resume(Wait phase)
		{
			foreach (Coroutine c in running.ToArray())
				if (c.Due(phase))
					c.Advance();
		}

		internal static void StopAll(MonoBehaviour owner)
		{
			foreach (Coroutine c in running)
			{
				if (ReferenceEquals(c.owner, owner))
				{
					c.done = true;
					c.waiters.Clear();
				}
			}
		}

		internal static void Compact()
		{
			running.RemoveAll(c => c.done);
		}

		internal static void Clear()
		{
			foreach (Coroutine c in running)
				c.done = true;
			running.Clear();
		}
	}
}
