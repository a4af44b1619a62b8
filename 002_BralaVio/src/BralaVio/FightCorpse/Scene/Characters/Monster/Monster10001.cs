/*
 * Monster that runs the base birth, then shows a named effect at its position and returns it to
 * EffectManager three seconds later.
 */
using UnityEngine;
using BralaVio.FightCorpse.Common;
namespace BralaVio.FightCorpse.Scene.Characters.Monster
{
    public class Monster10001 : MonsterCharacter
    {
        GameObject effect;
        public Monster10001()
        {
            
        }

        public override void DoBirth()
        {
            base.DoBirth();
            effect = EffectManager.Instance.ShowEffect(this.transform.position,"jiangshichusheng",Vector3.zero,false);
            // Invoked by method name, so renaming pushBack breaks it silently.
            Invoke("pushBack", 3f);
        }

        private void pushBack()
        {
            EffectManager.Instance.PushEffect(effect);
        }
    }
}
