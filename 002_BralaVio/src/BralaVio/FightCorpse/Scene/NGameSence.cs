/*
 * Runs a staged fight scene: on load it reads the current city, map and first area from
 * SceneManager and picks a level bonus and drop table from the difficulty. It then opens the HUD
 * windows, builds the camera and spawns props, the main player and an optional friend. Spawning
 * and the guide arrow run as MainManager fixed-update handlers: MakeMonster feeds wave entries to
 * SceneManager.OnAddMonster, and each removal calls CheckStep, which fetches the next wave, opens
 * the exit gate to the next area, or submits the result after the last area. The area, wave,
 * entry-index and spawn-count fields are shared by all these steps, and Dispose unhooks the
 * handlers.
 */
using BrateLix.Scene.Map;
using BrateLix.Scene.VO;
using BrateLix.Net.Command;
using BrateLix.Scene;
using BrateLix.Common;
using BrateLix.HUD;
using BralaVio.FightCorpse.Scene.Characters.Props;
using BrateLix.Scene.Characters;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.VO.BackPack;
using BrateLix.Scene.Friend;
using BrateLix.Scene.VO.map;
using System.Collections.Generic;
using UnityEngine;
using BrateLix.Resources;
using BrateLix.Scene.CameraControll;
using BralaVio.FightCorpse.Scene.Animations.Monster;
using BralaVio.FightCorpse.Scene.Animations.Player;


using BralaVio.FightCorpse.Scene.State;
using BrateLix.Scene.VO.Player;
using BralaVio.FightCorpse.VO.Role;
using BralaVio.FightCorpse.Utils;
using BralaVio.FightCorpse.Configs;
using BrateLix.Scene.Shop;
using BralaVio.FightCorpse.HUD.DelegateClass;
using BralaVio.FightCorpse.Scene.NewStep;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.Scene.Effect;
using BrateLix.Scene.Monster;
using BralaVio.FightCorpse.Audio;
using BralaVio.FightCorpse.Scene.Characters.Monster;
using BralaVio.FightCorpse.Scene.Characters.NPC;
using BralaVio.FightCorpse.HUD.Windows;
using BralaVio.FightCorpse.Scene.Flight;
using BralaVio.FightCorpse.Scene.Characters.Player;
using BralaVio.FightCorpse.Scene.Characters.OtherPlayer;

namespace BralaVio.FightCorpse.Scene
{
    /// <summary>
    /// 世界场景
    /// </summary>
    public class NGameSence : GameScene
    {
        /// <summary>
        /// Opened hidden in OnSceneLoaded and used afterwards for the player info bar, boss blood
        /// bar, death handling, auto-flight state, and as the object that background and boss
        /// sounds play on.
        /// </summary>
        protected ControlPanelWindow mControlPanelWindow;
        /// <summary>
        /// Also opened hidden; ShowBossEffect fades it out and in together with the control panel.
        /// </summary>
        protected Joystick mJoystick;
        /// <summary>
        /// Camera instance created in OnSceneLoaded; OnGotoNextArea reads its CameraFollow again to
        /// apply each new area's offset.
        /// </summary>
        private GameObject cameraGo;
        /// <summary>
        /// Entries of the current wave, one per monster type, walked in order by
        /// _curWaveMonsterIndex inside MakeMonster.
        /// </summary>
        protected List<AreaMonsterVO> _curWaveMonsterVOList;
        /// <summary>
        /// Entry currently being spawned; its num, inval, delay, level and spawn radii drive
        /// MakeMonster, and MakeMonster does nothing while it is null.
        /// </summary>
        protected AreaMonsterVO _curAreaMonsterVO;
        /// <summary>
        /// Guide arrow effect; ShowArrow moves it to the player each tick and turns it toward the
        /// nearest far monster or the exit lock.
        /// </summary>
        private GameObject mArrow;


        /// <summary>
        /// Created by the first ShowBossEffect(true), reactivated on later shows, and destroyed and
        /// nulled on hide.
        /// </summary>
        private GameObject mBossEffectMask;

        /// <summary>
        /// Looked up under "door/" by the current area's door name, again on each area change;
        /// ShowExitGate and OnCheckExit lower and raise it.
        /// </summary>
        private GameObject doorObj;

        /// <summary>
        /// Exit trigger under "door/", looked up by the area's lock name; ShowExitGate attaches the
        /// hit callback to it and OnCheckExit hides it.
        /// </summary>
        private GameObject lockObj;


        /// <summary>
        /// 怪物波次
        /// </summary>
        protected int _curMonsterTimes;
        /// <summary>
        /// 当前区域
        /// </summary>
        protected int _curAreaCount;
        /// <summary>
        /// 当前波次怪物的类型索引
        /// </summary>
        protected int _curWaveMonsterIndex;
        /// <summary>
        /// 当前波次怪物的数量
        /// </summary>
        protected int _curWaveMonsterCount;
        /// <summary>
        /// 进入当前区域时间
        /// </summary>
        private float lastAreaTime;
        /// <summary>
        /// 上一次生成怪物时间
        /// </summary>
        private float lastMakeMonsterTime;

        /// <summary>
        /// Cached main player transform, reset in AddMainPlayer, used by ShowArrow for distance
        /// checks.
        /// </summary>
        private Transform playerTr;
        /// <summary>
        /// Added to every spawned monster's level: 0 on difficulty 1, the map's middle value on 2,
        /// its difficult value on 3. For example a level 5 entry with middle = 3 spawns at level 8
        /// on difficulty 2; any other difficulty leaves the field unchanged.
        /// </summary>
        private int addLevel;

        /// <summary>
        /// 怪物的缩放系数
        /// </summary>
        private float scale = 1f;

        /// <summary>
        /// Holds the number of the next wave to fetch, not the one being fought: GetNextWaveMonster
        /// increments it after loading a wave, so after wave 3 of 3 it reads 4.
        /// </summary>
        public int CurMonsterTimes
        {
            get { return _curMonsterTimes; }
            set { _curMonsterTimes = value; }
        }

        /// <summary>
        /// 是否清除金币
        /// </summary>
        protected bool isCleanGold = true;

        /// <summary>
        /// 队友
        /// </summary>
        private OtherPlayerCharacter otherPlayer;

        /// <summary>
        /// Order matters: area data must be read before the door, camera and player lookups that
        /// use it. The player must exist before the friend, and InitInfo runs last so spawning
        /// starts with everything in place.
        /// </summary>
        public override void OnSceneLoaded()
        {

            // Marks the fight as not PvP before any combat value is computed in this scene.
            FightCalculate.isPvP = false;
            _sceneType = 1;
            SceneManager.Instance.isBack = true;
            //更新副本数据
            _curCityVO = MapManager.Instance.GetCityVOById(SceneManager.Instance.CurSceneInfoVo.cityId);
            _curMapVO = _curCityVO.GetMapVo(SceneManager.Instance.CurSceneInfoVo.id);
            _curAreaCount = 1;
            _curArea = _curMapVO.GetAreaVO(_curAreaCount);
            //门
            doorObj = GameObject.Find("door/" + _curArea.doorname);
            lockObj = GameObject.Find("door/" + _curArea.lockname);
            _curMonsterTimes = 1;
            // Difficulty selects both the monster level bonus and which of the map's three drop
            // ids DropManager uses.
            switch (SceneManager.Instance.CurFubenLevel)
            {
                case 1:
                    addLevel = 0; DropManager.Instance.dropId = _curMapVO.dropid;
                    break;
                case 2:
                    addLevel = _curMapVO.middle; DropManager.Instance.dropId = _curMapVO.dropid1;
                    break;
                case 3:
                    addLevel = _curMapVO.difficult; DropManager.Instance.dropId = _curMapVO.dropid2;
                    break;
            }
            //击杀
            ShowWindow("KillBoldPanel");
            // Both windows are opened with WindowShowType.HIDE and their components cached for the
            // lifetime of the scene.
            mControlPanelWindow = ShowWindow("ControlPanelWindow", WindowShowType.HIDE).GetComponent<ControlPanelWindow>();

            mJoystick = ShowWindow("Joystick", WindowShowType.HIDE).GetComponent<Joystick>();

            //相机
            cameraGo = ResourcesManager.Instance.InstantiateGameObject("Prefab/Camera");
            CameraFollow cameraFollow = cameraGo.GetComponent<CameraFollow>();
            // The area's camera offset is stored as a string and parsed into a vector before
            // positioning the follow camera.
            Vector3 vets = VectorUtils.String2Vet3(_curArea.cameraoffset);
            cameraFollow.lookAtOffset = 1;
            cameraFollow.SetPosition(vets);
            CameraShakeManager.Instance.SetCamera(cameraGo.transform);
            cameraGo.AddComponent<EffectCameraControll>();  /*一定要放在这里, 需要依赖CameraShakeManager类*/
            // Adds a full-screen fade and fades it from opaque over one second, so the scene fades
            // in.
            iTween.CameraFadeAdd();
            iTween.CameraFadeFrom(1, 1);

            // Arrow is created at the origin and positioned each tick by ShowArrow.
            mArrow = ResourcesManager.Instance.InstantiateEffect("xunlujiantou", Vector3.zero);

            // Props come from the area's time-0 entries; the prop branch of OnAddMonster returns
            // before reading the player, so they can be placed first.
            AddProps();
            AddMainPlayer();
            // AddFriend reads Player for the enemy layer and follow target, hence the required
            // order.
            AddFriend();/*好友必须出现在主角之后*/
            // May return early during the tutorial, leaving monster spawning for a later InitInfo
            // call.
            InitInfo();

            // Clears the static stop flag shared by every AI controller, in case an earlier boss
            // intro left it set.
            StoAllAI(false);
            if (mControlPanelWindow.gameObject.activeInHierarchy)
            {
                // The background track is only started when the control panel is active in the
                // hierarchy, and is played on that object.
                AudioManager.Instance.PlaySound(SoundsManager.Instance.GetAudioVoById(_curMapVO.bgSound), mControlPanelWindow.gameObject);
            }
            // Drop state is reset after the spawns above, just before the base load handling runs.
            DropManager.Instance.Reset();
            base.OnSceneLoaded();
        }

        #region 战斗内部函数
        /// <summary>
        /// 初始化信息
        /// </summary>
        public override void InitInfo()
        {
            // While the tutorial step is below the first-task step, neither spawning nor the base
            // InitInfo runs.
            if (NewStepManager.Instance.CurStep < NewStepManager.NEWSTEP_FIRST_TASK)
            {
                return;
            }
            StartShowMonster();
            base.InitInfo();
        }

        /// <summary>
        /// 开始显示怪物
        /// </summary>
        public override void StartShowMonster()
        {
            // With _curMonsterTimes at 1 this loads wave 1 and advances the counter to 2.
            GetNextWaveMonster();
            if (_curWaveMonsterVOList != null && _curWaveMonsterVOList.Count > 0)
            {
                // MakeMonster is only hooked when the first wave has entries, while ShowArrow is
                // hooked in every case; both run on every fixed update until Dispose removes them.
                MainManager.Instance.OnFixedUpdateDelegateEvent += new DelegateEvent(MakeMonster);
            }
            MainManager.Instance.OnFixedUpdateDelegateEvent += new DelegateEvent(ShowArrow);
            // Registers BossAppear so the boss intro panel can be shown and hidden from elsewhere.
            DelegateFuben.Instance.AddToAppear(new DelegateFuben.DeleBossAppear(BossAppear));
            // The localized area tip has its %name% and %area% placeholders replaced with the map
            // name and area id, shown after a one-second delay.
            ShowEnterArea(LanguageManager.Instance.GetValueByKey("areaTip").Replace("%name%", _curMapVO.name).Replace("%area%", _curArea.id.ToString()), 1);
            FightCalculate.Reset();
        }

        private EnterAreaWin enterAreaWin;

        /// <summary>
        /// Shorthand for showing the message with no delay.
        /// </summary>
        public virtual void ShowEnterArea(string msg)
        {
            ShowEnterArea(msg, 0);
        }

        public virtual void ShowEnterArea(string msg, float delay)
        {
            // The window is created on first use and reused for every later area message.
            if (enterAreaWin == null)
            {
                enterAreaWin = ShowWindow("EnterAreaWin").GetComponent<EnterAreaWin>();
            }
            enterAreaWin.SetMessage(msg, delay);
        }

        /// <summary>
        /// 重新进入场景
        /// </summary>
        public override void ReEnterScence()
        {
            // Resets to area 1 and wave 1 and rebuilds only the main player. The camera, props,
            // friend and fixed-update handlers from the first load are kept, so MakeMonster keeps
            // spawning from the refreshed wave.
            if (isCleanGold)
            {
                DropManager.Instance.Clean();
            }
            _player.Destroy();
            _curCityVO = MapManager.Instance.GetCityVOById(SceneManager.Instance.CurSceneInfoVo.cityId);
            _curMapVO = _curCityVO.GetMapVo(SceneManager.Instance.CurSceneInfoVo.id);
            _curAreaCount = 1;
            _curArea = _curMapVO.GetAreaVO(_curAreaCount);
            _curMonsterTimes = 1;
            // Runs before AddMainPlayer, so the first wave is already loaded when the new player
            // appears.
            GetNextWaveMonster();
            AddMainPlayer();
            FightCalculate.Reset();

        }


        /// <summary>
        /// Window object of the boss intro; non-null while the intro is showing, which blocks a
        /// second show.
        /// </summary>
        private GameObject mBossAppera;

        /// <summary>
        /// Component of the intro window; the hide branch of BossAppear checks this, not
        /// mBossAppera.
        /// </summary>
        private BoosAppearPanel bossAppera;

        /// <summary>
        /// Set by OnAddMonster for a type 1 monster and cleared when the intro is hidden; the intro
        /// shows only while it is set.
        /// </summary>
        private MonsterVo boss;


        /// <summary>
        /// 显示或者隐藏boss出现面板
        /// </summary>
        /// <param name="b"></param>
        private void BossAppear(bool b)
        {
            // Showing needs a pending boss and no open panel. It plays the boss name, moves the
            // player and friend onto the "DH" layer and stops all AI. Hiding destroys the panel,
            // clears the boss, restores the "OtherPlayer" and "Player" layers and resumes AI.
            if (b && boss != null)
            {
                if (mBossAppera == null)
                {
                    mBossAppera = ShowWindow("BoosAppearPanel");
                    bossAppera = mBossAppera.GetComponent<BoosAppearPanel>();
                    bossAppera.Play(boss.name);

                    if (otherPlayer != null)
                    {
                        NGUITools.SetLayer(otherPlayer.gameObject, LayerMask.NameToLayer("DH"));
                    }
                    if (_player != null)
                    {
                        NGUITools.SetLayer(_player.gameObject, LayerMask.NameToLayer("DH"));
                    }

                    StoAllAI(true);
                }
            }
            else
            {
                if (bossAppera != null)
                {
                    GameObject.Destroy(mBossAppera);
                    mBossAppera = null;
                    boss = null;

                    if (otherPlayer != null)
                    {
                        NGUITools.SetLayer(otherPlayer.gameObject, LayerMask.NameToLayer("OtherPlayer"));
                    }
                    if (_player != null)
                    {
                        NGUITools.SetLayer(_player.gameObject, LayerMask.NameToLayer("Player"));
                    }

                    StoAllAI(false);
                }
            }
        }

        /// <summary>
        /// 显示Boos出现效果
        /// </summary>
        /// <param name="isShow"></param>
        public override void ShowBossEffect(bool isShow)
        {
            if (isShow)
            {
                #region 代码只亮boss
                // All player input stays locked until ShowBossEffect(false) unlocks it.
                _player.LockPlayerInput(BrateLix.Scene.Characters.InputType.ALL);
                // Fades the control panel and joystick to transparent over half a second; the hide
                // branch fades them back to opaque at the same speed.
                TweenAlpha.Begin(mControlPanelWindow.gameObject, 0.5f, 0);
                TweenAlpha.Begin(mJoystick.gameObject, 0.5f, 0);
                // The first show creates the mask and later shows reactivate it, but hiding
                // destroys it, so each show after a hide creates it again.
                if (mBossEffectMask == null)
                {
                    mBossEffectMask = ShowWindow("BossEffectMask");
                }
                else
                {
                    mBossEffectMask.SetActive(true);
                }
                #endregion
            }
            else
            {
                #region 代码只亮boss
                TweenAlpha.Begin(mControlPanelWindow.gameObject, 0.5f, 1);
                TweenAlpha.Begin(mJoystick.gameObject, 0.5f, 1);
                GameObject.Destroy(mBossEffectMask);
                mBossEffectMask = null;
                _player.UnLockPlayerInput(BrateLix.Scene.Characters.InputType.ALL);
                #endregion
            }
        }

        /// <summary>
        /// 设置是否自动寻路
        /// </summary>
        /// <param name="isAuto"></param>
        public override void SetAutoFlight(bool isAuto)
        {
            // Only forwards the auto-flight state to the control panel.
            mControlPanelWindow.SetAutoFlight(isAuto);
        }

        /// <summary>
        /// 设置所有怪停止
        /// </summary>
        /// <param name="isStop"></param>
        public override void StoAllAI(bool isStop)
        {
            // Writes a static flag, so it stops or resumes every AI controller at once, the
            // player's and friend's included.
            BaseAIController.isStop = isStop;
        }


        /// <summary>
        /// 取下一关的位置, 主要用于寻路
        /// </summary>
        /// <returns></returns>
        public override Vector3 GetNextAreaPos()
        {
            // Looks up the next area by number; returns Vector3.zero when the current area is the
            // last one.
            AreaVO nextAreaVo = _curMapVO.GetAreaVO(_curAreaCount + 1);
            if (nextAreaVo != null)
                return VectorUtils.String2Vet3(nextAreaVo.playerPos);
            return Vector3.zero;
        }
        #endregion

        #region 添加玩家
        /// <summary>
        /// Places the area's time-0 entries as scene objects. Ids start at 10000 and grow only for
        /// entries that resolve, so with three entries where the second has no monster data the ids
        /// are 10000 and 10001. The entry's z goes into the y field because the map's y axis is the
        /// ground's z.
        /// </summary>
        public void AddProps()
        {
            List<AreaMonsterVO> lst = _curArea.GetAreaMonsterByTime(0);
            if (lst != null && lst.Count > 0)
            {
                MonsterVo monsterVo = null;
                Vector3 pos;
                int id = 10000;
                foreach (AreaMonsterVO vo in lst)
                {
                    monsterVo = MonsterManager.Instance.GetMonsterVo(vo.id, vo.level);
                    if (monsterVo == null)
                    {
                        continue;
                    }
                    pos = vo.vets;
                    monsterVo.id = id;
                    monsterVo.x = pos.x;
                    monsterVo.y = pos.z;
                    OnAddMonster(monsterVo);
                    id++;
                }
            }
        }
        /// <summary>
        /// 添加主玩家
        /// </summary>
        public override void AddMainPlayer()
        {
            // Any previous player object is destroyed first. The new one is built from role
            // template 1 for the player's sex and dressed from the role base info before its
            // components are added.
            if (_player != null && _player.transform != null)
            {
                GameObject.Destroy(_player.gameObject);
            }
            BrateLix.Scene.Characters.RoleManager.Instance.ResetPlayerData();
            mControlPanelWindow.ResetPlayerInfoBar();
            Vector3 pos = VectorUtils.String2Vet3(_curArea.playerPos);
            Vector3 rotate = Vector3.zero;
            RoleVO roleVo = RoleBasicConfig.Instance.GetBasicRoleById(1, BrateLix.Scene.Characters.RoleManager.Instance.roleBaseInfo.sex);
            // Each part's ids are set before its loadBasic call, which loads with those ids.
            roleVo.bodyUp.basicId = BrateLix.Scene.Characters.RoleManager.Instance.roleBaseInfo.Cloth;
            roleVo.bodyUp.loadBasic();
            roleVo.weapon.basicId = BrateLix.Scene.Characters.RoleManager.Instance.roleBaseInfo.gunBodyId;
            roleVo.weapon.gunBodyId = BrateLix.Scene.Characters.RoleManager.Instance.roleBaseInfo.gunBodyId;
            roleVo.weapon.mufflerId = BrateLix.Scene.Characters.RoleManager.Instance.roleBaseInfo.mufflerId;
            roleVo.weapon.cartridgeId = BrateLix.Scene.Characters.RoleManager.Instance.roleBaseInfo.cartridgeId;
            roleVo.weapon.buttstockId = BrateLix.Scene.Characters.RoleManager.Instance.roleBaseInfo.buttstockId;
            roleVo.weapon.saggingId = BrateLix.Scene.Characters.RoleManager.Instance.roleBaseInfo.saggingId;
            roleVo.weapon.finderAdapterId = BrateLix.Scene.Characters.RoleManager.Instance.roleBaseInfo.finderAdapterId;
            roleVo.weapon.guardTimberId = BrateLix.Scene.Characters.RoleManager.Instance.roleBaseInfo.guardTimberId;
            roleVo.weapon.loadBasic();
            // The new object is placed at the area's spawn point and scaled by the shared scale
            // factor.
            GameObject playerGo = RoleUtils.CreateRole(roleVo, null, false, true);
            playerGo.transform.localPosition = pos;
            playerGo.transform.localRotation = Quaternion.Euler(Vector3.zero);
            playerGo.transform.localScale = Vector3.one * scale;
            playerGo.transform.localEulerAngles = rotate;
            playerGo.tag = "Player";
            NGUITools.SetLayer(playerGo, LayerMask.NameToLayer("Player"));
            _player = playerGo.AddComponent<PlayerCharacter>();
            // The AI player list is cleared, so the main player is always its first entry;
            // AddFriend appends the friend after it.
            BaseAIController.playerList.Clear();

            BaseAIController.playerList.Add(_player);
            _player.DataVo = BrateLix.Scene.Characters.RoleManager.Instance.roleBaseInfo;
            _player.DataVo.LType = BrateLix.Scene.VO.LiveThingType.Player;
            _player.CharacterType = BrateLix.Scene.Characters.CharacterType.PLAYER;
            // The equipped gun body's goods subtype picks the weapon; with no gun body a fixed
            // subtype of 100 is used.
            if (BrateLix.Scene.Characters.RoleManager.Instance.roleBaseInfo.gunBodyId != 0)
            {
                GoodsBasic goodsBasic = GoodsListManage.Instance.getBasicGood(BrateLix.Scene.Characters.RoleManager.Instance.roleBaseInfo.gunBodyId);
                _player.SwitchWeapon(goodsBasic.subtype);
            }
            else
            {
                _player.SwitchWeapon(100);
            }

            _player.Id = BrateLix.Scene.Characters.RoleManager.Instance.roleBaseInfo.id;
            // An existing entry under the same id has its character destroyed before the new
            // player replaces it.
            if (!_playerDic.ContainsKey(BrateLix.Scene.Characters.RoleManager.Instance.roleBaseInfo.id))
            {
                _playerDic.Add(BrateLix.Scene.Characters.RoleManager.Instance.roleBaseInfo.id, _player);
            }
            else
            {
                if (_playerDic[BrateLix.Scene.Characters.RoleManager.Instance.roleBaseInfo.id] != null)
                {
                    _playerDic[BrateLix.Scene.Characters.RoleManager.Instance.roleBaseInfo.id].Destroy();
                }
                _playerDic[BrateLix.Scene.Characters.RoleManager.Instance.roleBaseInfo.id] = _player;
            }
            // ShowArrow measures monster distances from this cached transform.
            playerTr = _player.transform;


            mJoystick.HideCD();
            // The player's AI controller takes speed, attack range and weapon speed from the role
            // data and is locked right away, unlike the friend's controller.
            PlayerAIController aiController = _player.AddState<PlayerAIController>();
            aiController.isMonster = false;
            aiController.moveSpeed = BrateLix.Scene.Characters.RoleManager.Instance.roleBaseInfo.speed;
            aiController.attackDistance = BrateLix.Scene.Characters.RoleManager.Instance.roleBaseInfo.att_distan;
            aiController.attackSpeed = BrateLix.Scene.Characters.RoleManager.Instance.roleBaseInfo.weapon_speed;
            aiController.EnmenyLayer = _player.EnmenyLayer;
            aiController.EnmenyTag = _player.EnmenyTag;

            aiController.Lock();
            ((PlayerCharacter)_player).mPlayerAIController = aiController;
            ((ControlPanelWindow)mControlPanelWindow).PlayerShow();
        }

        /// <summary>
        /// Acts only when FriendManager holds a pending friend, and clears it at the end so the
        /// friend is added once. OnAddPlayer creates the character and stores it in otherPlayer,
        /// which the following lines then set up.
        /// </summary>
        public void AddFriend()
        {
            if (FriendManager.Instance.OtherPlayerBaseVO != null)
            {

                // The friend starts at the main player's spawn point, written back as map x and y
                // (ground z).
                Vector3 pos = VectorUtils.String2Vet3(_curArea.playerPos);
                FriendManager.Instance.OtherPlayerBaseVO.x = pos.x;
                FriendManager.Instance.OtherPlayerBaseVO.y = pos.z;
                OnAddPlayer(FriendManager.Instance.OtherPlayerBaseVO);
                // The friend takes the main player's enemy layer and tag, and the "Robot" layer
                // and "Player" tag replace the "Monster" tag OnAddPlayer gave it.
                otherPlayer.EnmenyLayer = Player.EnmenyLayer;
                otherPlayer.EnmenyTag = Player.EnmenyTag;
                NGUITools.SetLayer(otherPlayer.gameObject, LayerMask.NameToLayer("Robot"));
                otherPlayer.tag = "Player";

                FriendAIController aiController = otherPlayer.AddState<FriendAIController>();
                aiController.isMonster = false;
                aiController.moveSpeed = otherPlayer.moveSpeed;
                aiController.attackDistance = FriendManager.Instance.OtherPlayerBaseVO.att_distan;
                // Chase range is attack range plus the follow distance; for example an attack
                // distance of 6 with a follow distance of 2 gives a trace distance of 8.
                aiController.traceDistance = aiController.attackDistance + FriendManager.followDistance;
                aiController.attackSpeed = FriendManager.Instance.OtherPlayerBaseVO.weapon_speed;
                aiController.EnmenyLayer = otherPlayer.EnmenyLayer;
                aiController.EnmenyTag = otherPlayer.EnmenyTag;
                // Unlocked, unlike the main player's controller, and set to follow the main
                // player.
                aiController.UnLock();
                otherPlayer.playerAIController = aiController;
                aiController.followTarget = Player;
                // Added after the main player, making the friend the second entry of the AI player
                // list.
                BaseAIController.playerList.Add(otherPlayer);

                FriendManager.Instance.OtherPlayerBaseVO = null;
            }
        }

        /// <summary>
        /// Only moves a friend that is registered, has a transform and is alive.
        /// </summary>
        public void MoveFriend()
        {
            if (otherPlayer != null)
            {
                int palyerId = otherPlayer.Id;
                if (_playerDic.ContainsKey(palyerId) && _playerDic[palyerId].tr != null && !_playerDic[palyerId].IsDeath)
                {
                    // Turning the player's forward by 90 degrees about Y gives its right side;
                    // facing +z, dir is +x, so the friend lands at the area spawn point plus (3,
                    // 0, 0).
                    Vector3 dir = Quaternion.Euler(0, 90, 0) * _player.transform.forward;
                    _playerDic[palyerId].tr.position = VectorUtils.String2Vet3(_curArea.playerPos) + 3 * dir;
                }
            }
        }
        #endregion

        #region 其它空间或玩家
        /// <summary>
        /// 添加角色
        /// </summary>
        /// <param name="playerVo"></param>
        public override void OnAddPlayer(PlayerBaseVo playerVo)
        {
            // Base handling runs first; the local player's own id is skipped below, so only other
            // players are built here.
            base.OnAddPlayer(playerVo);
            if (playerVo.id != BrateLix.Scene.Characters.RoleManager.Instance.roleBaseInfo.id)
            {
                // Map coordinates are converted to scene units and the character is set just above
                // the ground at y 0.01.
                Vector3 pos = new Vector3(TileUtil.changeXToPixs((int)playerVo.x), 0.01f, TileUtil.changeYToPixs((int)playerVo.y));
                // A new character is built when the id is missing or its entry is null; a live
                // entry is only moved to the new position.
                if (!_playerDic.ContainsKey(playerVo.id) || _playerDic[playerVo.id] == null)
                {
                    RoleVO roleVo = RoleBasicConfig.Instance.GetBasicRoleById(1, playerVo.sex);
                    roleVo.bodyUp.basicId = playerVo.Cloth;
                    roleVo.bodyUp.loadBasic();
                    roleVo.weapon.basicId = playerVo.gunBodyId;
                    roleVo.weapon.gunBodyId = playerVo.gunBodyId;
                    roleVo.weapon.mufflerId = playerVo.mufflerId;
                    roleVo.weapon.cartridgeId = playerVo.cartridgeId;
                    roleVo.weapon.buttstockId = playerVo.buttstockId;
                    roleVo.weapon.saggingId = playerVo.saggingId;
                    roleVo.weapon.finderAdapterId = playerVo.finderAdapterId;
                    roleVo.weapon.guardTimberId = playerVo.guardTimberId;
                    roleVo.weapon.loadBasic();
                    GameObject playerGo = RoleUtils.CreateRole(roleVo);
                    playerGo.name = "other_player_" + playerVo.id;
                    playerGo.transform.localPosition = pos;
                    playerGo.transform.localRotation = Quaternion.Euler(Vector3.zero);
                    playerGo.transform.localScale = Vector3.one * scale;
                    playerGo.transform.localEulerAngles = Vector3.zero;
                    // Other players start with the "Monster" tag; AddFriend changes it to "Player"
                    // for the friend.
                    playerGo.tag = "Monster";
                    otherPlayer = playerGo.AddComponent<OtherPlayerCharacter>();
                    otherPlayer.CharacterType = BrateLix.Scene.Characters.CharacterType.OTHER_PLAYER;
                    otherPlayer.NickName = playerVo.name;
                    otherPlayer.Id = playerVo.id;
                    otherPlayer.DataVo = playerVo;
                    // Weapon selection follows the same rule as for the main player: the gun
                    // body's subtype, or 100 when there is none.
                    if (playerVo.gunBodyId != 0)
                    {
                        GoodsBasic goodsBasic = GoodsListManage.Instance.getBasicGood(playerVo.gunBodyId);
                        otherPlayer.SwitchWeapon(goodsBasic.subtype);
                    }
                    else
                    {
                        otherPlayer.SwitchWeapon(100);
                    }

                    if (!_playerDic.ContainsKey(playerVo.id))
                    {
                        _playerDic.Add(playerVo.id, otherPlayer);
                    }
                    else
                    {
                        _playerDic[playerVo.id] = otherPlayer;
                    }

                }
                else
                {
                    // Existing player: only its position is updated, and otherPlayer is left
                    // unchanged.
                    _playerDic[playerVo.id].transform.position = pos;
                }
            }
        }

        /// <summary>
        /// 玩家死亡
        /// </summary>
        /// <param name="id"></param>
        public override void OnPlayerDeath(int id)
        {
            // Only the local player's death reaches the control panel; other ids are ignored.
            if (id == BrateLix.Scene.Characters.RoleManager.Instance.roleBaseInfo.id)
            {
                mControlPanelWindow.OnPlayerDeath();
            }
        }


        /// <summary>
        /// 添加怪物
        /// </summary>
        /// <param name="monsterVo"></param>
        public override void OnAddMonster(MonsterVo monsterVo)
        {
            // Null data is ignored, as is a prefab that fails to load.
            if (monsterVo == null)
            {
                return;
            }
            // Props always sit at the normal character bottom. Other monsters with a positive
            // retime start at y -10 and get isShowBirth set below, while those with no retime
            // start on the ground.
            float posY = TileUtil.CharacterBottom;
            if (monsterVo.type != 4 && monsterVo.retime > 0)
            {
                posY = -10f;
            }
            Vector3 pos = new Vector3(TileUtil.changeXToPixs((int)monsterVo.x), posY, TileUtil.changeYToPixs((int)monsterVo.y));
            Character monsterCtrl = null;
            // The prefab path combines the monster prefab folder with the data's model id, and the
            // object is scaled by the shared scale factor.
            GameObject monsterGo = AddSenceItem(ResourcesManager.Monster_Prefab_Path + "/" + monsterVo.modleId, pos, Vector3.zero, Vector3.one * scale);
            if (monsterGo == null)
            {
                return;
            }
            SkinnedMeshRenderer[] smrArr = monsterGo.GetComponentsInChildren<SkinnedMeshRenderer>();
            // A skin texture replaces the main texture of every skinned mesh only when skinId is
            // not empty.
            if (monsterVo.skinId != string.Empty)
            {
                foreach (SkinnedMeshRenderer smr in smrArr)
                {
                    smr.renderer.material.mainTexture = ResourcesManager.Instance.LoadMonsterSkin(monsterVo.skinId);
                }
            }
            // Every material of every child renderer gets the shared role shader and a white tint.
            Renderer[] renderers = monsterGo.GetComponentsInChildren<Renderer>();
            foreach (Renderer renderer in renderers)
            {
                foreach (Material mat in renderer.materials)
                {
                    mat.shader = RoleUtils.mShader;
                    mat.color = Color.white;
                }
            }

            // Type 4 is set up as a prop and returns early, so it gets no dictionary entry, layer
            // or target here and is not counted in _monsterDic by CheckStep or ShowArrow.
            if (monsterVo.type == 4)
            {
                monsterCtrl = monsterGo.AddComponent<PropsCharacter>();
                monsterCtrl.DataVo = monsterVo;
                monsterCtrl.DataVo.hp = monsterVo.hp;
                monsterCtrl.DataVo.maxHp = monsterVo.hp;
                monsterCtrl.Id = monsterVo.id;
                monsterGo.name = "Props_" + monsterVo.id;
                monsterGo.tag = "Props";
                monsterCtrl.CharacterType = BrateLix.Scene.Characters.CharacterType.PROPS;
                monsterCtrl.isEnmeny = true;
                monsterCtrl.NickName = monsterVo.name;
                return;

            }
            else
            {
                monsterGo.name = "Monster_" + monsterVo.id;
                monsterGo.tag = "Monster";
                // Type 1 becomes the boss: its data is kept for BossAppear, the map's boss sound
                // plays and the boss health bar is shown. Any other type gets the Monster10001
                // component.
                if (monsterVo.type == 1)
                {
                    monsterCtrl = monsterGo.AddComponent<RugbyBoss>();
                    boss = monsterVo;
                    AudioManager.Instance.PlaySound(SoundsManager.Instance.GetAudioVoById(_curMapVO.bossAppear), mControlPanelWindow.gameObject);
                    mControlPanelWindow.ShowBossBlood(monsterVo);
                }
                else
                {
                    monsterCtrl = monsterGo.AddComponent<Monster10001>();
                }

            }



            monsterCtrl.DataVo = monsterVo;
            monsterCtrl.DataVo.hp = monsterVo.hp;
            monsterCtrl.DataVo.maxHp = monsterVo.hp;
            monsterCtrl.Id = monsterVo.id;
            monsterCtrl.CharacterType = BrateLix.Scene.Characters.CharacterType.MONSTER;
            monsterCtrl.isEnmeny = true;
            monsterCtrl.NickName = monsterVo.name;
            ((MonsterCharacter)monsterCtrl).AnimationContrl = new MonsterAnimationCtrl();
            // Monsters with a respawn time are flagged to play their birth.
            monsterCtrl.isShowBirth = (monsterVo.retime > 0 ? true : false);
            monsterCtrl.SwitchWeapon(0);
            // Every monster targets the main player's transform, so the player must exist first.
            monsterCtrl.oSide = _player.tr;
            NGUITools.SetLayer(monsterGo, LayerMask.NameToLayer("Monster"));
            // A duplicate id destroys the old monster's character before the new one takes its
            // slot.
            if (!_monsterDic.ContainsKey(monsterVo.id))
            {
                _monsterDic.Add(monsterVo.id, monsterCtrl);
            }
            else
            {
                if (_monsterDic[monsterVo.id] != null)
                {
                    _monsterDic[monsterVo.id].Destroy();
                }
                _monsterDic[monsterVo.id] = monsterCtrl;
            }
        }

        /// <summary>
        /// Returns once more than three NPCs are registered. Every NPC uses the same prefab 1002 at
        /// 15 times the shared scale.
        /// </summary>
        public override void OnAddNPC(NPCVo nPCVo)
        {
            if (_npcDic.Count > 3)
            {
                return;
            }
            Vector3 pos = new Vector3(TileUtil.changeXToPixs((int)nPCVo.x), 0.01f, TileUtil.changeYToPixs((int)nPCVo.y));
            NPCCharacter npcCtrl = null;
            GameObject npcGo = AddSenceItem(ResourcesManager.NPC_Prefab_Path + "/1002", pos, Vector3.zero, new Vector3(15, 15, 15) * scale);
            npcGo.name = "NPC_" + nPCVo.id;
            npcGo.tag = "NPC";
            npcCtrl = npcGo.AddComponent<NPCCharacter>();
            npcCtrl.NickName = nPCVo.name;
            npcCtrl.Id = nPCVo.id;
            if (!_npcDic.ContainsKey(nPCVo.id))
            {
                _npcDic.Add(nPCVo.id, npcCtrl);
            }
            else
            {
                if (_npcDic[nPCVo.id] != null)
                {
                    _npcDic[nPCVo.id].Destroy();
                }
                _npcDic[nPCVo.id] = npcCtrl;
            }
        }

        /// <summary>
        /// Called every fixed update. Any monster within 10 units hides the arrow; otherwise it
        /// points at the nearest one. With no monsters left and all waves fetched, it points at the
        /// exit lock while more areas remain.
        /// </summary>
        protected void ShowArrow()
        {
            if (mArrow == null)
            {
                return;
            }
            bool showArrow = false;
            Vector3 tmpPos = Vector3.zero;
            Vector3 nearestPos = Vector3.zero;
            if (_monsterDic.Count > 0)
            {
                minDistance = 1000;
                // A monster within 10 units ends the loop early with the arrow hidden. With
                // monsters at 12 and 25 units the loop finishes, minDistance is 12, and the arrow
                // turns toward the first monster at height 1.
                foreach (Character character in _monsterDic.Values)
                {

                    tmpPos = character.tr.position;
                    float distance = Vector3.Distance(tmpPos, playerTr.position);
                    if (distance > 10)
                    {
                        if (distance < minDistance)
                        {
                            minDistance = distance;
                            nearestPos = tmpPos;
                        }
                    }
                    else
                    {
                        minDistance = distance;
                        showArrow = false;
                        break;
                    }
                }
                if (minDistance > 10)
                {
                    showArrow = true;
                    mArrow.transform.position = _player.transform.position;
                    tmpPos = nearestPos;
                    tmpPos.y = 1;
                    mArrow.transform.LookAt(tmpPos);
                }
            }
            else if (_curAreaMonsterVO != null && _curMonsterTimes > _curArea.totalTimes && _monsterDic.Count == 0 && _curAreaCount < _curMapVO.areas.Count)
            {
                showArrow = true;
                mArrow.transform.position = _player.transform.position;
                if (lockObj != null)
                {
                    tmpPos = lockObj.transform.position;
                    tmpPos.y = 0;
                    mArrow.transform.LookAt(tmpPos);
                }
            }

            mArrow.SetActive(showArrow);
        }
        /// <summary>
        /// Reset to 1000 at each pass that has monsters, so only the current pass's distances
        /// count.
        /// </summary>
        float minDistance = 1000;
        #endregion

        /// <summary>
        /// 退出关门
        /// </summary>
        private void ShowExitGate()
        {
            // Lowers the door to y -5 over 0.3 seconds and attaches ExitGateEffect to the lock
            // with OnCheckExit as its hit callback. Nothing happens when the area has no door.
            if (doorObj != null)
            {
                iTween.MoveTo(doorObj, iTween.Hash("y", -5, "time", 0.3f));
                lockObj.AddComponent<ExitGateEffect>().OnHitExitGateDelegateEvent = new OnHitExitGateDelegateEvent(OnCheckExit);
            }
        }
        /// <summary>
        /// 确认退出
        /// </summary>
        private void OnCheckExit()
        {
            // Raises the door back to y 0, hides the lock and moves on to the next area.
            if (doorObj != null)
            {
                iTween.MoveTo(doorObj, iTween.Hash("y", 0, "time", 0.3f));
            }
            lockObj.SetActive(false);
            OnGotoNextArea();
        }

        #region 关卡跳转管理
        /// <summary>
        /// 进入下一区域
        /// </summary>
        protected void OnGotoNextArea()
        {
            // Clears the next-area flag and robots, and drops too while isCleanGold is set, before
            // the area number advances. The friend, camera and door lookups then use the new area.
            CanNextArea = false;
            ClearRobot();
            if (isCleanGold)
            {
                DropManager.Instance.Clean();
            }

            _curAreaCount++;

            _curArea = _curMapVO.GetAreaVO(_curAreaCount);
            MoveFriend();
            CameraFollow cameraFollow = cameraGo.GetComponent<CameraFollow>();

            Vector3 vets = VectorUtils.String2Vet3(_curArea.cameraoffset);
            cameraFollow.SetPosition(vets);
            doorObj = GameObject.Find("door/" + _curArea.doorname);
            lockObj = GameObject.Find("door/" + _curArea.lockname);
            // Waves restart at 1 for the new area. Map type 1 shows the area tip and type 3 the
            // challenge tip, both filled with the map name and area id; other types show no
            // message.
            _curMonsterTimes = 1;
            if (_curMapVO.type == 1)
            {
                ShowEnterArea(LanguageManager.Instance.GetValueByKey("areaTip").Replace("%name%", _curMapVO.name).Replace("%area%", _curArea.id.ToString()));
            }
            else if (_curMapVO.type == 3)
            {
                ShowEnterArea(LanguageManager.Instance.GetValueByKey("challengeTip").Replace("%name%", _curMapVO.name).Replace("%wave%", _curArea.id.ToString()));
            }
            GetNextWaveMonster();
            // The kill timer restarts when the new area's first wave is loaded.
            FightCalculate.killTime = Time.time;
        }
        /// <summary>
        /// 检测流程
        /// </summary>
        public virtual void CheckStep()
        {
            // Runs after every monster removal and only acts once the current entry has spawned
            // its full count. When every wave has been fetched and no monster is alive, it opens
            // the gate or, in the last area, ends the fight. Otherwise the next wave comes early
            // once the living count drops to leastMonster or below.
            if (_curWaveMonsterCount >= _curAreaMonsterVO.num)
            {
                // With totalTimes 3, the counter reaches 4 after wave 3 is fetched, so this is
                // true only after the last wave has been loaded.
                if (_curMonsterTimes > _curArea.totalTimes && _monsterDic.Count == 0)
                {
                    if (_curAreaCount < _curMapVO.areas.Count)
                    {
                        CanNextArea = true;
                        ShowExitGate();
                    }
                    else
                    {
                        // Each remaining drop flies to the player over 0.5 seconds; the 0.6-second
                        // delayed submit fires just after these moves end.
                        Dictionary<int, GameObject>.KeyCollection kColl = DropManager.Instance.dropObjs.Keys;
                        GameObject go = null;
                        Dictionary<int, GameObject> drops = DropManager.Instance.dropObjs;
                        foreach (int key in kColl)
                        {
                            go = drops[key];
                            if (go != null && _player != null)
                            {
                                iTween.MoveTo(go, _player.transform.position, 0.5f);
                            }
                        }
                        MainManager.Instance.OnDelayCallDelegateEvent += new DelegateEvent(SubmitFuben);
                        MainManager.Instance.DelayCall(0.6f);
                    }

                }
                else if (_monsterDic.Count <= _curAreaMonsterVO.leastMonster)
                {
                    GetNextWaveMonster();
                }
            }
        }
        /// <summary>
        /// 战斗结束
        /// </summary>
        private void SubmitFuben()
        {
            // The handler unsubscribes itself first, so later delayed calls do not submit again.
            MainManager.Instance.OnDelayCallDelegateEvent -= new DelegateEvent(SubmitFuben);
            // Remaining health as a fraction, for example 300 of 1000 gives 0.3, passed with the
            // map's two star thresholds.
            float hp = (float)_player.DataVo.hp / (float)_player.DataVo.maxHp;

            FightCalculate.FightOver(hp, _curMapVO.star2, _curMapVO.star3);

            // Map 101 submits through FuBenEndTimerWin; every other map opens the "DRemake"
            // window.
            if (_curMapVO.id != 101)
            {
                SceneManager.Instance.CurrentSence.ShowWindow("DRemake");
            }
            else
            {
                FuBenEndTimerWin.Instance.Submit();
            }
        }
        #endregion

        #region 怪物管理
        /// <summary>
        /// 取下一波怪物
        /// </summary>
        protected void GetNextWaveMonster()
        {
            // Does nothing without an area or once every wave has been fetched. Otherwise it loads
            // the wave's entries and resets the entry index and spawn count. It also restarts the
            // spawn timer and advances the wave counter.
            if (_curArea == null)
            {
                return;
            }
            if (_curMonsterTimes <= _curArea.totalTimes)
            {
                _curWaveMonsterVOList = _curArea.GetAreaMonsterByTime(_curMonsterTimes);
                _curWaveMonsterIndex = 0;
                _curWaveMonsterCount = 0;
                _curAreaMonsterVO = _curWaveMonsterVOList[_curWaveMonsterIndex];
                lastMakeMonsterTime = Time.time;
                _curMonsterTimes++;
            }
        }
        /// <summary>
        /// 制造怪物
        /// </summary>
        private void MakeMonster()
        {
            // Runs every fixed update. A finished entry hands over to the next one in the wave; an
            // unfinished entry spawns one monster when its interval has passed since
            // lastMakeMonsterTime.
            if (_curAreaMonsterVO == null)
            {
                return;
            }
            //先判断当前怪物是否已经加的足够了
            if (_curWaveMonsterCount >= _curAreaMonsterVO.num)
            {
                //看怪物类型索引是否已经是最后一个怪物类型
                if (_curWaveMonsterIndex < _curWaveMonsterVOList.Count - 1)
                {
                    // After the last entry is exhausted nothing more spawns until CheckStep loads
                    // another wave.
                    _curWaveMonsterIndex++;
                    _curAreaMonsterVO = _curWaveMonsterVOList[_curWaveMonsterIndex];
                    _curWaveMonsterCount = 0;
                }
            }
            else
            {
                // The first spawn of a wave waits inval seconds. After each spawn the timer is set
                // delay seconds ahead, so with inval 2 and delay 1 a spawn at t = 10 allows the
                // next after t = 13.
                if (Time.time > lastMakeMonsterTime + _curAreaMonsterVO.inval)
                {
                    SCMD12007 monsterInfo = new SCMD12007();
                    monsterInfo.c_typeId = _curAreaMonsterVO.id;
                    Vector3 vet = Vector3.zero;
                    // Spawns are spread around the entry's fixed point, or around the player when
                    // that point is zero.
                    if (_curAreaMonsterVO.vets != Vector3.zero)
                    {
                        vet = GetRandomPos(_curAreaMonsterVO.vets, _curAreaMonsterVO.minDis, _curAreaMonsterVO.maxDis);
                    }
                    else
                    {
                        vet = GetRandomPos(_player.tr.position, _curAreaMonsterVO.minDis, _curAreaMonsterVO.maxDis);
                    }
                    // The position is sent as unsigned shorts, dropping the fractional part;
                    // ground z goes into the y field.
                    monsterInfo.a_x = (ushort)vet.x;
                    monsterInfo.b_y = (ushort)vet.z;
                    monsterInfo.h_lev = (ushort)(_curAreaMonsterVO.level + addLevel);
                    // The spawn is requested as a SCMD12007 message carrying type id, position and
                    // level bonus, and counted at once.
                    SceneManager.Instance.OnAddMonster(monsterInfo);
                    _curWaveMonsterCount++;
                    lastMakeMonsterTime = Time.time + _curAreaMonsterVO.delay;
                }
            }
        }

        /// <summary>
        /// Picks a random whole-degree heading from 0 to 359 and a radius between the two bounds. A
        /// 0.5-radius capsule, 2 units tall, is cast along that heading against monsters, players
        /// and map geometry. On a hit the point lands one unit short of the hit; otherwise it is
        /// the full radius out.
        /// </summary>
        private Vector3 GetRandomPos(Vector3 pos, float minRadius, float maxRadius)
        {
            Vector3 tmpPos = pos;
            Vector3 forward = Quaternion.Euler(0, UnityEngine.Random.Range(0, 360), 0) * Vector3.forward;
            float radius = UnityEngine.Random.Range(minRadius, maxRadius);
            tmpPos = pos;
            RaycastHit hitInfo;
            // Bit mask combining the "Monster", "Player" and "mapsystem" layers for the cast.
            LayerMask monsterLayer = (1 << LayerMask.NameToLayer("Monster") 
                                        | 1 << LayerMask.NameToLayer("Player") 
                                        | 1 << LayerMask.NameToLayer("mapsystem"));
            if (Physics.CapsuleCast(pos, pos + Vector3.up * 2, 0.5f, forward, out hitInfo, radius, monsterLayer))
            {
                tmpPos = hitInfo.point - forward;
            }
            else
            {
                tmpPos = pos + forward * radius;
            }
            return tmpPos;
        }


        /// <summary>
        /// 移除怪物
        /// </summary>
        /// <param name="id"></param>
        public override void OnRemoveMonster(int id)
        {
            // Base handling runs before CheckStep, so the wave checks see the state after that
            // removal. A kill buff is then added to the player's data.
            base.OnRemoveMonster(id);
            CheckStep();
            if (_player != null && _player.DataVo != null)
            {
                _player.DataVo.AddKillMstBuff();
            }
        }

        public override void OnMonsterDeath(int id)
        {
            // Only counts deaths here; removal and wave progress are handled in OnRemoveMonster.
            _skill_monster_num++;
        }
        #endregion

        #region 更改玩家等级
        /// <summary>
        /// 玩家等级改变
        /// </summary>
        /// <param name="oldLevel">原来等级</param>
        /// <param name="newLevel">新等级</param>
        public override void OnPlayerLevelUp(int oldLevel, int newLevel)
        {
            // Opens the level-up window with the old and new level and an empty extra text.
            PlayerLevelUpWin levelUpWin = ShowWindow("PlayerLevelUpWin").GetComponent<PlayerLevelUpWin>();
            levelUpWin.ShowData(oldLevel, newLevel, string.Empty);
        }
        #endregion

        #region 清除机器人
        /// <summary>
        /// 清除机器人
        /// </summary>
        private void ClearRobot()
        {
            // Destroys every live robot character and then clears the dictionary, null entries
            // included.
            foreach (Character ctrl in _robotDic.Values)
            {
                if (ctrl != null)
                {
                    ctrl.Destroy();
                }
            }
            _robotDic.Clear();
        }
        #endregion

        #region 事件处理
        /// <summary>
        /// Fresh delegates can unhook the handlers because delegate equality compares target and
        /// method. The cached references are nulled before the base dispose runs.
        /// </summary>
        public override void Dispose()
        {
            EffectManager.Instance.Clean();
            MainManager.Instance.OnFixedUpdateDelegateEvent -= new DelegateEvent(MakeMonster);
            MainManager.Instance.OnFixedUpdateDelegateEvent -= new DelegateEvent(ShowArrow);
            DelegateFuben.Instance.RemoveAppear(new DelegateFuben.DeleBossAppear(BossAppear));
            mControlPanelWindow = null;
            mJoystick = null;
            cameraGo = null;
            // The wave list is cleared as well as dropped.
            if (_curWaveMonsterVOList != null)
            {
                _curWaveMonsterVOList.Clear();
                _curWaveMonsterVOList = null;
            }

            _curAreaMonsterVO = null;
            mArrow = null;
            playerTr = null;
            mBossAppera = null;
            bossAppera = null;
            mBossEffectMask = null;
            boss = null;
            doorObj = null;
            lockObj = null;
            base.Dispose();
        }
        #endregion
    }
}
