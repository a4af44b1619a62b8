/*
 * Explicit values run 0 to 3, and PROPS follows implicitly as 4.
 */
namespace BrateLix.Scene.Characters
{
    /// <summary>
    /// 角色类型
    /// </summary>
    public enum CharacterType
    {
        PLAYER = 0,
        OTHER_PLAYER = 1,
        MONSTER = 2,
        OTHER_ELEMENT = 3,
        PROPS
    }
}
