/*
 * Declares a void callback that pairs a Unity GameObject with an EquipVO.
 */
using BralaVio.FightCorpse.VO.Equip;
using UnityEngine;
namespace BralaVio.FightCorpse.HUD.Windows
{
    public delegate void UpdateItemDelegateEvent(GameObject obj, EquipVO item);
}
