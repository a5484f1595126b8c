// Stand-in for DOTween's hidden runner object: one kept GameObject whose LateUpdate steps every tween in game time.
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using UnityEngine;

namespace DG.Tweening
{
	internal class DOTweenDriver : MonoBehaviour
	{
		private static DOTweenDriver driver;
		private static readonly List<Tween> tweens = new List<Tween>();

		// Shake directions: a fixed-seed generator of its own, so shakes leave the game's Random alone.
		internal static System.Random shakeRandom = new System.Random(1);

		static DOTweenDriver()
		{
			Host.Resetting += () =>
			{
				tweens.Clear();
				shakeRandom = new System.Random(1);
			};
		}

		// A new tween on target; its start value is read by the caller now, its first step is the next LateUpdate.
		internal static Tween Add(UnityEngine.Object target, float duration, Action<Tween, float> apply)
		{
			if (driver == null)
			{
				GameObject go = new GameObject("[DOTween]");
				UnityEngine.Object.DontDestroyOnLoad(go);
				driver = go.AddComponent<DOTweenDriver>();
			}
			Tween tween = new Tween(target, duration, apply);
			tweens.Add(tween);
			return tween;
		}

		internal static int Kill(UnityEngine.Object target, bool complete)
		{
			int count = 0;
			foreach (Tween tween in tweens.ToArray())
			{
				if (tween.alive && (object)tween.target == (object)target)
				{
					tween.End(complete);
					count++;
				}
			}
			return count;
		}

		private void LateUpdate()
		{
			if (this != driver)
				return;
			Step(Time.deltaTime);
		}

		// Tweens made during this step (by a callback) take their first step next frame. An error in a
		// callback does not stop the other tweens; the first one is passed on to the engine afterwards.
		private static void Step(float deltaTime)
		{
			Exception error = null;
			Tween[] stepping = tweens.ToArray();
			foreach (Tween tween in stepping)
			{
				if (!tween.alive)
					continue;
				if (tween.target == null)
				{
					tween.alive = false;
					continue;
				}
				tween.elapsed += deltaTime;
				try
				{
					// A small margin, so that 39 steps of 1/60 s end a 0.65 s tween despite float rounding.
					if (tween.elapsed + 0.0001f >= tween.duration)
						tween.End(true);
					else
						tween.apply(tween, tween.elapsed / tween.duration);
				}
				catch (Exception e)
				{
					tween.alive = false;
					if (error == null)
						error = e;
				}
			}
			tweens.RemoveAll(t => !t.alive);
			if (error != null)
				ExceptionDispatchInfo.Capture(error).Throw();
		}
	}
}
