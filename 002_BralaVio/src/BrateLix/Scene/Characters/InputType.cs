/*
 * NONE is 0, and the other values are distinct powers of two from 2 to 64.
 */
namespace BrateLix.Scene.Characters
{
    public enum InputType
    {
        NONE = 0,
        //移动
        ALL = 2,
        //位移
        MOVE = 4,
        ATTACK_ALL = 8,
        ATTACK_MAIN = 16,
        ATTACK_JINZHANG = 32,
        ATTACK_GUNDONG = 64
    }
}
