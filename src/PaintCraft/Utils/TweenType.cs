/*
 * Curves Tween.Ease chooses between; Linear and unknown values return p unchanged.
 */
namespace PaintCraft.Utils
{
	public enum TweenType {
		Linear,
		EaseInQuad,
		EaseOutQuad,
		EaseInOutQuad,
		EaseInCubic,
		EaseOutCubic,
		EaseInOutCubic
	}
}
