/*
 * Spins a prize wheel that stops on the drop item that DropUtils marks as isdrop. InitUI loads the
 * wheel and works out how far to turn. A click while idle costs 300 through LocalManager and
 * starts the spin. Update turns the panel each frame, and when the turn is used up SubmitHandler
 * claims the item from the server. InitUI is also registered with DOverDelegate, so running that
 * list resets the wheel.
 */
using System.Collections.Generic;
using UnityEngine;
using BrateLix.HUD.Windows;
using BrateLix.Scene;
using BrateLix.Net;
using BrateLix.Net.Command;
using BrateLix.Scene.Shop;
using BrateLix.Local;
using BralaVio.FightCorpse.Utils;
using BralaVio.FightCorpse.VO.drop;
using BralaVio.FightCorpse.Scene.State;
using BrateLix.Resources;

namespace BralaVio.FightCorpse.HUD.Windows
{
	public class DRotaryWindow : BaseWindow 
	{
		private const int dropId = 10015;
		private const int total = 6;

		public List<Transform> items;
		public GameObject btnPay;
		public GameObject qinahuacg_cg;
		public Transform mRoolPanel;


		private DropVO dropItem;
		private int index = 0;

		private bool isstop = false;
		private int count = 0;

		private string code = string.Empty;

		public override void OnStart ()
		{
			NetManager.Instance.OnReceiveServerData += OnReceiveServerData;
			DOverDelegate.Instance.Add(InitUI);
			btnPay.AddComponent<UIEventListener>().onClick = OnClickHandler;
			
			base.OnStart ();
			
			if(qinahuacg_cg != null)
			{
				SetEeffctRenderQueue(qinahuacg_cg.transform.parent.gameObject);
			}
			InitUI();
		}
		
		public void OnClickHandler (GameObject go)
		{
			// isPause is true while the wheel is idle, so clicks during a spin are ignored.
			if(isPause)
			{	
				List<int> list = new List<int>();
				list.Add(dropItem.items[index].id);
                code = LocalManager.Instance.MakeLocalDrop(dropId, list).ToString();

                // When MakeLocalCost(300) returns false, no spin starts and a shop gift window
                // opens instead.
                if (LocalManager.Instance.MakeLocalCost(300))
                {
                    StartRool();
                }
                else
                {
                    ShopManager.Instance.ShowLiBaoWin(4, "ZuanShiLiBao");
                }
			}
		}

		/// <summary>
		/// Start rool
		/// </summary>
		private void StartRool()
		{
			isPause = false;
		}

		private void Update()
		{
			if(!isPause)
			{
				// The fast phase turns mInitSpeed (15) degrees every frame; once isstop is set,
				// the slow phase turns the same step only every third frame.
				if(isstop)
				{
					count ++;
					if(count == 3)
					{
						count = 0;
						mRoolPanel.Rotate(rotate * mInitSpeed);
						round -= mInitSpeed;
						
						if(round <= 0)
						{	
							isPause = true;
							SubmitHandler();
						}
					}
				}else
				{
					mRoolPanel.Rotate(rotate * mInitSpeed);
					round -= mInitSpeed;

					// Exact equality works because round starts at 720 + 45·index, always a
					// multiple of 15 and above 180, so steps of 15 reach 180 exactly.
					if(round - 180 == 0)
					{
						isstop = true;
					}
				
				}
			
			}
		}



		private void SubmitHandler()
		{
			CCMD30005 req = new CCMD30005 ();
			req.code = code;
			req.price = "0";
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
					win.SetData(data.gotGoodsDic);
				}
			break;
			}	
		}

		private Vector3 initRool = new Vector3(0f,0f,0f);
		private Vector3 rotate = new Vector3(0f,0f,1f);

		private float round = 720;
		private float mInitSpeed = 15f;
		private bool isPause = true;
		
		private void InitUI ()
		{	
			mInitSpeed = 15f;
			// isstop and round are reset only in InitUI, so a new spin starts from the values set
			// here.
			isstop = false;
			mRoolPanel.localRotation = Quaternion.Euler(initRool);
			dropItem = DropUtils.GetRotaryVO(dropId,total);

			ItemVO vo = null;
			for(int i=0;i<8;i++)
			{
				vo = dropItem.items[i];
				if(vo.isdrop)
				{
					index = i;
				}
				InitItem(items[i],vo);
			}

			// Two full turns plus 45 degrees per slot. Index 2 gives 810: 42 fast frames bring
			// round to 180, then 12 slow steps bring it to 0, for 810 degrees in all.
			round = 720 + 45 * index;
		}

		private void InitItem (Transform trans,ItemVO vo)
		{	
			UITexture icon = trans.FindChild("img").GetComponent<UITexture>();
			UILabel item = trans.FindChild("Label").GetComponent<UILabel>();
			GameObject go = trans.FindChild("star").gameObject;
			go.SetActive(false);

			item.text = vo.name +"x"+vo.num;
			icon.mainTexture = ResourcesManager.Instance.LoadGoodsIcon (vo.icon);
			if(vo.star> 0)
			{
				go.SetActive(true);
				for(int j=1;j<6;j++)
				{
					if(j <= vo.star)
					{
						go.transform.FindChild("star" + j).gameObject.SetActive(true);
					}else
					{
						go.transform.FindChild("star" + j).gameObject.SetActive(false);
					}
				}
			}

		}
		public override void OnClose (GameObject button)
		{	
			NetManager.Instance.OnReceiveServerData -= OnReceiveServerData;
			// Removing InitUI from DOverDelegate stops later runs of that list from resetting a
			// closed window.
			DOverDelegate.Instance.Remove(InitUI);

			base.OnClose (button);
		}	
	}
}
