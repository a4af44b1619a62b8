/*
 * Shared behaviour for monsters. Awake reads the current city and map config, sets up animation
 * and states, and targets the Player and Robot layers. It also switches the capsule collider off
 * until birth finishes. Start copies MonsterVo stats into the AI controller, turns toward the
 * player, and splits the monster's skills into active and passive. DoBirth runs a BirthSkill and
 * then sets birthed, which AddBuffer requires. OnDie runs once: it either summons another monster,
 * or counts the kill, takes a drop from SceneManager's lists and schedules die(), which cleans the
 * data and calls OnEndDie.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BralaVio.FightCorpse.Audio;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.HUD.Windows;
using BralaVio.FightCorpse.Scene.Animations.Monster;
using BralaVio.FightCorpse.Scene.Flight;
using BralaVio.FightCorpse.Scene.Skill;
using BralaVio.FightCorpse.Scene.State;
using BralaVio.FightCorpse.Utils;
using BralaVio.FightCorpse.VO;
using BralaVio.FightCorpse.VO.drop;
using BrateLix.Resources;
using BrateLix.Scene;
using BrateLix.Scene.Characters;
using BrateLix.Scene.Challenge;
using BrateLix.Scene.Map;
using BrateLix.Scene.Skill;
using BrateLix.Scene.VO;
using BrateLix.Scene.VO.Fight;
using BrateLix.Scene.VO.map;
using BrateLix.Scene.VO.Skill;
using SDK.Reference;
using BrateLix.Net.Command;

namespace BralaVio.FightCorpse.Scene.Characters.Monster
{
    public class MonsterCharacter : Character
    {
        /// <summary>
        /// Every move, look and position override forwards to this state only when it is non-null.
        /// </summary>
        public CharacterMoveState mCharacterMoveState;

        public MonsterHurtState mMonsterHurtState;
        public MonsterAttackState mMonsterAttackState;
        public MonsterDieState mMonsterDieState;
        /// <summary>
        /// Awake assigns this twice; the AddState result is the one kept.
        /// </summary>
        public BaseAIController mEnemyMovementAI;

        protected List<SkillVo> _skillList;
        /// <summary>
        /// 技能列表
        /// </summary>
        public List<SkillVo> SkillList
        {
            get { return _skillList; }
            set { _skillList = value; }
        }


        /// <summary>
        /// Config for the current scene, read in Awake. mapVO.gold sets the gold amount a type-1
        /// monster drops.
        /// </summary>
        protected int cityId;
        protected int mapId;
        protected CityVO cityvo;
        protected MapVO mapVO;

        public override float moveSpeed
        {
            get
            {
                // Requires DataVo to be a MonsterVo, otherwise the cast throws.
                return ((MonsterVo)DataVo).speed;
            }
        }

        /// <summary>
        /// 相对得怪靠近得玩家的速度
        /// </summary>
        public float relSpeed
        {
            get
            {
                // Used as a divisor in DoMove. For example, speed 6 with relSpeed 3 plays the run
                // animation at rate 2.
                return ((MonsterVo)DataVo).relSpeed;
            }
        }
        /// <summary>
        /// Gets or sets the animation contrl.
        /// </summary>
        /// <value>
        /// The animation contrl.
        /// </value>
        public MonsterAnimationCtrl AnimationContrl
        {
            // The setter also initialises a non-null controller with this character.
            get { return (MonsterAnimationCtrl)_animationContrl; }
            set
            {
                _animationContrl = value;
                if (_animationContrl != null)
                {
                    _animationContrl.Initialize(this);
                }
            }
        }
        public override void Awake()
        {
            nickNameColor = Color.red;
            cityId = SceneManager.Instance.CurSceneInfoVo.cityId;
            mapId = SceneManager.Instance.CurSceneInfoVo.id;
            cityvo = MapManager.Instance.GetCityVOById(cityId);
            mapVO = cityvo.GetMapVo(mapId);
            // Created and initialised before base.Awake, so the base setup already has an
            // animation controller.
            _animationContrl = new MonsterAnimationCtrl();
            _animationContrl.Initialize(this);
            base.Awake();
            
            gameObject.layer = LayerMask.NameToLayer("Monster");
            // << binds tighter than |, so the mask holds both the Player and Robot layer bits, and
            // the AI treats either as an enemy.
            _enmenyLayer = 1 << LayerMask.NameToLayer("Player") | 1 << LayerMask.NameToLayer("Robot");
            _enmenyTag = "Player";

            mEnemyMovementAI = GetComponent<BaseAIController>();
            mMonsterHurtState = this.AddState<MonsterHurtState>();
            mMonsterAttackState = this.AddState<MonsterAttackState>();
            mMonsterDieState = this.AddState<MonsterDieState>();
            showBloodBar = true;
            mEnemyMovementAI = AddState<BaseAIController>();
            mEnemyMovementAI.canMove = true;
            capsule = gameObject.GetComponent<CapsuleCollider>();
            // The collider stays off until birth() enables it after the birth animation time.
            if (capsule != null)
            {
                capsule.enabled = false;
            }
            // May be null; OnDie checks it before showing the kill count.
            killBold = FindObjectOfType<KillBoldPanel>();
        }

        private CapsuleCollider capsule;
        private KillBoldPanel killBold;
        MonsterVo most;
        Transform broke;
        /// <summary>
        /// Guards OnDie so a second call does nothing.
        /// </summary>
        bool isinDie;

        public override void Start()
        {
            _dataVo.LType = LiveThingType.Monster;
           
            // These values come from the MonsterVo after DataVo has been set, and the AI is
            // unlocked once they are in place.
            mEnemyMovementAI.moveSpeed = moveSpeed;
            mEnemyMovementAI.traceDistance = ((MonsterVo)DataVo).trace_area;
            mEnemyMovementAI.attackDistance = ((MonsterVo)DataVo).att_area;
            mEnemyMovementAI.attackSpeed = ((MonsterVo)DataVo).att_speed;
            mEnemyMovementAI.EnmenyLayer = _enmenyLayer;
            mEnemyMovementAI.EnmenyTag = _enmenyTag;
            mEnemyMovementAI.UnLock();
            // canMove is only false if a subclass cleared it before base.Start, as StuttererTD
            // does. The body is then frozen in place.
            if (!mEnemyMovementAI.canMove)
            {
                rigidbody.constraints = RigidbodyConstraints.FreezeAll;
                rigidbody.velocity = Vector3.zero;
            }
            // Turns to face the scene's player at spawn; CurrentSence.Player must exist at this
            // point.
            Quaternion lookAtTarget =
                Quaternion.LookRotation((
                SceneManager.Instance.CurrentSence.
                Player).transform.position - tr.position, Vector3.up);
            tr.rotation = lookAtTarget;
            _skillList = new List<SkillVo>();
            MonsterVo mstvo = (MonsterVo)_dataVo;
            MstSkillVO mstSkillvo = null;
            // Each skill id is looked up and given its level from MstSkillVO. Ids with no SkillVo
            // are skipped. Skills with acttype 1 become active skills for DoAttack; any other
            // acttype becomes a passive skill on the data.
            foreach (int skillId in mstvo.skillDic.Keys)
            {
                SkillVo vo = SkillManager.Instance.GetSkillVOByTypeId(skillId);
                if (vo != null)
                {
                    mstSkillvo = (MstSkillVO)mstvo.skillDic[skillId];
                    vo.level = mstSkillvo.level;
                    if (vo.acttype == 1)
                    {
                        _skillList.Add(vo);
                    }
                    else
                    {
                        _dataVo.AddPassiveSkill(vo);
                    }
                }
            }
            // Runs after the skill list is built, so anything base.Start does can already see it.
            base.Start();
            string eff = ((MonsterVo)DataVo).effect;
            // "0" means no effect. Otherwise the effect is parented under B_root with its local
            // transform reset. With no B_root, no effect is shown.
            if (eff != "0")
            {
                Transform tran = transform.FindChild("B_root");
                if (tran != null)
                {
                    GameObject effect = ResourcesManager.Instance.InstantiateEffect(eff, Vector3.one);
                    effect.transform.parent = tran;
                    effect.transform.localScale = Vector3.one;
                    effect.transform.localPosition = Vector3.zero;
                    effect.transform.localRotation = Quaternion.Euler(0, 0, 0);
                }
            }
        }

        public override void DoBirth()
        {
            // The BirthSkill plays for retime seconds; birth() is invoked by name after the same
            // time.
            BirthSkill sk = this.gameObject.AddComponent<BirthSkill>();
            sk.unLockEvent = UnLockEvent;
            sk.aniTime = ((MonsterVo)DataVo).retime;
            sk.OnStart();
            Invoke("birth", sk.aniTime);
        }

        private void birth()
        {
            if (capsule != null)
            {
                capsule.enabled = true;
            }
            // From here on AddBuffer accepts buffs.
            birthed = true;
        }

        /// <summary>
        /// Returns a horizontal push away from target with magnitude size divided by 20 times the
        /// squared distance. For example, distance 1 and size 10 give 10/20 = 0.5. When that
        /// product is at most 0.01, 4 is used as the divisor.
        /// </summary>
        private Vector3 LenardJones(Vector3 target, float size)
        {
            Vector3 dist = (transform.position - target);
            dist.y = 0;
            float z = 20 * dist.sqrMagnitude;
            if (z <= 0.01f)
                z = 4;
            return dist.normalized * (size / z);
        }

        public override void DoMove(Vector3 target)
        {

            // The target is flattened to the monster's own height so LookAt only turns it
            // horizontally.
            Vector3 dest = new Vector3(target.x, transform.position.y, target.z);
            _animationContrl.Move(BrateLix.Scene.Animations.MOVE_TYPE.RUN, moveSpeed / relSpeed);
            transform.LookAt(dest);
            // Steers the velocity toward forward times moveSpeed. For example, speed 4 with 1
            // already forward gives a difference of 3, applied as acceleration 150. Vertical
            // velocity is left out.
            UnityEngine.Vector3 des = transform.forward * moveSpeed;
            des -= rigidbody.velocity;
            des.y = 0;
            rigidbody.AddForce(des * 50, ForceMode.Acceleration);
        }
        public override void DoAttack()
        {
            // Picks one active skill at random, with the index clamped to the last entry. An empty
            // list means no attack.
            int maxLength = _skillList.Count;
            if (maxLength > 0)
            {
                int index = (int)UnityEngine.Random.Range(0, maxLength);
                if (index >= maxLength)
                {
                    index = maxLength - 1;
                }
                UserSkill(_skillList[index]);
            }

        }


        protected override void GetEffectMsg(SkillVo skillVO)
        {
            // The buff effect depends on both the skill's buffEffect and this monster's
            // effectType.
            _buffEffectVO = BuffEffectManager.Instance.GetBuffEffectVO(skillVO.buffEffect, ((MonsterVo)_dataVo).effectType);
        }

        /// <summary>
        /// 开枪.
        /// </summary>
        /// <param name="rote">Rote.</param>
        public override void OnFire(float rote)
        {
            if (mCharacterMoveState != null)
            {
                mCharacterMoveState.AttackRoteTo((int)rote);
            }
        }

        /// <summary>
        /// 转身
        /// </summary>
        /// <param name="point">Point.</param>
        public override void LookTo(Vector3 point)
        {
            if (mCharacterMoveState != null)
            {

                mCharacterMoveState.LookTo(point);
            }
        }
        /// <summary>
        /// 设置位置
        /// </summary>
        /// <param name="newPosition">New position.</param>
        public override void SetPosition(Vector3 newPosition)
        {
            if (mCharacterMoveState != null)
            {
                mCharacterMoveState.movementTarget = newPosition;
            }
            transform.position = newPosition;
        }

        public override BrateLix.Scene.VO.LiveThingVo DataVo
        {
            get
            {
                return _dataVo;
            }
            set
            {
                // The value must be a MonsterVo, because each line below casts it. _height is
                // taken from the monster config.
                base.DataVo = value;
                if (_dataVo != null)
                {
                    _dataVo.anti_1 = ((MonsterVo)_dataVo).anti_1;
                    _dataVo.anti_2 = ((MonsterVo)_dataVo).anti_2;
                    _dataVo.anti_3 = ((MonsterVo)_dataVo).anti_3;
                    _dataVo.anti_4 = ((MonsterVo)_dataVo).anti_4;
                    _dataVo.anti_5 = ((MonsterVo)_dataVo).anti_5;
                    _dataVo.anti_6 = ((MonsterVo)_dataVo).anti_6;
                    _height = ((MonsterVo)_dataVo).height;
                }
            }
        }

        /// <summary>
        /// 锁定系列活动
        /// </summary>
        /// <param name="isLock">True if is lock.</param>
        /// <param name="newPosition">New position.</param>
        public override void LockMove(bool isLock, Vector3 newPosition)
        {
            base.LockMove(isLock, newPosition);

            if (isLock)
            {
                if (mEnemyMovementAI != null)
                {
                    mEnemyMovementAI.Lock();
                }
                if (mCharacterMoveState != null)
                {
                    mCharacterMoveState.Lock();
                    // A zero newPosition means the current movement target is kept, in both the
                    // lock and unlock branches.
                    if (newPosition != Vector3.zero)
                        mCharacterMoveState.movementTarget = newPosition;
                }
            }
            else
            {
                UnLock();
                if (mCharacterMoveState != null)
                {
                    mCharacterMoveState.UnLock();
                    if (newPosition != Vector3.zero)
                        mCharacterMoveState.movementTarget = newPosition;
                }
            }
        }

        /// <summary>
        /// 流血
        /// </summary>
        /// <param name="hitedVo">Hited vo.</param>
        public override void OnBleed(HitedVo hitedVo)
        {
            base.OnBleed(hitedVo);
            // Any hit wakes the AI.
            mEnemyMovementAI.isActive = true;
            if (_dataVo != null)
            {
                most = (MonsterVo)_dataVo;
                if (most.brNames != null && most.brNames.Count > 0)
                {
                    // Each brBlood threshold is compared to the hp fraction. For example,
                    // threshold 0.5 with hp 40 of 100 (0.4) moves the part named brNames[i] to
                    // layer DH. brNames needs at least as many entries as brBlood.
                    for (int i = 0; i < most.brBlood.Count; i++)
                    {
                        if (most.brBlood[i] >= (float)most.hp / (float)most.maxHp)
                        {
                            broke = transform.Find(most.brNames[i]);
                            if (broke != null)
                            {
                                NGUITools.SetLayer(broke.gameObject, LayerMask.NameToLayer("DH"));
                            }
                        }
                    }
                }
            }

        }
        /// <summary>
        /// 清理状态
        /// </summary>
        void UnLock()
        {
            if (mEnemyMovementAI != null)
            {
                mEnemyMovementAI.UnLock();
            }
        }

        /// <summary>
        /// 死亡
        /// </summary>
        public override void OnDie()
        {
            // The flag is set before any other work, so repeated hits during death are ignored.
            if (!isinDie)
            {
                isinDie = true;
                base.OnDie();
                // The scene hears of the death before summon or drop handling.
                SceneManager.Instance.CurrentSence.OnMonsterDeath(Id);

                MonsterVo vo = _dataVo as MonsterVo;
                // Summoning spawns monster type vo.summon at this x/z (truncated to ushort) and
                // level, then dies at once. This branch has no kill count, drop or death effect.
                if (vo.summon != 0)
                {
                    SCMD12007 sc = new SCMD12007();
                    sc.c_typeId = vo.summon;
                    sc.a_x = (ushort)transform.position.x;
                    sc.b_y = (ushort)transform.position.z;
                    sc.h_lev = (ushort)vo.lv;
                    SceneManager.Instance.OnAddMonster(sc);
                    die();
                }
                else
                {
                    // Uses the first capsule, box or sphere collider found; one of them must
                    // exist.
                    Collider cl = gameObject.GetComponent<CapsuleCollider>();
                    if (cl == null)
                    {
                        cl = gameObject.GetComponent<BoxCollider>();
                    }

                    if (cl == null)
                    {
                        cl = gameObject.GetComponent<SphereCollider>();
                    }

                    cl.enabled = false;
                    // KillMonster reports whether this counts as a direct kill, which picks the
                    // hit effect and how long death takes.
                    bool isDirectDie = FightCalculate.KillMonster();
                    if (killBold)
                    {
						killBold.ShowKill(FightCalculate.maxKill);
                    }
                    drop();
                    if (vo != null)
                    {
                        // A type-1 monster never counts as a direct kill.
                        if (vo.type == 1)//boss是不能被一枪秒杀的
                        {
                            isDirectDie = false;
                        }
                        int hit = isDirectDie ? vo.critHitId : vo.dieHitId;//选取运算到死亡后播放的特效
                        if (hit != 0)
                        {
                            _skillHit.JustHit(hit);
                        }
                        if (vo.dieSound != 0)
                        {
                            AudioManager.Instance.PlaySound(SoundsManager.Instance.GetAudioVoById(vo.dieSound), gameObject);
                        }

                        // Direct kills and deathTime 0 go to layer DH and die after 3 seconds.
                        // Otherwise die() runs after deathTime seconds, for example after 2
                        // seconds when deathTime is 2.
                        if (isDirectDie || vo.deathTime==0)
                        {
                            DelayDie();
                        }
                        else
                        {
                            Invoke("die", vo.deathTime);
                        }
                    }
                }
                // Runs in both branches, so the AI stops tracking this monster immediately.
                BaseAIController.monsterList.Remove(this);

            }
        }
        private void DelayDie()
        {
            NGUITools.SetLayer(gameObject, LayerMask.NameToLayer("DH"));
            Invoke("die", 3);
        }
        /// <summary>
        /// 添加buff
        /// </summary>
        /// <param name="skillVO">Skill vo.</param>
        public override void AddBuffer(SkillVo skillVO)
        {
            // Buffs are ignored until birth finishes, and null skills are ignored.
            if (birthed && skillVO != null)
            {
                base.AddBuffer(skillVO);
            }
        }
        /// <summary>
        /// 死亡
        /// </summary>
        protected virtual void die()
        {
            if (_dataVo != null)
            {
                _dataVo.Clean();
            }
            EffectManager.Instance.PushEffect(dieEffect);
            // OnEndDie runs after the data is cleaned and the effect is returned.
            OnEndDie();
        }

        protected GameObject dieEffect;
        GameObject itemObj;
        /// <summary>
        /// 掉落
        /// </summary>
        public void drop()
        {
            // Type 1 (the type OnDie treats as a boss) drops gold equal to the map's gold value,
            // with no list involved.
            if (((MonsterVo)DataVo).type == 1)//金币
            {
                ItemVO itemVo = new ItemVO();
                itemVo.type = 1;
                itemVo.num = mapVO.gold;
                showEffect(itemVo);
            }
            else if(((MonsterVo)DataVo).type == 5)//点金的掉落
            {
                // Type 5 uses the first tdropList entry. On map 102 the check is IsDropGiftA
                // instead of IsDropGift. The entry is removed whether or not it drops.
                if (SceneManager.Instance.tdropList != null
                   && SceneManager.Instance.tdropList.Count > 0)
                {
                    bool isDrop = false;
                    if (SceneManager.Instance.CurMapId == 102)
                    {
                        isDrop = GiftManager.Instance.IsDropGiftA();
                    }
                    else
                    {
                        isDrop = GiftManager.Instance.IsDropGift();
                    }
                    if (isDrop)
                    {
                        TDropVO data = SceneManager.Instance.tdropList[0];
                        showEffect(data);
                    }
                    SceneManager.Instance.tdropList.RemoveAt(0);
                }
            }
            else
            {
                // Other types use the first dropList entry as a queue. For example, [0, 3] means
                // the first death drops nothing and the second rolls with 3. The entry is removed
                // either way.
                if (SceneManager.Instance.dropList != null
                && SceneManager.Instance.dropList.Count > 0)
                {
                    if (SceneManager.Instance.dropList[0] != 0)
                    {
                        // Every such roll uses the single drop config at DropManager.dropId.
                        DropVO data = DropManager.Instance.GetDropVOById(DropManager.Instance.dropId);
                        ItemVO itemVo = DropUtils.DropItem(data, SceneManager.Instance.dropList[0]);
                        if (itemVo != null)
                            this.showEffect(itemVo);
                    }
                    //remove
                    SceneManager.Instance.dropList.RemoveAt(0);
                }
            }
        }

        /// <summary>
        /// Registers the spawned model with DropManager, then moves it through GetPath's three
        /// points in 0.8 seconds as a small hop.
        /// </summary>
        private void showEffect(ItemVO itemVo)
        {
            //创建掉落物品
            itemObj = ResourcesManager.Instance.InstantiateDrop(itemVo.modelId, transform.position);
            if (itemObj != null)
            {
                DropManager.Instance.AddDropItem(itemObj, itemVo);
                //做抛物线
                iTween.MoveTo(itemObj, iTween.Hash("path", GetPath(transform.position), "time", 0.8f, "easetype", iTween.EaseType.linear));
            }
        }

        /// <summary>
        /// Builds a new DropVO from the drop_id config, with serverKey taken from the entry's code.
        /// Its items are only those whose id appears in itemStr; for example, "3|7" keeps items 3
        /// and 7. Each itemStr part must parse as an int.
        /// </summary>
        private void showEffect(TDropVO tdVo)
        {
            if (tdVo != null)
            {
                DropVO dVo = DropManager.Instance.GetDropVOById(tdVo.drop_id);
                if (dVo != null)
                {
                    itemObj = ResourcesManager.Instance.InstantiateDrop(dVo.modelId, transform.position);
                    if (itemObj != null)
                    {
                        DropVO svo = new DropVO();
                        svo.id = tdVo.drop_id;
                        svo.msg1 = dVo.msg1;
                        svo.msg2 = dVo.msg2;
                        svo.price = dVo.price;
                        svo.payid = dVo.payid;
                        svo.serverKey = tdVo.code;
                        svo.items = new List<ItemVO>();
                        string[] strs = tdVo.itemStr.Split('|');
                        foreach (ItemVO idvo in dVo.items)
                        {
                            for (int i = 0; i < strs.Length; i++)
                            {
                                if (idvo.id == int.Parse(strs[i]))
                                {
                                    svo.items.Add(idvo);
                                }
                            }
                        }
                        DropManager.Instance.AddDropItem(itemObj, svo);
                        iTween.MoveTo(itemObj, oSide.position, 0.1f);
                    }
                }
            }
        }

        /// <summary>
        /// Same x/z as the monster, at heights 1, 2 and 0, so the item rises then lands on the
        /// ground.
        /// </summary>
        private Vector3[] GetPath(Vector3 vet3)
        {
            Vector3[] arr = new Vector3[3];
            arr[0] = new Vector3(vet3.x, 1f, vet3.z);
            arr[1] = new Vector3(vet3.x, 2f, vet3.z);
            arr[2] = new Vector3(vet3.x, 0f, vet3.z);
            return arr;
        }
    }
}
