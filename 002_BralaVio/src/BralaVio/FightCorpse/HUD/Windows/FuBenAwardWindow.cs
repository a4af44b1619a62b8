/*
 * Shows a city's star progress and its star rewards, except those in status 2, as a scroll list of
 * FubenAwardItem prefabs. SetData must be called with a CityVO before any claim, and it rebuilds
 * the whole list from MapManager each time. A claim from an item sends command 30003; the reply,
 * received through the handler subscribed in OnStart and removed in OnClose, reruns SetData for
 * the same city and opens GetGoodsWin when goods were gained.
 */
namespace BralaVio.FightCorpse.HUD.Windows{
	using UnityEngine;
	using System.Collections.Generic;
	using BrateLix.Resources;
	using BrateLix.Net;
	using BrateLix.Net.Command;
	using BrateLix.HUD.Windows;
	using BrateLix.Scene.VO.map;
	using BrateLix.Scene.Map;
	using BralaVio.FightCorpse.Common;
	
	public class FuBenAwardWindow : BaseWindow {
		public UIScrollView listView;
		public UITable listContent;
		public UILabel labGetTitle;
		public UILabel labProg;
		public UISlider sliderProg;

		[HideInInspector]
		public CityVO cityVO;
		/// <summary>
		/// Holds the created rows so SetData can destroy them before rebuilding.
		/// </summary>
		List<FubenAwardItem> fubenAwardItemList = new List<FubenAwardItem>();

		public override void OnAwake() {
			labGetTitle.text = LanguageManager.Instance.GetValueByKey("FUBEN_GET_STAR");
			base.OnAwake ();
		}

		public override void OnStart() {
			base.OnStart ();
			NetManager.Instance.OnReceiveServerData += OnReceiveServerData;
		}

		public void SetData(CityVO vo) {
			cityVO = vo;
			labProg.text = cityVO.curStar + "/" + cityVO.totalStar;
			// The float cast avoids integer division: 3 of 9 stars gives 0.333 rather than 0; a
			// totalStar of 0 yields NaN or Infinity instead of an exception.
			sliderProg.value = (float)cityVO.curStar / cityVO.totalStar;
			List<FuBenAwardVO> list = MapManager.Instance.GetFuBenAwardList (cityVO.id);

			//先清空
			foreach(FubenAwardItem awardItem in fubenAwardItemList){
				Destroy (awardItem.gameObject);
			}

			fubenAwardItemList.Clear ();

			foreach(FuBenAwardVO fubenVO in list){
				// Awards with status 2 are left out of the list.
				if(fubenVO.status != 2){
					AddFuBenAwardItem(fubenVO);
				}
			}

			listContent.repositionNow = true;
			listView.ResetPosition ();
		}

		private void AddFuBenAwardItem(FuBenAwardVO vo){
			FubenAwardItem targetItem = ResourcesManager.Instance.InstantiateHUDObject ("FubenAwardItem").GetComponent<FubenAwardItem>();
			targetItem.SetData (cityVO, vo, listView);
			targetItem.transform.parent = listContent.transform;
			targetItem.transform.localPosition = new Vector3(0,-50,0);
			targetItem.transform.localScale = Vector3.one;
			
			targetItem.gameObject.AddComponent<UIDragScrollView>().scrollView = listView;
			// OnGetAward is handed to the item as its claim callback.
			targetItem.OnGetAwardDelegateEvent = OnGetAward;
			fubenAwardItemList.Add (targetItem);
		}

		private void OnGetAward(FuBenAwardVO fuBenAwardVO){
			CCMD30003 ccmd30003 = new CCMD30003 ();
			ccmd30003.cityId = fuBenAwardVO.cityid;
			ccmd30003.star = fuBenAwardVO.star;
			SendDataToServer (30003,ccmd30003);
		}

		private void OnReceiveServerData(int cmd, BaseCommand data){
			switch (cmd) {
				case 30003:
					// Reruns with the stored cityVO, so progress and rows reflect MapManager's
					// data at reply time.
					SetData(cityVO);
					if(data.gotGoodsDic.Values.Count > 0){
						GameObject window = ShowWindow("GetGoodsWin");
						GetGoodsWin win = window.GetComponent<GetGoodsWin>();
						win.SetData(data.gotGoodsDic);
					}
					break;
			}
		}

		public override void OnClose (GameObject button)
		{
            NetManager.Instance.OnReceiveServerData -= OnReceiveServerData;
			base.OnClose (button);
		}
	}
}
