/*
 * Marks a brush property as either fixed or adjustable by the user.
 */
namespace PaintCraft.Tools
{
	public enum BrushPropertyType {
		Fixed,
		Adjustable,
	}
}
