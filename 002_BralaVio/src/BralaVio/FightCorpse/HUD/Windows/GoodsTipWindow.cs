/*
 * Tip window that stores a GoodsInfo through setGoodsInfo and closes when any of its three buttons
 * is clicked, since all three share one handler that only calls Close.
 */
using UnityEngine;
using BrateLix.HUD;
using BrateLix.Resources;
using BrateLix.HUD.Windows;
using BrateLix.Scene.VO.BackPack;

namespace BralaVio.FightCorpse.HUD.Windows
{
	public class GoodsTipWindow : BaseWindow 
	{
		public Transform btn1 ;
		public Transform btn2 ;
		public Transform btn3 ;
		public UILabel labContent ;
		
		private GoodsInfo _goodsInfo ;

		public override void Initialize()
		{
			btn1.gameObject.AddComponent<UIEventListener>().onClick = OnButtonClick;
			btn2.gameObject.AddComponent<UIEventListener>().onClick = OnButtonClick;
			btn3.gameObject.AddComponent<UIEventListener>().onClick = OnButtonClick;
		}
		
		public override void OnStart()
		{
			base.OnStart();
		}

		private void OnButtonClick(GameObject button)
		{
			Close();
		}
		
		
		public void setGoodsInfo(GoodsInfo goodsInfo) {
			_goodsInfo = goodsInfo ;
		}
	
	}
}
