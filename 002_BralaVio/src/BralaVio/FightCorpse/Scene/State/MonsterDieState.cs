/*
 * Death state for a monster. On start it locks every other state in the owner's
 * mCharacterStateList, records them in mLockStateList, unlocks itself and plays the die animation.
 * EndState only runs the base logic, so the other states stay locked.
 */
using UnityEngine;
using System.Collections.Generic;
using BralaVio.FightCorpse.Scene.Characters;
using BrateLix.Scene.Characters;
using BralaVio.FightCorpse.Scene.Characters.Player;

namespace BralaVio.FightCorpse.Scene.State
{
    public class MonsterDieState:BaseCharacterState
    {
        public MonsterDieState()
        {
        }

        public override void StartState()
        {            
            base.StartState();

            // The list is created on first use and cleared, so repeated starts do not collect
            // duplicates.
            if (mLockStateList == null)
            {
                this.mLockStateList = new List<BaseCharacterState>();
            }
            this.mLockStateList.Clear();

            foreach (BaseCharacterState stateTemp in this.owner.mCharacterStateList)
            {
                // Any MonsterDieState, this one included, is left unlocked so the dying state can
                // still run.
                if (stateTemp is MonsterDieState)
                {
                    
                }                
                else
                {
                    stateTemp.Lock();
                    this.mLockStateList.Add(stateTemp);
                }
            }

            this.UnLock();

            this.animationContrl.OnDie();

        }

        public override void EndState()
        {
            base.EndState();

        }
    }
}
