/*
 * Flag bits 1 and 2 telling a fixed base point from an interpolated one.
 */
using System;

namespace PaintCraft.Tools
{
	[Flags]
	public enum PointType {
		BasePoint = 1 << 0,   //描画ポイントの基準点　マウス点などで固定
		InterpolatedPoint = 1 << 1  // スプライン曲線を元に補間した点
	}
}
