/*
 * Lists the month's daily check-in days and claims a day on tap. OnStart builds the list through
 * ShowList and subscribes to server replies. OnDoCheck sends the tapped item's id with CCMD61000,
 * and the PROTOCOL_DIALY_CHECKIN reply marks that item claimed, refreshes the tip and shows any
 * goods received. OnClose removes the subscription.
 */
using UnityEngine;
using BrateLix.HUD.Windows;
using BrateLix.Net;
using BrateLix.Net.Command;
using BrateLix.Scene;
using BrateLix.Resources;
using BralaVio.FightCorpse.Scene.NewStep;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.Scene;
using System.Collections.Generic;
using BrateLix.Scene.DialyCheck;

namespace BralaVio.FightCorpse.HUD.Windows
{
	/// <summary>
	/// 每日签到 Window
	/// </summary>
	public class DialyCheckWindow : BaseWindow
	{

		public UIScrollView listScrollView;
		public UITable content;
		
		public UILabel labTip;

		public GameObject btnVIP;

		private DialyCheckItem curDialyCheckItem;

		public override void OnStart ()
		{
			btnVIP.AddComponent<UIEventListener>().onClick = this.OnShowVIPWin;

			ShowList();
			
			NetManager.Instance.OnReceiveServerData += this.OnReceiveServerData;

			base.OnStart ();
		}


		private void ShowList()
		{
			string tip = LanguageManager.Instance.GetValueByKey("DILAY_CHECKIN_TIP");
			// The %month% and %totalDay% placeholders are filled from DialyCheckManager.
			tip = tip.Replace("%month%", DialyCheckManager.Instance.month.ToString());
			tip = tip.Replace("%totalDay%", DialyCheckManager.Instance.totalDay.ToString());
			labTip.text = tip;

			List<DialyCheckVO> dailyCheckList = DialyCheckManager.Instance.dialyCheckList;
			DialyCheckItem item = null;
			foreach(DialyCheckVO vo in dailyCheckList)
			{
				item = ResourcesManager.Instance.InstantiateHUDObject("DialyCheckItem").GetComponent<DialyCheckItem>();
				item.gameObject.AddComponent<UIDragScrollView>().scrollView = listScrollView;
				item.transform.parent = this.content.transform;
				item.transform.localPosition = new Vector3(-57f, -57f);
				item.transform.localScale = Vector3.one;
				item.SetData(vo);
				// Only status 1 items get a click handler, so other days cannot send a check-in.
				if(vo.status == 1)
				{
					item.gameObject.AddComponent<UIEventListener>().onClick = this.OnDoCheck;
				}
			}	
						
			// Every item is placed at the same spot, so the table repositions them and the scroll
			// view resets only after all are parented.
			content.repositionNow = true;
			listScrollView.ResetPosition();
		}

		
		void OnDoCheck(GameObject go)
		{
			// The tapped item is kept so the reply can mark it; a second tap before the reply
			// replaces it.
			curDialyCheckItem = go.GetComponent<DialyCheckItem>();
			CCMD61000 req = new CCMD61000();
			req.id = curDialyCheckItem.dialyCheckVO.id;
			SendDataToServer(UIProtocol.PROTOCOL_DIALY_CHECKIN, req);
		}

		/// <summary>
		/// On receive server data
		/// </summary>
		/// <param name="cmd">Command</param>
		/// <param name="data">Data</param>
		void OnReceiveServerData(int cmd, BaseCommand data)
		{
			switch (cmd)
			{
			case UIProtocol.PROTOCOL_DIALY_CHECKIN:
				// The tip is rebuilt so it shows the manager's counts as read after the check-in.
				string tip = LanguageManager.Instance.GetValueByKey("DILAY_CHECKIN_TIP");
				tip = tip.Replace("%month%", DialyCheckManager.Instance.month.ToString());
				tip = tip.Replace("%totalDay%", DialyCheckManager.Instance.totalDay.ToString());
				labTip.text = tip;

				curDialyCheckItem.SetCheked();


				if (data.gotGoodsDic.Values.Count > 0)
				{
					GetGoodsWin win = ShowWindow("GetGoodsWin").GetComponent<GetGoodsWin>();
					win.SetData(data.gotGoodsDic);
				}
				break;
			default:
				break;
			}
		}

		/// <summary>
		/// On show VIP window
		/// </summary>
		/// <param name="button">Button</param>
		void OnShowVIPWin(GameObject button)
		{
			// The cast requires the current scene to be a HomeScene.
			HomeScene scene=(HomeScene)SceneManager.Instance.CurrentSence;
			scene.OnShowVIPWin();
		}	

		public override void OnClose (GameObject button)
		{
			NetManager.Instance.OnReceiveServerData -= OnReceiveServerData;
			base.OnClose (button);
		}

	}
}
