// Stand-in for DOTween's Tween and TweenCallback (a value moved over game time, stepped by DOTweenDriver).
using System;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	public class Tween
	{
		internal readonly UnityEngine.Object target;
		internal readonly float duration;
		// Sets the tween's value for a linear progress (0 to 1; exactly 1 on the last step).
		internal readonly Action<Tween, float> apply;
		internal Ease ease = Ease.OutQuad;
		internal TweenCallback onComplete;
		internal float elapsed;
		internal bool alive = true;

		internal Tween(UnityEngine.Object target, float duration, Action<Tween, float> apply)
		{
			this.target = target;
			this.duration = duration;
			this.apply = apply;
		}

		internal float Eased(float t)
		{
			return EaseCurve.Evaluate(ease, t);
		}

		public Tween SetEase(Ease ease)
		{
			this.ease = ease;
			return this;
		}

		public Tween OnComplete(TweenCallback action)
		{
			onComplete = action;
			return this;
		}

		// Ends the tween: on its end value and with its callback when complete, else where it is.
		internal void End(bool complete)
		{
			if (!alive)
				return;
			alive = false;
			if (complete)
			{
				apply(this, 1f);
				if (onComplete != null)
					onComplete();
			}
		}
	}
}
