/*
 * Builds and fills a paged grid of goods cells for an NGUI scroll view, and tracks which page is
 * showing. A Show* method fills goodsList from GoodsListManage, then ShowGoodsList builds the
 * cells on first use through initUI and writes item data into them in ShowItemInfo, reducing each
 * item's count by what selGoodsList already holds. Cells are created once and later refreshes only
 * rewrite their data, so the cell count fixed at the first build caps how many items appear. Each
 * frame Update derives the page from the scroll offset and moves the enlarged page marker to that
 * page's button.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using BralaVio.FightCorpse.VO.Equip;
using BralaVio.FightCorpse.Utils;
using BrateLix.Resources;
using BrateLix.Scene.VO.BackPack;
using BrateLix.Scene.BackPack;

namespace BralaVio.FightCorpse.HUD.Windows
{
	public class GoodsListView : MonoBehaviour {
		[HideInInspector]
		public int goodsType = -1 ;
		[HideInInspector]
		public int goodsSubType = -1 ;
		[HideInInspector]
		public List< EquipVO > goodsList = new List< EquipVO >();
		[HideInInspector]
		public List< SelGoodsVo > selGoodsList = new List<SelGoodsVo>();
	
		[HideInInspector]
		public UpdateItemDelegateEvent OnUpdateItemDelegateEvent ;
		public int PAGE_NUM = 9 ;
		public int ROW_ITEM_NUM = 3 ;
		
		public int WIDTH = 400;
		public int HEIGTH = 400;
		public int CELL_WIDTH = 116 ;
		public int CELL_HEIGTH = 116 ;
		public int CELL_SPACE = 7 ;
		public int BORDER_SPACE = 20 ;
		/// <summary>
		/// When above zero, the page count comes from this number instead of goodsList.Count, so a
		/// set number of pages can be laid out whatever the item count.
		/// </summary>
		public int emptyItemNum = 0;
		
		
		public string itemPrefabName = "UpPowerGoodsItem";
		public bool NEED_INIT_CELL_ITEM = true;
		
		public bool showEquipOnly =false;
		public bool showMaterialOnly =false;
		
		public float pageTitleHeight = 50f;
		
		public List< GameObject > pageTitleList = new List<GameObject>();
		public float pageButtonOffset = 15f;
		public List< GameObject > pageBtnList = new List< GameObject >();
		public bool ShowEquipNum = false;
		[HideInInspector]
		public bool showChecked = false;
		private Transform pageGrid;
		/// <summary>
		/// Starts at 3 and ShowGoodsList only raises it before the first build, so that build
		/// creates at least three pages; ShowItemInfo later resets it to the data's page count,
		/// which then only bounds curPageIndex.
		/// </summary>
		private int totalPage = 3;
		
		public ItemDelegateEvent ClickItemDelegateEvent ;
		public ItemDelegateEvent LongPressItemDelegateEvent ;
		public ItemDelegateEvent UnLongPressItemDelegateEvent ;
		public ItemSelectDelegateEvent ItemSelectDelegateEvent ;
		public ItemDelegateEvent OnGoodsListLoaded ;
		
		private UIScrollView scrollView;
		private Transform boxTrans;
		private Transform thisTrans;
		private List< GameObject > uiList;
		public GameObject bigPageButton ;
		private int curPageIndex = 0;
		private bool isInit = false;
		
		void Start()
		{
			// Fires only when goodsList was already filled before Start runs, passing the first
			// item.
			if (OnGoodsListLoaded != null && goodsList.Count > 0) {
				OnGoodsListLoaded(goodsList[0]) ;
			}
		}
		
		/// <summary>
		/// Normally runs once, since isInit sends later ShowGoodsList calls straight to
		/// ShowItemInfo. With NEED_INIT_CELL_ITEM it instantiates the GoodsListView prefab under
		/// the weaponBox child and builds totalPage pages of PAGE_NUM cells, appended to uiList in
		/// page order; otherwise it adopts the WeaponItem cells already under
		/// weaponBox/GoodsListView/ScrollView.
		/// </summary>
		private void initUI(){
			this.thisTrans = this.transform;
			this.boxTrans = thisTrans.FindChild ("weaponBox");
			this.uiList = new List<GameObject>();
			
			if (NEED_INIT_CELL_ITEM) {
				GameObject newWeaponView = ResourcesManager.Instance.InstantiateHUDObject ("GoodsListView");
				Transform newWeaponViewTransForm = newWeaponView.transform;
				newWeaponViewTransForm.parent = boxTrans.transform; 
				// Shifted up by half of pageTitleHeight, matching the clip region below, which is
				// pageTitleHeight taller than HEIGTH.
				newWeaponViewTransForm.localPosition = new Vector3(0,pageTitleHeight/2,0);
				newWeaponViewTransForm.localRotation = Quaternion.identity;
				newWeaponViewTransForm.localScale = Vector3.one;
				newWeaponView.layer = boxTrans.gameObject.layer;
				this.scrollView=newWeaponView.transform.Find ("ScrollView").GetComponent<UIScrollView>();
				UIPanel newWeaponViewPanel = scrollView.panel;
				
				newWeaponViewPanel.clipping = UIDrawCall.Clipping.SoftClip;
				newWeaponViewPanel.baseClipRegion = new Vector4(0,0,WIDTH,HEIGTH+pageTitleHeight);
				newWeaponViewPanel.clipSoftness = Vector2.one;
				newWeaponViewPanel.depth = 230;
				
				pageGrid = newWeaponView.transform.Find("ScrollView/PageGrid");
				// Anchors the page grid two cell spaces in from the panel's left edge and at its
				// top; with the defaults that is (-186, 200).
				pageGrid.transform.localPosition = new Vector3(-WIDTH/2 + 2*CELL_SPACE, HEIGTH/2,0 ) ;
				UITable uitable = pageGrid.gameObject.AddComponent<UITable>() ;
				uitable.keepWithinPanel = true ;
				// One column per page, so pages sit side by side and horizontal scrolling moves
				// between them.
				uitable.columns = totalPage;
				uitable.padding = new Vector2(CELL_SPACE*1.5f,0);
				
				//添加背景碰撞
				UISprite backGround = newWeaponView.transform.FindChild("dragbg").GetComponent<UISprite>();
				backGround.gameObject.GetComponent<BoxCollider>().size= new Vector3(WIDTH,HEIGTH+pageTitleHeight,0) ;
				backGround.width = WIDTH ;
				
				// The background covers whole rows of cells: 9 cells in rows of 3 give ceil(9/3) =
				// 3 rows, so 3*116 + 2*7 = 362.
				int rowNum = Mathf.CeilToInt((float)PAGE_NUM/ROW_ITEM_NUM );
				backGround.height = rowNum *CELL_HEIGTH + (rowNum-1)*CELL_SPACE ;
				
				
				GameObject itemUI = null;
				Transform itemTransform =null;

				GameObject newWeaponList = null;
				Transform newWeaponListTransform =null;
				GameObject pageButtonGrid = null;
				for(int i=0; i<totalPage; i++) {
					// With a single page no page buttons and no marker are created here.
					if(totalPage > 1 ) {
						if(pageButtonGrid == null) {
							pageBtnList.Clear() ;
							pageButtonGrid  = new GameObject();
							pageButtonGrid.transform.parent = newWeaponView.transform;
							// Centres the button row, whose buttons are 30 apart: with 3 pages
							// they sit at 0, 30 and 60, and the grid offset of -30 moves them to
							// -30, 0 and 30, below the cells by pageButtonOffset.
							pageButtonGrid.transform.localPosition = new Vector3(-15*(totalPage-1), -HEIGTH/2-pageButtonOffset-pageTitleHeight/2, 0);
							pageButtonGrid.transform.localScale = Vector3.one;
							pageButtonGrid.layer = base.gameObject.layer;
							pageButtonGrid.name = "pageButtonContent"  ;
							// A separate, enlarged copy of the page button marks the current page;
							// TwScale moves it onto pageBtnList[curPageIndex].
							bigPageButton= ResourcesManager.Instance.InstantiateHUDObject("PageButton") ;
							bigPageButton.name = "bigPageButton" ;
							newWeaponListTransform= bigPageButton.transform;
							newWeaponListTransform.parent=pageButtonGrid.transform;
							newWeaponListTransform.localPosition=new Vector3(0,0,0);
							newWeaponListTransform.localScale= Vector3.one;
							bigPageButton.layer = pageButtonGrid.gameObject.layer;
							
							TweenAlpha.Begin(bigPageButton,0,1);
							TweenScale.Begin(bigPageButton,0.2f,Vector3.one*1.5f);
						}
						
						
						
						GameObject item = ResourcesManager.Instance.InstantiateHUDObject("PageButton") ;
						item.name= "PageButton" + i;
						newWeaponListTransform= item.transform;
						newWeaponListTransform.parent=pageButtonGrid.transform;
						newWeaponListTransform.localPosition=new Vector3(i * 30,0,0);
						newWeaponListTransform.localScale= Vector3.one;
						item.layer = pageButtonGrid.gameObject.layer;
						pageBtnList.Add(item);
					}						
					
					newWeaponList = new GameObject() ;
					newWeaponList.name = "weaponList" + i ;
					newWeaponListTransform = newWeaponList.transform;
					newWeaponListTransform.parent = this.pageGrid ;
					newWeaponListTransform.localPosition = Vector3.zero ;
					newWeaponListTransform.localScale = Vector3.one ;
					newWeaponList.layer = this.pageGrid.gameObject.layer;
					
					Transform itemTitleTransform = newWeaponListTransform;
					// A title supplied for this page is moved under the page and becomes the
					// parent of its cells; pages without a title parent their cells directly.
					if( i < pageTitleList.Count ) {
						itemTitleTransform = pageTitleList[i].transform;
						
						itemTitleTransform.parent= newWeaponListTransform;
						itemTitleTransform.localPosition = new Vector3(0, 0, 0);
						itemTitleTransform.localScale = Vector3.one;
						pageTitleList[i].layer = this.pageGrid.gameObject.layer;
						pageTitleList[i].SetActive(true);
					}
					for(int j=0; j< PAGE_NUM; j++) {
						itemUI = ResourcesManager.Instance.InstantiateHUDObject(this.itemPrefabName) ;
						itemUI.layer = newWeaponListTransform.gameObject.layer;
						itemUI.name = j.ToString() ;
						itemTransform = itemUI.transform;
						// Lets drags that start on a cell scroll the view instead of stopping at
						// the cell.
						itemUI.AddComponent<UIDragScrollView>().scrollView = this.scrollView;
						if(itemUI.GetComponent<UIEventListener>()==null)
							itemUI.AddComponent<UIEventListener>();
						itemTransform.parent=itemTitleTransform ;
						// Cells fill row by row: with 3 per row, j = 4 is col 1, row 1, landing at
						// x = 123 - 200 + 58 + 20 = 1 and y = 0 - 116 - 50 = -166 with the
						// defaults; j = 0 lands at (-122, -43).
						int col = j%ROW_ITEM_NUM ;
						int row = j/ROW_ITEM_NUM ;
						itemTransform.localPosition= new Vector3
							( (CELL_WIDTH+ CELL_SPACE)*col - WIDTH/2 +CELL_WIDTH/2 + BORDER_SPACE , (1-row)*(CELL_HEIGTH+CELL_SPACE) - CELL_HEIGTH -pageTitleHeight, 0) ;
						itemTransform.localScale= Vector3.one;
						// Each new cell starts empty, with no item and count 0.
						updateItem(itemUI, null, 0) ;
						this.uiList.Add(itemUI) ;
						EquipUtils.ShowStar(itemTransform, null) ;
					}
				}
				
				// The table lays itself out on a later update, so Recenter runs now and again
				// after 0.1 s to snap to a page once the layout is applied; Invoke is skipped
				// while the object is inactive.
				uitable.repositionNow = true ;
				Recenter();
				if(this.gameObject.activeInHierarchy) {
					Invoke("Recenter",0.1f) ; 
				}
			} else {
				this.scrollView = boxTrans.transform.Find("GoodsListView/ScrollView").GetComponent<UIScrollView>();
				var itemList = scrollView.GetComponentsInChildren<WeaponItem>();
				foreach(WeaponItem item in itemList) {
					this.uiList.Add(item.gameObject) ;
				}
			}
			isInit = true;
		}
		
		private void initCellItem() {
		}
		
		/// <summary>
		/// Raises the spring to 8000 so this recenter snaps almost at once, then drops it to 8 so
		/// centring after a drag eases in. Expects the prefab's PageGrid to carry a
		/// UICenterOnChild; pageGrid is only set when NEED_INIT_CELL_ITEM is true.
		/// </summary>
		private void Recenter() {
			UICenterOnChild centerOnChild = pageGrid.gameObject.GetComponent<UICenterOnChild>();
			centerOnChild.springStrength = 8000f;
			centerOnChild.Recenter();
			centerOnChild.springStrength = 8f;
		}
		
		/// <summary>
		/// Clamps curPageIndex into 0..totalPage-1, then animates the marker only while active,
		/// because a coroutine cannot start on an inactive object.
		/// </summary>
		private void updatePage() {
			this.curPageIndex = curPageIndex >= 0 ? curPageIndex : 0 ;
			this.curPageIndex = curPageIndex < totalPage ? curPageIndex : totalPage -1 ;
			
			if(gameObject.activeInHierarchy) {
				StartCoroutine( TwScale()) ;
			}
		}
		
		IEnumerator TwScale() {
			// The marker shrinks to normal size, jumps after 0.05 s to the current page button's
			// world position, and grows to 1.5x again; an index with no button leaves it where it
			// is.
			if(curPageIndex >-1 && pageBtnList.Count >curPageIndex) {
				TweenScale.Begin(bigPageButton,0.2f,Vector3.one) ;
				yield return new WaitForSeconds(0.05f);
				bigPageButton.transform.position = pageBtnList[curPageIndex].transform.position ;
				TweenScale.Begin(bigPageButton,0.2f,Vector3.one*1.5f) ;
			} else {
				yield return 0;
			}
		}
		
		// Update is called once per frame
		void Update () {
			if(isInit) {
				// One page is a row of cells plus spacing: 3 * (116 + 7) = 369. A scroll offset of
				// x = -400 gives floor(400 / 369) = 1, the second page; updatePage clamps the
				// result to the last page.
				float itemWidth = ROW_ITEM_NUM *((float)CELL_WIDTH + (float)CELL_SPACE) ;
				int pageIndex =Mathf.FloorToInt( System.Math.Abs(scrollView.transform.localPosition.x)/itemWidth );
				if(pageIndex!=curPageIndex) {
					curPageIndex = pageIndex ;
					updatePage();
				}
			}
		}
		
		/// <summary>
		/// Linear search returning the first non-null item with this id, or null when none matches.
		/// </summary>
		private EquipVO GetWeaponById( int id ) {
			foreach ( EquipVO weapon in goodsList)
			{
				if (weapon != null && weapon.id == id)
				{
					return weapon ;
				}
			}
			return null ;
		}
		
		/// <summary>
		/// Reads the item id from the labID label beside the button; int.Parse throws if that text
		/// is not a number. For any id but -1 it detaches the press handler, hides the button and
		/// passes the matching item, or null if goodsList has none, to ClickItemDelegateEvent.
		/// </summary>
		private void UnSelectWeapon(GameObject btn){
			
			Transform parent = btn.transform.parent ;
			Transform labTrans = parent.FindChild("labID");
			int id = int.Parse(labTrans.gameObject.GetComponent<UILabel>().text);
			if(id != -1 ) {
				btn.GetComponent<UIEventListener>().onPress = null ;
				btn.SetActive(false) ;
				EquipVO wp = GetWeaponById(id);
				if (ClickItemDelegateEvent != null) {
					ClickItemDelegateEvent (wp) ;
				}
			}
		}
		
		/// <summary>
		/// Rebuilds goodsList from the records GoodsListManage returns for goodsType and
		/// goodsSubType. Every Show* method clears goodsList first, so lists from two sources never
		/// mix, and wraps each record in a new EquipVO.
		/// </summary>
		public void ShowData() {
			List<GoodsInfo> goods = GoodsListManage.Instance.GetGoodsIds( goodsType, goodsSubType ) ;
			EquipVO equipVO = null ;
			this.goodsList.Clear();
			foreach(GoodsInfo g in goods) {
				equipVO = new EquipVO() ;
				equipVO.id = g.id ;
				equipVO.basicId = g.goods_id ;
				equipVO.name = g.name ;
				equipVO.initProperties();
				this.goodsList.Add( equipVO ) ;
			}
			ShowGoodsList() ;
		}
		
		
		public void ShowPolishEquip() {
			EquipVO equipVO = null ;
			Dictionary< int, GoodsInfo > items = GoodsListManage.Instance.GoodsList;
			List< GoodsInfo > equipmentItems = new List<GoodsInfo>();
			foreach(GoodsInfo d in items.Values) {
				// Unlike the BackPack variants, this reads GoodsList rather than
				// BackPackGoodsList.
				if(d.type == 1 || d.type == 2 || d.type ==6 || d.type == 7 || d.type ==8) {
					equipmentItems.Add(d) ;
				}
			}
			this.goodsList.Clear();
			foreach(GoodsInfo g in equipmentItems) {
				equipVO = new EquipVO() ;
				equipVO.id = g.id ;
				equipVO.basicId = g.goods_id ;
				equipVO.name = g.name ;
				equipVO.initProperties();
				this.goodsList.Add( equipVO ) ;
			}
			ShowGoodsList() ;
		}
		
		public void ShowAllBackPackGoods(){
			EquipVO equipVO = null ;
			Dictionary< int, GoodsInfo > items = GoodsListManage.Instance.BackPackGoodsList;
			this.goodsList.Clear();
			foreach(GoodsInfo g in items.Values) {
				equipVO = new EquipVO() ;
				equipVO.id = g.id ;
				equipVO.basicId = g.goods_id ;
				equipVO.name = g.name ;
				equipVO.initProperties();
				// Materials are always left out; other non-equipment is left out only when
				// showEquipOnly is set.
				if(showEquipOnly && !equipVO.isEquip())
					continue;
				if(equipVO.isMaterial())
					continue;
				this.goodsList.Add( equipVO ) ;
			}
			
			ShowGoodsList() ;
		}
		
		public void ShowBackPackWeapon() {
			EquipVO equipVO = null ;
			Dictionary< int, GoodsInfo > items = GoodsListManage.Instance.BackPackGoodsList;
			this.goodsList.Clear();
			foreach(GoodsInfo g in items.Values) {
				if(g.type == 1) {
					equipVO = new EquipVO() ;
					equipVO.id = g.id ;
					equipVO.basicId = g.goods_id ;
					equipVO.name = g.name ;
					equipVO.initProperties();
					if(showEquipOnly) 
						continue;
					this.goodsList.Add( equipVO ) ;
				}
			}
			
			ShowGoodsList() ;
		}
		
		public void ShowBackPackParts() {
			EquipVO equipVO = null ;
			Dictionary< int, GoodsInfo > items = GoodsListManage.Instance.BackPackGoodsList;
			this.goodsList.Clear();
			foreach(GoodsInfo g in items.Values) {
				if(g.type == 3) {
					equipVO = new EquipVO() ;
					equipVO.id = g.id ;
					equipVO.basicId = g.goods_id ;
					equipVO.name = g.name ;
					equipVO.initProperties();
					if(showEquipOnly) 
						continue;
					this.goodsList.Add( equipVO ) ;
				}
			}
			
			ShowGoodsList() ;
		}
		
		public void ShowBackPackEquip() {
			EquipVO equipVO = null ;
			Dictionary< int, GoodsInfo > items = GoodsListManage.Instance.BackPackGoodsList;
			this.goodsList.Clear();
			foreach(GoodsInfo g in items.Values) {
				if(g.type == 2 || g.type == 6 || g.type ==7 || g.type ==8) {
					equipVO = new EquipVO() ;
					equipVO.id = g.id ;
					equipVO.basicId = g.goods_id ;
					equipVO.name = g.name ;
					equipVO.initProperties();
					this.goodsList.Add( equipVO ) ;
				}
			}
			
			ShowGoodsList() ;
		}
		
		public void ShowBackPackOther() {
			EquipVO equipVO = null ;
			Dictionary< int, GoodsInfo > items = GoodsListManage.Instance.BackPackGoodsList;
			this.goodsList.Clear();
			foreach(GoodsInfo g in items.Values) {
				if(g.type == 4 && g.subtype ==8) {
					equipVO = new EquipVO() ;
					equipVO.id = g.id ;
					equipVO.basicId = g.goods_id ;
					equipVO.name = g.name ;
					equipVO.initProperties();
					if(showEquipOnly) 
						continue;
					this.goodsList.Add( equipVO ) ;
				}
			}
			
			ShowGoodsList() ;
		}
		
		public void ShowMaterialGoods() {
			EquipVO equipVO = null ;
			Dictionary< int, GoodsInfo > items = GoodsListManage.Instance.BackPackGoodsList;
			this.goodsList.Clear();
			foreach(GoodsInfo g in items.Values) {
				equipVO = new EquipVO() ;
				equipVO.id = g.id ;
				equipVO.basicId = g.goods_id ;
				equipVO.name = g.name ;
				equipVO.initProperties() ;
				// Keeps exactly the entries ShowAllBackPackGoods drops through isMaterial.
				if(equipVO.isMaterial()) {
					this.goodsList.Add( equipVO ) ;
				} 
			}
			ShowGoodsList() ;
		}
		
		/// <summary>
		/// The first call builds the cells, sizing totalPage from emptyItemNum or the item count
		/// but never below its current value: 20 items at 9 per page give max(3, ceil(20/9)) = 3
		/// pages, while 30 items give 4. Later calls only refresh cell data.
		/// </summary>
		public void ShowGoodsList(){
			if(isInit) {
				ShowItemInfo() ;
			} else {
				totalPage = Mathf.Max(totalPage, Mathf.CeilToInt((float)(emptyItemNum > 0 ? emptyItemNum : goodsList.Count) / PAGE_NUM));
				initUI() ;
				ShowItemInfo() ;
			}
		}
		
		
		/// <summary>
		/// The page count is recomputed from the data, at least 1, but cells are not rebuilt. All
		/// cells are cleared, then items fill consecutive cells: an item with num 5, 2 of them in
		/// selGoodsList, shows 3, while one with none left is skipped and the next item takes its
		/// cell. Items past the last cell are not shown.
		/// </summary>
		private void ShowItemInfo() {
			if(emptyItemNum > 0) {
				totalPage = Mathf.CeilToInt( (float)emptyItemNum / (float)PAGE_NUM);
			} else {
				totalPage = Mathf.CeilToInt((float)goodsList.Count / (float) PAGE_NUM);
			}
			if(totalPage < 1 ) {
				totalPage = 1;
			}
			if(uiList==null || uiList.Count < 1) {
				initUI();
			}
			
			for(int i = 0 ; i< uiList.Count; i++) {
				updateItem(uiList[i],null, 0);
			}
			
			int uiIndex = 0;
			int num = 0 ;
			foreach(EquipVO equip in goodsList) {
				num = equip.num - GetSelGoodsNum(equip.id);
				if(num > 0 && uiList.Count > uiIndex) {
					updateItem(uiList[uiIndex],  equip, num) ;
					uiIndex ++ ;
				}
			}
			// update page ;
			updatePage();
		}
		
		/// <summary>
		/// Returns the count of the first selGoodsList entry with this id, or 0 when the id is not
		/// selected.
		/// </summary>
		private int GetSelGoodsNum( int id) {
			foreach(SelGoodsVo good in selGoodsList) {
				if(id == good.equipVO.id ) {
					return good.num ;
				}
			}
			return 0;
		}
		
		/// <summary>
		/// A set OnUpdateItemDelegateEvent replaces the default fill completely and receives no
		/// count; otherwise the cell must carry a WeaponItem, which gets the data, the count and
		/// this view's click, long-press and select handlers.
		/// </summary>
		private void updateItem(GameObject obj, EquipVO item, int num) {
			if (OnUpdateItemDelegateEvent != null) {
				OnUpdateItemDelegateEvent(obj, item);
			} else {
				var itemScript = obj.GetComponent<WeaponItem>();
				itemScript.showChecked = showChecked;
				// Medicinal items always show their count; others follow ShowEquipNum.
				if (item!=null && item.isMedicinal()) {
					itemScript.showNum = true;
				} else {
					itemScript.showNum = ShowEquipNum;
				}
				itemScript.SetData(item, num);
				itemScript.ClickItemDelegateEvent = this.ClickItemDelegateEvent;
				itemScript.LongPressItemDelegateEvent = this.LongPressItemDelegateEvent;
				itemScript.UnLongPressItemDelegateEvent = this.UnLongPressItemDelegateEvent;
				itemScript.ItemSelectDelegateEvent = this.ItemSelectDelegateEvent;
			}
		}
		
		/// <summary>
		/// Clears the selection mark on every cell without touching its data; each cell needs a
		/// WeaponItem.
		/// </summary>
		public void ReSetListView(){
			WeaponItem weaponItem = null ;
			GameObject obj =null;
			for(int i =0; i < uiList.Count; i++) {
				obj = uiList[i];
				weaponItem = obj.GetComponent<WeaponItem>() ;
				weaponItem.SetSelect(false);
			}
		}
		
	}
}
