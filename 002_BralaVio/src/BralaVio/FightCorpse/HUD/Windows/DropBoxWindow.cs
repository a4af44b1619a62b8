/*
 * Offers a three-item drop box that the player claims for free or after payment. OnStart wires the
 * buttons, sets the AI stop flag and registers tClose so the box can be closed from outside. Show
 * fills the labels from a DropVO, takes its server key as the claim code and subscribes to
 * replies. GetHandler sends the claim, and the PROTOCOL_GETGOODS reply shows the goods, clears the
 * AI flag and closes.
 */
using System.Collections.Generic;
using UnityEngine;
using BrateLix.Scene;
using BrateLix.HUD.Windows;
using BrateLix.Net;
using BrateLix.Net.Command;
using BrateLix.Resources;
using BralaVio.FightCorpse.VO.drop;
using BralaVio.FightCorpse.Utils;
using BrateLix.Scene.VO.BackPack;
using BralaVio.FightCorpse.Scene.State;

namespace BralaVio.FightCorpse.HUD.Windows
{
	public class DropBoxWindow : BaseWindow 
	{
		public UITexture item1;
		public UITexture item2;
		public UITexture item3;
		public GameObject btnGet;
		public GameObject btnClose;
		public UILabel  labTips;
		public UILabel  labMsg;
		public UILabel labItem1;
		public UILabel labItem2;
		public UILabel labItem3;
		public GameObject labPay;
		public GameObject labGet;
		public GameObject sprKuGo;
		
		private DropVO dropItem = null;
        private string code = string.Empty;
		public GameObject qinahuacg_cg;

		public override void OnStart ()
		{
			btnGet.AddComponent<UIEventListener>().onClick = GetHandler;
			if(btnClose != null)
			{
				btnClose.AddComponent<UIEventListener>().onClick = TOnClose;
			}
			// Registering tClose lets whoever runs this shared callback list close the box;
			// OnClose removes it again.
			DropBoxDelegate.Instance.Add(tClose);
			// BaseAIController.isStop stays true while the box is open; both the reply and tClose
			// set it back to false.
			BaseAIController.isStop=true;
			base.OnStart ();
			if(qinahuacg_cg != null)
			{
				SetEeffctRenderQueue(qinahuacg_cg.transform.parent.gameObject);
			}
			if(sprKuGo!=null)
			{
				sprKuGo.SetActive(false);
		    }


		}
		

		public void Show(DropVO item)
		{	
			dropItem = item;
			if(item != null)
			{	
				if(SDK.Reference.GiftManager.Instance.ShowPrice())
				{
					labMsg.text = item.msg2;
				}else
				{
					labMsg.text = string.Empty;
				}
				if(SDK.Reference.GiftManager.Instance.ShowButton())
				{
					labGet.SetActive(false);
					labPay.SetActive(true);
				}else
				{
					labGet.SetActive(true);
					labPay.SetActive(false);
				}


				labTips.text = item.msg1;
				 code = item.serverKey;
				// Only the first three items of the drop are drawn, so the drop needs at least
				// three.
				ItemVO vo = item.items[0];
				item1.mainTexture = ResourcesManager.Instance.LoadGoodsIcon(vo.icon);
				labItem1.text = vo.name + "x" +vo.num;
				vo = item.items[1];
				item2.mainTexture = ResourcesManager.Instance.LoadGoodsIcon(vo.icon);
				labItem2.text = vo.name + "x" +vo.num; 
				vo = item.items[2];
				item3.mainTexture = ResourcesManager.Instance.LoadGoodsIcon(vo.icon);
				labItem3.text = vo.name + "x" +vo.num;

			}
			
			
			// The reply listener is added in Show rather than in OnStart, so Show must run before
			// a claim; OnClose removes the listener.
			NetManager.Instance.OnReceiveServerData += OnReceiveServerData;
		}
		
		private void GetHandler (GameObject go)
		{
			// A positive price goes through PayMentCheck with SubmitHandler as its callback, and
			// zero or less submits directly. Show must have set dropItem before this runs.
			if (dropItem.price > 0)
			{
				SceneManager.Instance.CurrentSence.PayMentCheck(dropItem.payid,SubmitHandler);
			}
			else
			{
				SubmitHandler();
			}


        }

		private void SubmitHandler()
		{	
			CCMD30005 req = new CCMD30005 ();
			req.code = code;
			req.price = dropItem.price.ToString();
			SendDataToServer((ushort)UIProtocol.PROTOCOL_GETGOODS, req);
		}
		private void OnReceiveServerData(int cmd, BaseCommand data)
		{
			switch(cmd)
			{
			case UIProtocol.PROTOCOL_GETGOODS:
				if (data.gotGoodsDic.Values.Count > 0)
				{
					GetGoodsWin win = ShowWindow("GetGoodsWin").GetComponent<GetGoodsWin>();
					win.SetData(data.gotGoodsDic);
				}
				BaseAIController.isStop=false;
				Close ();
				break;
			}
		}

		public override void OnClose (GameObject button)
		{	
			DropBoxDelegate.Instance.Remove(tClose);
			NetManager.Instance.OnReceiveServerData -= OnReceiveServerData;
			
			base.OnClose (button);
		}

		private void TOnClose (GameObject button)
		{
			tClose();
		}
		private void tClose()
		{
		    BaseAIController.isStop=false;
            Close();
		}
	}
}
