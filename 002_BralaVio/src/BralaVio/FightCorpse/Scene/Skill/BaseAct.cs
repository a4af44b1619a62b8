/*
 * Plays a character's attack as a timed chain of numbered steps read from an act table. UseSkill,
 * ChangeClip and JustAct load the ActVO and call DoAct, which sets the step range. Actting then
 * advances the step number and passes each existing step through DoStep, play and realPlay.
 * realPlay drives the animator, hit checks, sound, effects, camera shake, forward movement and the
 * per-type work in DifferentAct, then schedules OneStepOver, which settles effects and calls
 * Actting again, so Unity Invoke timers carry the chain until the range runs out. Stop cancels the
 * pending named calls and undoes effects, swapped items and clip changes, while Passive plays only
 * one effect through its own fields.
 */
using UnityEngine;
using BrateLix.Net.Command;
using System.Collections.Generic;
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
using BralaVio.FightCorpse.Scene.Action;
using BralaVio.FightCorpse.Scene.Flight;
using BralaVio.FightCorpse.Audio;

namespace BralaVio.FightCorpse.Scene.Skill
{
    /// <summary>
    /// Relies on inherited members such as _skillVO, _effObj, _effect, fireTrans, gunTrans, gun,
    /// layerMask, layerMap, step, start, end and playing, which are not declared here.
    /// </summary>
    public class BaseAct : BrateLix.Scene.Skill.BaseSkill
    {
        /// <summary>
        /// Act entry for the current sequence; its actSteps dictionary is keyed by step number and
        /// may have gaps, which DoStep skips.
        /// </summary>
        private ActVO actVO;
        /// <summary>
        /// Step now playing; Stop and OneStepOver read it later, so it still holds the last step
        /// after the sequence ends.
        /// </summary>
        private ActStepVO stepVO;
        /// <summary>
        /// Set by UseAction and cleared by Stop or at sequence end; while true, projectile steps
        /// (types 1 and 4) use the weapon offsets and goodBasic.range, and IsInSkill reports false.
        /// </summary>
        private bool isWeapon = false;

        /// <summary>
        /// Local fireTrans offset for projectiles spawned in weapon mode.
        /// </summary>
        private Vector3 _weaponPos;
        /// <summary>
        /// Local offset under gunTrans for the muzzle effect in weapon mode.
        /// </summary>
        private Vector3 _firePos;

        /// <summary>
        /// Projectile item most recently taken from ItemPool by a type 1 or 4 step.
        /// </summary>
        private GameObject callObj;
        /// <summary>
        /// Item shown in place of the gun by a type 2 step; a type 3 step and Stop hide it and show
        /// the gun again.
        /// </summary>
        private Transform changeTrans;
        /// <summary>
        /// Child transform named by the step's root field, reused by several step types.
        /// </summary>
        private Transform root;
        private Vector3 arrivePos;
        /// <summary>
        /// BaseActItem of the last spawned projectile; in a type 4 fan only the seventh item is
        /// kept here, and OnDie stops only this one.
        /// </summary>
        private BaseActItem actItem;
        private Character target;
        /// <summary>
        /// p1 and p2 are scratch points for the movement and hit casts.
        /// </summary>
        private Vector3 p1;
        private Vector3 p2;
        private HitedVo hitedVo;
        private RaycastHit hitInfo;

        /// <summary>
        /// Effects started by ordinary effect steps and type 7 steps; UseSkill clears it, and Stop
        /// or a step with effectStop 2 stops every entry.
        /// </summary>
        private List<BasicEffect> effList = new List<BasicEffect>();
        //技能使用
        public BaseAct()
            : base()
        {

        }

        /// <summary>
        /// Checks the _skillVO left by base.UseSkill; when it is null the call only marks playing
        /// false and no step runs.
        /// </summary>
        public override void UseSkill(BrateLix.Scene.VO.Skill.SkillVo skillVO)
        {
            base.UseSkill(skillVO);
            if (null == _skillVO)
            {
                playing = false;
                return;
            }
            // Per-sequence state is reset before any step runs; a skill with mobile 0 also locks
            // the character, and the lock is released through unLockEvent when the sequence ends.
            effList.Clear();
            _islock = false;
            if (_skillVO.mobile == 0)
                LockCharacter();
            // _isstop must be cleared before DoAct, or every method in the chain would return at
            // once.
            actVO = ActHitManager.Instance.GetActVOById(_skillVO.actid);
            _isstop = false;
            DoAct();
        }
        /// <summary>
        /// Switches to another act with no skill id; playing keeps its current value, so a running
        /// sequence enters the new act's loop range when it has one.
        /// </summary>
        public override void ChangeClip(int actId)
        {
            SkillID = 0;
            base.ChangeClip(actId);
            actVO = ActHitManager.Instance.GetActVOById(actId);
            DoAct();
        }
        /// <summary>
        /// Like ChangeClip, but forces playing true first, so DoAct takes the loop range whenever
        /// the act sets both loopStart and loopEnd.
        /// </summary>
        public override void JustAct(int actid)
        {
            playing = true;
            SkillID = 0;
            base.ChangeClip(actid);
            actVO = ActHitManager.Instance.GetActVOById(actid);
            DoAct();
        }
        /// <summary>
        /// Weapon mode and its two offsets are stored before the call goes on to base.UseAction;
        /// they stay set until Stop or the end of the sequence clears isWeapon.
        /// </summary>
        public override void UseAction(int skillid,Vector3 weaponPos,Vector3 firePos)
        {
            isWeapon = true;
            _weaponPos = weaponPos;
            _firePos = firePos;
            base.UseAction(skillid,weaponPos,firePos);
        }
        public override bool IsInSkill
        {
            get
            {
                // True only while a skill id is set and weapon mode is off; for example SkillID 5
                // with isWeapon true gives false, and SkillID 0 always gives false.
                if ((SkillID != 0 && isWeapon) || SkillID == 0)
                    return false;
                return true;
            }
        }
        public override void OnDie()
        {
            // Stop alone leaves the last projectile item running, so dying also stops that item.
            Stop();
            if (null != actItem)
                actItem.Stop();
        }
        /// <summary>
        /// Tears down a sequence at any point: lock, skill id and weapon mode are cleared, pending
        /// timed calls are dropped, and started effects, any swapped item and any type 8 clip
        /// change are undone.
        /// </summary>
        public override void Stop()
        {
            _islock = false;
            SkillID = 0;
            base.Stop();
            SetAnimator("attack", "0");
            // Drops any pending Hit, Shake, realPlay or OneStepOver, so no step resumes after
            // Stop.
            CancelInvoke();
            isWeapon = false;
            foreach (BasicEffect eff in effList)
            {
                if (null != eff)
                    eff.Stop();
            }
            if (null != _fireCls)
                _fireCls.Stop();
            // Only a non-world current effect goes back to EffectManager here; world effects stay
            // in the scene.
            if (null != stepVO && stepVO.isworld == 0 && null != _effObj)
                EffectManager.Instance.PushEffect(_effObj);
            if (null != changeTrans)
            {
                changeTrans.gameObject.SetActive(false);
                gun.gameObject.SetActive(true);
            }
            // Matches OneStepOver: a sequence stopped during a type 8 step also resets the
            // character clip.
            if (null != stepVO && stepVO.type == 8)
                character.ResetClip();

        }
        /// <summary>
        /// Hides the parameterless MonoBehaviour.CancelInvoke with a version that cancels only the
        /// four method names the step chain schedules by string.
        /// </summary>
        void CancelInvoke()
        {
            CancelInvoke("Hit");
            CancelInvoke("Shake");
            CancelInvoke("realPlay");
            CancelInvoke("OneStepOver");
        }

        private void DoAct()
        {
            // Every link of the chain checks _isstop first, so setting it between timed calls ends
            // the chain at its next link.
            if (_isstop)
                return;
            step = 0;
            // A sequence that is already playing runs only the loop range (loopStart 3 and loopEnd
            // 5 play steps 3, 4 and 5); otherwise the whole act runs from 1 to len. A loop bound
            // of 0 means the act has no loop.
            if(playing && 0 != actVO.loopStart && 0 != actVO.loopEnd)
            {
                start = actVO.loopStart;
                end = actVO.loopEnd;
                Actting();
            }
            else
            {
                playing = true;
                start = 1;
                end = actVO.len;
                Actting();
            }
        }
        /// <summary>
        /// Advances to the next step number. Since DoAct resets step to 0, the first call gives 1
        /// and the clamp below lifts it to start, so a loop run begins at loopStart.
        /// </summary>
        void Actting()
        {
            if (_isstop)
                return;
            step++;
            // Past the last step: skill, playing and weapon state are cleared, pending calls are
            // cancelled, the lock is released through unLockEvent when a handler is set, and the
            // character's skilling flag is cleared.
            if (step > end)
            {
                SkillID = 0;
                playing = false;
                isWeapon = false;
                CancelInvoke();
                if (null != unLockEvent)
                {
                    _islock = false;
                    unLockEvent();
                }
                character.isSkilling = false;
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
            // Missing step numbers are skipped by calling Actting at once, so gaps take no time;
            // each missing number adds one nested call.
            if (actVO.actSteps.ContainsKey(step))
            {
                stepVO = actVO.actSteps[step];
                play();
            }
            else
            {
                Actting();
            }
        }

        void play()
        {
            if (_isstop)
                return;
            // A positive wait delays realPlay through Unity Invoke; zero or a negative wait runs
            // it at once.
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
            // Runs one step: animator, then hit, sound, effect and shake, then movement,
            // type-specific work, and finally the timer for OneStepOver.
            SetAnimator(stepVO.actKey, stepVO.actValue);
            if (stepVO.ishit == 1)
            {
                // The hit check runs now or after hitwait; a delayed Hit reads whatever stepVO
                // holds when it fires.
                if (stepVO.hitwait != 0f)
                {
                    Invoke("Hit", stepVO.hitwait);
                }
                else
                {
                    Hit();
                }
                
            }
            // Sound, effect and shake are skipped for projectile steps (types 1 and 4) unless
            // weapon mode is on; other types always get them.
            if ((stepVO.type != 1 && stepVO.type != 4) || isWeapon)
            {
                if (0 != stepVO.soundId)
                {
                    AudioVO vo = SoundsManager.Instance.GetAudioVoById(stepVO.soundId);
                    AudioManager.Instance.PlaySound(vo, this.gameObject);
                }
                // Type 7 builds its own effect in DifferentAct, so it is left out here.
                if (stepVO.effect != "0" && stepVO.type != 7)
                {
                    // Muzzle effect for a weapon projectile: a child of gunTrans with the effect's
                    // name is reused; otherwise an effect is created, parented to the gun with
                    // unit scale and zero rotation at _firePos, and kept as _fireCls so Stop can
                    // end it.
                    if (isWeapon && (stepVO.type == 1 || stepVO.type == 4))
                    {
                        fireTrans.localPosition = _firePos;
                        // The VIP effect or item name is used only when the role is VIP and the
                        // owner tag is Player; the same test recurs throughout the file.
                        if (RoleManager.Instance.roleBaseInfo.isVip && ownerTag == "Player")
                            _fireTrans = gunTrans.FindChild(stepVO.vipeffect);
                        else
                            _fireTrans = gunTrans.FindChild(stepVO.effect);
                        if (null == _fireTrans)
                        {
                            if (RoleManager.Instance.roleBaseInfo.isVip && ownerTag == "Player")
                                _effObj = EffectManager.Instance.CreateEffect(fireTrans.position, stepVO.vipeffect, this.transform.forward);
                            else
                                _effObj = EffectManager.Instance.CreateEffect(fireTrans.position, stepVO.effect, this.transform.forward);
                            _fireTrans = _effObj.transform;
                            _fireTrans.parent = gunTrans;
                            _fireTrans.localScale = Vector3.one;
                            _fireTrans.localRotation = Quaternion.Euler(0f,0f,0f);
                            _fireTrans.localPosition = _firePos;
                            _fireCls = _effObj.GetComponent<BasicEffect>();
                        }
                        if(null != _fireCls)
                        {
                            _fireCls.Play();
                        }
                    }
                    else
                    {
                        // Ordinary step effect, shown at fireTrans moved to effectPos and in world
                        // space when isworld is 1. Unless effectStop is 1, a non-zero effectlife
                        // schedules its stop, and the effect joins effList for later teardown.
                        fireTrans.localPosition = stepVO.effectPos;
                        if (RoleManager.Instance.roleBaseInfo.isVip && ownerTag == "Player")
                            _effObj = EffectManager.Instance.ShowEffect(fireTrans.position, stepVO.vipeffect, this.transform.forward, stepVO.isworld == 1);
                        else
                            _effObj = EffectManager.Instance.ShowEffect(fireTrans.position, stepVO.effect, this.transform.forward, stepVO.isworld == 1);
                        _effect = _effObj.GetComponent<BasicEffect>();
                        if (stepVO.effectStop != 1 && stepVO.effectlife != 0f)
                        {
                            _effect.Stop(stepVO.effectlife);
                        }
                        effList.Add(_effect);
                    }
                    
                
                }
                if (stepVO.shakemod != 0)
                {
                    if(stepVO.shakedelay != 0f)
                    {
                        Invoke("Shake", stepVO.shakedelay);
                    }
                    else
                    {
                        Shake();
                    }
                }
            }
            // Step duration, shortened below when forward movement is blocked.
            stepTime = stepVO.time;
            if(stepVO.speed != 0f)
            {
                // Moves the character speed × time units forward, testing a line at height 0.1
                // against layerMap. On a hit the time is scaled by the share of the path reached
                // and the end point pulled back one unit: speed 10 and time 0.5 aim 5 units ahead,
                // so an obstacle 2 units away gives stepTime 0.2 and a stop 1 unit ahead.
                p1 = transform.position;
                arrivePos = p1 + transform.forward * stepVO.speed * stepVO.time;
                p1.y = arrivePos.y = 0.1f;
                if (Physics.Linecast(p1, arrivePos,out hitInfo,layerMap.value))
                {
                    p2 = hitInfo.point;
                    stepTime = Vector3.Distance(p1, p2) / Vector3.Distance(p1, arrivePos) * stepVO.time;
                    arrivePos = p2 - transform.forward; 
                }
                TweenPosition.Begin(gameObject, stepTime, arrivePos);
            }
            // The step's effect slides effectSpeed × time units forward, ending at the first
            // obstacle point, over the same stepTime as the character's move.
            if(stepVO.effectSpeed != 0f && null!= _effObj)
            {
                p1 = _effObj.transform.position;
                arrivePos = p1 + transform.forward * stepVO.effectSpeed * stepVO.time;
                p1.y = arrivePos.y = 0.1f;
                if (Physics.Linecast(p1, arrivePos, out hitInfo, layerMap.value))
                {
                    arrivePos = hitInfo.point;
                }
                TweenPosition.Begin(_effObj, stepTime, arrivePos);
            }
            // Type-specific work runs after the timing is settled and before the end of the step
            // is scheduled.
            DifferentAct();
            // With zero time OneStepOver runs at once, so a run of zero-time steps continues
            // without waiting.
            if (stepTime > 0f)
            {
                Invoke("OneStepOver", stepTime);
            }
            else
            {
                OneStepOver();
            }
        }
        
        void Shake()
        {
            // Sends the current step's shake settings and the skill id, or 0 when _skillVO is
            // null.
            CameraShakeManager.Instance.Play(stepVO.shakecount, stepVO.shakemod, stepVO.amplitude, stepVO.shaketime,_skillVO == null ? 0 : _skillVO.skill_id);
        }
        void DifferentAct()
        {
            
            // Types 0 and 8 do nothing here; a type 8 step is undone by the clip reset in
            // OneStepOver and Stop.
            switch (stepVO.type)
            {
                case 0:
                    break;
                case 1:
                    // Single projectile from ItemPool. With a root name it is attached to that
                    // child at itemPos; otherwise it is aimed from fireTrans through TargetPos,
                    // which in weapon mode uses _weaponPos and takes one bullet.
                    if (RoleManager.Instance.roleBaseInfo.isVip && ownerTag == "Player")
                        callObj = ItemPool.Instance.Search(stepVO.vipItem);
                    else
                        callObj = ItemPool.Instance.Search(stepVO.itemName);
                    if (stepVO.root != "0")
                    {
                        root = transform.FindChild(stepVO.root);
                        callObj.transform.parent = root;
                        callObj.transform.localPosition = stepVO.itemPos;
                        callObj.transform.localScale = Vector3.one;
                        callObj.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
                    }
                    else
                    {
                        if (isWeapon)
                        {
                            fireTrans.localPosition = _weaponPos;
                            character.CurBullet();
                        }
                        else
                        {
                            fireTrans.localPosition = stepVO.itemPos;
                        }
                        TargetPos(callObj.transform, fireTrans.position);
                    }
                    actItem = callObj.GetComponent<BaseActItem>();
                    SetActMsg();
                    break;
                case 2:
                    // Swaps in a held item under the root child. An existing child of that name is
                    // reactivated; otherwise a pooled item is parented there at zero offset, unit
                    // scale and zero rotation. The gun is hidden either way.
                    root = transform.FindChild(stepVO.root);
                    if (RoleManager.Instance.roleBaseInfo.isVip && ownerTag == "Player")
                        changeTrans = root.FindChild(stepVO.vipItem);
                    else
                        changeTrans = root.FindChild(stepVO.itemName);
                    if (null != changeTrans)
                    {
                        changeTrans.gameObject.SetActive(true);
                    }
                    else
                    {
                        if (RoleManager.Instance.roleBaseInfo.isVip && ownerTag == "Player")
                            changeTrans = ItemPool.Instance.Search(stepVO.vipItem).transform;
                        else
                            changeTrans = ItemPool.Instance.Search(stepVO.itemName).transform;
                        changeTrans.parent = root;
                        changeTrans.localPosition = Vector3.zero;
                        changeTrans.localScale = Vector3.one;
                        changeTrans.localRotation = Quaternion.Euler(0f, 0f, 0f);
                    }
                    gun.gameObject.SetActive(false);
                    break;
                case 3:
                    // Reverses a type 2 swap.
                    if (null != changeTrans)
                    {
                        changeTrans.gameObject.SetActive(false);
                    }
                    gun.gameObject.SetActive(true);
                    break;
                case 4:
                    // Fan of seven projectiles that takes one bullet: each is aimed, then yawed (i
                    // - 3) × 10 degrees, giving -30, -20, -10, 0, 10, 20 and 30.
                    character.CurBullet();
                    for (int i = 0; i < 7; i++)
                    {
                        fireTrans.localPosition = _weaponPos;
                        if (RoleManager.Instance.roleBaseInfo.isVip && ownerTag == "Player")
                            callObj = ItemPool.Instance.Search(stepVO.vipItem);
                        else
                            callObj = ItemPool.Instance.Search(stepVO.itemName);
                        TargetPos(callObj.transform, fireTrans.position);
                        callObj.transform.Rotate(0f, (i - 3) * 10f, 0f);
                        actItem = callObj.GetComponent<BaseActItem>();
                        SetActMsg();
                    }
                    break;
                case 5:
                    // This step type makes the acting character die.
                    character.OnDie();
                    break;
                case 6:  //召唤怪物
                    // Asks the scene to summon the level's monster on the tile one unit in front
                    // of the character, at the skill's level; nothing happens when the skill has
                    // no level entry.
                    LevelVo lv = _skillVO.levelVo();
                    if (null != lv)
                    {
                        SCMD20022 monsterVO = new SCMD20022();
                        monsterVO.a_id = lv.monsterId;
                        Vector2 pt = TileUtil.changePixsToTile(transform.position + transform.forward);
                        monsterVO.a_x = (int)pt.x;
                        monsterVO.a_y = (int)pt.y;
                        monsterVO.level = _skillVO.level;
                        SceneManager.Instance.OnPlayerConjure(monsterVO);
                    }
                    break;
                case 7:  //带特效判断
                    // Effect attached to the root child: a child named after the effect is reused,
                    // otherwise one is created there at effectPos. It then follows the same
                    // effectlife and effList rules as ordinary step effects.
                    root = transform.FindChild(stepVO.root);
                    if (RoleManager.Instance.roleBaseInfo.isVip && ownerTag == "Player")
                        _effTrans = root.FindChild(stepVO.vipeffect);
                    else
                        _effTrans = root.FindChild(stepVO.effect);
                    if (null == _effTrans)
                    {
                        if (RoleManager.Instance.roleBaseInfo.isVip && ownerTag == "Player")
                            _effObj = EffectManager.Instance.CreateEffect(stepVO.effectPos, stepVO.vipeffect, this.transform.forward);
                        else
                            _effObj = EffectManager.Instance.CreateEffect(stepVO.effectPos, stepVO.effect, this.transform.forward);
                        _effTrans = this._effObj.transform;
                        _effTrans.parent = root;
                        _effTrans.localScale = Vector3.one;
                        _effTrans.localRotation = Quaternion.Euler(0f, 0f, 0f);
                        _effTrans.localPosition = stepVO.effectPos;
                    }
                    else
                    {
                        _effObj = _effTrans.gameObject;
                    }
                    _effect = _effObj.GetComponent<BasicEffect>();
                    if(stepVO.effectStop != 1 && stepVO.effectlife != 0f)
                    {
                        _effect.Stop(stepVO.effectlife);
                    }
                    effList.Add(_effect);
                    break;
                case 8:  //变身
                    break;
            }
        }
        void SetActMsg()
        {
            // Copies attacker data, duration, masks, tags, sound, effect name, look flag and shake
            // settings from the current step onto actItem; range comes from goodBasic in weapon
            // mode and from the skill otherwise, and skillVO is set only when one exists.
            actItem.attacker = character.DataVo;
            actItem.range = !isWeapon?_skillVO.range:goodBasic.range;
            actItem.time = stepVO.time;
            actItem.layerMask = layerMask;
            actItem.enmenyTag = enmenyTag;
            actItem.ownerTag = ownerTag;
            actItem.soundId = stepVO.soundId;
            if (RoleManager.Instance.roleBaseInfo.isVip && ownerTag == "Player")
                actItem.effectName = stepVO.vipeffect;
            else
                actItem.effectName = stepVO.effect;
            actItem.islook = stepVO.islook;
            actItem.shaketime = stepVO.shaketime;
            actItem.shakemod = stepVO.shakemod;
            actItem.amplitude = stepVO.amplitude;
            actItem.shakecount = stepVO.shakecount;
            if (_skillVO != null)
            {
                actItem.skillVO = _skillVO;
            }
        }
        void OneStepOver()
        {
            // Settles the step's effect when its time is up, then calls Actting; this is the only
            // path by which a played step advances.
            if (_isstop)
                return;
            if(stepVO.effectStop == 2)   //结束本段动作播放时结束特效播放
            {
                foreach (BasicEffect eff in effList)
                {
                    if (null != eff)
                        eff.Stop();
                }
            }
            else if (stepVO.effectStop == 1)
            {
                // effectStop 1 stops this step's own effect and, when it is not a world effect,
                // returns it to EffectManager and drops the references.
                if (null != _effect && stepVO.effect != "0")
                {
                    _effect.Stop();
                }
                if (stepVO.isworld == 0 && null != _effObj)
                {
                    EffectManager.Instance.PushEffect(_effObj);
                    _effObj = null;
                    _effect = null;
                }
            }
            else if (null != _effObj && stepVO.isworld == 0 && stepVO.effectlife == 0f && stepVO.effect != "0")
            {
                // By default, a non-world named effect with no effectlife goes back to the pool at
                // step end, so it lasts exactly one step.
                EffectManager.Instance.PushEffect(_effObj);
                _effObj = null;
                _effect = null;
            }
            if (stepVO.type == 8)
            {
                character.ResetClip();
            }
            Actting();
        }

        void Hit()
        {
            //单体
            if (_skillVO.target == 0 && _skillVO.type != 0)
            {
                // A skill with target 0 and a non-zero type applies a buff to the caster and
                // searches for no targets.
                character.AddBuffer(_skillVO);
            }
            else if (_skillVO.mod == 0)
            {
                // isPlayer resets on each call, so at most one PLAYER-type character is hit per
                // call, while every other character found is hit.
                isPlayer = false;
                if (_skillVO.area == 1)
                {
                    // Area 1 sweeps a capsule of the skill's radius, spanning from the caster to
                    // attarea ahead, a further attarea forward, and keeps every hit on layerMask.
                    p1 = transform.position;
                    p2 = p1 + transform.forward * _skillVO.attarea;
                    RaycastHit[] hits = Physics.CapsuleCastAll(p1, p2, _skillVO.radius, transform.forward, _skillVO.attarea, layerMask.value);
                    foreach (RaycastHit hit in hits)
                    {
                        target = GetTargetCharacter(hit.collider.gameObject);
                        if (null != target)
                        {
                            if (target.CharacterType == CharacterType.PLAYER)
                            {
                                if (isPlayer)
                                    continue;
                                isPlayer = true;
                            }
                            // islook 1 turns the target toward the caster's position before damage
                            // is worked out.
                            if (stepVO.islook == 1)
                                target.LookTo(p1);
                            hitedVo = FightCalculate.GetFlightResult(character.DataVo, target.DataVo, _skillVO);

                            target.OnBeHiter(_skillVO, hitedVo);
                        }
                    }
                }
                else
                {
                    p1 = transform.position;
                    // Other area values take every collider within a sphere of radius attarea
                    // around the caster.
                    Collider[] hits = Physics.OverlapSphere(transform.position, _skillVO.attarea, layerMask.value);
                    foreach (Collider hit in hits)
                    {
                        target = GetTargetCharacter(hit.gameObject);
                        if (null != target)
                        {
                            if (target.CharacterType == CharacterType.PLAYER)
                            {
                                if (isPlayer)
                                    continue;
                                isPlayer = true;
                            }
                            if (stepVO.islook == 1)
                                target.LookTo(p1);
                            hitedVo = FightCalculate.GetFlightResult(character.DataVo, target.DataVo, _skillVO);

                            target.OnBeHiter(_skillVO, hitedVo);
                        }
                    }
                }
            }
            else
            {
                // A non-zero mod uses the same capsule sweep but only its first hit.
                p1 = transform.position;
                p2 = p1 + transform.forward * _skillVO.attarea;
                if (Physics.CapsuleCast(p1, p2, _skillVO.radius, transform.forward, out hitInfo, _skillVO.attarea, layerMask.value))
                {
                    target = GetTargetCharacter(hitInfo.collider.gameObject);
                    if (null != target)
                    {
                        if (stepVO.islook == 1)
                            target.LookTo(p1);
                        hitedVo = FightCalculate.GetFlightResult(character.DataVo, target.DataVo, _skillVO);

                        target.OnBeHiter(_skillVO, hitedVo);
                    }
                }
            }
        }

        /// <summary>
        /// Muzzle effect transform under gunTrans and its BasicEffect, reused across weapon steps
        /// and stopped by Stop.
        /// </summary>
        Transform _fireTrans;
        BasicEffect _fireCls;
        /// <summary>
        /// Duration of the current step after any obstacle shortening; it times both tweens and
        /// OneStepOver.
        /// </summary>
        float stepTime = 0f;
        bool isPlayer = false;

        #region 被动状态

        /// <summary>
        /// Effect transform of the latest type 7 step.
        /// </summary>
        private Transform _effTrans;
        /// <summary>
        /// Passive-effect state, kept apart from the sequence fields so a passive effect does not
        /// replace the running step's effect references.
        /// </summary>
        ActVO _bActVo;
        ActStepVO _bStepVo;
        GameObject _bEffObj;
        BasicEffect _bEffect;
        /// <summary>
        /// 播放被动技能
        /// 因为被动技能作用与人物本身，所以采用动画act表来播放
        /// </summary>
        /// <param name="skillVO"></param>
        public override void Passive(BrateLix.Scene.VO.Skill.SkillVo skillVO)
        {
            // Plays only the effect of step 1 of the skill's act: no animator, hit, timer or step
            // chain. It is stopped after a non-zero effectlife, and since it is not added to
            // effList, Stop does not end it.
            if (null == skillVO)
                return;
            _bActVo = ActHitManager.Instance.GetActVOById(skillVO.actid);
            if(null != _bActVo && null != _bActVo.actSteps)
            {
                _bStepVo = _bActVo.actSteps[1];
                if (_bStepVo.effect != "0")
                {
                    
                    fireTrans.localPosition = _bStepVo.effectPos;
                    if (RoleManager.Instance.roleBaseInfo.isVip && ownerTag == "Player")
                        _bEffObj = EffectManager.Instance.ShowEffect(fireTrans.position, _bStepVo.vipeffect, transform.forward, _bStepVo.isworld == 1);
                    else
                        _bEffObj = EffectManager.Instance.ShowEffect(fireTrans.position, _bStepVo.effect, transform.forward, _bStepVo.isworld == 1);

                    _bEffect = _bEffObj.GetComponent<BasicEffect>();
                    if(_bStepVo.effectlife != 0f)
                    {
                        _bEffect.Stop(_bStepVo.effectlife);
                    }
                }
            }
        }
        #endregion
    }
}
