/*
 * Lists backpack materials that have a compose recipe, shows the picked one in an equipment info
 * panel, and sells or composes it through server commands 15306 and 15307. OnAwake builds
 * materialList, wires the compose panel and subscribes to server data, and OnStart fills the first
 * tab and opens the first row. weaponVo holds the material every later step acts on, and the info
 * panel calls back into OnSelectItem or OnSelNum. Both replies go through OnServerCallBack, which
 * picks its redraw from curMode and rebuilds the list. OnClose drops the subscription and shows
 * the bag window again.
 */
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.HUD.DelegateClass;
using BralaVio.FightCorpse.HUD.Windows;
using BralaVio.FightCorpse.VO.Equip;
using BralaVio.FightCorpse.VO.Material;
using BrateLix.HUD.Windows;
using BrateLix.Net;
using BrateLix.Net.Command;
using BrateLix.Resources;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.VO.BackPack;
using UnityEngine;
using System.Collections.Generic;

namespace BralaVio.FightCorpse.HUD.Windows
{
    public class MaterialWindow : BaseWindow
    {
        public class MaterialType
        {
            public const int QIANG = 0;//铸器
            public const int PEIJIAN = 1;//配件
            public const int FANGJU = 2;//防具

        }

        /// <summary>
        /// Panel with the material, its target good, the count stepper and the gold cost; it is
        /// shown while composing and hidden whenever the info panel is shown.
        /// </summary>
        public GameObject ComposePartPanle;
        /// <summary>
        /// Root under which the compose buttons, count controls, icons, names and gold label are
        /// looked up by path.
        /// </summary>
        public GameObject composeContent;
        /// <summary>
        /// Holds the compose count as text; each count change and the submit request read it back
        /// with int.Parse.
        /// </summary>
        public UILabel labNUm;

        /// <summary>
        /// Upper bound of the compose count; ShowMaterialComposeDetail replaces it for each
        /// material that has a recipe, so 99 holds only until a recipe is shown.
        /// </summary>
        private int maxNum = 99;

        /// <summary>
        /// Material currently acted on: set by the first AddItem, by a row click, and reloaded
        /// after each server reply; sale and compose requests send its id.
        /// </summary>
        private EquipVO weaponVo;

        /// <summary>
        /// Records which request was sent last, so the shared reply handler knows whether to reopen
        /// the info panel or refresh the compose panel.
        /// </summary>
        private CURMODE curMode;

        /// <summary>
        /// Maps goods id to basic data for each good that has a compose recipe; the tab fillers use
        /// it as a membership test.
        /// </summary>
        private Dictionary<int, GoodsBasic> materialList = new Dictionary<int, GoodsBasic>();

        public EquipInfoPanel equipInfoPanel;


        public GameObject[] tabsArr;
        /// <summary>
        /// Tab whose list is showing; OnTabClick returns early when this same tab is clicked again.
        /// </summary>
        private GameObject curSelTab;

        public UIScrollView listView;
        public UITable listContent;
        public override void OnAwake()
        {

            // Localized texts for the compose panel, the info panel buttons and the normal and
            // selected labels of the three tabs.
            transform.FindChild("Anchor/ComposetPanle/ComposeContent/bg/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_69");
            transform.FindChild("Anchor/ComposetPanle/ComposeContent/btnCompose/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_70");
            transform.FindChild("Anchor/ComposetPanle/ComposeContent/Num/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_71");
            transform.FindChild("Anchor/ComposetPanle/ComposeContent/Num/btnMax/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_72");

            transform.FindChild("Anchor/EquipInfoPanel/offset/buttons/btnParts/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_75");
            transform.FindChild("Anchor/EquipInfoPanel/offset/buttons/btnEquip/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_76");
            transform.FindChild("Anchor/EquipInfoPanel/offset/buttons/btnStrengthen/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_77");
            transform.FindChild("Anchor/EquipInfoPanel/offset/Quality/labQuality").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_78");

            transform.FindChild("Anchor/List/tabs/btn1/labSel").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_79");
            transform.FindChild("Anchor/List/tabs/btn1/labNormal").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_80");
            transform.FindChild("Anchor/List/tabs/btn2/labNormal").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_81");
            transform.FindChild("Anchor/List/tabs/btn2/labSel").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_82");
            transform.FindChild("Anchor/List/tabs/btn3/labSel").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_83");
            transform.FindChild("Anchor/List/tabs/btn3/labNormal").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_84");
            base.OnAwake();

            //创建列表排版 类型
            InitTab(this.tabsArr, 132, 43);

            //记录所有可配置的材料
            foreach (MaterialComposeListVO mc in EquipManager.Instance.MaterialComposeListVO)
            {
                // Dictionary.Add throws on a goods_id that is already present, so each recipe's
                // goods_id must be unique.
                materialList.Add(mc.goods_id, GoodsListManage.Instance.getBasicGood(mc.goods_id));
            }

            // btnClose on the compose panel returns to the info panel for the same material
            // instead of closing the window.
            this.composeContent.transform.FindChild("btnClose").gameObject.AddComponent<UIEventListener>().onClick = this.ShowSelectPanle;
            this.composeContent.transform.FindChild("btnCompose").gameObject.AddComponent<UIEventListener>().onClick = this.OnSubmitMaterialCompose;
            this.composeContent.transform.FindChild("Num/btnLeft").gameObject.AddComponent<UIEventListener>().onClick = this.OnPrevNum;
            this.composeContent.transform.FindChild("Num/btnRight").gameObject.AddComponent<UIEventListener>().onClick = this.OnNextNum;
            this.composeContent.transform.FindChild("Num/btnMax").gameObject.AddComponent<UIEventListener>().onClick = this.OnMaxNum;

            // The bag window is hidden while this window is open and shown again in OnClose.
            DelegateBagWindow.Instance.RunHideWin();

            // CloseHandler removes itself when it runs.
            OnCloseEvent += this.CloseHandler;

            // The info panel reports a chosen sale count through OnSelNum.
            this.equipInfoPanel.OnSelGoodsDelegateEvent = new SelNumDelegateEvent(this.OnSelNum);

            // Paired with the unsubscribe in OnClose; until then every server command reaches
            // OnReceiveServerData.
            NetManager.Instance.OnReceiveServerData += OnReceiveServerData;
        }


        public override void OnStart()
        {
            //显示武器
            OnTabClick(tabsArr[0].gameObject);
            // Runs after the first tab has filled the list, because AddItem sets weaponVo to the
            // first row and ShowSelectPanle opens the info panel only when weaponVo is set; with
            // an empty list nothing opens.
            ShowSelectPanle(null);
            base.OnStart();
        }

        public override void OnShowAnimationEnd()
        {
        }

        //Tab 单击事件
        public override void OnTabClick(GameObject button)
        {
            // Same-tab guard; OnServerCallBack clears curSelTab first so that a refresh rebuilds
            // the list anyway.
            if (curSelTab == button)
            {
                return;
            }
            clearList();

            this.curSelTab = button;

            //重置tab
            foreach (GameObject obj in this.tabsArr)
            {
                // Every tab is reset to its normal look before the clicked one is highlighted.
                obj.transform.Find("selbg").gameObject.SetActive(false);
                obj.transform.Find("labSel").gameObject.SetActive(false);

                obj.transform.Find("labNormal").gameObject.SetActive(true);
                obj.transform.Find("Background").gameObject.SetActive(true);
            }

            //设置选中
            button.transform.Find("labSel").gameObject.SetActive(true);
            button.transform.Find("selbg").gameObject.SetActive(true);

            button.transform.Find("labNormal").gameObject.SetActive(false);
            button.transform.Find("Background").gameObject.SetActive(false);

            // Tabs are matched by GameObject name: btn1 lists backpack goods of subtype 9, btn2
            // subtype 12 and btn3 subtype 13. Any other name leaves the list empty.
            switch (button.name)
            {
                case "btn1":
                    QiangXieGoods();
                    break;
                case "btn2":
                    FnagJuGoods();
                    break;
                case "btn3":
                    PeiJianGoods();
                    break;
            }
        }

        /// <summary>
        /// 清空列表
        /// </summary>
        private void clearList()
        {

            // Unity's Destroy takes effect at the end of the frame, so childCount and child
            // indices stay stable while this loop runs.
            for (int i = 0, max = listContent.transform.childCount; i < max; i++)
            {
                Transform child = listContent.transform.GetChild(i);

                Destroy(child.gameObject);
            }
        }

        //锻造物品
        private void QiangXieGoods()
        {
            foreach (GoodsInfo info in GoodsListManage.Instance.BackPackGoodsList.Values)
            {
                // A backpack good is listed only if it has a compose recipe and its subtype
                // matches the tab; each match becomes an EquipVO row carrying the backpack entry
                // id, goods id and name.
                if (materialList.ContainsKey(info.goods_id) && info.subtype == 9)//锻造石类型
                {
                    EquipVO vo = new EquipVO();
                    vo.id = info.id;
                    vo.basicId = info.goods_id;
                    vo.name = info.name;
                    vo.initProperties();
                    AddItem(vo);
                }
            }
        }

        //防具
        private void FnagJuGoods()
        {
            foreach (GoodsInfo info in GoodsListManage.Instance.BackPackGoodsList.Values)
            {
                // Same filter as QiangXieGoods, with subtype 12.
                if (materialList.ContainsKey(info.goods_id) && info.subtype == 12)//防具类型
                {
                    EquipVO vo = new EquipVO();
                    vo.id = info.id;
                    vo.basicId = info.goods_id;
                    vo.name = info.name;
                    vo.initProperties();
                    AddItem(vo);
                }
            }
        }

        //配件
        private void PeiJianGoods()
        {
            foreach (GoodsInfo info in GoodsListManage.Instance.BackPackGoodsList.Values)
            {
                // Same filter, with subtype 13.
                if (materialList.ContainsKey(info.goods_id) && info.subtype == 13)//配件类型
                {
                    EquipVO vo = new EquipVO();
                    vo.id = info.id;
                    vo.basicId = info.goods_id;
                    vo.name = info.name;
                    vo.initProperties();
                    AddItem(vo);
                }
            }
        }

        private void AddItem(EquipVO item)
        {
            if (item == null)
            {
                return;
            }
            GameObject obj = null;
            Transform trs = null;

            // The first row added becomes the selected material when none is set, which is what
            // OnStart relies on.
            if (weaponVo == null)
            {
                weaponVo = item;
            }

            obj = ResourcesManager.Instance.InstantiateHUDObject("WeaponItem");
            trs = obj.transform;

            trs = obj.transform;
            // UIDragScrollView lets a drag that starts on a row scroll listView.
            obj.AddComponent<UIDragScrollView>().scrollView = listView;
            // Rows take the table's layer so the UI camera that draws the list also draws the row
            // and receives its clicks.
            trs.gameObject.layer = listContent.gameObject.layer;
            trs.parent = listContent.transform;
            // Local position and scale are reset after reparenting, since assigning parent keeps
            // the world transform.
            trs.localPosition = Vector3.zero;
            trs.localScale = Vector3.one;


            WeaponItem je = obj.GetComponent<WeaponItem>();
            je.showNum = true;
            je.SetData(item);
            // Clicking a row calls back into ClickItemDelegateEvent with its EquipVO.
            je.ClickItemDelegateEvent = this.ClickItemDelegateEvent;

            je.icon.mainTexture = item.basic.goodsIcon();

            //创建列表排版 类型
            this.listContent.repositionNow = true;

        }

        public void ClickItemDelegateEvent(EquipVO item)
        {
            weaponVo = item;
            ComposePartPanle.SetActive(false);
            this.equipInfoPanel.gameObject.SetActive(true);
            equipInfoPanel.ShowTipMsg(weaponVo, WeaponTip.TYPE_FOR_COMP);
            // Registered on every click, so choosing compose in the info panel opens the compose
            // panel for the material just clicked.
            equipInfoPanel.OnSelectItemDelegateEvent = new MaterialComposeDelegateEvent(this.OnSelectItem);

        }

        private void OnPrevNum(GameObject go)
        {
            int preNum = int.Parse(labNUm.text);
            // Lower bound 1: a count of 5 steps to 4, and a count of 1 stays 1.
            preNum = preNum - 1 >= 1 ? preNum - 1 : 1;
            SetComposeNum(preNum);
        }

        private void OnNextNum(GameObject go)
        {
            int nextNum = int.Parse(labNUm.text);
            // Upper bound maxNum: with maxNum 3, a count of 2 steps to 3 and a count of 3 stays 3.
            nextNum = nextNum + 1 <= maxNum ? nextNum + 1 : maxNum;
            SetComposeNum(nextNum);
        }

        private void OnMaxNum(GameObject go)
        {
            // Jumps straight to the limit computed for the current material.
            SetComposeNum(maxNum);
        }

        /// <summary>
        /// Recipe of the material on the compose panel; it is null when the material has none, and
        /// SetComposeNum then changes nothing.
        /// </summary>
        MaterialComposeVO mcVO;
        private void SetComposeNum(int num)
        {
            if (mcVO != null)
            {
                this.labNUm.text = num.ToString();
                // Gold cost scales with the count: a recipe gold of 50 and a count of 3 shows 150.
                int gold = mcVO.gold * int.Parse(labNUm.text);
                composeContent.transform.FindChild("gold/labGold").GetComponent<UILabel>().text = gold.ToString();
            }
        }

        /// <summary>
        /// Binds an existing list row to a material in the same way AddItem binds a new one.
        /// </summary>
        private void updateItem(GameObject obj, EquipVO item)
        {
            WeaponItem je = obj.GetComponent<WeaponItem>();
            je.showNum = true;
            je.SetData(item);
            je.ClickItemDelegateEvent = this.ClickItemDelegateEvent;
            je.icon.mainTexture = item.basic.goodsIcon();
        }

        /// <summary>
        /// Hides the compose panel and, when a material is selected, reopens the info panel for it
        /// through ClickItemDelegateEvent.
        /// </summary>
        private void ShowSelectPanle(GameObject go)
        {
            ComposePartPanle.SetActive(false);
            if (weaponVo != null)
            {
                ClickItemDelegateEvent(weaponVo);
            }
        }

        /// <summary>
        /// Fills the compose panel for weaponVo and loads mcVO. It needs weaponVo set and labNUm
        /// holding a number, which is why OnSelectItem writes "1" first.
        /// </summary>
        private void ShowMaterialComposeDetail()
        {
            Transform trs = composeContent.transform.FindChild("icons/goods/icon");
            trs.GetComponent<UITexture>().mainTexture = weaponVo.basic.goodsIcon();
            trs = composeContent.transform.FindChild("icons/goods/labName");
            trs.GetComponent<UILabel>().text = weaponVo.basic.goods_name;

            mcVO = EquipManager.Instance.GetMaterialComposeVO(weaponVo.basic.goods_id);
            if (mcVO != null)
            {
                trs = composeContent.transform.FindChild("icons/goods/labNum");
                trs.GetComponent<UILabel>().text = weaponVo.num.ToString();

                trs = composeContent.transform.FindChild("icons/goods/labNeedNum");
                trs.GetComponent<UILabel>().text = "X " + mcVO.num;

                // The count limit is the held amount divided by the amount one compose needs,
                // passed through CeilToInt; 30 held with 10 needed gives 3. A result of 0 is
                // raised to 1 so the stepper allows at least one.
                maxNum = Mathf.CeilToInt(weaponVo.num / mcVO.num);
                if (maxNum == 0)
                { 
                    maxNum = 1;
                }
                

                // The target good's icon and name come from the basic data of compose_goods.
                GoodsBasic basic = GoodsListManage.Instance.getBasicGood(mcVO.compose_goods);
                trs = composeContent.transform.FindChild("icons/targetGoods/icon");
                trs.GetComponent<UITexture>().mainTexture = basic.goodsIcon();
                trs = composeContent.transform.FindChild("icons/targetGoods/labName");
                trs.GetComponent<UILabel>().text = basic.goods_name;

                trs = composeContent.transform.FindChild("gold/labGold");
                // Gold is recomputed from the current count so that the label stays correct after
                // a refresh.
                int gold = mcVO.gold * int.Parse(labNUm.text);
                trs.GetComponent<UILabel>().text = gold.ToString();
            }
            else
            {
                // Without a recipe, each value field shows "--" and the target icon is cleared,
                // while maxNum keeps its previous value.
                trs = composeContent.transform.FindChild("icons/goods/labNum");
                trs.GetComponent<UILabel>().text = "--";

                trs = composeContent.transform.FindChild("icons/targetGoods/icon");
                trs.GetComponent<UITexture>().mainTexture = null;
                trs = composeContent.transform.FindChild("icons/targetGoods/labName");
                trs.GetComponent<UILabel>().text = "--";

                trs = composeContent.transform.FindChild("gold/labGold");
                trs.GetComponent<UILabel>().text = "--";
            }
        }

        //提交合成
        private void OnSubmitMaterialCompose(GameObject go)
        {
            // curMode is set before sending so that the reply handler takes the compose path.
            curMode = CURMODE.COMPOSE;
            CCMD15307 data = new CCMD15307();
            data.id = weaponVo.id;
            // Sends the count shown in labNUm, as set by the stepper buttons.
            data.num = int.Parse(labNUm.text);
            SendDataToServer(15307, data);
        }

        //合成材质
        private void OnSelectItem()
        {
            if (weaponVo != null)
            {
                // The count restarts at 1 before ShowMaterialComposeDetail parses it for the gold
                // cost.
                labNUm.text = "1";
                ComposePartPanle.SetActive(true);
                this.equipInfoPanel.gameObject.SetActive(false);
                ShowMaterialComposeDetail();
            }
        }

        private void OnSelNum(int num)
        {
            curMode = CURMODE.SALE;
            CCMD15306 data = new CCMD15306();
            // Sale request for the selected material only: one id and one count at matching list
            // positions.
            data.type = 1;
            data.goodsIdList.Add(weaponVo.id);
            data.goodsNumList.Add(num);
            SendDataToServer(15306, data);
        }

        #region 服务器处理

        private void OnReceiveServerData(int cmd, BaseCommand data)
        {
            switch (cmd)
            {
                // Sale and compose replies share one handler, and curMode tells them apart.
                case 15306: OnServerCallBack(data); break;
                case 15307: OnServerCallBack(data); break;
            }
        }

        private void OnServerCallBack(BaseCommand data)
        {
            // Reloads the material by id because the sale or compose has changed its held count.
            weaponVo = EquipManager.Instance.GetEquipById(weaponVo.id);
            if (curMode == CURMODE.SALE)//出售
            {
                ClickItemDelegateEvent(weaponVo);
            }
            else//合成
            {
                ShowMaterialComposeDetail();
            }

            // curSelTab is cleared so that OnTabClick passes its same-tab guard and rebuilds the
            // list with the new counts.
            GameObject obj = curSelTab;
            curSelTab = null;
            OnTabClick(obj);

        }
        #endregion

        /// <summary>
        /// Unsubscribes itself, so it runs at most once for the subscription made in OnAwake.
        /// </summary>
        private void CloseHandler()
        {
            OnCloseEvent -= this.CloseHandler;
        }

        /// <summary>
        /// Formats a positive value as green NGUI colour markup: 5 gives "[00cc33] +5[-]", and 5 as
        /// a percent gives " [00cc33]+5%[-]". Zero or a negative value gives an empty string.
        /// </summary>
        private string AppendPro(int value, bool isPercent)
        {
            if (value > 0)
            {
                if (!isPercent)
                {
                    return "[00cc33] +" + value.ToString() + "[-]";
                }
                else
                {
                    return " [00cc33]+" + value.ToString() + "%[-]";
                }
            }
            return string.Empty;
        }


        public override void OnClose(GameObject button)
        {
            // Shows the bag window hidden in OnAwake and drops the server data subscription before
            // the base close runs.
            DelegateBagWindow.Instance.RunShowWin();
            NetManager.Instance.OnReceiveServerData -= OnReceiveServerData;
            if (equipInfoPanel != null)
            {
                // The info panel is destroyed together with the window; Unity's null check also
                // skips a panel that was already destroyed.
                Destroy(equipInfoPanel.gameObject);
            }
            base.OnClose(button);

        }
    }
}
