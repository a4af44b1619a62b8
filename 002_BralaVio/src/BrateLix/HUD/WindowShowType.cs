/*
 * Seven show-type values, SHOW through NOW, implicitly numbered 0 to 6.
 */
namespace BrateLix.HUD
{
    public enum WindowShowType
    {
        SHOW,
        HIDE,  
        LEFT_RIGHT,
        RIGHT_LEFT,
        TOP_BOTTOM,
        BOTTOM_TOP,
        NOW
    }
}
