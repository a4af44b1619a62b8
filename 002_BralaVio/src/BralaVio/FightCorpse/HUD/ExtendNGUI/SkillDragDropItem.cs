/*
 * When a dragged item is dropped, reports the integer that starts its object name (for example,
 * "12(Clone)" gives 12) and its position to the skill callback, then runs the base drop handling.
 */
using UnityEngine;
namespace BralaVio.FightCorpse.HUD.ExtendNGUI
{
    public class SkillDragDropItem : UIDragDropItem
    {
        protected override void OnDragDropRelease(GameObject surface)
        {
            HUD.DelegateClass.DelegateSkill.Instance.RunChangeSkill(int.Parse(transform.name.Split('(')[0]), transform.position);
            base.OnDragDropRelease(surface);
        }
    }
}
