/*
 * Plays a character's hit reaction as a timed chain of numbered steps from a hit table. JustHit
 * locks input and movement, loads the HitVO and calls DoHit; Hitting advances the step, DoStep
 * skips missing numbers, realPlay runs the step and OneStepOver starts the next one through Unity
 * Invoke. Each step sets the animator, shows an effect offset from the character, may shake the
 * camera, and may slide the effect and the character with obstacle checks. Stop cancels pending
 * calls and returns the current non-world effect to the pool, while Passive shows only step 1's
 * effect.
 */
using UnityEngine;
using BrateLix.Net.Command;
using BrateLix.Scene;
using BrateLix.Scene.VO.Skill;
using BrateLix.Scene.VO.Fight;
using BrateLix.Scene.Characters;
using BrateLix.Scene.Effect;
using BrateLix.Scene.VO.Player;
using BrateLix.Scene.CameraControll;
using BralaVio.FightCorpse.Scene.Effect;
using BralaVio.FightCorpse.Scene;
using BralaVio.FightCorpse.Common;

namespace BralaVio.FightCorpse.Scene.Skill
{
    /// <summary>
    /// 技能击中的动作（子弹击中人的动作）
    /// </summary>
    public class BaseHit:BrateLix.Scene.Skill.BaseSkill
    {
        /// <summary>
        /// Hit entry for the current reaction; its hitSteps dictionary is keyed by step number.
        /// </summary>
        private HitVO hitVO;
        private HitStepVO stepVO;
        /// <summary>
        /// Scratch points, cast result and tween end point for the slide; OneStepOver reads
        /// arrivePos again.
        /// </summary>
        private Vector3 p1;
        private Vector3 p2;
        private RaycastHit hitInfo;
        private Vector3 arrivePos;

        public BaseHit()
            : base()
        {

        }
        public override void UseSkill(BrateLix.Scene.VO.Skill.SkillVo skillVO)
        {
            // A null _skillVO after base.UseSkill only marks playing false; otherwise the skill's
            // hit id starts the reaction.
            base.UseSkill(skillVO);
            if (null == _skillVO)
            {
                playing = false;
                return;
            }
            JustHit(_skillVO.hitid);
        }
        public override void JustHit(int hitid)
        {
            // Input and movement stay locked for the whole reaction; _isstop is cleared so the
            // chain can run.
            LockCharacter();
            _isstop = false;
            hitVO = ActHitManager.Instance.GetHitVOById(hitid);
            DoHit();
        }
        public override void Stop()
        {
            base.Stop();
            SetAnimator("hurt", "0");
            CancelInvoke();
            if (null != _effect)
            { 
                _effect.Stop();
            }
            if (null != stepVO && stepVO.isworld == 0 && null != _effObj)
                EffectManager.Instance.PushEffect(_effObj);
        }
        /// <summary>
        /// Locks all player input and movement; without a character it does nothing.
        /// </summary>
        override protected void LockCharacter()
        {
            if (null != character)
            {
                character.LockPlayerInput(BrateLix.Scene.Characters.InputType.ALL);
                character.LockMove(true);
            }
        }

        /// <summary>
        /// Hides the parameterless MonoBehaviour.CancelInvoke and cancels only the three names this
        /// chain schedules.
        /// </summary>
        void CancelInvoke()
        {
            CancelInvoke("Shake");
            CancelInvoke("realPlay");
            CancelInvoke("OneStepOver");
        }

        private void DoHit()
        {
            if (_isstop)
                return;
            // A reaction always runs the full range from 1 to len, with no loop.
            step = 0;
            start = 1;
            end = hitVO.len;
            playing = true;
            Hitting();
        }
        void Hitting()
        {
            if (_isstop)
                return;
            step++;
            // Past the last step: playing is cleared, pending calls are cancelled and unLockEvent
            // is raised when a handler is set.
            if (step > end)
            {
                playing = false;
                CancelInvoke();
                if (null != unLockEvent)
                {
                    unLockEvent();
                }
                return;
            }
            if (step < start)
                step = start;
            DoStep();

        }
        private void DoStep()
        {
            if (_isstop)
                return;
            // Missing step numbers are skipped at once.
            if (hitVO.hitSteps.ContainsKey(step))
            {
                stepVO = hitVO.hitSteps[step];
                play();
            }
            else
            {
                Hitting();
            }
        }

        void play()
        {
            if (_isstop)
                return;
            if (stepVO.wait > 0f)
            {
                Invoke("realPlay", stepVO.wait);
            }
            else
            {
                realPlay();
            }
        }
        void realPlay()
        {
            if (_isstop)
                return;
            SetAnimator(stepVO.hitKey, stepVO.hitValue);
            if (stepVO.effect != "0")
            {
                // Effect at the character's position plus effectPos; _effect stays null when
                // ShowEffect returns no object.
                _effObj = EffectManager.Instance.ShowEffect(transform.position + stepVO.effectPos, stepVO.effect, transform.forward, stepVO.isworld == 1);
                _effect = null;
                if (null != _effObj)
                {
                    _effect = _effObj.GetComponent<BasicEffect>();
                }
            }
            if (stepVO.shakemod != 0)
            {
                if (stepVO.shakedelay != 0f)
                {
                    Invoke("Shake", stepVO.shakedelay);
                }
                else
                {
                    Shake();
                }
            }
            // The effect slides effectSpeed × time units, ending at the first obstacle; it uses
            // the unshortened time because it runs before the character's move.
            if (stepVO.effectSpeed != 0f && null != _effObj)
            {
                p1 = _effObj.transform.position;
                arrivePos = p1 + transform.forward * stepVO.effectSpeed * stepVO.time;
                p1.y = arrivePos.y = 0.1f;
                if (Physics.Linecast(p1, arrivePos, out hitInfo, layerMap.value))
                {
                    arrivePos = hitInfo.point;
                }
                TweenPosition.Begin(_effObj, stepVO.time, arrivePos);
            }
            if(stepVO.speed != 0f)
            {
                p1 = transform.position;
                arrivePos = p1 + transform.forward * stepVO.speed * stepVO.time;
                p1.y = arrivePos.y = 0.1f;
                // On an obstacle the end point is the hit point plus one unit along forward, and
                // stepVO.time is overwritten with the scaled time that the OneStepOver delay then
                // uses; with a level forward, speed 8 and time 0.5 aim 4 units ahead, so an
                // obstacle 2 units away ends 3 units ahead with time 3 / 4 × 0.5 = 0.375.
                if (Physics.Linecast(p1, arrivePos, out hitInfo, layerMap.value))
                {
                    p2 = hitInfo.point + transform.forward;
                    stepVO.time = Vector3.Distance(p1, p2) / Vector3.Distance(p1, arrivePos) * stepVO.time;
                    arrivePos = p2;
                }
                TweenPosition.Begin(gameObject, stepVO.time, arrivePos);
            }
            if (stepVO.time > 0f)
            {
                Invoke("OneStepOver", stepVO.time);
            }
            else
            {
                OneStepOver();
            }
        }

        void Shake()
        {
            CameraShakeManager.Instance.Play(stepVO.shakecount, stepVO.shakemod, stepVO.amplitude, stepVO.shaketime, _skillVO == null ? 0 : _skillVO.skill_id);
        }
        void OneStepOver()
        {
            if (_isstop)
                return;
            // effectStop 1 stops the effect; separately, a non-world effect is returned to the
            // pool at the end of every step.
            if (stepVO.effectStop == 1 && stepVO.effect != "0" && null != _effect)
            {
                _effect.Stop();
            }
            if (stepVO.isworld == 0 && null != _effObj)
            {
                EffectManager.Instance.PushEffect(_effObj);
                _effObj = null;
                _effect = null;
            }
            // After a move the tween end point is passed to character.SetPosition before the next
            // step.
            if (stepVO.speed != 0f)
            {
                character.SetPosition(arrivePos);
            }
            Hitting();
        }
        #region 被动状态
        /// <summary>
        /// Passive-effect state, kept apart from the reaction's own step and effect fields.
        /// </summary>
        HitVO _bHitVo;
        HitStepVO _bStepVo;
        GameObject _bEffObj;
        BasicEffect _bEffect;
        /// <summary>
        /// 播放被动技能
        /// 因为被动技能作用与人物本身，所以采用受击hit表来播放
        /// </summary>
        /// <param name="skillVO"></param>
        public override void Passive(BrateLix.Scene.VO.Skill.SkillVo skillVO)
        {
            // Shows only step 1's effect from the skill's hit table, at fireTrans offset by
            // effectPos, and stops it after a non-zero effectlife; unlike the act version it has
            // no VIP variant.
            if (null == skillVO)
                return;
            _bHitVo = ActHitManager.Instance.GetHitVOById(skillVO.hitid);
            if (null != _bHitVo && null != _bHitVo.hitSteps)
            {
                _bStepVo = _bHitVo.hitSteps[1];
                if (_bStepVo.effect != "0")
                {
                    fireTrans.localPosition = _bStepVo.effectPos;
                    _bEffObj = EffectManager.Instance.ShowEffect(fireTrans.position, _bStepVo.effect, transform.forward, _bStepVo.isworld == 1);
                    _bEffect = _bEffObj.GetComponent<BasicEffect>();
                    if (_bStepVo.effectlife != 0f)
                    {
                        _bEffect.Stop(_bStepVo.effectlife);
                    }
                }
            }
        }
        #endregion
    }
}
