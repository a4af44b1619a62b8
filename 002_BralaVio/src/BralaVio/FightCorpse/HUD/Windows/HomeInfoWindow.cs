/*
 * Side buttons of the home screen. Each button calls the delegate HomeScene set for it; btnTask,
 * btnMail and btnFriend carry the NoticeItem red dots that HomeScene sets. A button whose function
 * is locked stays hidden until OpenFunctionManager opens it: OpenNewFunction then pops it in and
 * hands back to the unlock queue. While the window is up it polls the server for notices and chat
 * every noticeIntavel seconds (ChatWindow shortens the interval while it is open).
 */
using UnityEngine;
using BrateLix.HUD.Windows;
using BrateLix.Net;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.Scene.OpenFunction;
using BralaVio.FightCorpse.VO.Funciton;

namespace BralaVio.FightCorpse.HUD.Windows
{
	public class HomeInfoWindow : BaseWindow
	{
		public GameObject btnChat;
		public GameObject btnShop;
		public GameObject btnChongZhi;
		public GameObject btnArena;
		public GameObject btnTask;
		public GameObject btnChallenge;
		public GameObject btnMail;
		public GameObject btnDialyCheck;
		public GameObject btnFriend;

		public DelegateEvent ShowChatWinDelegate;
		public DelegateEvent ShowShopWinDelegate;
		public DelegateEvent ShowChongZhiWinDelegate;
		public DelegateEvent ShowArenaWinDelegate;
		public DelegateEvent ShowTaskWinDelegate;
		public DelegateEvent ShowChallengeWinDelegate;
		public DelegateEvent ShowMailWinDelegate;
		public DelegateEvent ShowDialyCheckDelegate;
		public DelegateEvent ShowFriendDelegate;

		/// <summary>Seconds between two notice requests.</summary>
		public float noticeIntavel;

		/// <summary>Seconds the unlock effect of a button plays before the next unlock.</summary>
		private const float OPEN_EFFECT_TIME = 1f;

		public override void Initialize()
		{
			base.Initialize();
			btnChat.AddComponent<UIEventListener>().onClick = delegate(GameObject go) { Call(ShowChatWinDelegate); };
			btnShop.AddComponent<UIEventListener>().onClick = delegate(GameObject go) { Call(ShowShopWinDelegate); };
			btnChongZhi.AddComponent<UIEventListener>().onClick = delegate(GameObject go) { Call(ShowChongZhiWinDelegate); };
			btnArena.AddComponent<UIEventListener>().onClick = delegate(GameObject go) { Call(ShowArenaWinDelegate); };
			btnTask.AddComponent<UIEventListener>().onClick = delegate(GameObject go) { Call(ShowTaskWinDelegate); };
			btnChallenge.AddComponent<UIEventListener>().onClick = delegate(GameObject go) { Call(ShowChallengeWinDelegate); };
			btnMail.AddComponent<UIEventListener>().onClick = delegate(GameObject go) { Call(ShowMailWinDelegate); };
			btnDialyCheck.AddComponent<UIEventListener>().onClick = delegate(GameObject go) { Call(ShowDialyCheckDelegate); };
			btnFriend.AddComponent<UIEventListener>().onClick = delegate(GameObject go) { Call(ShowFriendDelegate); };
		}

		public override void OnStart()
		{
			base.OnStart();
			noticeIntavel = NetManager.Instance.NOTICE_TIME_INTVAL;
			GetAllNotice();
		}

		private void Call(DelegateEvent show)
		{
			if (show != null)
				show();
		}

		/// <summary>Requests all notices now and schedules the next request.</summary>
		public void GetAllNotice()
		{
			CancelInvoke("GetAllNotice");
			NoticeManager.Instance.GetAllNotice();
			if (noticeIntavel > 0f)
				Invoke("GetAllNotice", noticeIntavel);
		}

		/// <summary>Shows the button of a function only once it is open at the player's level.</summary>
		public void CheckFunctionLock(FuncitonLockVO vo, int level)
		{
			GameObject btn = GetFunctionButton(vo.id);
			if (btn != null)
				btn.SetActive(vo.isOpen && level >= vo.level);
		}

		/// <summary>Pops in the button of a newly opened function, then lets the unlock queue go on.</summary>
		public void OpenNewFunction(int id)
		{
			GameObject btn = GetFunctionButton(id);
			if (btn != null)
			{
				btn.SetActive(true);
				btn.transform.localScale = Vector3.one * 0.1f;
				TweenScale.Begin(btn, OPEN_EFFECT_TIME / 2, Vector3.one);
			}
			Invoke("OnOpenFunctionEnd", OPEN_EFFECT_TIME);
		}

		private void OnOpenFunctionEnd()
		{
			OpenFunctionManager.Instance.ShowFunctionOpenEffect();
		}

		/// <summary>The side button of a function id (FUNCTIONID); chat has no id and is always open.</summary>
		private GameObject GetFunctionButton(int id)
		{
			switch (id)
			{
				case FUNCTIONID.FRIEND: return btnFriend;
				case FUNCTIONID.TASK: return btnTask;
				case FUNCTIONID.MAIL: return btnMail;
				case FUNCTIONID.DIALY_CHECK: return btnDialyCheck;
				case FUNCTIONID.ARENA: return btnArena;
				case FUNCTIONID.CHALLENG: return btnChallenge;
				case FUNCTIONID.SHOP: return btnShop;
				case FUNCTIONID.PAY: return btnChongZhi;
			}
			return null;
		}

		public override void OnClose(GameObject button)
		{
			CancelInvoke("GetAllNotice");
			CancelInvoke("OnOpenFunctionEnd");
			base.OnClose(button);
		}
	}
}
