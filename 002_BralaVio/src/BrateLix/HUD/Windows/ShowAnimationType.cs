/*
 * Eight show-animation values, NORMAL through NONE, implicitly numbered 0 to 7.
 */
namespace BrateLix.HUD.Windows
{
    public enum ShowAnimationType
    {
        NORMAL,
        LEFT_RIGHT,
        RIGHT_LEFT,
        DOWN_SHOW,
        UP_SHOW,
        ALPHA_SHOW,
        SCALE_SHOW,
        NONE,
    }
}
