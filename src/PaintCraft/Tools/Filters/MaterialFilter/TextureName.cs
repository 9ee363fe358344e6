/*
 * Material texture slots with explicit values, Main as 0 and Tile as 1.
 */
namespace PaintCraft.Tools.Filters.MaterialFilter
{
	public enum TextureName
	{
		Main = 0,
		Tile = 1
	}
}
