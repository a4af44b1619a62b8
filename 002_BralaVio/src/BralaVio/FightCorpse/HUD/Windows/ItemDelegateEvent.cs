/*
 * Declares a void callback that carries one EquipVO to each subscriber.
 */
using BralaVio.FightCorpse.VO.Equip;

namespace BralaVio.FightCorpse.HUD.Windows
{
    public delegate void ItemDelegateEvent(EquipVO item);
}
