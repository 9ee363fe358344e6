/*
 * Flag bits 1, 2 and 4 marking a point as first, middle or last in a stroke, combinable with
 * bitwise OR.
 */
namespace PaintCraft.Tools.Filters.ChangePoint
{
  using System;

  [Flags]
	public enum PointState
	{
    FirstPoint = 1 << 0,
    MiddlePoints = 1 << 1,
    LastPoint = 1 << 2
	}
}
