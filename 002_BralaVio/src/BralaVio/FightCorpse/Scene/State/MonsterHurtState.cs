/*
 * Hurt reaction. StartState subtracts hitedVo's damage from the owner's hp, locks the owner's move
 * states, records the start time and plays the hurt animation. Update ends the state 0.8 s later,
 * and EndState unlocks the recorded states and locks this one again.
 */
using UnityEngine;
using BralaVio.FightCorpse.Scene.Characters;
using BrateLix.Scene.Characters;
using BralaVio.FightCorpse.Scene.Characters.Player;
using System.Collections.Generic;
using BrateLix.Scene.VO.Fight;

namespace BralaVio.FightCorpse.Scene.State
{
    public class MonsterHurtState : BaseCharacterState
    {
        private float hurtStartTime = 0.0f;
        public HitedVo hitedVo;
        public MonsterHurtState()
        {
        }
        
        public void Update()
        {

            // Measured from hurtStartTime, which StartState stamps.
            if (Time.time > hurtStartTime + 0.8f)//伤害极重跳起来的时间
            {
                this.EndState();
            }

        }

        public override void StartState()
        {
            // Example: hp 30 and damage 50 leave hp clamped at 0. Damage of 0 or less ends the
            // state at once, with no base start and no animation. A null hitedVo skips the damage
            // but still plays the hurt.
            if (hitedVo != null)
            {
                int result = hitedVo.damage;
                if (result > 0)
                {
                    owner.DataVo.hp -= hitedVo.damage;
                    if (owner.DataVo.hp <= 0)
                        owner.DataVo.hp = 0;
                }
                else
                {
                    this.EndState();
                    return;
                }
            }

            base.StartState();

            if (mLockStateList == null)
            {
                mLockStateList = new List<BaseCharacterState>();
            }
            this.mLockStateList.Clear();

            foreach (BaseCharacterState stateTemp in this.owner.mCharacterStateList)
            {
                if (stateTemp is CharacterMoveState)
                {
                    // The Contains check stops a state that is listed twice from being locked
                    // twice.
                    if (!this.mLockStateList.Contains(stateTemp))
                    {
                        stateTemp.Lock();
                        this.mLockStateList.Add(stateTemp);
                    }
                }
            }

            this.hurtStartTime = Time.time;

            this.UnLock();

            this.animationContrl.OnHurt(1);
        }

        public override void EndState()
        {
            base.EndState();
            this.animationContrl.EndHurt();
            // Creating the list guards against EndState running before any StartState.
            if (this.mLockStateList == null)
            {
                this.mLockStateList = new List<BaseCharacterState>();
            }
            foreach (BaseCharacterState stateTemp in this.mLockStateList)
            {
                stateTemp.UnLock();
            }

            this.Lock();
        }
    }
}
