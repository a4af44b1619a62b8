/*
 * Fills and animates the panel for one dungeon map at a chosen difficulty, and lets the player
 * start it or pick a helper friend. SetData takes the map and a difficulty of 1 to 3, which picks
 * the recommended level and the drop table, then fills the drop and monster icon slots. The start
 * button passes the map id to OnStarFuBenDelegateEvent. The friend choice is kept in
 * FriendManager.Instance.fightFriendVO, which Awake clears and OSelFriend sets. Opening the friend
 * picker slides mapList off screen, and the picker's close callback slides it back.
 */
using System;
using UnityEngine;
using BrateLix.Scene.VO;
using BralaVio.FightCorpse.Common;
using BrateLix.Scene;
using BrateLix.Resources;
using BrateLix.Net;
using BrateLix.Net.Command;
using BrateLix.HUD;
using BrateLix.Scene.VO.BackPack;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.Characters;
using BrateLix.Scene.Friend;
using BrateLix.Scene.VO.map;
using BrateLix.Scene.VO.Friend;
using BralaVio.FightCorpse.Scene;
using BralaVio.FightCorpse.VO.drop;
using BrateLix.HUD.Windows;
using BralaVio.FightCorpse.Scene.Flight;
using BrateLix.Scene.Monster;


namespace BralaVio.FightCorpse.HUD.Windows
{
    /// <summary>
    /// 副本详细信息
    /// </summary>
    public class FuBenDetail : MonoBehaviour
    {
        public UILabel labPower;
        public UILabel labName;
        public UILabel labRCLevel;
        public UILabel labInfo;
        public UITexture[] Monsters;
        public UITexture[] Drop;
        public GameObject btnStart;
        public GameObject btnFriend;
        public GameObject mapList;
        [HideInInspector]
        public MapVO mapVO;
        [HideInInspector]
        public StarFuBenDelegateEvent OnStarFuBenDelegateEvent;
        private SelectFriendWindow selectFriendWindow;

        void Awake()
        {
            // Each new panel starts with no helper, so a friend picked in an earlier panel is not
            // carried into this dungeon.
            FriendManager.Instance.fightFriendVO = null;
            btnStart.GetComponent<UIEventListener>().onClick = OnStart;
            btnFriend.GetComponent<UIEventListener>().onClick = OnAddFriend;

        }
        void Start()
        {
            // The panel starts two screen widths to the right, off screen, and then slides in to x
            // = 235 over half a second.
            transform.localPosition = new Vector3(2 * UnityEngine.Screen.width, 0, 0);
            TweenPosition.Begin(gameObject, 0.5f, new Vector3(235, 0, 0));
        }


        public void SetData(MapVO vO, int model)
        {
            mapVO = vO;
            labName.text = vO.name;
            // Shows current energy over maximum; with energy 30 and max_energy 100 the label reads
            // "30/100".
            labPower.text = RoleManager.Instance.roleBaseInfo.energy + "/" + RoleManager.Instance.roleBaseInfo.max_energy;
            int re_level = 1;
            DropVO dropVO = null;

            // Any model other than 1, 2 or 3 leaves re_level at 1 and dropVO null, so the panel
            // shows no drop icons.
            switch (model)
            {
                case 1:
                    re_level = vO.bastLevel;
                    dropVO = DropManager.Instance.GetDropVOById(mapVO.dropid);
                    break;
                case 2:
                    re_level = vO.middle;
                    dropVO = DropManager.Instance.GetDropVOById(mapVO.dropid1);
                    break;
                case 3:
                    re_level = vO.difficult;
                    dropVO = DropManager.Instance.GetDropVOById(mapVO.dropid2);
                    break;
            }

            labRCLevel.text = LanguageManager.Instance.GetValueByKey("FUBEN_WINDOW_RE_LEVEL") + re_level;
            labInfo.text = vO.msg;

            // Every slot is hidden first, so slots filled by an earlier SetData call don't stay
            // visible.
            foreach (UITexture item in Drop)
            {
                item.transform.parent.gameObject.SetActive(false);
            }
            foreach (UITexture item in Monsters)
            {
                item.transform.parent.gameObject.SetActive(false);
            }


            MonsterVo monster = null;
            int dropIndex = 0;
            if (dropVO != null)
            {
                foreach (ItemVO item in dropVO.items)
                {
                    // Only items flagged isshow == 1 whose goods record exists take a slot. Slots
                    // fill in order, and items past Drop.Length are skipped.
                    if (item.isshow ==1)
                    {
                        GoodsBasic goods = GoodsListManage.Instance.getBasicGood(item.goods_id);
                        if (goods!=null && dropIndex < Drop.Length)
                        {
                            Drop[dropIndex].mainTexture = goods.goodsIcon();
                            Drop[dropIndex].transform.parent.gameObject.SetActive(true);
                            dropIndex++;
                        }
                      
                    }
                }
            }
            // showMonster is a comma-separated list of monster ids. A non-numeric entry makes
            // int.Parse throw.
            string[] mmstList = mapVO.showMonster.Split(',');

            for (int i = 0; i < mmstList.Length; i++)
            {
                // At most the first three ids are shown. Entry i always goes to slot i, so an
                // unknown id leaves its slot hidden and the later ones keep their positions.
                if (i>2)
                {
                    break;
                }
                string ss = mmstList[i];
                monster = MonsterManager.Instance.GetMonsterVo(int.Parse(ss));
                if (monster != null)
                {
                    Monsters[i].mainTexture = ResourcesManager.Instance.LoadTexture("mstIcon/" + monster.icon);
                    Monsters[i].transform.parent.gameObject.SetActive(true);
                }
            }

            // Calling SetData is enough to show the panel, even if it was inactive.
            if (!this.gameObject.activeInHierarchy)
            {
                this.gameObject.SetActive(true);
            }
        }

        void OnStart(GameObject go)
        {
            if (OnStarFuBenDelegateEvent != null)
            {
                OnStarFuBenDelegateEvent(mapVO.id);
            }
        }
        void OnAddFriend(GameObject go)
        {
            // Only VIP players can choose a helper friend; other players get a confirm dialog that
            // leads to the VIP window.
            if (RoleManager.Instance.roleBaseInfo.isVip)
            {
                // The button's handler is removed while the picker is open so the picker can't be
                // opened twice. OSelFriendClose puts the handler back.
                btnFriend.GetComponent<UIEventListener>().onClick = null;
                // 向左退出列表
                TweenPosition.Begin(mapList, 0.2f, new Vector3(-2 * UnityEngine.Screen.width, 0, 0));
                // 弹出选择好友界面
                selectFriendWindow = SceneManager.Instance.CurrentSence.ShowWindow("SelectFriendWindow").GetComponent<SelectFriendWindow>();
                selectFriendWindow.OnCloseEvent = OSelFriendClose;
                selectFriendWindow.OnSelectFriendDelegateEvent = OSelFriend;
                // Passes the current helper to the picker so it can show who is already chosen.
                if (FriendManager.Instance.fightFriendVO != null)
                {
                    selectFriendWindow.curFriendId = FriendManager.Instance.fightFriendVO.player_id;
                }
            }
            else
            {
                SceneManager.Instance.CurrentSence.AlertConfirm(LanguageManager.Instance.GetValueByKey("VIP_FRIEND_F"), OpenVipWindow);
            }

        }
        void OpenVipWindow()
        {
            // The cast assumes the current scene is a HomeScene; any other scene type throws
            // InvalidCastException here.
            HomeScene hm = (HomeScene)SceneManager.Instance.CurrentSence;
            hm.OnShowVIPWin();
        }
        void OSelFriendClose()
        {
            // Slides the map list back to x = -232, undoing the move off screen done in
            // OnAddFriend.
            TweenPosition.Begin(mapList, 0.2f, new Vector3(-232, 0, 0));
            btnFriend.GetComponent<UIEventListener>().onClick = OnAddFriend;
        }

        void OSelFriend(FriendVO friendVO)
        {

            // The choice is stored in the shared FriendManager. Passing null clears it and brings
            // back the "add" icon in place of the avatar.
            FriendManager.Instance.fightFriendVO = friendVO;
            if (FriendManager.Instance.fightFriendVO != null)
            {
                btnFriend.transform.FindChild("spAdd").gameObject.SetActive(false);
                btnFriend.transform.FindChild("avatar").gameObject.SetActive(true);
                // A sex of 1 uses sprite avatar1; every other value uses avatar2.
                if (FriendManager.Instance.fightFriendVO.sex == 1)
                {
                    btnFriend.transform.FindChild("avatar").GetComponent<UISprite>().spriteName = "avatar1";
                }
                else
                {
                    btnFriend.transform.FindChild("avatar").GetComponent<UISprite>().spriteName = "avatar2";
                }
            }
            else
            {
                btnFriend.transform.FindChild("spAdd").gameObject.SetActive(true);
                btnFriend.transform.FindChild("avatar").gameObject.SetActive(false);
            }
        }
    }
}
