/*
 * Boss monster with eye height 3 and no blood bar. On birth it shows a named effect and returns it
 * after three seconds.
 */
using UnityEngine;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.Scene.State;
namespace BralaVio.FightCorpse.Scene.Characters.Monster
{
    public class RugbyBoss : MonsterCharacter
    {
        GameObject effect;
        public RugbyBoss()
        {
            
        }

        public override void Awake()
        {
            this.eyeHeight = 3f;
            base.Awake();
            // Set after base.Awake, which turns the blood bar on.
            this.showBloodBar = false;
        }

        public override void DoBirth()
        {
            base.DoBirth();
            effect = EffectManager.Instance.ShowEffect(this.transform.position, "jiangshichusheng", Vector3.zero, false);
            Invoke("pushBack",3f);
        }

        private void pushBack()
        {
            EffectManager.Instance.PushEffect(effect);
        }
    }
}
