/*
 * A paged, horizontally dragged grid of equipment slots that is filled from the goods list and
 * reports a tapped item to the bag window delegate. initUI builds a soft-clipped scroll view with
 * 3 pages of 18 slot objects each and keeps them in uiList in page order. RefreshData keeps only
 * goods of types 1, 2, 6, 7 and 8, wraps them in EquipVOs and assigns them to slots in order;
 * slots with no item get ID "-1". When a drag finishes, OnDragFinish works out the target page and
 * springs the box there, and updatePage moves the page-indicator ball. SelectWeapon reads the
 * slot's ID label back to find the EquipVO.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using BralaVio.FightCorpse.HUD.DelegateClass;
using BralaVio.FightCorpse.Configs;
using BralaVio.FightCorpse.VO.Equip;
using BrateLix.HUD;
using BrateLix.Resources;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.VO.BackPack;
using System;

/**
 * 抛光装备列表界面
 * */
namespace BralaVio.FightCorpse.HUD.Windows
{
	public class PolishEquipListUI : GameBehaviour {
		/// <summary>
		/// 18 slots per page, laid out as two lines of 9, so the 3 pages hold 54 slots in all.
		/// </summary>
		private const int ITEMCOUNT = 18;			// 每页物品数目
		private const int ROW_NUM = 9;				// 每行所含物品数
		/// <summary>
		/// Threshold width used by OnDragFinish to work out the page. Pages themselves are placed
		/// 890 units apart.
		/// </summary>
		private const int WIDTH = 855;				// 每页宽度
		
		private int totalPage = 3;					// 总页数
		private Transform boxTrans;					// 物品box
		private Transform thisTrans;
		
		private List<EquipVO> goodsList;
		private List<GameObject> uiList;

		private int nowPage;
		private UIScrollView view;
		private UIPanel panel;
		private Vector3 viewVet3;
		/// <summary>
		/// Local x of the box where the last snap left it. OnDragFinish compares the new drag
		/// position against it.
		/// </summary>
		private float oldPX;

		DelegateBagWindow delegayeBag;
		
		/// <summary>
		/// Alternates on every drag-finish callback, so only every second callback works out a
		/// page.
		/// </summary>
		private bool first = true;
		
		public override void OnAwake()
		{
			base.OnAwake();
			
			initUI();
			
			goodsList = new List<EquipVO>();
			
			// initUI has to run first, because RefreshData writes into the slot objects in uiList.
			RefreshData();
		}

		public void ReLoadBagData()
		{

		}

		private void updatePage()
		{
			// Clamps nowPage to 0..totalPage-1, so a drag past the last page stays on page 2.
			nowPage = nowPage>=0? (nowPage):0;
			nowPage = (nowPage)<totalPage? (nowPage):(totalPage-1);
			
			StartCoroutine(TwScale());
		}
		
		/// <summary>
		/// Shrinks the big ball to half size over 0.1s. Halfway through, it jumps to the small ball
		/// of the current page (the names are 1-based: ltBall1..ltBall3) and then grows back to
		/// full size.
		/// </summary>
		private IEnumerator TwScale() {
			Transform ltTrans = thisTrans.FindChild("ltBall" + (nowPage+1));
			Transform bigTrans = thisTrans.FindChild("bigBall");
			TweenScale.Begin(bigTrans.gameObject, 0.1f, new Vector3(0.5f,0.5f,0));
			yield return new WaitForSeconds(0.05f);
			bigTrans.position = ltTrans.position;
			TweenScale.Begin(bigTrans.gameObject, 0.1f, new Vector3(1,1,0));
		}

		private void updateItem(GameObject obj, EquipVO item) {
			Transform objTrans = obj.transform;
			
			if (item != null) {
				objTrans.FindChild("labID").GetComponent<UILabel>().text = item.id.ToString();
				objTrans.FindChild("icon").GetComponent<UITexture>().mainTexture = item.basic.goodsIcon();
			} else {
				// Empty slots get the "-1" sentinel ID. SelectWeapon checks for it to ignore taps
				// on them.
				objTrans.FindChild("labID").GetComponent<UILabel>().text = "-1";
				objTrans.FindChild("icon").GetComponent<UITexture>().mainTexture = null;
			}
		}

		private void initUI() {
			thisTrans = transform;
			boxTrans = thisTrans.FindChild("weaponBox");
			viewVet3 = boxTrans.localPosition;
				
			oldPX = viewVet3.x;
			
			uiList = new List<GameObject>();

			delegayeBag = DelegateBagWindow.Instance;
									
			int addX = 657;
			view = boxTrans.gameObject.AddComponent<UIScrollView>();
			view.onDragFinished = OnDragFinish;
			panel = view.panel;
			panel.clipping = UIDrawCall.Clipping.SoftClip;
			// Clip region and depth of the scroll panel. Only slots inside this rectangle are
			// drawn, and their edges fade because of the soft clipping.
			panel.baseClipRegion = new Vector4(40,39,862,272);
			panel.clipSoftness = Vector2.one;
			panel.depth = 230;

			Transform tran2 = boxTrans.FindChild("DragItembg");
			tran2.localPosition = new Vector3(addX, 15, 0);
			// The background behind the slots also forwards drags to the view, so dragging between
			// slots scrolls the view too.
			tran2.gameObject.AddComponent<UIDragScrollView>().scrollView = view;
			
			//构造物品框
			GameObject obj = null;
			Transform tran = null;
			Vector3 vec3 = Vector3.one;
			for (int j=0; j < totalPage; j++) {
				int row = 0;
				int col = 0;
				
				GameObject pageBox = new GameObject();
				pageBox.name = "weaponList" + j;
				Transform pageTrans = pageBox.transform;
				pageTrans.parent = boxTrans;
				// Page j is placed at x = j*890 - 290, which puts the pages at -290, 600 and 1490.
				pageTrans.localPosition = new Vector3(j * 890 - 290, 0);
				
				for (int i=0; i < ITEMCOUNT; i++) {				
					obj = ResourcesManager.Instance.InstantiateHUDObject("WeaponItem");
					tran = obj.transform;
					tran.FindChild("bg").GetComponent<UISprite>().spriteName = "eqb01";
					obj.AddComponent<UIDragScrollView>().scrollView = view;
					obj.AddComponent<UIEventListener>().onClick = SelectWeapon;
					
					tran.parent = pageTrans;
					// "row" is the horizontal index and "col" the vertical one. For example, i =
					// 10 gives row 1 and col 1, so the slot sits at (45, -1) within its page.
					row = i % ROW_NUM;
					col = i / ROW_NUM;
					tran.localPosition = new Vector3(95*row -50, 100- col * 101, 0);
					tran.localScale = vec3;
					
					uiList.Add(obj);				
				}
			}
		}

		void OnClickHandler(GameObject go){
			string name = go.name;
			switch(name){
			case "btnSort":break;
			case "btnSell":break;
			case "btnDsty":
				// Only this button name leads to an action: it opens the decompose window as a
				// modal.
				HUDManager.Instance.ShowModelWindow("DecomposeWindow");
				break;
			}
		}

		private void OnDragFinish() {
			
			if (!first) {
				first = true;
				return;
			}
			
			first = false;

			float nowPX = boxTrans.localPosition.x;
			// The page is |x| / 855, truncated. A move of more than 171 units (0.2 * 855) to the
			// left of oldPX adds one page. For example, going from -890 to -1100 gives page 1 + 1
			// = 2, while going from -890 to -700 gives page 0, which springs back.
			int pageNum = (int)(Math.Abs(nowPX) / WIDTH);
			
			if (oldPX - nowPX > WIDTH*0.2) {
				nowPage = pageNum + 1;
			} else {
				nowPage = pageNum;
			}
			
			updatePage();
			
			// The snap target uses the 890 page spacing, and the result is stored as oldPX for the
			// next drag.
			oldPX = -890*nowPage;
			viewVet3.x = oldPX;
			SpringPanel.Begin(boxTrans.gameObject, viewVet3, 3);
		}

		public void RefreshData() {
			EquipVO item = null;

			Dictionary<int, GoodsInfo> dicts = GoodsListManage.Instance.GoodsList;
			List<GoodsInfo> goodsList1 = new List<GoodsInfo>();
			// Slot order follows the dictionary's enumeration order. Only the listed goods types
			// are kept.
			foreach(GoodsInfo info in dicts.Values){
				if(info.type == 1 || info.type == 2 || info.type == 6 || info.type == 7 || info.type == 8)
					goodsList1.Add(info);
			}
			goodsList.Clear();
			foreach(GoodsInfo info in goodsList1){
				item = new EquipVO();
				item.id = info.id;
				item.basicId = info.goods_id;
				item.name = info.name;
				// The EquipVO gets only id, basicId and name before initProperties runs.
				// updateItem then reads item.basic for the icon.
				item.initProperties();
				goodsList.Add(item);
			}
			int size = goodsList.Count;
			for (int i=0; i < uiList.Count; i++) {
				item = null;
				
				// Only the first 54 items fit in a slot; any further goods are not shown.
				if(i < size)
				{
					item = goodsList[i];
				} 
				
				updateItem(uiList[i], item);
			}
			
			updatePage();
		}
		
		private EquipVO GetWeaponById(int id){
			// Linear search over the current goods. Returns null when no item has the ID.
			foreach (EquipVO item in goodsList) {	
				if (item != null && item.id == id) {
					return item;
				} 
			}	
			return null;
		}

		private void SelectWeapon(GameObject go) {

			EquipVO item = null;
			Transform child = go.transform.FindChild("labID");
			int labID = 0;
			// The slot's ID is taken back out of its label text, which updateItem wrote as either
			// an item ID or "-1".
			labID = int.Parse(child.gameObject.GetComponent<UILabel>().text);
			if(labID != -1){
				item = GetWeaponById(labID);
				delegayeBag.RunSelInBag(item);
			}
		}
	}
}
