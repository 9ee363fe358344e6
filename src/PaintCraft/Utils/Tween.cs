/*
 * Eases a Vector2 from start to start + change over a duration, with the curve chosen by
 * TweenType.
 */
using UnityEngine;

namespace PaintCraft.Utils
{
	public static class Tween
	{
		//start + change * easing(t / duration); t is clamped to 0..duration
		public static Vector2 ChangeVector(float t, Vector2 start, Vector2 change, float duration, TweenType type)
		{
			// A duration of zero or less skips straight to the end (p = 1) instead of dividing by
			// it.
			float k = Ease(duration <= 0f ? 1f : Mathf.Clamp01(t / duration), type);
			return new Vector2(start.x + change.x * k, start.y + change.y * k);
		}

		public static float Ease(float p, TweenType type)
		{
			switch (type)
			{
				case TweenType.EaseInQuad:
					return p * p;
				case TweenType.EaseOutQuad:
					return p * (2f - p);
				case TweenType.EaseInOutQuad:
					// e.g. p = 0.75 gives 1 - 2 * 0.25 * 0.25 = 0.875; both halves give 0.5 at p =
					// 0.5.
					return p < 0.5f ? 2f * p * p : 1f - 2f * (1f - p) * (1f - p);
				case TweenType.EaseInCubic:
					return p * p * p;
				case TweenType.EaseOutCubic:
					return 1f - (1f - p) * (1f - p) * (1f - p);
				case TweenType.EaseInOutCubic:
					return p < 0.5f ? 4f * p * p * p : 1f - 4f * (1f - p) * (1f - p) * (1f - p);
				default:
					return p;
			}
		}
	}
}
