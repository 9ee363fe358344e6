/*
 * Four camera orientations: horizontal, horizontal turned 180, and vertical at plus or minus 90.
 */
namespace PaintCraft.Controllers
{
    public enum CameraOrientation {
        Horizontal,
        Horizontal180,
        Vertical90,
        VerticalMinus90
    }
}
