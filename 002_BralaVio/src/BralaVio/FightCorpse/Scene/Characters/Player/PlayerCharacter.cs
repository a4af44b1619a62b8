/*
 * Drives the player's soldier. Awake builds the rigidbody, colliders, camera follow and the move
 * and attack controllers, and reads the weapon, bullet and speed values from the role data that
 * later methods rely on. Joystick input reaches OnPlayerMoveByJoy and OnFire. Automatic mode,
 * switched by SetAutoFlight, hands movement to a NavMeshAgent through DoMove and firing to
 * DoAttack. Both fire paths share _fireTime, _bulletSpeed, isChangeClip, isInFire and isStoped, so
 * a shot starts only when enough time has passed and no reload is running, and an empty magazine
 * starts the reload action that ResetClip later refills. LockPlayerInput and UnLockPlayerInput
 * keep one counter per input kind, trigger contacts with drops show HUD text or a reward window,
 * and OnDie locks everything once and reports the death to the current scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using BralaVio.FightCorpse.Scene.Animations.Player;
using BralaVio.FightCorpse.Common;
using BrateLix.Resources;
using BrateLix.Scene;
using BrateLix.Scene.Animations;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.CameraControll;
using BrateLix.Scene.Characters;
using BrateLix.Scene.Skill;
using BrateLix.Scene.VO;
using BrateLix.Scene.VO.BackPack;
using BrateLix.Scene.VO.Fight;
using BrateLix.Scene.VO.Player;
using BrateLix.Scene.VO.Skill;
using BralaVio.FightCorpse.Scene.State;
using BralaVio.FightCorpse.Scene.Drop;
using BralaVio.FightCorpse.HUD.Windows;
using BralaVio.FightCorpse.VO.Goods;
using BralaVio.FightCorpse.Audio;
using BralaVio.FightCorpse.Scene.Flight;
using BralaVio.FightCorpse.HUD.DelegateClass;
using BralaVio.FightCorpse.Scene.State.CommandState;


namespace BralaVio.FightCorpse.Scene.Characters.Player
{
    /// <summary>
    /// Adds player-only input, weapon and reward handling to Character. Awake uses a scene Joystick
    /// and the main camera's CameraFollow without null checks, so both must exist before this
    /// component wakes.
    /// </summary>
    public class PlayerCharacter : Character
    {
        /// <summary>
        /// Found in Awake. Its reload event is wired to ChangeClipRequest, and ShowBulletNum writes
        /// the bullet count to it.
        /// </summary>
        public Joystick attackPanel;
        /// <summary>
        /// May be null; OnBeHiter checks for that before refreshing the health display.
        /// </summary>
        private KillBoldPanel killBold = null;
        private CameraController cameraController = null;
        /// <summary>
        /// Turns joystick direction, look direction and attack rotation into motion. It is locked
        /// and unlocked together with mMoveController.
        /// </summary>
        public CharacterMoveState mCharacterMoveState = null;
        public virtual PlayerAnimationCtrl AnimationContrl
        {
            // Casts the base controller, which Awake sets to a PlayerAnimationCtrl.
            get { return (PlayerAnimationCtrl)_animationContrl; }
        }

        /// <summary>
        /// Current speed. Firing and reloading set it to half of baseSpeed, and StopFire or
        /// ResetClip restore it.
        /// </summary>
        public override float moveSpeed
        {
            get { return _moveSpeed; }
        }

        public override float baseSpeed
        {
            get { return _baseSpeed; }
        }

        /// <summary>
        /// The next four values come from the weapon type's entry in Awake. weaponSkillId is the
        /// skill each shot plays, upGunId is the action OnFire plays before its first shot,
        /// weaponType is the gun subtype checked before a shot starts, and changeActId is the
        /// reload action.
        /// </summary>
        private int weaponSkillId = 0;
        private int upGunId = 0;
        private int weaponType = 0;
        private int changeActId = 0;
        /// <summary>
        /// Positions passed with each shot. The gun body part sets them, and a fitted muffler part,
        /// if found, replaces both.
        /// </summary>
        private Vector3 weaponPos;
        private Vector3 firePos;

        private PlayerMoveController mMoveController;
        private AttackController mAttackController;
        /// <summary>
        /// Number of active locks per input kind, kept by AddLockValue and DelLockValue.
        /// </summary>
        private Dictionary<InputType, int> mInputLockDic;

        /// <summary>
        /// True while the action player runs, which covers shots and reloads as well as skills.
        /// </summary>
        public bool isInSkill
        {
            get { return _skillAct.playing; }
        }

        public int curDioLogNPC;
        public int moveToTargetId;

        private float lastJinZhanTime = 0f;

        public PlayerCharacter()
        {
            nickNameColor = Color.blue;
        }
        private float _moveSpeed = 0;
        private float _baseSpeed = 0;
        /// <summary>
        /// Used as the minimum number of seconds between shots. A shot needs Time.time - _fireTime
        /// to be at least this value, so with 0.2 and a last shot at 10.0 the next shot can fire
        /// from 10.2.
        /// </summary>
        private float _bulletSpeed = 0;
        private float _fireTime = 0f;
        /// <summary>
        /// Magazine size: base role bullets plus attribute bullets, so 30 + 5 gives 35. Awake and
        /// SwitchWeapon copy it into both the current and total counts.
        /// </summary>
        private int _totalBullet = 0;
        /// <summary>
        /// Physics and collider setup runs first, then base.Awake, then the controllers. The weapon
        /// values read at the end must be in place before any fire call uses them.
        /// </summary>
        public override void Awake()
        {
            tr = transform;
            // Adds a rigidbody when none exists, so the settings below have one to act on.
            if (rigidbody == null)
            {
                gameObject.AddComponent<Rigidbody>();
            }
            rigidbody.useGravity = true;
            rigidbody.freezeRotation = true;
            rigidbody.interpolation = RigidbodyInterpolation.Interpolate;

            //设置不允许X,Z轴翻转
            rigidbody.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionY;

            //player
            CapsuleCollider capsuleCollider = gameObject.GetComponent<CapsuleCollider>();
            // A capsule is added only when the prefab has none. In PvP a second, wider body
            // capsule is added as well. The narrow size, offset and frictionless material below go
            // only to the first capsule.
            if (capsuleCollider == null)
            {
                capsuleCollider = gameObject.AddComponent<CapsuleCollider>();
                if (BralaVio.FightCorpse.Scene.Flight.FightCalculate.isPvP)
                {
                    CapsuleCollider bodyCapsuleCollider = gameObject.AddComponent<CapsuleCollider>();
                    bodyCapsuleCollider.radius = 0.5f;
                    bodyCapsuleCollider.height = 1;
                    bodyCapsuleCollider.center = new Vector3(0, 0.5f, 0);
                }
            }
            capsuleCollider.radius = 0.2f;
            capsuleCollider.height = 1.7f;
            capsuleCollider.center = new Vector3(0, 1f, 0.1f);
            capsuleCollider.material = ResourcesManager.Instance.LoadPhysicMaterial("Frictionless");
            // The base class uses this layer and tag to find monster targets.
            _enmenyLayer = 1 << LayerMask.NameToLayer("Monster");
            _enmenyTag = "Monster";
            // Used without a null check, so a Joystick must exist in the scene. ShowBulletNum does
            // check for null.
            attackPanel = GameObject.FindObjectOfType<Joystick>();
            attackPanel.ResetClipDelegateEvent = new DelegateEvent(ChangeClipRequest);
            killBold = GameObject.FindObjectOfType<KillBoldPanel>();
            mInputLockDic = new Dictionary<InputType, int>();
            base.Awake();
            // Snaps the camera to the player and makes it follow this transform.
            Camera.main.transform.position = gameObject.transform.position;
            Camera.main.GetComponent<CameraFollow>().target = gameObject.transform;
            _animationContrl = new PlayerAnimationCtrl();
            _animationContrl.Initialize(this);

            //添加移动控制
            mMoveController = gameObject.AddComponent<PlayerMoveController>();
            mMoveController.owner = this;

            mCharacterMoveState = AddState<CharacterMoveState>();
            mCharacterMoveState.owner = this;

            //添加攻击控制
            mAttackController = gameObject.AddComponent<AttackController>();
            mAttackController.owner = this;
            SetAttackType(AttackType.HalfAuto);
            Camera.main.GetComponent<CameraFollow>().SetPosition(tr);

            // The gun body's goods entry gives the subtype, and the subtype maps to the shot,
            // reload and raise-gun action ids.
            GoodsBasic weaponConfig = GoodsListManage.Instance.getBasicGood(RoleManager.Instance.roleBaseInfo.gunBodyId);
            weaponType = weaponConfig.subtype;
            WeaponTypeVO vo = Type2SkillIdManager.Instance.GetVOByType(weaponType);
            weaponSkillId = vo.skillid;
            changeActId = vo.changeClipId;
            upGunId = vo.upgunid;
            // Fills the magazine only when a weapon is already equipped. SwitchWeapon does the
            // same later.
            _totalBullet = RoleManager.Instance.roleBaseInfo.bullet_num + RoleManager.Instance.roleBaseInfo.attributeVo.bullet_num;
            if (_currentWeapon != null)
            {
                _currentWeapon.CurBullet = _totalBullet;
                _currentWeapon.TotalBullet = _totalBullet;
            }
            //枪孔，开火点位置
            PartVO weaponVO = weaponConfig.GetPartById(RoleManager.Instance.roleBaseInfo.gunBodyId);
            if (weaponVO != null)
            {
                weaponPos = weaponVO.holePos;
                firePos = weaponVO.firePos;
            }
            // A muffler id of zero means no muffler is fitted.
            if (RoleManager.Instance.roleBaseInfo.mufflerId != 0)
            {
                weaponVO = weaponConfig.GetPartById(RoleManager.Instance.roleBaseInfo.mufflerId);
                if (weaponVO != null)
                {
                    weaponPos = weaponVO.holePos;
                    firePos = weaponVO.firePos;
                }
            }

            // Bone path to the gun attachment in the rig. FindChild returns null when the path
            // does not match.
            gunTrans = transform.FindChild("B_root/Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 Spine1/Bip001 Neck/Bip001 R Clavicle/Bip001 R UpperArm/Bip001 R Forearm/Bip001 R Hand/B_gun");

            // Both speeds start equal. _moveSpeed is later halved while shooting and restored from
            // _baseSpeed.
            _moveSpeed = RoleManager.Instance.roleBaseInfo.speed;
            _baseSpeed = RoleManager.Instance.roleBaseInfo.speed;
            _bulletSpeed = RoleManager.Instance.roleBaseInfo.weapon_speed;

            // Registers the nearest-monster search with the weapon delegate. Destroy removes it
            // again.
            DelegateWeapon.Instance.AddFindTarget(FindAttackTarget);

            // Only a newly added agent gets these settings. An existing agent keeps its own
            // values, including its speed.
            navMeshAgent = GetComponent<NavMeshAgent>();
            if (navMeshAgent == null)
            {
                navMeshAgent = (NavMeshAgent)gameObject.AddComponent<NavMeshAgent>();
                navMeshAgent.stoppingDistance = 0;
                navMeshAgent.speed = moveSpeed;
                navMeshAgent.angularSpeed = 360;
                navMeshAgent.acceleration = 80;
            }
        }

        /// <summary>
        /// Auto mode is the starting state. SetAutoFlight switches between it and joystick control.
        /// </summary>
        private bool _isAutoFlight = true;
        public bool isAutoFlight
        {
            get
            {
                return _isAutoFlight;
            }
        }

        /// <summary>
        /// Does nothing when the mode is unchanged. Entering auto mode unlocks the AI controller
        /// and freezes the rigidbody's position, so only the NavMeshAgent moves the player. Leaving
        /// it stops movement and fire, locks the AI, and frees X and Z for physics-driven joystick
        /// movement. The agent is enabled only in auto mode, and StopMove checks that before
        /// touching it.
        /// </summary>
        public void SetAutoFlight(bool isAuto)
        {
            if (_isAutoFlight == isAuto)
            {
                return;
            }
            _isAutoFlight = isAuto;
            mCharacterMoveState.stopRun = isAuto;
            if (_isAutoFlight)
            {
                mPlayerAIController.UnLock();
                rigidbody.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ;
            }
            else
            {
                StopMove();
                StopAttack();
                mPlayerAIController.Lock();
                rigidbody.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionY;
            }
            navMeshAgent.enabled = isAutoFlight;
            
        }

        /// <summary>
        /// SetAutoFlight calls this without a null check, so it must be assigned before the mode
        /// changes.
        /// </summary>
        public PlayerAIController mPlayerAIController;

        NavMeshAgent navMeshAgent;

        /// <summary>
        /// Path movement for auto mode. It is ignored during a skill or while a shot or hit action
        /// plays. A move that starts while attacking ends the attack first, then plays the run
        /// animation and sends the agent to target.
        /// </summary>
        public override void DoMove(Vector3 target)
        {
            if (isSkilling)
            {
                return;
            }

            if (_skillAct.playing || _skillHit.playing)
            {
                return;
            }

            if (!isStoped)
            {
                StopAttack();
            }

            _animationContrl.Move(MOVE_TYPE.RUN);

            navMeshAgent.SetDestination(target);
        }

        /// <summary>
        /// Resets acceleration to the value Awake gives a new agent, then halts it. A missing or
        /// disabled agent is left alone.
        /// </summary>
        public override void StopMove()
        {
            if (navMeshAgent != null && navMeshAgent.enabled)
            {
                navMeshAgent.acceleration = 80f;
                navMeshAgent.Stop();
            }
        }

        /// <summary>
        /// Fire for auto mode, called repeatedly. With an empty magazine it starts the reload
        /// action instead of shooting. Otherwise subtype 101 may start a shot only when no action
        /// is playing, while other subtypes may also shoot while isInFire. Every shot must pass the
        /// _bulletSpeed interval check and halves the move speed.
        /// </summary>
        public override void DoAttack()
        {
            if (isSkilling)
            {
                return;
            }

            // Set before the reload check, so a later StopAttack still runs its reset.
            isStoped = false;

            if (isChangeClip)
            {
                return;
            }

            // Enters when no action is playing, or when the playing action is our own shooting.
            if (!_skillAct.playing || isInFire)
            {

                // Only exactly zero starts a reload here. CurBullet removes one bullet per call
                // and stops the action at zero.
                if (_currentWeapon.CurBullet == 0)
                {
                    
                    _animationContrl.Attacking = true;
                    isChangeClip = true;
                    _skillAct.Stop();
                    _skillAct.ChangeClip(changeActId);
                }
                else
                {
                    shutting = weaponType != 101 || !_skillAct.playing;
                    if (shutting && _bulletSpeed <= Time.time - _fireTime)
                    {
                        _fireTime = Time.time;
                        _moveSpeed = _baseSpeed * 0.5f;
                        _animationContrl.Attacking = true;
                        isInFire = true;
                        _skillAct.UseAction(weaponSkillId, weaponPos, firePos, _animationContrl.moving);
                    }
                }


            }
        }

        /// <summary>
        /// Marks the stop first so ResetClip also restores speed and attack state. A reload in
        /// progress is ended by refilling the magazine before StopFire clears the fire flags.
        /// </summary>
        public override void StopAttack()
        {
            isStoped = true;
            if (isChangeClip)
            {
                ResetClip();
            }
            StopFire();
            
        }

        /// <summary>
        /// Copied to the move state as attackRote on each non-ignored OnFire call.
        /// </summary>
        public bool isLockTarget = false;

        /// <summary>
        /// Nearest live monster from the last FindAttackTarget, or null.
        /// </summary>
        protected Character curTarget = null;

        /// <summary>
        /// Whether the weapon may start a shot now; it is recomputed before each shot.
        /// </summary>
        private bool shutting = false;

        /// <summary>
        /// True from the start of a reload until ResetClip or StopFire. Shooting is blocked while
        /// it is true.
        /// </summary>
        private bool isChangeClip = false;

        /// <summary>
        /// True once firing stops. ResetClip then also restores speed and clears the attack flag.
        /// </summary>
        private bool isStoped = false;

        /// <summary>
        /// Set once the first joystick fire input has played the raise-gun action. Shots start on
        /// later calls, and the flag clears when firing stops or a reload starts.
        /// </summary>
        private bool isUpGun = false;

        /// <summary>
        /// Scans a 30-unit sphere on the Monster layer for colliders tagged Monster, skips dead or
        /// spawning ones, and turns toward the closest one kept. The starting minDis of 1000 is
        /// larger than any distance inside the radius.
        /// </summary>
        private void FindAttackTarget()
        {
            if (transform == null)
            {
                return;
            }
            curTarget = null;
            LayerMask mask = 1 << LayerMask.NameToLayer("Monster");
            Collider[] cols = Physics.OverlapSphere(transform.position, 30f, mask);
            float minDis = 1000f;
            GameObject target = null;
            float dis = 0;
            foreach (var col in cols)
            {
                dis = Vector3.Distance(col.transform.position, transform.position);
                if (dis < minDis)
                {
                    target = col.transform.gameObject;
                    if (target.tag == "Monster")
                    {
                        // Each Monster-tagged collider must carry a CharacterTran that points at
                        // its character.
                        Character candidate = target.GetComponent<CharacterTran>().character;
                        if (candidate.IsDeath || candidate.IsBirth)
                        {
                            continue;
                        }
                        else
                        {
                            curTarget = candidate;
                            minDis = dis;
                        }
                    }
                }
            }

            if (curTarget != null)
            {
                LookTo(curTarget.transform.position);
            }
        }

        /// <summary>
        /// Rotation goes through the move state rather than the base class.
        /// </summary>
        public override void LookTo(Vector3 point)
        {
            mCharacterMoveState.LookTo(point);
        }

        #region UserSkill
        /// <summary>
        /// Cancels the shot or reload in progress without refilling, aims at the nearest monster,
        /// then runs the base skill. In auto mode the agent is also halted.
        /// </summary>
        public override void UserSkill(int skillId, int level)
        {
            _skillAct.Stop();
            isChangeClip = false;
            FindAttackTarget();
            isSkilling = true;
            base.UserSkill(skillId, level);

            if (_isAutoFlight)
            {
                StopMove();
            }
        }
        #endregion


        /// <summary>
        /// Joystick fire input, where rote is the stick angle or TileUtil.STOP_ATTACK. It is
        /// ignored while a hit action plays and in auto mode. The first non-stop call only plays
        /// the raise-gun action. Later calls shoot, limited by the _bulletSpeed interval, and an
        /// empty magazine starts a reload once no action is playing. Each non-stop call passes the
        /// angle and the halved speed to the move state.
        /// </summary>
        public override void OnFire(float rote)
        {
            if (_skillHit == null || _skillHit.playing || _isAutoFlight)
            {
                return;
            }


            // Truncated to int only for the stop comparison; the move state still gets the full
            // float angle.
            int whichRote = (int)rote;
            mCharacterMoveState.attackRote = isLockTarget;
            mCharacterMoveState.AttackRoteTo(rote);

            if (whichRote != TileUtil.STOP_ATTACK)
            {
                isStoped = false;
                _moveSpeed = _baseSpeed * 0.5f;
                _animationContrl.Attacking = true;
                mCharacterMoveState.SetSpeed(_moveSpeed);
                if (!isChangeClip)
                {
                    if (isUpGun)
                    {
                        if (!_skillAct.playing || isInFire)
                        {
                            shutting = weaponType != 101 || !_skillAct.playing;
                            if (shutting && _bulletSpeed <= Time.time - _fireTime)
                            {

                                // At zero or below, a reload starts only after the current action
                                // has ended. Until then the call does nothing.
                                if (_currentWeapon.CurBullet <= 0)
                                {
                                    if (!_skillAct.playing)
                                    {

                                        isUpGun = false;
                                        isChangeClip = true;
                                        _skillAct.ChangeClip(changeActId);
                                    }
                                }
                                else
                                {
                                    _fireTime = Time.time;
                                    isInFire = true;
                                    _skillAct.UseAction(weaponSkillId, weaponPos, firePos, _animationContrl.moving);
                                }

                            }
                        }
                    }
                    else
                    {
                        _skillAct.JustAct(upGunId);
                        isUpGun = true;
                    }
                }
            }
            else
            {
                // Stop input ends the raised-gun state. It stops fire only when no reload is
                // running, so a running reload is left untouched.
                isUpGun = false;
                isStoped = true;
                if (!isChangeClip) StopFire();
                mCharacterMoveState.SetSpeed(_moveSpeed);
            }
        }

        /// <summary>
        /// Removes one bullet, stops the action when the magazine empties, then refreshes the
        /// displayed count. At zero, the next DoAttack or OnFire call starts a reload.
        /// </summary>
        public override void CurBullet()
        {
            _currentWeapon.CurBullet -= 1;
            if (_currentWeapon.CurBullet == 0)
            {
                _skillAct.Stop();
            }
            ShowBulletNum();
        }

        #region Fire
        /// <summary>
        /// Clears the fire and reload flags, restores full speed and tells the move state to stop
        /// attack rotation. Clearing isChangeClip here does not refill the magazine; StopAttack
        /// refills through ResetClip before calling this.
        /// </summary>
        protected override void StopFire()
        {
            base.StopFire();
            _moveSpeed = _baseSpeed;
            isInFire = false;
            isChangeClip = false;
            _animationContrl.StopMove();
            _animationContrl.StopAttack();
            mCharacterMoveState.SetSpeed(_moveSpeed);
            mCharacterMoveState.AttackRoteTo(TileUtil.STOP_ATTACK);
        }
        #endregion

        public override void OnStopMove()
        {
            base.OnStopMove();
        }

        #region 禁止移动
        /// <summary>
        /// Locking takes one counted MOVE input lock and unlocking releases one. A zero newPosition
        /// keeps the current move target.
        /// </summary>
        public override void LockMove(bool isLock, Vector3 newPosition)
        {
            base.LockMove(isLock, newPosition);
            if (isLock)
            {
                mCharacterMoveState.Lock();
                LockPlayerInput(InputType.MOVE);
            }
            else
            {
                UnLockPlayerInput(InputType.MOVE);
                mCharacterMoveState.UnLock();
            }
            if (newPosition != Vector3.zero)
            {
                mCharacterMoveState.movementTarget = newPosition;
            }
        }

        /// <summary>
        /// Moves the transform directly, bypassing the agent and the move state.
        /// </summary>
        public override void SetPosition(Vector3 newPosition)
        {
            tr.position = newPosition;
        }
        #endregion

        protected override void GetEffectMsg(SkillVo skillVO)
        {
            _buffEffectVO = BuffEffectManager.Instance.GetBuffEffectVO(skillVO.buffEffect, 0);
        }

        /// <summary>
        /// Null skills are ignored before they reach the base class.
        /// </summary>
        public override void AddBuffer(SkillVo skillVO)
        {
            if (skillVO == null)
            {
                return;
            }

            base.AddBuffer(skillVO);
        }

        /// <summary>
        /// After the switch, both counts are reset to the magazine size from Awake and shown.
        /// </summary>
        public override void SwitchWeapon(int id)
        {
            base.SwitchWeapon(id);
            _currentWeapon.CurBullet = _totalBullet;
            _currentWeapon.TotalBullet = _totalBullet;
            ShowBulletNum();
        }

        /// <summary>
        /// Only hits with positive damage refresh the health display.
        /// </summary>
        public override void OnBeHiter(SkillVo skillvo, HitedVo hitedVo)
        {
            base.OnBeHiter(skillvo, hitedVo);
            if (killBold && hitedVo.damage > 0)
            {
                killBold.ShowBlod(_dataVo.hp, _dataVo.maxHp);
            }
        }

        /// <summary>
        /// Ignored after death. Otherwise it unlocks the move state on every call before moving.
        /// </summary>
        public void OnPlayerMoveByJoy(Vector3 dir)
        {
            if (isdied)
            {
                return;
            }
            mCharacterMoveState.UnLock();
            mCharacterMoveState.DoMoveByJoy(dir);
        }

        /// <summary>
        /// Setting the data also adds the passive skills and copies the six anti_ values from the
        /// role data. A null value skips both.
        /// </summary>
        public override LiveThingVo DataVo
        {
            set
            {
                base.DataVo = value;
                if (_dataVo != null)
                {
                    _dataVo.AddPassiveSkill(SkillManager.Instance.bdSkills());
                    _dataVo.anti_1 = RoleManager.Instance.roleBaseInfo.tjbq_anti;
                    _dataVo.anti_2 = RoleManager.Instance.roleBaseInfo.wxcfq_anti;
                    _dataVo.anti_3 = RoleManager.Instance.roleBaseInfo.sdq_anti;
                    _dataVo.anti_4 = RoleManager.Instance.roleBaseInfo.qjq_anti;
                    _dataVo.anti_5 = RoleManager.Instance.roleBaseInfo.jjbq_anti;
                    _dataVo.anti_6 = RoleManager.Instance.roleBaseInfo.cfq_anti;
                }
            }
            get
            {
                return _dataVo;
            }
        }

        public virtual void Passive(SkillVo skillVo)
        {
        }

        public override void OnBleed(HitedVo hitedVo)
        {
            OnBleed(hitedVo, true);
        }

        /// <summary>
        /// Last drop touched and the player's position at that moment, both read by wait.
        /// </summary>
        private DropItem drop;
        private Vector3 vet3;
        /// <summary>
        /// Pickups carry the Death tag. The drop is tweened to the player over 0.4 seconds, a
        /// message is chosen by drop.type, and OnTouch is called. Types 1 to 4 and 7 show a count
        /// and 6 shows the goods name. Type 8 sets BaseAIController.isStop and opens a reward
        /// window chosen by dropVo.id. Other types show nothing but are still touched.
        /// </summary>
        public new void OnTriggerEnter(Collider collider)
        {
            if (collider.CompareTag("Death"))
            {
                GameObject snapObject = collider.gameObject;
                if (snapObject != null)
                {
                    vet3 = gameObject.transform.position;
                    iTween.MoveTo(snapObject, vet3, 0.4f);
                    BralaVio.FightCorpse.Scene.Drop.DropItemType child = snapObject.GetComponent<BralaVio.FightCorpse.Scene.Drop.DropItemType>();
                    if (child != null)
                    {
                        drop = child.classType;
                        switch (drop.type)
                        {
                            case 1:
                                ShowHUDText(LanguageManager.Instance.GetValueByKey("gold").Replace("%count%", drop.count.ToString()));
                                break;
                            case 2:
                                ShowHUDText(LanguageManager.Instance.GetValueByKey("atk").Replace("%count%", drop.count.ToString()));
                                break;
                            case 3:
                                ShowHUDText(LanguageManager.Instance.GetValueByKey("blood").Replace("%count%", drop.count.ToString()));
                                break;
                            case 4:
                                ShowHUDText(LanguageManager.Instance.GetValueByKey("def").Replace("%count%", drop.count.ToString()));
                                break;
                            case 6:
                                GoodsBasic goods = GoodsListManage.Instance.getBasicGood(drop.itemVo.goods_id);
                                if (goods != null)
                                {
                                    ShowHUDText(LanguageManager.Instance.GetValueByKey("getgoods").Replace("%name%", goods.goods_name));

                                }
                                break;
                            case 7:
                                ShowHUDText(LanguageManager.Instance.GetValueByKey("getcash").Replace("%count%", drop.count.ToString()));
                                break;
                            case 8:
                                BaseAIController.isStop = true;
                                GameObject go = null;
                                // Ids 10001, 10002 and 10004 each have their own window; any other
                                // id uses DropHaoHua.
                                if (drop.dropVo.id == 10001)
                                {
                                    go = SceneManager.Instance.CurrentSence.ShowWindow("DropJinXi");
                                }
                                else if (drop.dropVo.id == 10002)
                                {
                                    go = SceneManager.Instance.CurrentSence.ShowWindow("DropJinXuan");
                                }
                                else if (drop.dropVo.id == 10004)
                                {
                                    go = SceneManager.Instance.CurrentSence.ShowWindow("DropZongJi");
                                }
                                else
                                {
                                    go = SceneManager.Instance.CurrentSence.ShowWindow("DropHaoHua");
                                }
                                if (go != null)
                                {
                                    // The opened window must carry a DropBoxWindow.
                                    DropBoxWindow dropbox = go.GetComponent<DropBoxWindow>();
                                    dropbox.Show(drop.dropVo);
                                }
                                break;
                        }
                        StartCoroutine(wait(0.5f));
                    }
                }
            }
        }

        /// <summary>
        /// StartCoroutine runs this up to its first yield at once, so OnTouch gets the current
        /// pickup's drop and position.
        /// </summary>
        private IEnumerator wait(float time)
        {
            drop.OnTouch(vet3);
            yield return 0;
        }

        #region 锁定与解锁玩家输入
        /// <summary>
        /// Each kind in the mask has its own counter. ALL expands to MOVE plus ATTACK_ALL, and
        /// ATTACK_ALL expands to the three attack kinds. So locking ALL raises MOVE, ATTACK_MAIN,
        /// ATTACK_JINZHANG and ATTACK_GUNDONG by one each. Locking ATTACK_MAIN also sends a stop
        /// fire input, so shooting ends at once.
        /// </summary>
        public override void LockPlayerInput(InputType value)
        {
            InputType lockValue = value;
            if ((lockValue & InputType.ALL) == InputType.ALL)
            {
                lockValue = InputType.MOVE | InputType.ATTACK_ALL;
            }
            if ((lockValue & InputType.MOVE) == InputType.MOVE)
            {
                AddLockValue(InputType.MOVE);
                mMoveController.Lock();
                mCharacterMoveState.Lock();
            }
            if ((lockValue & InputType.ATTACK_ALL) == InputType.ATTACK_ALL)
            {
                lockValue = InputType.ATTACK_MAIN | InputType.ATTACK_JINZHANG | InputType.ATTACK_GUNDONG;
            }
            if ((lockValue & InputType.ATTACK_MAIN) == InputType.ATTACK_MAIN)
            {
                AddLockValue(InputType.ATTACK_MAIN);
                mAttackController.LockInput(InputType.ATTACK_MAIN);
                OnFire((float)TileUtil.STOP_ATTACK);
            }
            if ((lockValue & InputType.ATTACK_JINZHANG) == InputType.ATTACK_JINZHANG)
            {
                AddLockValue(InputType.ATTACK_JINZHANG);
                mAttackController.LockInput(InputType.ATTACK_JINZHANG);
            }
            if ((lockValue & InputType.ATTACK_GUNDONG) == InputType.ATTACK_GUNDONG)
            {
                AddLockValue(InputType.ATTACK_GUNDONG);
                mAttackController.LockInput(InputType.ATTACK_GUNDONG);
            }

        }

        /// <summary>
        /// Mirrors the lock expansion. A controller is unlocked only when that kind's counter
        /// reaches zero: after two MOVE locks, the first unlock keeps movement locked and the
        /// second frees it. Kinds that were never locked count as free.
        /// </summary>
        public override void UnLockPlayerInput(InputType value)
        {
            InputType lockValue = value;
            if ((lockValue & InputType.ALL) == InputType.ALL)
            {
                lockValue = InputType.MOVE | InputType.ATTACK_ALL;
            }
            if ((lockValue & InputType.MOVE) == InputType.MOVE && DelLockValue(InputType.MOVE))
            {

                mMoveController.UnLock();
                mCharacterMoveState.UnLock();
            }
            if ((lockValue & InputType.ATTACK_ALL) == InputType.ATTACK_ALL)
            {
                lockValue = InputType.ATTACK_MAIN | InputType.ATTACK_JINZHANG | InputType.ATTACK_GUNDONG;
            }
            if ((lockValue & InputType.ATTACK_MAIN) == InputType.ATTACK_MAIN && DelLockValue(InputType.ATTACK_MAIN))
            {
                mAttackController.UnLockInput(InputType.ATTACK_MAIN);
            }
            if ((lockValue & InputType.ATTACK_JINZHANG) == InputType.ATTACK_JINZHANG && DelLockValue(InputType.ATTACK_JINZHANG))
            {
                mAttackController.UnLockInput(InputType.ATTACK_JINZHANG);
            }
            if ((lockValue & InputType.ATTACK_GUNDONG) == InputType.ATTACK_GUNDONG && DelLockValue(InputType.ATTACK_GUNDONG))
            {
                mAttackController.UnLockInput(InputType.ATTACK_GUNDONG);
            }

        }

        /// <summary>
        /// Starts a missing kind at 0, then adds one.
        /// </summary>
        private void AddLockValue(InputType value)
        {
            if (!mInputLockDic.ContainsKey(value))
            {
                mInputLockDic.Add(value, 0);
            }
            mInputLockDic[value] = mInputLockDic[value] + 1;
            
        }

        /// <summary>
        /// Returns true when the kind is no longer locked. An extra unlock leaves the count at 0
        /// instead of going negative.
        /// </summary>
        private bool DelLockValue(InputType value)
        {
            if(!mInputLockDic.ContainsKey(value))
            {
                return true;
            }
            mInputLockDic[value] = mInputLockDic[value] - 1;
            if (mInputLockDic[value] < 0)
            {
                mInputLockDic[value] = 0;
            }
            if (mInputLockDic[value] == 0)
            {
                return true;
            }
            return false;
        }
        #endregion

        /// <summary>
        /// 设置攻击类型
        /// </summary>
        public void SetAttackType(AttackType type)
        {
            // Ignored until Awake has created the controller.
            if (mAttackController != null)
            {
                mAttackController.AttackType = type;
            }
        }

        /// <summary>
        /// Set once by OnDie; afterwards joystick movement is ignored.
        /// </summary>
        private bool isdied = false;

        /// <summary>
        /// Runs only once. It stops the move state and controllers, plays the death animation, runs
        /// the base death, and takes a MOVE lock. It then makes the body kinematic so physics no
        /// longer moves it, plays one of two sounds chosen by the sex field, and reports Id to the
        /// scene. _dataVo must be a PlayerBaseVo for the cast.
        /// </summary>
        public override void OnDie()
        {
            if (isdied)
            {
                return;
            }
            isdied = true;
            mCharacterMoveState.Lock();
            mMoveController.enabled = false;
            mAttackController.Unload();
            mAttackController.enabled = false;
            _animationContrl.OnDie();
            base.OnDie();
            LockMove(true, Vector3.zero);
            if (rigidbody != null)
            {
                rigidbody.isKinematic = true;
            }
            if (((PlayerBaseVo)_dataVo).sex == 1)
            {
                AudioManager.Instance.PlaySound(SoundsManager.Instance.GetAudioVoById(1105), gameObject);
            }
            else
            {
                AudioManager.Instance.PlaySound(SoundsManager.Instance.GetAudioVoById(1164), gameObject);
            }
            SceneManager.Instance.CurrentSence.OnPlayerDeath(Id);

        }


        /// <summary>
        /// Shows current/total, such as 12/30, on the joystick panel when the panel exists.
        /// </summary>
        public void ShowBulletNum()
        {
            if (attackPanel != null)
            {
                attackPanel.UpdateBulletInfo(_currentWeapon.CurBullet.ToString() + "/" + _currentWeapon.TotalBullet.ToString());
            }
        }

        #region Change Clip
        /// <summary>
        /// Refills the magazine and clears the reload flag. Only when firing has stopped does it
        /// also clear the attack flag and restore full speed; otherwise shooting continues at half
        /// speed.
        /// </summary>
        public override void ResetClip()
        {
            base.ResetClip();
            _currentWeapon.CurBullet = _currentWeapon.TotalBullet;
            ShowBulletNum();
            isChangeClip = false;
            if (isStoped)
            {
                isInFire = false;
                _animationContrl.Attacking = false;
                _moveSpeed = _baseSpeed;
                mCharacterMoveState.SetSpeed(_moveSpeed);
            }
        }

        /// <summary>
        /// 战斗触摸，接获点击消息
        /// </summary>
        /// <param name="angle">旋转角度值</param>
        public void SendFireStatus(float angle)
        {
            OnFire(angle);
        }

        /// <summary>
        /// Manual reload from the joystick event. It is skipped in auto mode, while an action or
        /// reload runs, and when the magazine is full. It marks the action as playing right away
        /// and halves the speed, as firing does.
        /// </summary>
        public void ChangeClipRequest()
        {
            if (_isAutoFlight)
            {
                return;
            }
            if (!_skillAct.playing && !isChangeClip && _currentWeapon.CurBullet < _currentWeapon.TotalBullet)
            {

                _animationContrl.Attacking = true;
                isChangeClip = true;
                _skillAct.Stop();
                _skillAct.playing = true;
                _moveSpeed = _baseSpeed * 0.5f;
                _skillAct.ChangeClip(changeActId);
                mCharacterMoveState.SetSpeed(_moveSpeed);
            }
        }
        #endregion

        /// <summary>
        /// Does nothing for the player.
        /// </summary>
        public override void ShowProgressBar(bool isShow)
        {
        }

        /// <summary>
        /// Unregisters the target search so the weapon delegate no longer calls into this player.
        /// </summary>
        public override void Destroy()
        {
            DelegateWeapon.Instance.RemoveFindTarget(FindAttackTarget);
            base.Destroy();
        }

        /// <summary>
        /// Drop messages use a fixed gold-yellow colour: 251, 216, 96 on the 0 to 255 scale.
        /// </summary>
        private void ShowHUDText(String text)
        {
            ShowHUDText(text, new Color(251f / 255f, 216f / 255f, 96f / 255f));
        }
    }
}
