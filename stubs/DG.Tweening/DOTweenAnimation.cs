// Stand-in for DOTween's DOTweenAnimation (the tween set up in the editor): here always a scale tween of its own
// transform between zero and endValueV3 over duration; a pop-up that is showing has scale endValueV3, hidden zero.
using System;
using UnityEngine;

namespace DG.Tweening
{
	public class DOTweenAnimation : MonoBehaviour
	{
		public float duration = 0.3f;
		public Ease easeType = Ease.OutQuad;
		public Vector3 endValueV3 = Vector3.one;
		// Set by the scene; runs when forward play ends.
		public TweenCallback onComplete;

		private Tween tween;
		// Where the animation stands (0 hidden, 1 shown), known once it has played.
		private bool played;
		private float position;

		public void DORestart()
		{
			DORestart(false);
		}

		// Plays forward from zero to endValueV3.
		public void DORestart(bool fromHere)
		{
			Stop();
			played = true;
			position = 0f;
			transform.localScale = Vector3.zero;
			tween = DOTweenDriver.Add(transform, duration, (tw, t) =>
			{
				position = t;
				transform.localScale = ShortcutExtensions.Between(Vector3.zero, endValueV3, tw.Eased(t));
			}).SetEase(easeType).OnComplete(() =>
			{
				tween = null;
				if (onComplete != null)
					onComplete();
			});
		}

		// Plays the same curve back from where it stands to zero, in the time that part took forward. A
		// scale not set by this animation counts as the full way from that scale.
		public void DOPlayBackwards()
		{
			Stop();
			Vector3 from = transform.localScale;
			Vector3 basis = from;
			float start = 1f;
			if (played && Near(from, endValueV3 * EaseCurve.Evaluate(easeType, position)))
			{
				basis = endValueV3;
				start = position;
			}
			played = true;
			if (start <= 0f || Near(from, Vector3.zero))
			{
				position = 0f;
				transform.localScale = Vector3.zero;
				return;
			}
			tween = DOTweenDriver.Add(transform, duration * start, (tw, t) =>
			{
				position = start * (1f - t);
				transform.localScale = t >= 1f ? Vector3.zero : basis * tw.Eased(position);
			}).SetEase(easeType).OnComplete(() => tween = null);
		}

		// Stops where it is.
		public void DOPause()
		{
			Stop();
		}

		private void Stop()
		{
			if (tween != null)
				tween.End(false);
			tween = null;
		}

		private static bool Near(Vector3 a, Vector3 b)
		{
			return Math.Abs(a.x - b.x) < 1e-4f && Math.Abs(a.y - b.y) < 1e-4f && Math.Abs(a.z - b.z) < 1e-4f;
		}
	}
}
