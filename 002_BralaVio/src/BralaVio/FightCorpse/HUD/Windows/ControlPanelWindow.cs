/*
 * Runs the in-battle HUD panel. Initialize wires the exit and auto-fight buttons, starts the run
 * clock and subscribes to DropManager, so each drop recounts the gold and goods totals and sends a
 * flying icon to the matching counter. Auto-fight changes only through SetAutoFlight, which keeps
 * the player's flag, the button's menual/auto child visuals and the public isAutoFlight mirror in
 * step. PlayerShow must run once the scene's player exists, so the panel starts in manual mode.
 * OnPlayerDeath opens the respawn window three seconds later, and OnClose drops the subscription
 * that Initialize added.
 */
using UnityEngine;
using System.Collections.Generic;

using BrateLix.HUD.Windows;
using BralaVio.FightCorpse.Scene.Characters.Player;
using BralaVio.FightCorpse.Scene.Characters;

using BralaVio.FightCorpse.Utils;
using BrateLix.Scene.VO;
using BrateLix.Scene;
using BrateLix.Scene.Characters;
using BrateLix.Scene.Map;
using BrateLix.Scene.VO.map;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.VO.drop;

namespace BralaVio.FightCorpse.HUD.Windows
{
    public class ControlPanelWindow : BaseWindow
    {
        /// <summary>
        /// 副本
        /// </summary>
        public UIButton btnFuBen;

        /// <summary>
        /// 自动进攻，几个锁后会自动战斗
        /// </summary>
        public UIButton btnAutoAttack;

        /// <summary>
        /// 角色信息条
        /// </summary>
        public PlayerInfoBar playerInfoBar;

        public BossInfoBar bossInfoBar1;

        /// <summary>
        /// Cached scene player. OnAutoAttack fills it lazily, SetAutoFlight refetches it when it or
        /// its transform compares null, and PlayerShow replaces it.
        /// </summary>
        private PlayerCharacter player;

        /// <summary>
        /// Set in Initialize. FixedUpdate formats the time since this moment into labTimer on every
        /// physics step.
        /// </summary>
        private System.DateTime beginTime;

        /// <summary>
        /// 计时器
        /// </summary>
        public UILabel labTimer;

        //金币数量
        public UILabel labGold;

        //物品数量
        public UILabel labGoodsNum;

        //显示在右侧的物品图标
        public GameObject goldIcon;

        public GameObject boxIcon;

        public GameObject iconBg;

        public GameObject goldIconBg;

        /// <summary>
        /// // 掉落物品淡出效果的挂载点
        /// </summary>
        public GameObject effectAnchor;

        //是否自动飞行
        [HideInInspector]
        public bool isAutoFlight = false;

        public ControlPanelWindow()
        {
        }

        public override void Initialize()
        {
            base.Initialize();
            playerInfoBar.playerVo = RoleManager.Instance.roleBaseInfo;

            //除紫装副本场景和测试场景外，其他场景都有副本按钮
            if (SceneManager.Instance.CurSceneInfoVo.type != 2)
            {
                // Each call to Initialize adds a new UIEventListener rather than fetching one, so
                // Initialize should run once per window instance.
                btnFuBen.gameObject.AddComponent<UIEventListener>().onClick = OnShowExitWin;
            }
            else
            {
                btnFuBen.gameObject.SetActive(false);
            }

            //自动战斗
            btnAutoAttack.gameObject.AddComponent<UIEventListener>().onClick = OnAutoAttack;
            // Starts in the manual look, the same state SetAutoFlight(false) produces.
            btnAutoAttack.transform.FindChild("menual").gameObject.SetActive(true);
            btnAutoAttack.transform.FindChild("auto").gameObject.SetActive(false);

            beginTime = System.DateTime.Now;

            // AddDropArr overwrites both labels with totals recomputed from DropManager.DropList
            // on every drop.
            labGold.text = "0";
            labGoodsNum.text = "0";

            //监听掉落物品事件
            DropManager.Instance.OnDropDelegateEvent += AddDropArr;

            //活动场景
            if (SceneManager.Instance.CurSceneInfoVo.type == 3)
            {
                // Scene type 3 hides the goods icon, its background and its count, leaving only
                // the gold counter on its own background, goldIconBg.
                iconBg.SetActive(false);
                boxIcon.SetActive(false);
                labGoodsNum.gameObject.SetActive(false);

                goldIconBg.SetActive(true);
            }
            else
            {
                goldIconBg.SetActive(false);
            }
        }

        public override void OnStart()
        {
            base.OnStart();
        }

        public void ResetPlayerInfoBar()
        {
            playerInfoBar.playerVo = RoleManager.Instance.roleBaseInfo;
        }

        private void OnShowExitWin(GameObject go)
        {
            MainManager.Instance.PauseGame();
            ShowWindow("ExitWindow");
        }

        /// <summary>
        /// Scene types 1 and 4 allow auto-fight only when the current map's status for the current
        /// dungeon level (1 to 3) is above 1. Types 2 and 3 always allow it, and every other case
        /// shows the AUTO_FILGHT_OPEN tip. Example: type 1, level 2, status_2 = 2 toggles auto
        /// mode, while status_2 = 1 shows the tip.
        /// </summary>
        private void OnAutoAttack(GameObject go)
        {
            bool canAuto = false;
            if (SceneManager.Instance.CurSceneInfoVo.type == 1
                    || SceneManager.Instance.CurSceneInfoVo.type == 4)
            {
                CityVO cityvo = MapManager.Instance.GetCityVOById(SceneManager.Instance.CurCityId);
                MapVO mapvo = cityvo.GetMapVo(SceneManager.Instance.CurMapId);
                // A level outside 1–3 matches no case, so canAuto stays false for types 1 and 4.
                switch (SceneManager.Instance.CurFubenLevel)
                {
                    case 1:
                        if (mapvo.status_1 > 1)
                        {
                            canAuto = true;
                        }
                        break;
                    case 2:
                        if (mapvo.status_2 > 1)
                        {
                            canAuto = true;
                        }
                        break;
                    case 3:
                        if (mapvo.status_3 > 1)
                        {
                            canAuto = true;
                        }
                        break;
                }

            }
            if (!canAuto)
            {
                if (SceneManager.Instance.CurSceneInfoVo.type == 2
                   || SceneManager.Instance.CurSceneInfoVo.type == 3) // 是个人副本，则是假象的锁起来了
                {
                    canAuto = true;
                }
            }


            if (canAuto)
            {
                if (player == null)
                    player = (PlayerCharacter)SceneManager.Instance.CurrentSence.Player;

                // The toggle reads the player's own flag, not this window's isAutoFlight mirror.
                SetAutoFlight(!player.isAutoFlight);
            }
            else
            {
                AlertMessageTip(LanguageManager.Instance.GetValueByKey("AUTO_FILGHT_OPEN"));
            }


        }
        /// <summary>
        /// The single place where auto mode changes. It sets the player's state, shows one button
        /// child and points UIButton.tweenTarget at that visible child so NGUI's press and hover
        /// tint lands on the shown sprite, then stores the value in isAutoFlight.
        /// </summary>
        public void SetAutoFlight(bool isAuto)
        {
            if (player == null || player.transform == null)
                player = (PlayerCharacter)SceneManager.Instance.CurrentSence.Player;

            player.SetAutoFlight(isAuto);

            UIButton btn = btnAutoAttack.GetComponent<UIButton>();
            if (isAuto)
            {
                btnAutoAttack.transform.FindChild("menual").gameObject.SetActive(false);
                btnAutoAttack.transform.FindChild("auto").gameObject.SetActive(true);

                btn.tweenTarget = btnAutoAttack.transform.FindChild("auto").gameObject;
            }
            else
            {
                btnAutoAttack.transform.FindChild("menual").gameObject.SetActive(true);
                btnAutoAttack.transform.FindChild("auto").gameObject.SetActive(false);

                btn.tweenTarget = btnAutoAttack.transform.FindChild("menual").gameObject;
            }
            isAutoFlight = isAuto;
        }

        /// <summary>
        /// 进入场景后显示
        /// </summary>
        public void PlayerShow()
        {
            // Takes the freshly spawned player and forces manual mode, so the new player starts
            // without auto-fight.
            player = (PlayerCharacter)SceneManager.Instance.CurrentSence.Player;

            SetAutoFlight(false);
        }

        public void ShowBossBlood(MonsterVo monsterVo)
        {
            bossInfoBar1.Show(monsterVo);
        }



        public void OnPlayerDeath()  //玩家死亡
        {
            // MonoBehaviour.Invoke finds ShowReLiveWin by name, so renaming that method would
            // silently stop the respawn prompt.
            base.Invoke("ShowReLiveWin", 3.0f);
        }

        public void ShowReLiveWin()
        {
            ShowWindow("ReLifePanel");
        }

        private void FixedUpdate()
        {
            // Elapsed time comes from DateTime.Now rather than game time, so it counts real
            // seconds since beginTime.
            labTimer.text = TimerUtils.GetIntervalTime(beginTime, false, true, true);
        }

        /// <summary>
        /// DropList
        /// </summary>
        private void AddDropArr(ItemVO vo)
        {
            List<ItemVO> arr = DropManager.Instance.DropList;
            int goldNumber = 0;
            int goodsNumber = 0;
            if (arr != null)
            {
                int subNum = 0;
                foreach (ItemVO subVo in arr)
                {
                    subNum = subVo.num;
                    switch (subVo.type)
                    {
                        case 1:
                            goldNumber += subNum;
                            break;
                        case 6:
                            goodsNumber += subNum;
                            break;
                    }
                }
            }

            labGold.text = goldNumber.ToString();
            labGoodsNum.text = goodsNumber.ToString();


            if (vo.type == 1 || vo.type == 6) //添加图标跳动效果
            {
                GameObject go = InstantiateHUDObject("PopGoodsItem");
                PopGoodsItem item = go.GetComponent<PopGoodsItem>();
                item.transform.parent = effectAnchor.transform;
                // The item and all its children take effectAnchor's layer, so the camera that
                // draws the anchor's layer also draws them.
                NGUITools.SetLayer(item.gameObject, effectAnchor.layer);
                NGUITools.SetChildLayer(item.transform, effectAnchor.layer);
                // Reset after reparenting so the item starts exactly at the anchor at unit scale.
                item.transform.localPosition = Vector3.zero;
                item.transform.localScale = Vector3.one;

                Vector3 iconPos = Vector3.zero;
                ValueItem vitem = null;
                switch (vo.type)
                {
                    case 1:
                        iconPos = goldIcon.transform.position;
                        vitem = goldIcon.transform.parent.GetComponent<ValueItem>();
                        break;
                    case 6:
                        iconPos = boxIcon.transform.position;
                        vitem = boxIcon.transform.parent.GetComponent<ValueItem>();
                        break;
                }

                // Only types 1 and 6 reach here, so one of the two cases above always sets iconPos
                // and vitem.
                item.SetData(iconPos, vo.type, vitem,vo.num);
            }
        }


        /// <summary>
        /// Unsubscribing stops the DropManager singleton from calling into a closed window.
        /// </summary>
        public override void OnClose(GameObject button)
        {

            //停止监听掉落物品事件
            DropManager.Instance.OnDropDelegateEvent -= AddDropArr;

            base.OnClose(button);
        }
    }
}
