/*
 * Collection window with one tab that lists the entries of GoodsListManage's TuJianVODic in groups
 * of five, one TuJianGunItem row per group. A row's award click sends command 30004 with its goods
 * id. When a 30004 reply arrives the existing rows are set again from the same dictionary, and the
 * reward window shows any goods received. Rows are matched to groups by position, so building and
 * refreshing rely on the dictionary enumerating in the same order both times. The server-data
 * handler is added in OnStart and removed in OnClose.
 */
using System.Collections.Generic;
using UnityEngine;
using BrateLix.HUD.Windows;
using BrateLix.Net;
using BrateLix.Scene.VO.TuJian;
using BrateLix.Scene.VO.BackPack;
using BrateLix.Scene.BackPack;
using BrateLix.Scene;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.Scene.NewStep;

namespace BralaVio.FightCorpse.HUD.Windows
{
	public class TuJianWindow : BaseWindow
	{
		public GameObject[] tabsArr;
		public UIScrollView scrollView;
		public UITable listContent;
		public UILabel labMemo;
		
		private List<TuJianGunItem> tuJianGunItemList = new List<TuJianGunItem> ();
				
		public override void Initialize ()
		{
			transform.FindChild("tabs/btn1/labNormal").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("TUJIAN_GUN");
			transform.FindChild("tabs/btn1/labSel").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("TUJIAN_GUN");
			
			// The memo text has its "#1" to "#5" placeholders replaced by the cash of the first
			// five dictionary entries, in enumeration order; if the second entry has cash 50, "#2"
			// becomes "50".
			string str = LanguageManager.Instance.GetValueByKey("TUJIAN_GUN_MEMO");
			int i = 1;
			
			foreach(TuJianVO vo in GoodsListManage.Instance.TuJianVODic.Values)
			{
				if(i<=5)
				{
					str = str.Replace("#"+i, vo.cash+"");
				}
				else
				{
					break;
				}
				
				i++;
			}
			
			labMemo.text = str;
			
			InitTab (tabsArr);
			
			base.Initialize ();
		}

		public override void OnStart ()
		{
			NetManager.Instance.OnReceiveServerData += OnReceiveServerData;
			
			// The first tab is opened before CheckNewStep so the list exists when the guide step
			// runs.
			OnTabClick (tabsArr[0]);
			
			NewStepManager.Instance.CheckNewStep();
			
			base.OnStart ();
		}
		
		/// <summary>
		/// There is no same-tab check, so clicking the open tab again destroys and rebuilds the
		/// rows.
		/// </summary>
		public override void OnTabClick (GameObject button)
		{
			foreach (GameObject tab in tabsArr) 
			{
				tab.transform.Find("selbg").gameObject.SetActive(false);
				tab.transform.Find("labSel").gameObject.SetActive(false);
				tab.transform.Find("labNormal").gameObject.SetActive(true);
				tab.transform.Find("Background").gameObject.SetActive(true);
			}
			
			button.transform.Find("labSel").gameObject.SetActive(true);
			button.transform.Find("selbg").gameObject.SetActive(true);
			button.transform.Find("labNormal").gameObject.SetActive(false);
			button.transform.Find("Background").gameObject.SetActive(false);

			switch (button.name) 
			{
				case "btn1":
					ShowGunList();
					break;
			}
		}
		
		private void ShowGunList()
		{
			List<TuJianVO> tempList = new List<TuJianVO> ();
			int idx  = 1;
			TuJianGunItem tuJianGunItem = null;

			foreach (TuJianGunItem oldItem in tuJianGunItemList)
			{
				// Unity's null check also skips rows whose GameObjects are already destroyed.
				if (oldItem != null)
				{
					GameObject.Destroy (oldItem.gameObject);
				}
			}
			tuJianGunItemList.Clear ();
						
			foreach(TuJianVO vo in GoodsListManage.Instance.TuJianVODic.Values)
			{
				tempList.Add (vo);
				
				//一批5个
				if (idx == 5) 
				{
					tuJianGunItem = InstantiateHUDObject ("TuJianGunItem").GetComponent<TuJianGunItem> ();
					// The row is named after the last entry's goods id, while SetData takes the
					// goods id from the first entry.
					tuJianGunItem.name = "TuJianGunItem_" + vo.goods_id;
					tuJianGunItem.gameObject.AddComponent<UIDragScrollView> ().scrollView = scrollView;
					tuJianGunItem.transform.parent = listContent.transform;
					tuJianGunItem.transform.localPosition = Vector3.zero;
					tuJianGunItem.transform.localScale = Vector3.one;
					
					tuJianGunItem.OnGetTuJianGunAwardDelegateEvent = GetTuJianGunAward;
							
					// SetData reads the entries at once and keeps only the goods id, so clearing
					// and reusing tempList afterwards does not affect the row.
					tuJianGunItem.SetData (tempList,scrollView);
							
					tuJianGunItemList.Add (tuJianGunItem);
							
					tempList.Clear ();
					idx = 0;
				}
						
				idx++;
			}
		}
		
		private void OnReceiveServerData (int cmd, BrateLix.Net.Command.BaseCommand data)
		{
			switch (cmd) 
			{
				case 30004://领取图鉴奖励
					ReFreshList ();
					if(data.gotGoodsDic.Values.Count>0)
					{
						GetGoodsWin win = ShowWindow ("GetGoodsWin").GetComponent<GetGoodsWin> ();
						win.SetData (data.gotGoodsDic);
					}
					
					break;
			}
		}
		
		//刷新系统数据
		private void ReFreshList()
		{
			TuJianGunItem tuJianGunItem = null;
			int idx = 1;
			int i =0;
			List<TuJianVO> tempList = new List<TuJianVO> ();
						
			foreach(TuJianVO vo in GoodsListManage.Instance.TuJianVODic.Values)
			{
				tempList.Add (vo);
				
				//一批5个
				if (idx == 5) 
				{
					// The i-th complete group goes to the i-th row created by ShowGunList, so the
					// list must still hold as many rows as there are groups.
					tuJianGunItem = tuJianGunItemList[i];

					tuJianGunItem.SetData (tempList,scrollView);
					 
					tempList.Clear ();
					idx = 0;
					i++;
				}
				
				idx++;
			}
			
		}
		
		private void GetTuJianGunAward (int goods_id)
		{
			BrateLix.Net.Command.CCMD30004 ccmd30004 = new BrateLix.Net.Command.CCMD30004 ();

			ccmd30004.goods_id = goods_id;

			// The command code matches the 30004 case in OnReceiveServerData, which refreshes the
			// rows once the reply arrives.
			SendDataToServer (30004, ccmd30004);
		}

		public override void OnClose (GameObject button)
		{
			// The handler is removed before the base close so replies stop reaching this window
			// after it closes.
			NetManager.Instance.OnReceiveServerData -= OnReceiveServerData;
			
			base.OnClose (button);
		}
	}
}
