/*
 * Declares a void callback that receives a FuBenListItem together with a MapVO.
 */
using BrateLix.Scene.VO.map;

namespace BralaVio.FightCorpse.HUD.Windows
{
    public delegate void ClickFuBenListItemDelegateEvent(FuBenListItem item, MapVO vO);
}
