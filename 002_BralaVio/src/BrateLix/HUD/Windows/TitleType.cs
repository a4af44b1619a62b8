/*
 * Eight title kinds, numbered 0 to 7 with None first at 0.
 */
namespace BrateLix.HUD.Windows
{
    public enum TitleType
    {
        None,
        Gold,
        Cash,
        Power,
        Love,
        ArenaScore,
        Hounor,
        FriendNum
    }
}
