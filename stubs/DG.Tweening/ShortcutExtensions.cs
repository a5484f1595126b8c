// Stand-in for DOTween's shortcut extensions (tweens started from a Transform, a Camera or an AudioSource).
using System;
using UnityEngine;

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		public static Tween DOScale(this Transform target, Vector3 endValue, float duration)
		{
			Vector3 start = target.localScale;
			return DOTweenDriver.Add(target, duration, (tween, t) => target.localScale = Between(start, endValue, tween.Eased(t)));
		}

		public static Tween DOScale(this Transform target, float endValue, float duration)
		{
			return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
		}

		public static Tween DOMove(this Transform target, Vector3 endValue, float duration)
		{
			Vector3 start = target.position;
			return DOTweenDriver.Add(target, duration, (tween, t) => target.position = Between(start, endValue, tween.Eased(t)));
		}

		public static Tween DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
		{
			Vector3 start = target.localScale;
			return DOTweenDriver.Add(target, duration, (tween, t) => target.localScale = start + punch * Punch(tween, t, vibrato, elasticity));
		}

		// Rotation is not modelled here: the punch runs its time and leaves the transform as it was.
		public static Tween DOPunchRotation(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
		{
			return DOTweenDriver.Add(target, duration, (tween, t) => { });
		}

		// Drops the target's tweens where they are, or first ends them on their end value with their
		// callbacks when complete is true. Returns how many there were.
		public static int DOKill(this Component target, bool complete = false)
		{
			return DOTweenDriver.Kill(target, complete);
		}

		// Shakes the camera's local position in x and y through vibrato-per-second points, each turned
		// about half a circle from the last (give or take randomness degrees), shrinking to nothing with
		// fadeOut; it ends where it began.
		public static Tween DOShakePosition(this Camera target, float duration, float strength = 3, int vibrato = 10, float randomness = 90, bool fadeOut = true)
		{
			Transform transform = target.transform;
			Vector3 start = transform.localPosition;
			int count = Math.Max(2, (int)(vibrato * duration));
			Vector3[] points = new Vector3[count + 1];
			double angle = DOTweenDriver.shakeRandom.NextDouble() * 360.0;
			for (int i = 1; i < count; i++)
			{
				float size = fadeOut ? strength * (count - i) / count : strength;
				points[i] = new Vector3((float)Math.Cos(angle * Math.PI / 180.0) * size, (float)Math.Sin(angle * Math.PI / 180.0) * size, 0f);
				angle += 180.0 + (DOTweenDriver.shakeRandom.NextDouble() * 2.0 - 1.0) * randomness;
			}
			return DOTweenDriver.Add(target, duration, (tween, t) =>
			{
				float at = Math.Clamp(tween.Eased(t), 0f, 1f) * count;
				int i = Math.Min((int)at, count - 1);
				Vector3 offset = points[i] + (points[i + 1] - points[i]) * (at - i);
				transform.localPosition = t >= 1f ? start : start + offset;
			});
		}

		public static Tween DOFade(this AudioSource target, float endValue, float duration)
		{
			float start = target.volume;
			return DOTweenDriver.Add(target, duration, (tween, t) =>
			{
				float e = tween.Eased(t);
				target.volume = e == 1f ? endValue : start + (endValue - start) * e;
			});
		}

		// From a to b by eased progress e (past b when e overshoots); exactly b at the end.
		internal static Vector3 Between(Vector3 a, Vector3 b, float e)
		{
			return e == 1f ? b : a + (b - a) * e;
		}

		// The punch offset factor: vibrato half-swings, the backward ones times elasticity, shrinking
		// with time; 0 at the start and at the end.
		private static float Punch(Tween tween, float t, int vibrato, float elasticity)
		{
			if (t >= 1f)
				return 0f;
			float e = Math.Clamp(tween.Eased(t), 0f, 1f);
			float swing = MathF.Sin(MathF.PI * Math.Max(1, vibrato) * e);
			if (swing < 0f)
				swing *= elasticity;
			return swing * (1f - e);
		}
	}
}
