/*
 * Attack state for a monster. On start it clears its lock list, unlocks itself and plays attack
 * animation 0. On end it stops the animation, unlocks the states recorded in mLockStateList and
 * locks itself again.
 */
using UnityEngine;
using BralaVio.FightCorpse.Scene.Characters;
using BralaVio.FightCorpse.Scene.Characters.Player;

namespace BralaVio.FightCorpse.Scene.State
{
    public class MonsterAttackState : BaseCharacterState
    {
        public MonsterAttackState()
        {
        }

        public override void StartState()
        {            
            base.StartState();

            this.mLockStateList.Clear();

            this.UnLock();

            this.animationContrl.Attack(0);


        }

        public override void EndState()
        {
            base.EndState();

            this.animationContrl.StopAttack();

            foreach (BaseCharacterState stateTemp in this.mLockStateList)
            {
                stateTemp.UnLock();
            }

            this.Lock();
        }
    }
}
