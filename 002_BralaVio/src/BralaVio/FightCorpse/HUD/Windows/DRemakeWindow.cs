/*
 * Runs a six-card pick: the player taps one card to get the first drop item free, then may pay to
 * receive the other five. OnStart loads the drop and draws the cards through InitUI. OnClickCard
 * moves the free item onto the tapped card, sends a zero-price claim and shows the pay button. The
 * pay path in OnClickHandler sends the remaining five item ids after a payment check.
 * OnReceiveServerData handles both replies, telling them apart by isclickBuy.
 */
using UnityEngine;
using BralaVio.FightCorpse.VO.drop;
using BralaVio.FightCorpse.Utils;
using BrateLix.Net;
using BrateLix.Net.Command;
using BrateLix.HUD.Windows;
using BrateLix.Scene;
using BralaVio.FightCorpse.Scene.State;
using BrateLix.Local;
using System.Collections.Generic;
using BrateLix.Resources;

namespace BralaVio.FightCorpse.HUD.Windows
{
	public class DRemakeWindow : BaseWindow 
	{
		private const int dropId = 10006;

		public UILabel labTips;
		public GameObject btnPay;
		public GameObject btnClose;
		public List<Transform> items;
		public GameObject labPay;
		public GameObject labGet;
		public GameObject qinahuacg_cg;

		private DropVO dropItem;
		/// <summary>
		/// Set by the first card tap and never cleared, so only one card can be picked per window.
		/// </summary>
		private bool isclick=false;
		private bool isclickBuy=false;
		private int index=0;
        private string code = string.Empty;


		public override void OnStart ()
		{
			dropItem = DropUtils.GetDropVO (dropId,11,5);
			btnPay.SetActive(false);
			btnPay.AddComponent<UIEventListener>().onClick = OnClickHandler;
			btnClose.AddComponent<UIEventListener>().onClick = OnClickHandler;
			
			NetManager.Instance.OnReceiveServerData += OnReceiveServerData;

			base.OnStart ();

			if(qinahuacg_cg != null)
			{
				SetEeffctRenderQueue(qinahuacg_cg.transform.parent.gameObject);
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
			InitUI();
		}

		public void OnClickHandler (GameObject go)
		{
			switch(go.name)
			{
			case "btnPay":
				{
					isclickBuy=true;
					List<int> list = new List<int>();
					// Indexes 1 to 5 are every item except the free item 0, which is exactly what
					// the untapped cards show after the swap in OnClickCard.
					for(int i=1;i<6;i++)
					{
						list.Add(dropItem.items[i].id);
					}
                    // The claim code is built before the payment check so that SubmitHandler, run
                    // as its callback, sends it.
                    code = LocalManager.Instance.MakeLocalDrop(dropId, list).ToString();
				   SceneManager.Instance.CurrentSence.PayMentCheck(dropItem.payid,SubmitHandler);
				}
				break;
			case "btnClose":
				{
					tClose();
				}
				break;
			}
		}
		private void SubmitHandler ()
		{
			CCMD30005 req = new CCMD30005 ();
			req.code = code;
			// The free claim sends price "0"; the drop's real price is sent only after the pay
			// button.
			if(isclickBuy)
			{
				req.price = dropItem.price.ToString();
			}else
			{
				req.price = "0";
			}
			SendDataToServer((ushort)UIProtocol.PROTOCOL_GETGOODS, req);
			
		}

		void OnReceiveServerData(int cmd, BaseCommand data)
		{
			switch(cmd)
			{
			case UIProtocol.PROTOCOL_GETGOODS:
				if (data.gotGoodsDic.Values.Count > 0)
				{
					GetGoodsWin win = ShowWindow("GetGoodsWin").GetComponent<GetGoodsWin>();
					win.SetData(data.gotGoodsDic,isclickBuy);
				}
				// A reply to the paid claim closes the window; a reply to the free claim instead
				// uncovers the other cards so the player sees what the paid offer holds.
				if(isclickBuy)
				{
					Close ();
				}else
				{
					for(int i=0;i<6;i++)
					{
						if(i!=index)
						{
							JustOpen(items[i],false);
						}
					}
				}
				break;
			}
		}
		private void OnClickCard(GameObject go)
		{
			if (isclick)
			{
				return;
			}
			isclick = true;
			// The card number is the single character at position 4 of the object name, so a card
			// named "item3" gives 3; names must keep that shape and a one-digit index.
			index = int.Parse(go.name.Substring(4,1));

			// Tapping card 3 draws item 0 on card 3 (opened) and item 3 on card 0 (still covered),
			// so the free prize always lands on the tapped card; card 0 needs no swap.
			if(index != 0)
			{
				ChanageUI(items[index],dropItem.items[0],true);
				ChanageUI(items[0],dropItem.items[index],false);
			}else
			{
				JustOpen(items[0],true);
			}

			List<int> list = new List<int>();
            list.Add(dropItem.items[0].id);

            code = LocalManager.Instance.MakeLocalDrop(dropId, list).ToString();

			SubmitHandler();

			if(SDK.Reference.GiftManager.Instance.ShowPrice())
			{
				labTips.text = dropItem.msg2;
			}else
			{
				labTips.text = string.Empty;
			}
			btnPay.SetActive(true);
		
		}
		private void ChanageUI (Transform trans,ItemVO vo,bool isopen)
		{
			UITexture img =trans.FindChild("goods").GetComponent<UITexture>();
			UILabel item = trans.FindChild("labGet").GetComponent<UILabel>();
			if(isopen)
			{
				item.gameObject.SetActive(true);
				GameObject bgkj2 = trans.FindChild("bg").gameObject;
				bgkj2.SetActive(false);
			}
			img.mainTexture = ResourcesManager.Instance.LoadGoodsIcon(vo.icon);
			item = trans.FindChild("Label").GetComponent<UILabel>();
			item.text = vo.name + "x" + vo.num;

			GameObject go = trans.FindChild("star").gameObject;
			go.SetActive(false);
			if(vo.star> 0)
			{
				go.SetActive(true);
				// The first vo.star of star1 to star5 are shown: star 3 turns star1 to star3 on
				// and star4, star5 off. A star value of zero hides the whole row.
				for(int i=1;i<6;i++)
				{
					if(i <= vo.star)
					{
						go.transform.FindChild("star" + i).gameObject.SetActive(true);
					}else
					{
						go.transform.FindChild("star" + i).gameObject.SetActive(false);
					}
				}
			}
		}

		private void JustOpen(Transform trans,bool isopen)
		{
			UILabel item = trans.FindChild("labGet").GetComponent<UILabel>();
			if(isopen)
			{
				item.gameObject.SetActive(true);
			}	
			GameObject go = trans.FindChild("bg").gameObject;
			go.SetActive (false);
		}
		private void InitUI ()
		{
			labTips.text = dropItem.msg1;
		
			UITexture icon = null;
			UILabel item = null;
			ItemVO vo = null;
			for(int i=0;i<6;i++)
			{
				vo = dropItem.items[i];
				icon = items[i].FindChild("goods").GetComponent<UITexture>();
				item = items[i].FindChild("labGet").GetComponent<UILabel>();
				item.gameObject.SetActive(false);
				item = items[i].FindChild("Label").GetComponent<UILabel>();
				item.text = vo.name +"x"+vo.num;
				icon.mainTexture = ResourcesManager.Instance.LoadGoodsIcon (vo.icon);
				items[i].gameObject.AddComponent<UIEventListener>().onClick = OnClickCard;

				GameObject star = items[i].FindChild("star").gameObject;
				star.SetActive(false);
				if(vo.star> 0)
				{
					star.SetActive(true);
					for(int j=1;j<6;j++)
					{
						if(j <= vo.star)
						{
							star.transform.FindChild("star" + j).gameObject.SetActive(true);
						}else
						{
							star.transform.FindChild("star" + j).gameObject.SetActive(false);
						}
					}
				}
			}
	}

		private void tClose()
		{   
			FuBenEndTimerWin.Instance.Submit();
			BaseAIController.isStop=false;
			Close ();
		}

		public override void OnClose (GameObject button)
		{	

			// Removes the handler added in OnStart so a closed window gets no more replies.
			NetManager.Instance.OnReceiveServerData -= OnReceiveServerData;

			base.OnClose (button);
		}
	}
}
