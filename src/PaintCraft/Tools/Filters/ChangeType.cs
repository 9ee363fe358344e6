/*
 * Selects which color component, an RGBA channel or an HSV component, a filter changes.
 */
namespace PaintCraft.Tools.Filters
{
	public enum ChangeType {
		Red,
		Green,
		Blue,
		Alpha,
		Hue,
		Saturation,
		Value
	}
}
