/*
 * Lists the player's equipment for strengthening. It gathers goods with selected type codes from
 * the equipped list and the backpack, wraps each one in an EquipVO, spawns one scroll-list row per
 * item and selects the first row. Selecting a row reads the id stored in the row's labID label,
 * finds the EquipVO in goodsList and hands it to the info panel. The panel's callback then either
 * opens the strengthen window or warns that the level cap is reached. goodsList has to be filled
 * before any row is clicked, because selection resolves ids only through it.
 */
using System.Collections.Generic;
using UnityEngine;
using BrateLix.Scene;
using BrateLix.HUD.Windows;
using BrateLix.Scene.VO;
using BralaVio.FightCorpse.Common;
using BrateLix.Net;
using BrateLix.Net.Command;
using BralaVio.FightCorpse.Scene;
using BralaVio.FightCorpse.Configs;
using BralaVio.FightCorpse.VO.Role;

using BrateLix.Resources;
using BrateLix.Scene.BackPack;
using BralaVio.FightCorpse.VO.Equip;
using BrateLix.Scene.VO.BackPack;
using BralaVio.FightCorpse.Utils;

using BralaVio.FightCorpse.VO.Goods;
using BralaVio.FightCorpse.Scene.NewStep;

namespace BralaVio.FightCorpse.HUD.Windows
{
    public class SelEquipStrenWindow : BaseWindow
    {

        public EquipInfoPanel equipInfoPanel;
        public UIScrollView WeaponScroll;

        public UITable ListContent;
        private List<EquipVO> goodsList = new List<EquipVO>();

        public override void OnAwake()
        {
            ((GameObject)transform.FindChild("SelectPanle/offset/goodsList/Label").gameObject).GetComponent<UILabel>().text = (LanguageManager.Instance).GetValueByKey("LABLE_115");
            ((GameObject)transform.FindChild("EquipInfoPanel/offset/labPrice").gameObject).GetComponent<UILabel>().text = (LanguageManager.Instance).GetValueByKey("LABLE_116");
            ((GameObject)transform.FindChild("EquipInfoPanel/offset/btnParts/Label").gameObject).GetComponent<UILabel>().text = (LanguageManager.Instance).GetValueByKey("LABLE_117");
            ((GameObject)transform.FindChild("EquipInfoPanel/offset/btnEquip/Label").gameObject).GetComponent<UILabel>().text = (LanguageManager.Instance).GetValueByKey("LABLE_118");
            ((GameObject)transform.FindChild("EquipInfoPanel/offset/btnStrengthen/Label").gameObject).GetComponent<UILabel>().text = (LanguageManager.Instance).GetValueByKey("LABLE_119");
            ((GameObject)transform.FindChild("EquipInfoPanel/offset/Quality/labQuality").gameObject).GetComponent<UILabel>().text = (LanguageManager.Instance).GetValueByKey("LABLE_120");
            ((GameObject)transform.FindChild("EquipInfoPanel/offset/labQiangHuaLevel").gameObject).GetComponent<UILabel>().text = (LanguageManager.Instance).GetValueByKey("LABLE_121");            
            base.OnAwake();
        }

        /// <summary>
        /// The list is built before base.OnStart, and the new-step check runs last, once the rows
        /// exist.
        /// </summary>
        public override void OnStart()
        {
            ShowWeaponList();
            base.OnStart();
            NewStepManager.Instance.CheckNewStep();
        }

        public override void OnShowAnimationEnd()
        {
            base.OnShowAnimationEnd();
            // The scroll position is reset again when the show animation ends, on top of the reset
            // at the end of ShowWeaponList.
            WeaponScroll.ResetPosition();
        }

        private void ShowWeaponList()
        {
            EquipVO EquipVO = null;

            // Equipped goods are taken with type codes 1, 2, 6, 7 and 8. Backpack goods are also
            // taken with code 3, so a type-3 item is listed only when it is in the backpack.
            List<GoodsInfo> vGoodsList = new List<GoodsInfo>();
            Dictionary<int, GoodsInfo> list = GoodsListManage.Instance.CurEquipGoodsList;
            foreach (GoodsInfo gInfo in list.Values)
            {
                if (gInfo.type == 1 ||
                    gInfo.type == 2 ||

                    gInfo.type == 6 ||
                    gInfo.type == 7 ||
                    gInfo.type == 8)
                {
                    vGoodsList.Add(gInfo);
                }
            }
            list = GoodsListManage.Instance.BackPackGoodsList;
            foreach (GoodsInfo gInfo in list.Values)
            {
                if (gInfo.type == 1 ||
                   gInfo.type == 3 ||
                   gInfo.type == 2 ||
                   gInfo.type == 6 ||
                   gInfo.type == 7 ||
                   gInfo.type == 8)
                {
                    vGoodsList.Add(gInfo);
                }
            }

            // goodsList is cleared first so that a rebuild starts empty. It is the table
            // GetWeaponById searches when a row is clicked.
            goodsList.Clear();
            foreach (GoodsInfo gInfo in vGoodsList)
            {
                EquipVO = new EquipVO();
                EquipVO.id = gInfo.id;
                EquipVO.basicId = gInfo.goods_id;
                EquipVO.name = gInfo.name;
                EquipVO.initProperties();
                goodsList.Add(EquipVO);
            }
            int count = 0;
            // Each pass creates a row from the WeaponListItem prefab and attaches a drag handler
            // so that dragging the row scrolls WeaponScroll. It then parents the row under the
            // table at the origin with unit scale and fills it through updateItem.
            foreach (GoodsInfo gInfo in vGoodsList)
            {
                EquipVO = new EquipVO();
                EquipVO.id = gInfo.id;
                EquipVO.basicId = gInfo.goods_id;
                EquipVO.name = gInfo.name;
                EquipVO.initProperties();
                goodsList.Add(EquipVO);
                GameObject obj = ResourcesManager.Instance.InstantiateHUDObject("WeaponListItem");
                Transform child = obj.transform;

                UIDragScrollView dragSV = obj.AddComponent<UIDragScrollView>();
                dragSV.scrollView = WeaponScroll;
                child.parent = ListContent.transform;
                child.localPosition = new Vector3(0, 0, 0);
                child.localScale = Vector3.one;
                updateItem(obj, EquipVO);
                // Only the first row (count 0) is preselected: its highlight fades in over 0.4 s
                // and SelectEquip loads it into the info panel.
                if (count == 0)
                {
                    selectItem = obj.transform.FindChild("selectbg").GetComponent<UISprite>();
                    TweenAlpha.Begin(selectItem.gameObject, 0.4f, 1f);
                    SelectEquip(obj);
                }
                count++;
            }
            // repositionNow makes the table lay out the new rows, and the scroll view is then
            // reset to its start.
            ListContent.repositionNow = true;

            WeaponScroll.ResetPosition();

        }

        /// <summary>
        /// Clears the row's id, name, quality, icon and click handler and disables its button. It
        /// refills them only when item is not null, so a null item leaves a blank row that does not
        /// respond to clicks.
        /// </summary>
        private void updateItem(GameObject obj, EquipVO item)
        {
            Transform child = obj.transform;

            EquipUtils.ShowStar(child, item);
            UITexture texIcon = null;
            UILabel labName=null;
            UILabel showId=null;
            UILabel labQuality=null;
            UILabel labQiangHuaLevel=null;
            UIButton button = null;
            GameObject objPuls = null;

            button = child.GetComponent<UIButton>();
            texIcon = child.FindChild("icon").GetComponent<UITexture>();
            labName = child.FindChild("labName").GetComponent<UILabel>();
            labQuality = child.FindChild("labEquip").GetComponent<UILabel>();
            labQiangHuaLevel = child.FindChild("labStrenNum").GetComponent<UILabel>();
            showId = child.FindChild("labID").GetComponent<UILabel>();
            Transform trans = child.FindChild("btnPluse") ;
            if (trans != null)
            {
                objPuls = trans.gameObject;
                objPuls.SetActive(false);
            }
            showId.text = "";
            labName.text = "";
            labQuality.text = "";
            texIcon.mainTexture = null ;
            child.GetComponent<UIEventListener>().onClick = null;
            button.enabled = false;
            if (item != null)
            {
                showId.text = item.id.ToString();
                texIcon.mainTexture = item.basic.goodsIcon();
                labName.text = item.basic.goods_name;
                // Location 1 marks the row with "E"; any other location leaves the quality label
                // empty.
                if (item.location == 1)
                {
                    labQuality.text = "E";
                }
                // The strengthen count is shown only for items that can be strengthened and have
                // at least one level. For example, stren_num 3 shows "3" and 0 shows nothing.
                if (item.CanStren() && item.stren_num > 0)
                {
                    labQiangHuaLevel.text = item.stren_num.ToString();
                }

                button.enabled = true;
                button.tweenTarget = texIcon.gameObject;
                button.defaultColor = Color.white;
                child.GetComponent<UIEventListener>().onClick = SelectEquip;
            }
        }

        /// <summary>
        /// Linear search that returns the first non-null entry with a matching id, or null when
        /// none matches.
        /// </summary>
        private EquipVO GetWeaponById(int id)
        {
            foreach(EquipVO item in goodsList)
            {
                if (item != null)
                {
                    if (item.id == id)
                    {
                        return item;
                    }
                }
            }
            return  null;
        }
		UISprite selectItem;
		public void SelectEquip(GameObject go)
		{
            Transform child = go.transform.FindChild("labID");
            // Reads the id back from the row's labID text; an id of -1 is ignored.
            int id = int.Parse(child.gameObject.GetComponent<UILabel>().text);
            if (id != -1)
            {
                if (selectItem != null)
                {
                    // The previous highlight is hidden at once (duration 0) before the new one
                    // fades in over 0.4 s.
                    TweenAlpha.Begin(selectItem.gameObject, 0, 0);
                }
                selectItem = go.transform.FindChild("selectbg").GetComponent<UISprite>();
                TweenAlpha.Begin(selectItem.gameObject, 0.4f, 1f);
                weaponVo = GetWeaponById(id);
                equipInfoPanel.ShowTipMsg(weaponVo, WeaponTip.TYPE_FOR_STREN);
                // The panel's action delegate is reassigned on every selection, and OnSelectItem
                // reads weaponVo when it runs, so it acts on the latest selection.
                equipInfoPanel.OnSelectItemDelegateEvent = OnSelectItem;
            }
		}

		/// <summary>
		/// Equipment chosen by the last SelectEquip call; null if its id was not found in
		/// goodsList.
		/// </summary>
		private EquipVO weaponVo;
		void OnSelectItem()
		{
			if (weaponVo != null)
			{
				// Below EquipManager.MAX_STRAN_LEVEL, the strengthen window opens with fromType 1
				// and this item. At or above it, only a localized alert appears.
				if (weaponVo.level < EquipManager.MAX_STRAN_LEVEL)
				{
                    StrengthenWindow strenthVo = ShowWindow("StrengthenWindow").GetComponent<StrengthenWindow>();
                    strenthVo.fromType = 1;
                    strenthVo.ShowEquipInfo(weaponVo);
				}
				else
				{
					AlertMessageTip((LanguageManager.Instance).GetValueByKey("REACH_MAX_STRAN_LEVEL"));
				}
			}
		}
    }
}
