// Stand-in for DOTween's Ease (the easing curves, written out plainly).
using System;

namespace DG.Tweening
{
	public enum Ease
	{
		Unset,
		Linear,
		InSine,
		OutSine,
		InOutSine,
		InQuad,
		OutQuad,
		InOutQuad,
		InCubic,
		OutCubic,
		InOutCubic,
		InBack,
		OutBack,
		InOutBack
	}

	internal static class EaseCurve
	{
		private const float C1 = 1.70158f;
		private const float C2 = C1 * 1.525f;
		private const float C3 = C1 + 1f;

		// Eased progress for linear progress t: exactly 0 at the start and exactly 1 at the end.
		// Unset is the default ease, OutQuad.
		public static float Evaluate(Ease ease, float t)
		{
			if (t <= 0f)
				return 0f;
			if (t >= 1f)
				return 1f;
			float u;
			switch (ease)
			{
				case Ease.Linear: return t;
				case Ease.InSine: return 1f - MathF.Cos(t * MathF.PI / 2f);
				case Ease.OutSine: return MathF.Sin(t * MathF.PI / 2f);
				case Ease.InOutSine: return -(MathF.Cos(MathF.PI * t) - 1f) / 2f;
				case Ease.InQuad: return t * t;
				case Ease.InOutQuad:
					if (t < 0.5f)
						return 2f * t * t;
					u = -2f * t + 2f;
					return 1f - u * u / 2f;
				case Ease.InCubic: return t * t * t;
				case Ease.OutCubic:
					u = 1f - t;
					return 1f - u * u * u;
				case Ease.InOutCubic:
					if (t < 0.5f)
						return 4f * t * t * t;
					u = -2f * t + 2f;
					return 1f - u * u * u / 2f;
				case Ease.InBack: return C3 * t * t * t - C1 * t * t;
				case Ease.OutBack:
					u = t - 1f;
					return 1f + C3 * u * u * u + C1 * u * u;
				case Ease.InOutBack:
					if (t < 0.5f)
					{
						u = 2f * t;
						return u * u * ((C2 + 1f) * u - C2) / 2f;
					}
					u = 2f * t - 2f;
					return (u * u * ((C2 + 1f) * u + C2) + 2f) / 2f;
				default: // Unset and OutQuad
					u = 1f - t;
					return 1f - u * u;
			}
		}
	}
}
