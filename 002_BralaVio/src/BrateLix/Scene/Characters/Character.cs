/*
 * Base scene character for players and monsters. Awake builds the floating damage text and the
 * head bar under HUDRoot, and Start adds the act and hit skill components. A hit reported by the
 * server then passes through OnBeHiter and OnBleed, which update hp, float damage text, flash the
 * mesh red, refresh the health bar and finally call OnDie. Buffs are stored on the LiveThingVo and
 * shown as named child effects; the VO calls back into RemoveBuff, OnBleed and AddHp through hooks
 * wired in the DataVo setter, and Update re-checks buffs once a second. Most movement, attack and
 * input methods are empty virtual hooks for subclasses to fill.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BralaVio.FightCorpse.Scene.Effect;
using BralaVio.FightCorpse.Common;
using BrateLix.Resources;
using BrateLix.HUD;
using BrateLix.HUD.Windows;
using BrateLix.Scene.Skill;
using BrateLix.Scene.VO;
using BrateLix.Scene.VO.Fight;
using BrateLix.Scene.Common;
using BrateLix.Scene.Animations;
using BrateLix.Scene.Weapon;
using BrateLix.Scene.VO.Skill;
namespace BrateLix.Scene.Characters
{
    public class Character : SenceObject
    {
        /// <summary>
        /// Update and FixedUpdate call these when they are set, so states or controllers can run
        /// per-frame logic without their own MonoBehaviour loop.
        /// </summary>
        public DelegateEvent OnUpdateDelegate;
        public DelegateEvent OnFixedUpdateDelegate;
        public AnimattionEventDelegateEvent OnAnimattionDelegateEvent;

        /// <summary>
        /// When false, OnBleed still floats damage text but leaves the head health bar untouched.
        /// </summary>
        public bool showBloodBar = true;

        public Transform tr;

        protected Character _huger;
		
		public bool isSkilling;

        public Transform oSide;
    
        /// <summary>
        /// AddState fills this list and GetState searches it. The list is created in Awake, so
        /// AddState must not run before Awake.
        /// </summary>
        public List<BaseCharacterState> mCharacterStateList;
        protected BaseAnimationCtrl _animationContrl;

        protected bool _inView;
        protected float _height;
        protected string _nickName;
        protected string _headTitle;
        protected bool _protected;
        protected bool _isBirth;

        public float AiHeight = 1f;
        public float eyeHeight = 1f;

        /// <summary>
        /// _skillAct runs this character's own skills and _skillHit plays hit reactions. Both are
        /// added in InitSkill during Start, so code that runs earlier sees them as null.
        /// </summary>
        protected BaseSkill _skillAct;
        protected BaseSkill _skillHit;

        protected CharacterHeadHUD _characterHeadHUD;

        protected HUDText mHUDText;
        protected UIFollowTarget mHUDTextFollow;
        protected Color nickNameColor;

        private BoxCollider mBoxCollider;
        protected BaseWeapon _currentWeapon;

        public bool isEnmeny;

        public bool birthed = false;

        protected LayerMask _enmenyLayer;
        protected string _enmenyTag;

        protected bool isCollect = false;
        protected Character collectTarget;

        public Vector3 serverPos;

        public bool isInFire;
		
		public bool isBeHug;

        public bool isShowBirth;

        protected CharacterType _characterType;

        /// <summary>
        /// Set through DataVo so the buff, hit and heal callbacks get wired. While it is null,
        /// IsDeath reports true.
        /// </summary>
        protected LiveThingVo _dataVo;
        protected SkillVo _skillVo;
        public Transform fireTrans;
        public Transform gunTrans;
        /// <summary>
        /// Only GetEffectMsg overrides fill this. It names the child effect object used to find,
        /// reuse and stop a buff effect.
        /// </summary>
        protected BuffEffectVO _buffEffectVO;
		
		/// <summary>
		/// Cached once in Awake and used for the red hit flash and for its reset in Update;
		/// renderers added later are not tinted.
		/// </summary>
		private SkinnedMeshRenderer[] skinnedMeshRenderer;
        public float Height
        {
            get { return _height; }
            set { _height = value; }
        }
    
        public bool InView
        {
            get
            {
                return _inView;
            }
        }
    
        public LayerMask EnmenyLayer
        {
            get { return _enmenyLayer; }
            set { _enmenyLayer = value; }
        }

        public string EnmenyTag
        {
            get { return _enmenyTag; }
            set { _enmenyTag = value; }
        }

        public CharacterType CharacterType
        {
            get { return _characterType; }
            set { _characterType = value; }
        }

        public virtual LiveThingVo DataVo
        {
            get { return _dataVo; }
            set
            {
                // Assigning a VO points its removal, hit and hp-gain callbacks at this character,
                // so buff expiry and damage reach RemoveBuff, OnBleed and AddHp. Assigning null
                // leaves the previous VO's callbacks unchanged.
                _dataVo = value;
                if (_dataVo != null)
                {
                    _dataVo.removeEvent = RemoveBuff;
                    _dataVo.hitEvent = OnBleed;
                    _dataVo.addHpEvent = AddHp;
                    _dataVo.character = this;
                }
            }
        }
    
        public string NickName
        {
            get { return _nickName; }
            set {
                _nickName = value;
            }
        }

        public string HeadTitle
        {
            get { return _headTitle; }
            set { _headTitle = value; }
        }

        public Character Huger
        {
            get { return _huger; }
            set { _huger = value; }
        }

        public bool Protected
        {
            get { return _protected; }
            set { _protected = value; }
        }

        public bool IsBirth
        {
            get { return _isBirth; }
            set { _isBirth = value; }
        }

        public BaseAnimationCtrl AnimationCtrl
        {
            get { return _animationContrl; }
            set {
                _animationContrl = value;
                // Initialize runs on every non-null assignment. AnimationCtrl must be set before
                // Start, because InitSkill reads its Animator.
                if(_animationContrl != null) {
                    _animationContrl.Initialize(this);
                }
            }
        }
        public BaseWeapon CurrentWeapon
        {
            get { return _currentWeapon; }
        }

        public virtual float moveSpeed
        {
            get { return 5.0f; }
        }

        public virtual float baseSpeed
        {
            get { return 5.0f; }
        }

        public virtual bool IsDeath
        {
            get
            {
                // Having no data counts as dead, as does hp of 0 or below; for example hp 1 is
                // alive, while hp 0 or -5 is dead.
                if (_dataVo == null)
                {
                    return true;
                }
                return _dataVo.hp > 0 ? false : true;
            }
        }

        public virtual void Awake()
        {
			skinnedMeshRenderer = GetComponentsInChildren<SkinnedMeshRenderer>();
            CreateFire();
            this.gameObject.AddComponent<CharacterTran>().character = this;
            mBoxCollider = GetComponent<BoxCollider>();
            // Re-enabled here because OnDie disables it.
            if (mBoxCollider != null)
            {
                mBoxCollider.enabled = true;
            }

            mCharacterStateList = new List<BaseCharacterState>();

            // The HUD text and head bar are created only for models with a headText child. Both
            // live under HUDRoot rather than under the character and follow that child, which is
            // why Destroy removes them separately.
            Transform hudText = transform.FindChild("headText");
            if (hudText != null)
            {
                var folder = NGUITools.AddChild(HUDRoot.go, ResourcesManager.Instance.LoadGameObject(ResourcesManager.HUD_Prefab_Path + "/HUDText"));
                mHUDText = folder.GetComponentInChildren<HUDText>();
                mHUDText.name = "HUDText_" + Id;
                mHUDTextFollow = mHUDText.gameObject.AddComponent<UIFollowTarget>();
                mHUDTextFollow.target = hudText;

                var folder2 = NGUITools.AddChild(HUDRoot.go, ResourcesManager.Instance.LoadGameObject(ResourcesManager.HUD_Prefab_Path + "/HeadTitle"));
                _characterHeadHUD = folder2.GetComponent<CharacterHeadHUD>();
                _characterHeadHUD.gameObject.AddComponent<UIFollowTarget>().target = hudText;
                _characterHeadHUD.Owner = this;
            }

            serverPos = transform.position;
            tr = transform;
        }

        /// <summary>
        /// Adds an empty child, aligned with the character root, as fireTrans.
        /// </summary>
        protected void CreateFire()
        {
            fireTrans = new GameObject().transform;
            fireTrans.parent = transform;
            fireTrans.localRotation = Quaternion.Euler(0, 0, 0);
            fireTrans.localScale = Vector3.one;
            fireTrans.localPosition = Vector3.zero; 

            fireTrans.name = "fireTrans";
        }

        public virtual void AddBuffer(SkillVo skillVO)
        {
            AddBuffer(skillVO, false);
        }

        /// <summary>
        /// Builds a BufferVO stamped with the current time, with the skill's effectCd as its
        /// duration. It stores the buff on the VO, shows its effect and switches on the
        /// once-a-second buff check in Update. If the skill has no level data nothing is stored,
        /// yet types 21 to 23 still lock movement. is25 records the buff as type 25 instead of the
        /// skill's own type.
        /// </summary>
        public void AddBuffer(SkillVo skillVO,bool is25)
        {
            BufferVO bval = new BufferVO();
            bval.skillvo = skillVO;
            bval.levelVo = skillVO.levelVo();
            bval.skillid = skillVO.skill_id;
            if (bval.levelVo != null)
            {
                bval.type = is25 ? 25 : skillVO.type;
                bval.gettime = Time.time;
                bval.time = skillVO.effectCd;
                // Needs _dataVo to be assigned before any buff is added.
                _dataVo.AddBuff(bval);
                CreateBuffEffect(skillVO);
                isHadBuff = true;
            }
            // Movement stays locked until RemoveBuff reaches UnLockEvent and no stop-move buff
            // remains.
            if (skillVO.type == 21 || skillVO.type == 22 || skillVO.type == 23)//23晕眩
            {
                LockMove(true);
            }
        }

        /// <summary>
        /// Shows a buff's effect as a child named after _buffEffectVO.name. An existing child with
        /// that name is reused and replayed; otherwise a new effect is created, parented and placed
        /// at buffPos. The base GetEffectMsg sets nothing, so without an override no effect
        /// appears.
        /// </summary>
        private void CreateBuffEffect(SkillVo skillVO)
        {
            if (skillVO == null || transform == null)
            {
                return;
            }
            GetEffectMsg(skillVO);
            if (_buffEffectVO == null)
            {
                return;
            }
            _fireTrans = transform.FindChild(_buffEffectVO.name);
            if (_fireTrans == null)
            {
                _effObj = EffectManager.Instance.CreateEffect(transform.position, _buffEffectVO.name, transform.forward);
                _fireTrans = _effObj.transform;
                _fireTrans.name = _buffEffectVO.name;
                _fireTrans.parent = transform;
                _fireTrans.localScale = Vector3.one;
                _fireTrans.localRotation = Quaternion.Euler(0, 0, 0);
                _fireTrans.localPosition = _buffEffectVO.buffPos;
                _fireCls = _effObj.GetComponent<BasicEffect>();
            }
            else
            {
                _fireCls = _fireTrans.GetComponent<BasicEffect>();
            }

            if (_fireCls != null)
            {
                _fireCls.Play();
            }
        }

        private void RemoveBuff(SkillVo skillVO)
        {
            if (skillVO == null || transform == null)
            {
                return;
            }
            GetEffectMsg(skillVO);
            if (_buffEffectVO == null)
            {
                return;
            }
            // The effect is stopped but kept as a child, so a later CreateBuffEffect for the same
            // buff replays it instead of creating another.
            _fireTrans = transform.FindChild(_buffEffectVO.name);
            if (_fireTrans != null)
            {
                _fireCls = _fireTrans.gameObject.GetComponent<BasicEffect>(); 
                if (_fireCls != null)
                {
                    _fireCls.Stop();
                }
            }
            // Unlocking runs even when no effect object was found.
            UnLockEvent();
        }

        /// <summary>
        /// Releases movement and all input only when no remaining buff stops movement and the act
        /// skill holds no lock. It needs _dataVo and _skillAct, so it must not run before
        /// InitSkill.
        /// </summary>
        protected void UnLockEvent()
        {
            if (!_dataVo.HasStopMove() && !_skillAct.islock)
            {
                LockMove(false);
                UnLockPlayerInput(InputType.ALL);
            }
        }

        /// <summary>
        /// Overrides fill _buffEffectVO for the given skill; the base leaves it unchanged.
        /// </summary>
        protected virtual void GetEffectMsg(SkillVo skillVO)
        {
            return;
        }
		
        public virtual void Start()
        {
            // The birth step runs before the skills exist, so DoBirth overrides cannot use
            // _skillAct or _skillHit.
            if (isShowBirth)
            {
                DoBirth();
            }

            InitSkill();
        }

        /// <summary>
        /// Unity calls these as any renderer on this object enters or leaves a camera's view.
        /// </summary>
        void OnBecameVisible()
        {
            _inView = true;
        }

        void OnBecameInvisible()
        {
            _inView = false;
        }


        public void FixedUpdate()
        {
            if (OnFixedUpdateDelegate != null)
            {
                OnFixedUpdateDelegate();
            }
        }

        public void Update()
        {
            if (OnUpdateDelegate != null)
            {
                OnUpdateDelegate();
            }

            // hitColorTime is positive only after a hit. Once 0.2 s have passed, the tint goes
            // back to white and the timer returns to -1, so this runs once per hit.
            if (hitColorTime > 0 && Time.time > hitColorTime)
            {
                hitColorTime = -1;
                for (int index = 0; index < skinnedMeshRenderer.Length; ++index)
                {
                    skinnedMeshRenderer[index].material.color = Color.white;
                }
            }
			
			if(isHadBuff)
			{
				// Buff checks run at most once a second; for example, after a check at 10.0 s the
				// next comes at or after 11.0 s.
				if(Time.time >= _buffTime + 1)
				{
					_buffTime = Time.time;
					CheckBuff();
				}
			}
        }

        /// <summary>
        /// Adds the act and hit components, gives both the animation controller's Animator, and
        /// lets both release locks through UnLockEvent.
        /// </summary>
        protected virtual void InitSkill()
        {
            _skillAct = gameObject.AddComponent<BralaVio.FightCorpse.Scene.Skill.BaseAct>();
            _skillHit = gameObject.AddComponent<BralaVio.FightCorpse.Scene.Skill.BaseHit>();

            _skillAct.animator = _animationContrl.Animator;
            _skillHit.animator = _animationContrl.Animator;

            _skillHit.unLockEvent = UnLockEvent;
            _skillAct.unLockEvent = UnLockEvent; 
        }

        public virtual void DoBirth()
        {

        }

        public virtual void MoveTo(Vector2 fromPos, Vector2 targetPos, int speed, bool isText)
        {
            
        }

        public virtual void DoAttack()
        {

        }

        /// <summary>
        /// Turns only around the vertical axis, because heights are zeroed before the direction is
        /// taken. speed is the Slerp fraction per call: 1 snaps to the target, and 0.1 closes a
        /// tenth of the remaining angle. A zero direction is skipped because there is nothing to
        /// face.
        /// </summary>
        public virtual void RotateTo(Vector3 targetPosition, Vector3 pos, float speed)
        {
            Vector3 endPos = targetPosition;
            Vector3 curPos = pos;
            endPos.y = 0;
            curPos.y = 0;
            Vector3 dir = endPos - curPos;
            if (dir != Vector3.zero)
            {
                Quaternion quat = Quaternion.LookRotation(dir);
                transform.rotation = Quaternion.Slerp(transform.rotation, quat, speed);
            }
        }
		
		/// <summary>
		/// True when the flat direction to the target lies within 15 degrees of forward. For
		/// example, a target 5 units ahead and 1 unit to the side is about 11.3 degrees off, so it
		/// counts as aimed.
		/// </summary>
		public virtual bool  IsAiming(Vector3 targetPosition){
			Vector3 vec3 = targetPosition - transform.position;
			vec3.y = 0;
			
			float angle = Vector3.Angle(vec3.normalized , transform.forward);
			
			if(angle < 15)
				return true;
			
			return false;
		}

        public virtual void DoMove(Vector3 target)
        {

        }


        public virtual void StopMove()
        {

        }

        public virtual void OnFire(float rote)
        {

        }

        public virtual void StopAttack()
        {

        }

        public virtual void DoMoveByPath(List<Vector2> path)
        {

        }

        //验证服务端误差，纠正服务端坐标
        public virtual void ValidateClientPos(Vector2 fromPos)
        {

        }

        public virtual void OnPlayerMoveByJoy(Vector2 fromPos, Vector2 pos, int type)
        {

        }

        public virtual void OnStopMove()
        {

        }

        public virtual void LookTo(Vector3 point)
        {

        }

        /// <summary>
        /// Looks the skill up by id, records the requested level on it and hands it to the overload
        /// below.
        /// </summary>
        public virtual void UserSkill(int skillId, int level)
        {
            _skillVo = SkillManager.Instance.GetSkillVOByTypeId(skillId);
            _skillVo.level = level;
            UserSkill(_skillVo);
        }

        public virtual void UserSkill(SkillVo skillVo)
        {
            // A new skill is ignored while the act skill is still playing, and a null skill is
            // ignored.
            if (!_skillAct.playing && skillVo != null)
            {
                _skillAct.UseSkill(skillVo);
            }
        }

        public void PassiveAct(SkillVo skillVo)
        {
            if (_skillAct != null)
            {
                _skillAct.Passive(skillVo);
            } 
        }

        public void PassiveHit(SkillVo skillVo)
        {
            if (_skillHit != null)
            {
                _skillHit.Passive(skillVo);
            } 
        }
		

        /// <summary>
        /// A hit reaction plays only when the character survives, took damage and the skill has a
        /// hit id. An interruptible attack in progress is stopped first, and a hit reaction already
        /// playing is replaced only if it allows this skill to interrupt it. Buffs apply whenever
        /// the skill has both a type and a target, even on a dodge. OnBleed runs last because it
        /// updates hp and may call OnDie.
        /// </summary>
        public virtual void OnBeHiter(SkillVo skillvo, HitedVo hitedVo)
        {
            // The skills come in Start (InitSkill): a character hit before its Start takes no hit.
            if (_skillHit == null)
            {
                return;
            }
            if (hitedVo.hitedhp > 0 && hitedVo.damage > 0)
            {
                if (skillvo != null && skillvo.hitid != 0)
                {
                    if (_skillAct.interrupt && _skillAct.playing)
                    {
                        StopFire();
                    }
                  
                    if (!_skillHit.playing || _skillHit.Interrupt(skillvo.skill_id))
                    {
                        _skillHit.playing = true;
                        _skillHit.UseSkill(skillvo);
                    }
                }

                if (_dataVo != null && skillvo != null)
                {
                    _dataVo.BeHitBy(skillvo.skill_id);
                }
            }

			if(skillvo != null)
			{
		        if (skillvo.type != 0 && skillvo.target != 0)
		        {
                    AddBuffer(skillvo);
		        }
			}

            OnBleed(hitedVo);
        }

        /// <summary>
        /// Stops the act skill only while isInFire is set.
        /// </summary>
        protected virtual void StopFire()
        {
            if (isInFire)
            {
                _skillAct.Stop();
            }
        }

		public virtual void CurBullet()
		{
		}

        public virtual void OnBleed(HitedVo hitedVo)
        {
            OnBleed(hitedVo, false);
        }

        public virtual void OnBleed(HitedVo hitedVo, bool isPlayer)
        {
            if (_dataVo == null || hitedVo == null)
            {
                return;
            }

            // hp is taken from the reported remaining hp and clamped at 0.
            _dataVo.hp = hitedVo.hitedhp;
            if (_dataVo.hp <= 0)
            {
                _dataVo.hp = 0;
            }

            if (hitedVo.damage > 0)
            {
                // The integer Range excludes its upper bound, so rand is 1 to 99. Values 1 to 29
                // float the text straight (0), 30 to 64 to one side (1) and 65 to 99 to the other
                // side (-1), roughly 29, 35 and 35 percent.
                int rand = UnityEngine.Random.Range(1, 100);
                if (rand < 30)
                {
                    hitedVo.hitDir = 0;
                }
                else if (rand < 65)
                {
                    hitedVo.hitDir = 1;
                }
                else if (rand < 100)
                {
                    hitedVo.hitDir = -1;
                }

                // Critical hits use a localized prefix and font size 60; plain hits use a minus
                // sign and size 45. Red marks damage to the player, yellow all others.
                if (hitedVo.isBaoji)
                {
                    ShowHUDText(LanguageManager.Instance.GetValueByKey("HIT_BAOJI") + " " + hitedVo.damage.ToString(), isPlayer ? Color.red : Color.yellow, hitedVo.hitDir, 60);
                }
                else
                {
                    ShowHUDText("-"+hitedVo.damage.ToString(), isPlayer ? Color.red : Color.yellow, hitedVo.hitDir, 45);
                }
              
                if(showBloodBar){
                    SetProgressBar();
                    ShowProgressBar(true);
                }

                // Reading material gives each renderer its own material instance, so the tint does
                // not spread to other characters that share the material.
                for (int index = 0; index < skinnedMeshRenderer.Length; ++index)
                {
                    skinnedMeshRenderer[index].material.color = Color.red;
                }

                // Update resets the tint 0.2 s later.
                hitColorTime = Time.time + 0.2f;
            }
            else
            {
                // Zero or negative damage counts as a dodge and only shows the localized text in
                // green.
                ShowHUDText(LanguageManager.Instance.GetValueByKey("shanbi"), Color.green);
            }

            // Death follows the reported hitedhp being exactly 0, not the clamped hp.
            if(hitedVo.hitedhp == 0) {
                OnDie();
            }
        }

        public virtual void ResetClip()
        {
        }

        /// <summary>
        /// Stops buff checks, hides the health bar, stops both skills, marks the VO dead and
        /// disables the collider so the body no longer takes hits.
        /// </summary>
        public virtual void OnDie()
        {
			isHadBuff = false;
            CancelInvoke("CheckBuff");
            ShowProgressBar(false);
            // Cleared before the skills are stopped, so the hit skill no longer holds a path to
            // UnLockEvent.
            _skillHit.unLockEvent = null;
            if (_skillAct != null)
            {
                _skillAct.OnDie();
            }
            if (_skillHit != null)
            {
                _skillHit.Stop();
            }
            if (_dataVo != null)
            {
                _dataVo.Die();
            }
            if (mBoxCollider != null)
            {
                mBoxCollider.enabled = false;
            }
        }

        /// <summary>
        /// Removes this character from the scene by its Id.
        /// </summary>
        public virtual void OnEndDie()
        {
            SceneManager.Instance.RemoveMonster((int)Id);
        }

        /// <summary>
        /// Unknown ids and the weapon already held are ignored. Otherwise the old weapon is
        /// unloaded before the new one is initialized for this character and loaded.
        /// </summary>
        public virtual void SwitchWeapon(int id)
        {
            BaseWeapon weapon = SceneManager.Instance.WeaponManager.GetWeaponById(id);
            if (weapon == null)
            {
                return;
            }

            if (_currentWeapon != null)
            {
                if (_currentWeapon.Id == weapon.Id)
                {
                    return;
                }
                _currentWeapon.UnLoad();
            }

            _currentWeapon = weapon;
            _currentWeapon.Initialize(this);
            _currentWeapon.OnLoad();
        }
        /// <summary>
        /// 发送伤害给服务器
        /// </summary>
        /// <param name="target">对象</param>
        /// <param name="skillId">技能</param>
        public virtual void SendHitTarget(Character target, int skillId,FLIGHT_TYPE type)
        {
        }

        /// <summary>
        /// Reuses SendHitTarget, with the hitter as target and the PLAYER_BE_HIT type.
        /// </summary>
        public virtual void SendBeHit(Character hiter, int skillId)
        {
            SendHitTarget(hiter, skillId, FLIGHT_TYPE.PLAYER_BE_HIT);
        }

        public virtual void ShowHUDText(string text, Color color, float dir,int fontSize)
        {
            // Text is dropped while the follow target is off screen, and always when no headText
            // child created the HUD.
            if (mHUDText != null && mHUDTextFollow.mIsVisible)
            {
                mHUDText.Add(text, color, 0, dir, fontSize);
            }
        }

        /// <summary>
        /// Default form: no sideways drift and font size 35.
        /// </summary>
        public virtual void ShowHUDText(string text, Color color)
        {
            ShowHUDText(text, color, 0, 35);
        }

        public virtual void ShowProgressBar(bool isShow)
        {
            ShowProgressBar(isShow, false);
        }

        public virtual void ShowProgressBar(bool isShow,bool isCollect)
        {
            if (_characterHeadHUD != null)
            {
                _characterHeadHUD.ShowProgressBar(isShow, isCollect);
            }
        }

        public virtual void SetProgressBar()
        {
            if (_characterHeadHUD != null)
            {
                // The bar fill is hp over maxHp; for example, 250 of 1000 gives 0.25.
                _characterHeadHUD.Progress = (float)_dataVo.hp / ((float)_dataVo.maxHp);
            }
        }

        public virtual void OnDoConllect(Character target)
        {
        }

        //发送打断请求
        public virtual void RequestCancelCollect()
        {
        }

        /// <summary>
        /// Clears the collecting flag and hides the progress bar that collecting used.
        /// </summary>
        public virtual void OnCancelCollect()
        {
            isCollect = false;
            ShowProgressBar(false);
        }

        /// <summary>
        /// Locks without a target position, passing Vector3.zero.
        /// </summary>
        public virtual void LockMove(bool isLock)
        {
            LockMove(isLock, Vector3.zero);
        }

        public virtual void LockMove(bool isLock, Vector3 newPosition)
        {
      
        }

        public virtual void SetPosition(Vector3 newPosition)
        {

        }

        public virtual void LockPlayerInput(InputType value)
        {

        }

        public virtual void UnLockPlayerInput(InputType value)
        {

        }

        /// <summary>
        /// Adds a state component wired to this character and to the current animation controller,
        /// then registers it for GetState. States added before AnimationCtrl is set receive null.
        /// </summary>
        public T AddState<T>() where T : BaseCharacterState
        {
            T state = gameObject.AddComponent<T>();
            state.owner = this;
            state.animationContrl = _animationContrl;
            mCharacterStateList.Add(state);
            return state;
        }

        /// <summary>
        /// Returns the first registered state of type T or a subclass of it, in order of addition,
        /// or null when none matches.
        /// </summary>
        public T GetState<T>() where T : BaseCharacterState
        {
            foreach (BaseCharacterState state in mCharacterStateList)
            {
                if (state is T)
                {
                    return state as T;
                }
            }
            return null;
        }
		
		/// <summary>
		/// The HUD objects sit under HUDRoot, not under the character, so they are destroyed
		/// explicitly before the base removes the character's own GameObject.
		/// </summary>
		public override void Destroy()
		{
			if(mHUDText != null)
				ResourcesManager.Instance.DestoryGameObject(mHUDText.gameObject);
			
			if(_characterHeadHUD != null)
				ResourcesManager.Instance.DestoryGameObject(_characterHeadHUD.gameObject);
			
			base.OnDestroy();
		}

        //攻击动作事件
        public void OnAnimattionEvent(int type)
        {
            if (OnAnimattionDelegateEvent != null)
            {
                OnAnimattionDelegateEvent(type);
            }
        }

        /// <summary>
        /// Shows a heal as green text by filling %count% in the localized template, so 50 inserts
        /// "50". Zero or negative amounts show nothing.
        /// </summary>
        private void AddHp(int hp)
        {
            if (hp > 0)
            {
                ShowHUDText(LanguageManager.Instance.GetValueByKey("blood").Replace("%count%", hp.ToString()), Color.green);
            }
        }

        /// <summary>
        /// Update calls this once a second while isHadBuff is set; it is skipped when no VO is
        /// attached.
        /// </summary>
        private void CheckBuff()
        {
            if(_dataVo != null)
                _dataVo.CheckBuff();
        }
		
		/// <summary>
		/// -1 means no hit tint is waiting to be cleared.
		/// </summary>
		private float hitColorTime = -1;
		
		private bool isHadBuff = false;
		/// <summary>
		/// Time of the last buff check, compared in Update.
		/// </summary>
		private float _buffTime;
        private Transform _fireTrans;
        private BasicEffect _fireCls;
        private GameObject _effObj;
    }
    /// <summary>
    /// Lets code that only holds this GameObject, such as a collider hit, reach its Character.
    /// </summary>
    public class CharacterTran : MonoBehaviour
    {
        public Character character;
    }
}
