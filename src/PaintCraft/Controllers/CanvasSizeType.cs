/*
 * Chooses how the canvas size is set; ScreenSize is value 0, so an unset field means ScreenSize.
 */
namespace PaintCraft.Controllers
{
    public enum CanvasSizeType {
        ScreenSize,  //スクリーンサイズに合わせる（デフォルト）
        FixedSize,  //サイズ固定
        OutlineImageSize//下絵イメージに合わせる
    }
}
