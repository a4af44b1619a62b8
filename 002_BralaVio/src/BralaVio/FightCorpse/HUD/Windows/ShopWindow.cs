/*
 * Shows a three-tab shop that splits ShopManager's goods list by limit_num and honour, and lets
 * the player inspect, try on and buy items. OnStart subscribes to role-info and server events,
 * saves the role's Cloth, and opens the tab at startIndex. OnClose unsubscribes and restores that
 * Cloth, which undoes any try-on. A purchase sends command 15019 with the current tab type and
 * goods id; on tab 0 it first goes through a payment check whose callback sends it. When a 15019
 * reply arrives, the open tab is rebuilt by clearing curSelTab so that OnTabClick does not return
 * early.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BrateLix.Scene.Shop;
using BrateLix.Scene.Shop.Vo;
using BrateLix.HUD.Windows;
using BrateLix.Resources;
using BrateLix.Scene.Characters;
using BrateLix.Net;
using BrateLix.Net.Command;
using BrateLix.Scene;
using BrateLix.Scene.Common;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.Utils;

namespace BralaVio.FightCorpse.HUD.Windows
{
	public class ShopWindow : BaseWindow
	{		
		public GameObject[] tabsArr;
		public GameObject PlayerMsg;
		public UIButton btnXianShi;
		public UIButton btnRongYu;
		public UIButton btnZhuanShi;
		public GameObject btnCash;
		public UIScrollView listView;
		public UITable listContent;
		
		/// <summary>
		/// The tab button currently shown. OnTabClick returns early when it matches the clicked
		/// button, so anything that must rebuild the list has to null it first.
		/// </summary>
		private GameObject curSelTab;
		//当前Tab选项
		private int curTabType;
		//默认显示人物衣柜
		private int roleCloth;
		private PlayerInfoUI playerInfo;
		/// <summary>
		/// Index into tabsArr of the tab opened by OnStart; it must lie within tabsArr's bounds.
		/// </summary>
		public int startIndex;
		/// <summary>
		/// Written by OnBuyItem and read by SubmitHandler, which may run later as the payment-check
		/// callback.
		/// </summary>
		private ShopGoodsVo selShopGoodsVO;
		
		public ShopWindow () : base ()
		{}
		
		public override void OnAwake ()
		{
			transform.FindChild ("Anchor/List/tabs/btn1/labSel").GetComponent<UILabel>().text =  LanguageManager.Instance.GetValueByKey("LABLE_235");
			transform.FindChild ("Anchor/List/tabs/btn1/labNormal").GetComponent<UILabel>().text =  LanguageManager.Instance.GetValueByKey("LABLE_236");
			transform.FindChild ("Anchor/List/tabs/btn2/labNormal").GetComponent<UILabel>().text =  LanguageManager.Instance.GetValueByKey("LABLE_237");
			transform.FindChild ("Anchor/List/tabs/btn2/labSel").GetComponent<UILabel>().text =  LanguageManager.Instance.GetValueByKey("LABLE_238");
			transform.FindChild ("Anchor/List/tabs/btn3/labSel").GetComponent<UILabel>().text =  LanguageManager.Instance.GetValueByKey("LABLE_239");
			transform.FindChild ("Anchor/List/tabs/btn3/labNormal").GetComponent<UILabel>().text =  LanguageManager.Instance.GetValueByKey("LABLE_240");
			
			btnCash.transform.FindChild("Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("BUTTON_CHONGZHI");
			btnCash.AddComponent<UIEventListener>().onClick = OnChongZhi;
			base.OnAwake ();
			// This runs after base.OnAwake, so any title entries added there are replaced by these
			// three currencies.
			mTitleInfo.Clear();
			mTitleInfo.Add (TitleType.Gold);
			mTitleInfo.Add (TitleType.Cash);
			mTitleInfo.Add (TitleType.Hounor);
		}
			
		public override void OnStart ()
		{
			InitTab(tabsArr);
			playerInfo = PlayerMsg.AddComponent<PlayerInfoUI> ();
			RoleManager.Instance.OnMainRoleInfoUpdateDelegateEvent += OnMainRoleInfoUpdate;
			NetManager.Instance.OnReceiveServerData += OnReceiveServerData;
			// Called once here so the player panel is filled before any update event fires; it
			// needs playerInfo, which is assigned above.
			OnMainRoleInfoUpdate();
			// Saved before any try-on can change it, so OnClose can put the real outfit back.
			roleCloth = RoleManager.Instance.roleBaseInfo.Cloth;
			// curSelTab is still null at this point, so the first tab is always built.
			OnTabClick(tabsArr[startIndex].gameObject);
			base.OnStart ();
			ShowOnTop();
		}
		
		public override void OnTabClick (GameObject button)
		{
			if (curSelTab == button)
			{
				return;
			}
			clearList ();
			curSelTab = button;

			// Every tab is reset to its normal look first, so that only the clicked tab ends up
			// highlighted.
			foreach(GameObject item in tabsArr)
			{
				item.transform.Find ("selbg").gameObject.SetActive(false);
				item.transform.Find ("labSel").gameObject.SetActive(false);
				item.transform.Find ("labNormal").gameObject.SetActive(true);
				item.transform.Find ("Background").gameObject.SetActive(true);
			}
			
			button.transform.Find("labSel").gameObject.SetActive(true);
			button.transform.Find("selbg").gameObject.SetActive(true);
			button.transform.Find("labNormal").gameObject.SetActive(false);
			button.transform.Find("Background").gameObject.SetActive(false);

			// The button name picks the filter. A name other than btn1 to btn3 still marks the tab
			// as selected but leaves the list empty.
			switch (button.name)
			{
				case "btn1":
					ShowXianShiGoods();
					break;
				case "btn2":
					ShowRongYuGoods();
					break;
				case "btn3":
					ShowZuanShiGoods();
					break;
			}
		}
		
		private void OnReceiveServerData(int cmd, BaseCommand data)
		{
			switch (cmd)
			{
				// This is the purchase reply. The saved tab is clicked again after nulling
				// curSelTab, which rebuilds the list with fresh goods data.
				case 15019:
				{
					var tmpTab = curSelTab;
					curSelTab = null;
					OnTabClick(tmpTab);
					break;
				}
			
			}
		}
		
		private void clearList()
		{
			// Unity destroys objects at the end of the frame, so the children stay at their
			// indices while this loop walks them.
			for(int i=0,length = listContent.transform.childCount; i<length; i++)
			{
				Transform child = listContent.transform.GetChild (i);
				UnityEngine.Object.Destroy(child.gameObject);
			}
		}

		private void ShowXianShiGoods()
		{
			curTabType = 0;
			foreach(var shopGoodsVO in ShopManager.Instance.shopGoodsList)
			{
				// A good with both limit_num and honour above zero matches this tab and the honour
				// tab.
				if (shopGoodsVO.limit_num > 0)
					AddShopItem (curTabType, shopGoodsVO);
			}
		}
		
		private void ShowRongYuGoods()
		{
			curTabType = 1;
			foreach(var shopGoodsVO in ShopManager.Instance.shopGoodsList)
			{
				if (shopGoodsVO.honour > 0)
					AddShopItem (curTabType, shopGoodsVO);
			}
		}

		private void ShowZuanShiGoods()
		{
			curTabType = 2;
			foreach(var shopGoodsVO in ShopManager.Instance.shopGoodsList)
			{
				// Only goods with honour and limit_num both at zero land here, so this tab never
				// overlaps the other two.
				if (shopGoodsVO.honour == 0 && shopGoodsVO.limit_num == 0)
					AddShopItem (curTabType, shopGoodsVO);
			}
		}
		
		private void AddShopItem(int type,ShopGoodsVo shopGoodsVO)
		{
			GameObject item = null;
			Transform itemTransform = null;
			Transform button = null;
			
			// Goods without basic data are skipped entirely and get no row.
			if (shopGoodsVO.basic == null) return;
			item = ResourcesManager.Instance.InstantiateHUDObject ("ShopItem");
			button = item.transform.FindChild("btnBuy");	
			
			Transform btnTry = item.transform.FindChild("btnTry");
			btnTry.FindChild("Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("TRY_WEAR");
			
			itemTransform = item.transform;
			// Only goods whose basic.type is 5 get an active try-on button wired to OnTryItem.
			if (shopGoodsVO.basic.type == 5)
			{
				itemTransform.FindChild("btnTry").gameObject.AddComponent<UIEventListener>().onClick = OnTryItem;
				btnTry.gameObject.SetActive(true);
			}
			else
			{
				btnTry.gameObject.SetActive(false);
			}
			
			button.FindChild("Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_221");
			// The ShopItem on the row root carries the goods. OnSelItem reads it from the root,
			// while OnBuyItem and OnTryItem read it from the button's parent, so both buttons must
			// stay direct children of the row.
			item.GetComponent<ShopItem>().SetData (type,shopGoodsVO);
			button.gameObject.AddComponent<UIEventListener>().onClick = OnBuyItem;
			item.AddComponent<UIDragScrollView>().scrollView = listView;
			// The row takes the table's layer so it is drawn and hit-tested with the rest of the
			// list.
			itemTransform.gameObject.layer = listContent.gameObject.layer;
			itemTransform.parent = listContent.transform;
			itemTransform.localPosition = Vector3.zero;
			itemTransform.localScale = Vector3.one;
			item.gameObject.AddComponent<UIEventListener>().onClick = OnSelItem;
			// Asks the NGUI table to lay out its children again, so each new row is positioned on
			// the next update.
			listContent.repositionNow = true;
		}
		
		private void OnSelItem(GameObject button)
		{
			ShopGoodsVo shopGoodsVO = button.GetComponent<ShopItem>().shopGoodsVO;
			EquipUtils.ShowGoodsTipsByGoodsId(shopGoodsVO.goods_id);
		}
		
		private void OnBuyItem(GameObject button)
		{
			selShopGoodsVO = button.transform.parent.GetComponent<ShopItem>().shopGoodsVO;
			// Only tab 0 goes through a payment check on payid, with SubmitHandler passed as the
			// callback. The other tabs send the request directly.
			if (curTabType == 0)
			{
				SceneManager.Instance.CurrentSence.PayMentCheck(selShopGoodsVO.payid, SubmitHandler);
			}
			else
			{
				SubmitHandler();
			}
		}
		
		private void SubmitHandler()
		{
			var cmd = new CCMD15019();
			// curTabType is read at send time, so a tab switch before the payment callback runs
			// changes the type that is sent.
			cmd.type = curTabType;
			cmd.id = selShopGoodsVO.id;
			SendDataToServer((ushort)15019, cmd);
		}
		
		private void OnTryItem(GameObject button)
		{
			ShopGoodsVo shopGoodsVO = button.transform.parent.GetComponent<ShopItem>().shopGoodsVO;
			// This overwrites the shared role data, and the update event then redraws the panel.
			// OnClose restores the value saved in OnStart.
			RoleManager.Instance.roleBaseInfo.Cloth = shopGoodsVO.goods_id;
			playerInfo.ReFreshData(RoleManager.Instance.roleBaseInfo);
		}
		
		private void OnChongZhi(GameObject button)
		{
			var mainWindow = FindObjectOfType<MainInfoWindow>();
			mainWindow.OnClickAddCash(button);
		}
		
		private void OnMainRoleInfoUpdate()
		{
			playerInfo.ReFreshData(RoleManager.Instance.roleBaseInfo);
		}
		
		public override void OnClose (GameObject button)
		{
			RoleManager.Instance.OnMainRoleInfoUpdateDelegateEvent -= OnMainRoleInfoUpdate;
			NetManager.Instance.OnReceiveServerData -= OnReceiveServerData;
			// Put back after unsubscribing, so the restore does not trigger this window's own
			// refresh.
			RoleManager.Instance.roleBaseInfo.Cloth = roleCloth;
			base.OnClose(button);
		}
	}
}
