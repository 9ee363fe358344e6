/*
 * Flag bits tracking a point's progress from creation to being copied onto the canvas; bit 0 is
 * not used, so the set flags are 2, 4, 8 and 16.
 */
using System;

namespace PaintCraft.Tools
{
	[Flags]
	public enum PointStatus {
		NotSet           = 0,         //初期化直後
		PositionSet      = 1 << 1,    //基本位置設定済み
		Temporary        = 1 << 2,    //一時点（リリース予定）
		ReadyToApply     = 1 << 3,    //キャンバス反映用にインターポレーション完了
		CopiedToCanvas   = 1 << 4,    //キャンバスに反映済み
		/// <summary>
		/// Equals 2 + 4 + 8 = 14, the union of PositionSet, Temporary and ReadyToApply, so a
		/// bitwise test against it matches any of those states.
		/// </summary>
		NotCopiedToCanvas = (1 << 1) + (1 << 2) + (1 << 3)
	}
}
