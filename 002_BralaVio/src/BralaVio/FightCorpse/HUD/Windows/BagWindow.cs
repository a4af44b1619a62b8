/*
 * Drives the backpack window: a player panel beside a tabbed goods grid, plus a selection panel
 * for picking goods to sell or decompose. Clicks on grid items either open a WeaponTip or, while
 * the selection panel is visible, add one unit to selGoodsList. That list is shared with bagInfo
 * and redrawn into a fixed 4 by 4 grid of 16 slots. OK sends request 15306 with type 1 for sale or
 * 2 for decomposition; replies 15306 and 15307 clear the selection in those modes, and in
 * decompose mode also open a material window. Initialize builds the buttons and slots that
 * OnStart's Show and tab click rely on, and CloseHandler and OnClose remove the subscriptions made
 * along the way.
 */
using System;
using System.Collections.Generic;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.HUD.DelegateClass;
using BralaVio.FightCorpse.Scene.NewStep;
using BralaVio.FightCorpse.VO.Equip;
using BrateLix.HUD;
using BrateLix.HUD.Windows;
using BrateLix.Net;
using BrateLix.Net.Command;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.Characters;
using BrateLix.Scene.VO;
using UnityEngine;

namespace BralaVio.FightCorpse.HUD.Windows
{
    public class BagWindow : BaseWindow
    {
        /// <summary>
        /// Values for beginShowType and showType, handled by Show.
        /// </summary>
        public const int SHOW_BAG = 0;

        public const int SHOW_PLAYERINFO = 1;

        public const int SHOW_DECOMPOSE = 2;

        /// <summary>
        /// Current interaction mode (NORMAL, SALE, DECOM or COMPOSE); it decides what item clicks,
        /// the OK button and server replies do.
        /// </summary>
        private CURMODE curMode;

        /// <summary>
        /// Item last shown in a tip or clicked for selection; OnSelNum adds units to the entry with
        /// its id, and OnSubmitMaterialCompose sends its id.
        /// </summary>
        private EquipVO curItem;

        /// <summary>
        /// The 16 slot objects built in initUI; their count is the capacity limit for selGoodsList
        /// checked in OnClickItem.
        /// </summary>
        private List<GameObject> selGoodsUIList = new List<GameObject>();

        /// <summary>
        /// Goods chosen for sale or decomposition, with their counts, one entry per item id; the
        /// same instance is handed to bagInfo in Initialize, so both see every change.
        /// </summary>
        private List<SelGoodsVo> selGoodsList = new List<SelGoodsVo>();

        private UILabel labTips;

        private Transform Anchor;

        private GameObject selGoodsContent;

        public GameObject playerUI;

        public GameObject bagInfUI;

        public GameObject[] tabArr;

        public PlayerInfoUI playerInfo;

        public GoodsListView bagInfo;

        private GameObject tips;

        private WeaponTip tipsCls;

        public UISprite spVip;

        private Vector3 spwanPos;

        /// <summary>
        /// Which SHOW_ constant is displayed; ChangeType flips it between SHOW_BAG and
        /// SHOW_PLAYERINFO.
        /// </summary>
        private int showType;

        public GameObject btnSort;

        public GameObject btnDsty;

        public GameObject btnSell;

        private GameObject btnOK;

        private GameObject btnCancel;

        private GameObject curSelTab;

        /// <summary>
        /// Shared DelegateBagWindow instance through which other code asks this window to switch
        /// view or show an equipped item.
        /// </summary>
        private DelegateBagWindow delegayeBag;

        private PlayerInfoWindow playerInfoWindow;

        /// <summary>
        /// Offset added by hideWindow and subtracted by showWindow, moving the window far off
        /// screen and back instead of deactivating it.
        /// </summary>
        private Vector3 vet3 = new Vector3(10000f, 10000f, 0f);

        /// <summary>
        /// SHOW_ constant passed to Show when the window starts.
        /// </summary>
        public int beginShowType;

        /// <summary>
        /// Fills localized labels, sets up tabs, then builds the rest in initUI. Tab labels use
        /// keys BAGPACK_TAB_TITLE0, BAGPACK_TAB_TITLE1 and so on by array index, so the order of
        /// tabArr must match those keys.
        /// </summary>
        public override void Initialize()
        {
            transform.FindChild("Anchor/offset/SelGoodsContent/bg/saleTitle/Label").GetComponent<UILabel>().text =
                LanguageManager.Instance.GetValueByKey("LABLE_186");
            transform.FindChild("Anchor/offset/SelGoodsContent/bg/decomTitle/Label").GetComponent<UILabel>().text =
                LanguageManager.Instance.GetValueByKey("LABLE_187");
            transform.FindChild("Anchor/offset/SelGoodsContent/btnOK/Label").GetComponent<UILabel>().text =
                LanguageManager.Instance.GetValueByKey("LABLE_188");
            transform.FindChild("Anchor/offset/SelGoodsContent/btnCancel/Label").GetComponent<UILabel>().text =
                LanguageManager.Instance.GetValueByKey("LABLE_189");
            InitTab(tabArr, 114, 42);
            Transform fm = null;
            for (var i = 0; i < tabArr.Length; i++)
            {
                fm = tabArr[i].transform;
                fm.FindChild("labNormal").GetComponent<UILabel>().text =
                    LanguageManager.Instance.GetValueByKey("BAGPACK_TAB_TITLE" + i);
                fm.FindChild("labSel").GetComponent<UILabel>().text =
                    LanguageManager.Instance.GetValueByKey("BAGPACK_TAB_TITLE" + i);
            }
            base.Initialize();
            curMode = CURMODE.NORMAL;
            initUI();
            // Passes the selection list by reference, so the grid can reflect what is already
            // selected.
            bagInfo.selGoodsList = selGoodsList;
            spVip.gameObject.SetActive(RoleManager.Instance.roleBaseInfo.isVip);
        }

        /// <summary>
        /// Registers listeners, pushes current role data to the player panel, shows the starting
        /// view, then selects the first tab. curSelTab is still null here, so OnTabClick does not
        /// return early.
        /// </summary>
        public override void OnStart()
        {
            OnCloseEvent += CloseHandler;
            NetManager.Instance.OnReceiveServerData += OnReceiveServerData;
            RoleManager.Instance.OnMainRoleInfoUpdateDelegateEvent += OnMainRoleInfoUpdate;
            OnMainRoleInfoUpdate();
            Show(beginShowType);
            NewStepManager.Instance.CheckNewStep();
            base.OnStart();
            OnTabClick(tabArr[0]);
        }

        /// <summary>
        /// Positions the two panels, wires grid callbacks and buttons, and builds the hidden
        /// selection panel with its 16 slots.
        /// </summary>
        private void initUI()
        {
            Anchor = transForm.FindChild("Anchor");
            playerUI.SetActive(true);
            bagInfUI.SetActive(true);
            playerUI.transform.localPosition = new Vector3(-250, -50, 0);
            bagInfUI.transform.localPosition = new Vector3(235, -50, 0);
            // The grid is told how many cells the role has, taken from the role's cell_num.
            bagInfo.emptyItemNum = RoleManager.Instance.roleBaseInfo.cell_num;
            bagInfo.ClickItemDelegateEvent = OnClickItem;
            bagInfo.LongPressItemDelegateEvent = LongPressItem;
            bagInfo.UnLongPressItemDelegateEvent = UnLongPressItem;

            btnDsty.transform.FindChild("Label").GetComponent<UILabel>().text =
                LanguageManager.Instance.GetValueByKey("LABLE_215");
            btnSell.transform.FindChild("Label").GetComponent<UILabel>().text =
                LanguageManager.Instance.GetValueByKey("LABLE_216");
            btnSort.AddComponent<UIEventListener>().onClick = OnClickHandler;
            btnDsty.AddComponent<UIEventListener>().onClick = OnClickHandler;
            btnSell.AddComponent<UIEventListener>().onClick = OnClickHandler;
            selGoodsContent = Anchor.FindChild("offset/SelGoodsContent").gameObject;
            labTips = selGoodsContent.transform.FindChild("bg/labTips").GetComponent<UILabel>();
            selGoodsContent.SetActive(false);

            btnOK = selGoodsContent.transform.FindChild("btnOK").gameObject;
            btnCancel = selGoodsContent.transform.FindChild("btnCancel").gameObject;

            btnOK.AddComponent<UIEventListener>().onClick = OnClickHandler;
            btnCancel.AddComponent<UIEventListener>().onClick = OnClickHandler;

            //show selGoods list //UIEventListener
            Transform tfUI = selGoodsContent.transform.FindChild("weaponBox/List");
            int j = 0;
            int p = 0;
            // Lays out 16 slots in 4 columns and 4 rows, 96 units apart: slot i = 6 gives column j
            // = 2, row p = 1, position (192, -96).
            for (var i = 0; i < 16; i++)
            {
                GameObject item = InstantiateHUDObject("WeaponItem");
                Transform fm = item.transform;
                j = i % 4;
                p = i / 4;
                fm.parent = tfUI;
                fm.localPosition = new Vector3(96 * j, -p * 96, 0);
                fm.localScale = Vector3.one;;
                selGoodsUIList.Add(item.gameObject);
            }

            // These bag subscriptions are removed again in CloseHandler.
            BagPackManager.Instance.OnRefreshGoodsList += ReFreshList;
            BagPackManager.Instance.OnRefreshGoodsList += playerInfo.ShowPlayerEquip;
            BagPackManager.Instance.OnEquipGoodsCallBack += playerInfo.OnEquipGoodsCallBack;
            delegayeBag = DelegateBagWindow.Instance;
            delegayeBag.AddToChangeType(ChangeType);
            delegayeBag.AddToSelOnBody(SelWeaponOnBody);
        }

        /// <summary>
        /// Highlights the clicked tab, dims all others, and asks bagInfo to list that category by
        /// the button's name. A name other than btn1 to btn4 only changes highlighting. Clicking
        /// the current tab does nothing, which is why ReFreshList clears curSelTab first.
        /// </summary>
        public override void OnTabClick(GameObject button)
        {
            if (curSelTab == button) return;
            curSelTab = button;
            foreach (GameObject fm in tabArr)
            {
                fm.transform.Find("selbg").gameObject.SetActive(false);
                fm.transform.Find("labSel").gameObject.SetActive(false);
                fm.transform.Find("labNormal").gameObject.SetActive(true);
                fm.transform.Find("Background").gameObject.SetActive(true);
            }
            button.transform.Find("labSel").gameObject.SetActive(true);
            button.transform.Find("selbg").gameObject.SetActive(true);
            button.transform.Find("labNormal").gameObject.SetActive(false);
            button.transform.Find("Background").gameObject.SetActive(false);

            switch (button.name)
            {
                case "btn1":
                    bagInfo.ShowBackPackWeapon();
                    break;

                case "btn2":
                    bagInfo.ShowBackPackParts();
                    break;

                case "btn3":
                    bagInfo.ShowBackPackEquip();
                    break;

                case "btn4":
                    bagInfo.ShowBackPackOther();
                    break;
            }
        }

        /// <summary>
        /// Re-runs the current tab's listing after the bag changes, clearing curSelTab so the
        /// same-tab guard in OnTabClick does not skip it.
        /// </summary>
        public void ReFreshList()
        {
            GameObject v = curSelTab;
            curSelTab = null;
            OnTabClick(v);
        }

        /// <summary>
        /// Switches between the three views. SHOW_PLAYERINFO opens a separate PlayerInfoWindow over
        /// the grid area and hides the grid; closing it returns to SHOW_BAG. SHOW_DECOMPOSE moves
        /// OK to x = 200, hides Cancel and enters decompose selection as if btnDsty were clicked.
        /// </summary>
        private void Show(int type)
        {
            showType = type;
            switch (showType)
            {
                case SHOW_BAG:
                    bagInfo.gameObject.SetActive(true);
                    playerInfo.ShowBtnTxt(LanguageManager.Instance.GetValueByKey("BACKPACK_BTN_TITLE1"));
                    break;

                case SHOW_PLAYERINFO:
                    playerInfoWindow = ShowWindow("PlayerInfoWindow").GetComponent<PlayerInfoWindow>();
                    // Assigned with =, so this handler replaces any close handler already set on
                    // that window.
                    playerInfoWindow.OnCloseEvent = PlayerInfoWindowClose;
                    playerInfoWindow.transform.localPosition = new Vector3(235, -19, 0);
                    bagInfo.gameObject.SetActive(false);
                    playerInfoWindow.isModle = false;
                    playerInfoWindow.isTip = false;
                    // Raises the player info window above its siblings so it draws over this
                    // window.
                    NGUITools.BringForward(playerInfoWindow.gameObject);
                    playerInfo.ShowBtnTxt(LanguageManager.Instance.GetValueByKey("BACKPACK_BTN_TITLE2"));

                    break;

                case SHOW_DECOMPOSE:
                    Vector3 vet3 = btnOK.transform.localPosition;
                    vet3.x = 200;
                    btnOK.transform.localPosition = vet3;
                    bagInfo.gameObject.SetActive(true);
                    btnCancel.SetActive(false);
                    playerInfo.ShowBtnTxt(LanguageManager.Instance.GetValueByKey("BACKPACK_BTN_TITLE1"));
                    OnClickHandler(btnDsty);
                    break;
            }
        }

        /// <summary>
        /// Returning from the player info view always goes back to SHOW_BAG.
        /// </summary>
        private void PlayerInfoWindowClose()
        {
            Show(0);
        }

        /// <summary>
        /// 服务器有返回信息
        /// </summary>
        /// <param name="data"></param>
        private void OnReceiveServerData(int cmd, BaseCommand data)
        {
            // Only replies 15306 and 15307 are handled; every other command is ignored.
            switch (cmd)
            {
                case 15306:
                case 15307:
                    OnServerCallBack(data);
                    break;
            }
        }

        /// <summary>
        /// After a reply, empties the selection and redraws the slots; in NORMAL or COMPOSE mode
        /// nothing happens. In DECOM mode the data is cast to SCMD15307 and its materialDic is
        /// shown in DeComposeMaterialWindow.
        /// </summary>
        private void OnServerCallBack(BaseCommand data)
        {
            if (curMode == CURMODE.SALE)
            {
                selGoodsList.Clear();
                ShowSelGoodsList();
            }
            else if (curMode == CURMODE.DECOM)
            {
                selGoodsList.Clear();
                ShowSelGoodsList();
                DeComposeMaterialList((SCMD15307)data);
            }
        }

        /// <summary>
        /// 显示分解的物品
        /// </summary>
        /// <param name="data"></param>
        private void DeComposeMaterialList(SCMD15307 data)
        {
            DeComposeMaterialWindow window = ShowWindow("DeComposeMaterialWindow").GetComponent<DeComposeMaterialWindow>();
            window.ShowSelGoodsList(data.materialDic);
        }

        /// <summary>
        /// One click handler for sort, sell, decompose, OK and Cancel, dispatched on the GameObject
        /// name, so renaming those objects changes the routing.
        /// </summary>
        private void OnClickHandler(GameObject go)
        {
            switch (go.name)
            {
                //显示排序，出售，粉碎 菜单
                case "btnSort":
                    OnChangeWindowShow(0);
                    break;

                //显示出售背包中的物品
                case "btnSell":
                    // Entering sale or decompose mode hides the three action buttons; Cancel
                    // brings them back through ShowPlayerInfo.
                    curMode = CURMODE.SALE;
                    btnSort.SetActive(false);
                    btnDsty.SetActive(false);
                    btnSell.SetActive(false);
                    OnChangeWindowShow(WeaponTip.TYPE_FOR_SALE);
                    break;

                //显示分解
                case "btnDsty":
                    curMode = CURMODE.DECOM;
                    btnSort.SetActive(false);
                    btnDsty.SetActive(false);
                    btnSell.SetActive(false);
                    OnChangeWindowShow(WeaponTip.TYPE_FOR_DEC);
                    break;

                //显示出售确认菜单
                case "btnOK":
                    // With nothing selected only a hint is shown; otherwise a confirmation dialog
                    // runs the send on accept. Any mode other than SALE confirms as decomposition.
                    if (selGoodsList.Count < 1)
                    {
                        if (curMode == CURMODE.SALE)
                        {
                            AlertMessageTip(LanguageManager.Instance.GetValueByKey("PLEASE_SEL_SALE_GOODS"));
                        }
                        else if (curMode == CURMODE.DECOM)
                        {
                            AlertMessageTip(LanguageManager.Instance.GetValueByKey("PLEASE_SEL_DECOM_GOODS"));
                        }
                    }
                    else
                    {
                        if (curMode == CURMODE.SALE)
                        {
                            AlertConfirm(LanguageManager.Instance.GetValueByKey("SELL_CONFIRM"), DoSellEquip);
                        }
                        else
                        {
                            AlertConfirm(LanguageManager.Instance.GetValueByKey("DECOMPOSE_CONFIRM"), DoDeComposeEquip);
                        }
                    }
                    break;

                // Cancel resets the selection and mode, then hides the selection panel.
                case "btnCancel":
                    ShowPlayerInfo();
                    selGoodsContent.SetActive(false);
                    break;
            }
        }

        /// <summary>
        /// 分解物品
        /// </summary>
        private void DoDeComposeEquip()
        {
            // One request carries parallel id and count lists in selGoodsList order; type 2 marks
            // decomposition, while DoSellEquip sends type 1. The selection is cleared only when
            // the server reply arrives.
            var cmd = new CCMD15306();
            cmd.type = 2;
            foreach (SelGoodsVo sgVo in selGoodsList)
            {
                cmd.goodsIdList.Add(sgVo.equipVO.id);
                cmd.goodsNumList.Add(sgVo.num);
            }
            SendDataToServer(15306, cmd);
        }

        /// <summary>
        /// 出售物品
        /// </summary>
        private void DoSellEquip()
        {
            // Same request as DoDeComposeEquip, with type 1 for sale.
            var cmd = new CCMD15306();
            cmd.type = 1;
            foreach (SelGoodsVo sgVo in selGoodsList)
            {
                cmd.goodsIdList.Add(sgVo.equipVO.id);
                cmd.goodsNumList.Add(sgVo.num);
            }
            SendDataToServer(15306, cmd);
        }

        /// <summary>
        /// Returns to NORMAL mode: clears the selection, drops bagInfo's equip-only and
        /// material-only filters, shows the player panel and action buttons, and relists goods. It
        /// leaves selGoodsContent as it is; the Cancel branch hides it afterwards.
        /// </summary>
        private void ShowPlayerInfo()
        {
            selGoodsList.Clear();
            ShowSelGoodsList();
            bagInfo.showEquipOnly = false;
            bagInfo.showMaterialOnly = false;
            curMode = CURMODE.NORMAL;
            playerUI.SetActive(true);
            btnSort.SetActive(true);
            btnDsty.SetActive(true);
            btnSell.SetActive(true);
            bagInfo.ShowGoodsList();
        }

        /// <summary>
        /// Hides the player panel and, for sale or decompose, shows the selection panel with the
        /// matching title and tip. A type other than the three WeaponTip constants checked here
        /// changes nothing.
        /// </summary>
        public void OnChangeWindowShow(int type)
        {
            if (type == WeaponTip.TYPE_FOR_SALE)
            {
                playerUI.SetActive(false);
                selGoodsContent.transform.FindChild("bg/saleTitle").gameObject.SetActive(true);
                selGoodsContent.transform.FindChild("bg/decomTitle").gameObject.SetActive(false);

                labTips.text = LanguageManager.Instance.GetValueByKey("SALE_GOODS_TIP");
                selGoodsContent.SetActive(true);
            }
            else if (type == WeaponTip.TYPE_FOR_DEC)
            {
                playerUI.SetActive(false);
                selGoodsContent.transform.FindChild("bg/saleTitle").gameObject.SetActive(false);
                selGoodsContent.transform.FindChild("bg/decomTitle").gameObject.SetActive(true);

                labTips.text = LanguageManager.Instance.GetValueByKey("DECOM_GOODS_TIP");
                selGoodsContent.SetActive(true);
            }
            else if (type == WeaponTip.TYPE_FOR_COMP)
            {
                playerUI.SetActive(false);
            }
        }

        /// <summary>
        /// 穿戴的物品触发
        /// </summary>
        /// <param name="item"></param>
        private void SelWeaponOnBody(EquipVO item)
        {
            ShowTips(item, WeaponTip.TYPE_ONBODY);
        }

        /// <summary>
        /// While the selection panel is visible, a click in SALE or DECOM mode adds one unit of the
        /// item through OnSelNum; in other modes it is ignored. The full check compares entry count
        /// with slot count, so once 16 distinct items are listed even another unit of a listed item
        /// is refused. With the panel hidden, the click opens an in-bag tip.
        /// </summary>
        public void OnClickItem(EquipVO item)
        {
            if (selGoodsContent.activeInHierarchy)
            {
                if (selGoodsUIList.Count == selGoodsList.Count)
                {
                    AlertMessageTip(LanguageManager.Instance.GetValueByKey("SEL_GOODS_FULL"));
                    return;
                }
                else
                {
                    if (curMode == CURMODE.SALE)
                    {
                        curItem = item;
                        OnSelNum(1);
                    }
                    else if (curMode == CURMODE.DECOM)
                    {
                        curItem = item;
                        OnSelNum(1);
                    }
                }
            }
            else
            {
                ShowTips(item, WeaponTip.TYPE_INBAG);
            }
        }

        /// <summary>
        /// Releasing a long press closes the tip it opened, if any.
        /// </summary>
        private void UnLongPressItem(EquipVO item)
        {
            if (tipsCls != null)
            {
                tipsCls.Close();
            }
        }

        /// <summary>
        /// During selection, holding a grid item shows a view-only tip at x = -260 with no mask,
        /// not modal, and not closed by outside clicks; releasing closes it through
        /// UnLongPressItem.
        /// </summary>
        private void LongPressItem(EquipVO item)
        {
            if (selGoodsContent.activeInHierarchy)
            {
                if (curMode == CURMODE.SALE)
                {
                    ShowTips(item, WeaponTip.TYPE_FOR_SALE, true);
                }
                else if (curMode == CURMODE.DECOM)
                {
                    ShowTips(item, WeaponTip.TYPE_FOR_DEC, true);
                }
                if (tipsCls != null)
                {
                    tipsCls.isMask = false;
                    tipsCls.isModle = false;
                    tipsCls.clickSpaceHidden = false;
                    tipsCls.transform.localPosition = new Vector3(-260, 0, 0);
                }
            }
        }

        /// <summary>
        /// Same as LongPressItem for slots in the selection panel, but with no visibility check and
        /// the tip placed at x = 150.
        /// </summary>
        private void SelGoodsLongPressItem(EquipVO item)
        {
            if (curMode == CURMODE.SALE)
            {
                ShowTips(item, WeaponTip.TYPE_FOR_SALE, true);
            }
            else if (curMode == CURMODE.DECOM)
            {
                ShowTips(item, WeaponTip.TYPE_FOR_DEC, true);
            }
            if (tipsCls != null)
            {
                tipsCls.isMask = false;
                tipsCls.isModle = false;
                tipsCls.clickSpaceHidden = false;
                tipsCls.transform.localPosition = new Vector3(150, 0, 0);
            }
        }

        private void ShowTips(EquipVO item, int type)
        {
            ShowTips(item, type, false);
        }

        /// <summary>
        /// Replaces any existing tip with a new WeaponTip and records item as curItem, so a
        /// quantity picked in the tip applies to this item. Sale and decompose tips report picks
        /// through OnSelNum; material items also get the compose callback. A null item does
        /// nothing.
        /// </summary>
        private void ShowTips(EquipVO item, int type, bool viewOnly)
        {
            if (item != null)
            {
                curItem = item;
                if (tips != null && tips.transform != null)
                {
                    DestroyObject(tips);
                }
                tips = ShowWindow("WeaponTip");
                tipsCls = tips.GetComponent<WeaponTip>();
                if (type == WeaponTip.TYPE_FOR_SALE || type == WeaponTip.TYPE_FOR_DEC)
                {
                    tipsCls.OnSelNumDelegateEvent = OnSelNum;
                }

                if (item.isMaterial())
                {
                    tipsCls.OnSelGoodsDelegateEvent = OnMaterialCompose;
                }
                tipsCls.viewOnly = viewOnly;
                tipsCls.ShowTipMsg(item, type);
            }
        }

        /// <summary>
        /// 改变选中物品的数量
        /// </summary>
        /// <param name="num"></param>
        private void OnSelNum(int num)
        {
            bool isHas = false;
            SelGoodsVo selGoodsVo = null;
            foreach (SelGoodsVo sv in selGoodsList)
            {
                if (sv.equipVO.id == curItem.id)
                {
                    sv.num += num;
                    selGoodsVo = sv;
                    isHas = true;
                    break;
                }
            }
            if (!isHas)
            {
                selGoodsVo = new SelGoodsVo();
                selGoodsVo.equipVO = curItem;
                selGoodsVo.num = num;
                selGoodsList.Add(selGoodsVo);
            }
            bagInfo.ShowGoodsList();
            ShowSelGoodsList();
        }

        /// <summary>
        /// 取消出售
        /// </summary>
        private void OnCancelSel(EquipVO selItem)
        {
            foreach (SelGoodsVo selGoodsVo in selGoodsList)
            {
                if (selGoodsVo.equipVO.id == selItem.id)
                {
                    selGoodsVo.num = selGoodsVo.num - 1;
                    if (selGoodsVo.num < 1)
                        selGoodsList.Remove(selGoodsVo);
                    ShowSelGoodsList();
                    bagInfo.ShowGoodsList();
                    break;
                }
            }
        }

        /// <summary>
        /// 显示编辑物品
        /// </summary>
        private void ShowSelGoodsList()
        {
            int number = 0;
            for (var i = 0; i < selGoodsUIList.Count; i++)
            {
                Transform tf = selGoodsUIList[i].transform;
                WeaponItem wItem = tf.GetComponent<WeaponItem>();
                wItem.ClickItemDelegateEvent = OnCancelSel;
                wItem.LongPressItemDelegateEvent = SelGoodsLongPressItem;
                wItem.UnLongPressItemDelegateEvent = UnLongPressItem;
                if (i < selGoodsList.Count)
                {
                    SelGoodsVo selGoodsVo = selGoodsList[i];
                    EquipVO equipVo = selGoodsVo.equipVO;
                    wItem.showNum = equipVo.isMedicinal();
                    wItem.SetData(equipVo, selGoodsVo.num);
                    number += equipVo.basic.sell_price * (selGoodsVo.num);
                }
                else
                {
                    wItem.showNum = false;
                    wItem.SetData(null);
                }
            }
            if (curMode == CURMODE.SALE)
                labTips.text = LanguageManager.Instance.GetValueByKey("SALE_GOODS_TIP")+number;
        }

        /// <summary>
        /// 合成材料
        /// </summary>
        private void OnMaterialCompose()
        {
            curMode = CURMODE.COMPOSE;
            OnChangeWindowShow(WeaponTip.TYPE_FOR_COMP);
            ShowMaterialComposeDetail();
        }

        /// <summary>
        /// 显示材料信息
        /// </summary>
        private void ShowMaterialComposeDetail()
        {
        }

        /// <summary>
        /// 取消材料合成
        /// </summary>
        private void OnCancelMaterialCompose(GameObject go)
        {
            ShowPlayerInfo();
        }

        /// <summary>
        /// 确认材料合成
        /// </summary>
        private void OnSubmitMaterialCompose(GameObject go)
        {
            // Sends request 15307 with curItem's id; its reply goes through OnServerCallBack.
            var cmd = new CCMD15307();
            cmd.id = curItem.id;
            SendDataToServer(15307, cmd);
        }

        /// <summary>
        /// 切换窗口时间
        /// </summary>
        private void ChangeType()
        {
            showType = showType == SHOW_BAG ? SHOW_PLAYERINFO : SHOW_BAG;
            if (playerInfoWindow != null)
            {
                playerInfoWindow.Close();
                playerInfoWindow = null;
            }
            Show(showType);
        }

        /// <summary>
        /// 主角数据更改时候回调
        /// </summary>
        private void OnMainRoleInfoUpdate()
        {
            playerInfo.ReFreshData(RoleManager.Instance.roleBaseInfo);
        }

        /// <summary>
        /// 窗体关闭事件
        /// </summary>
        private void CloseHandler()
        {
            OnCloseEvent -= CloseHandler;
            BagPackManager.Instance.OnRefreshGoodsList -= ReFreshList;
            BagPackManager.Instance.OnRefreshGoodsList -= playerInfo.ShowPlayerEquip;
            BagPackManager.Instance.OnEquipGoodsCallBack -= playerInfo.OnEquipGoodsCallBack;
            delegayeBag.RemoveToChangeType(ChangeType);
            delegayeBag.RemoveInSelInBag(OnClickItem);
            delegayeBag.RemoveToSelOnBody(SelWeaponOnBody);
            delegayeBag.RemoveHideWin(hideWindow);
            delegayeBag.RemoveShowWin(showWindow);
            if (playerInfo != null)
            {
                playerInfo.Dispose();
            }
            if (playerInfoWindow != null)
            {
                playerInfoWindow.Close();
                playerInfoWindow = null;
            }
        }

        /// <summary>
        /// Each call shifts by vet3, so calls must alternate with hideWindow; two hides in a row
        /// would leave the window 20000 units away on each axis.
        /// </summary>
        private void showWindow()
        {
            transForm.localPosition -= vet3;
        }

        private void hideWindow()
        {
            transForm.localPosition += vet3;
        }

        /// <summary>
        /// Removes the network, role and bag listeners registered in OnStart and initUI before the
        /// base close; delegate removal is skipped when delegayeBag was never set.
        /// </summary>
        public override void OnClose(GameObject button)
        {
            RoleManager.Instance.OnMainRoleInfoUpdateDelegateEvent -= OnMainRoleInfoUpdate;
            NetManager.Instance.OnReceiveServerData -= OnReceiveServerData;
            BagPackManager.Instance.OnRefreshGoodsList -= ReFreshList;
            BagPackManager.Instance.OnEquipGoodsCallBack -= playerInfo.OnEquipGoodsCallBack;
            if (delegayeBag != null)
            {
                delegayeBag.RemoveHideWin(hideWindow);
                delegayeBag.RemoveHideWin(showWindow);
                delegayeBag.RemoveToChangeType(ChangeType);
                delegayeBag.RemoveInSelInBag(OnClickItem);
                delegayeBag.RemoveToSelOnBody(SelWeaponOnBody);
            }
            base.OnClose(null);
        }
    }
}
