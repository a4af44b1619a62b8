/*
 * Death dialog that offers a paid revive or a return to the home scene. Initialize localizes the
 * texts, puts the current revive cost into the price label and wires the buttons. OK runs the
 * scene's payment check with "14" and, if the check passes, sends command 20004. The reply to
 * 20004 shows any goods received, stores the new revive cost, respawns the main player and closes
 * the window. Cancel and the three extra buttons all go to the home scene; the extra buttons first
 * set SceneManager.openId to 1, 2 or 3. The server-data subscription is made in OnStart and
 * removed on reply or on close.
 */
using UnityEngine;
using BralaVio.FightCorpse.Audio;
using BralaVio.FightCorpse.Common;
using BrateLix.HUD.Windows;
using BrateLix.Net;
using BrateLix.Net.Command;
using BrateLix.Scene;

namespace BralaVio.FightCorpse.HUD.Windows
{
public class ReLifePanel : BaseWindow
{
	public DelegateEvent OnOKEvent;
	public DelegateEvent OnCancleEvent;
	public UILabel Messsage;
	public UILabel labReviveCost;
	public GameObject OKBtn;
	public GameObject CancleBtn;
	
	public GameObject btnUp;
	public GameObject btnCG;
	public GameObject btnCS;

	public void AddHandler(DelegateEvent OKEvent, DelegateEvent CancelEvent)
	{
		this.OnOKEvent = OKEvent;
		this.OnCancleEvent = CancelEvent;
	}

    public override void Initialize()
    {
		transform.FindChild("Anchor/btnCancel/Label").GetComponent<UILabel>().text  = LanguageManager.Instance.GetValueByKey("LABLE_142");
		transform.FindChild("Anchor/btnOk/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_143");
		transform.FindChild("Anchor/labMessage").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_144");
		
        base.Initialize();
		//复活价格
        string label = LanguageManager.Instance.GetValueByKey("CASHSHOP_PRICE");
        // Every "#" in the localized price template is replaced with the current revive cost.
        label = label.Replace("#", SceneManager.Instance.reviveCost.ToString());
        labReviveCost.text = label;
		
		//死亡提示信息
		Messsage.text = LanguageManager.Instance.GetValueByKey("playerDie");
		
		// The listeners are added in Initialize, so this has to run once per window instance, or
		// each click would be handled twice.
		OKBtn.AddComponent<UIEventListener>().onClick = OKHandler;
		CancleBtn.AddComponent<UIEventListener>().onClick = CancleHandler;
		
		btnUp.AddComponent<UIEventListener>().onClick = UpHandler;
		btnCG.AddComponent<UIEventListener>().onClick = CGHandler;
		btnCS.AddComponent<UIEventListener>().onClick = CSHandler;
    }
	
	private void UpHandler(GameObject go)
	{
		// Sets openId before leaving the scene, so the value is already in place when the home
		// scene loads.
		SceneManager.Instance.openId = 1;
		CancleHandler(go);
    }
	private void CGHandler(GameObject go)
	{
		  SceneManager.Instance.openId = 2;
        CancleHandler(go);
	}
	private void CSHandler(GameObject go)
	{
		  SceneManager.Instance.openId = 3;
        CancleHandler(go);
	}
	
    public override void OnStart()
    {
        NetManager.Instance.OnReceiveServerData += OnReceiveServerData;
        base.OnStart();
        AudioManager.Instance.PlaySound(SoundsManager.Instance.GetAudioVoById(1117), gameObject);
    }

    private void OKHandler(GameObject go)
    {
		// DoReLive runs only if the payment check invokes the callback. Until then, nothing is
		// sent.
		SceneManager.Instance.CurrentSence.PayMentCheck("14", new DelegateEvent(DoReLive));
 	}
	
	private void DoReLive()
    {
        SendDataToServer(20004);
    }

    private void CancleHandler(GameObject go)
    {
		SceneManager.Instance.EnterHomeScence();
    }

	private void OnReceiveServerData(int cmd, BaseCommand data)
	{
		switch(cmd)
		{
		case 20004:
			// The goods window opens only when the reply lists at least one received goods entry.
			if(data.gotGoodsDic.Values.Count>0){
				GetGoodsWin gw = ShowWindow("GetGoodsWin").GetComponent<GetGoodsWin>();
				gw.SetData(data.gotGoodsDic);
			}
			// The handler removes itself so a later 20004 reply does not act on this window again.
			// Removing it a second time in OnClose does nothing for a C# event.
			NetManager.Instance.OnReceiveServerData -= OnReceiveServerData;
			// Requires that the 20004 reply is an SCMD20004, because the cast throws otherwise.
			// The stored cost is what the next price label will show.
			SceneManager.Instance.reviveCost = ((SCMD20004)data).reviveCost;
			SceneManager.Instance.CurrentSence.AddMainPlayer();
			Close();
			break;
		}
	}
	public override void OnClose(GameObject button)
    {
        NetManager.Instance.OnReceiveServerData -= OnReceiveServerData;
        base.OnClose(button);
    }
}
}
