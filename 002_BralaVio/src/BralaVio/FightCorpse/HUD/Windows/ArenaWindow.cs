/*
 * Drives the arena screen, where three tabs list challenge opponents, the ranking and past fights,
 * all built from the lists the server sends under command 49003 (49006 resends only the challenge
 * list). OnAwake registers two timers that stay idle until started, and OnStart subscribes to
 * network and role events and asks the arena manager for rank data. Release undoes those
 * subscriptions and runs both on close and before entering a fight. One countdown re-enables the
 * refresh button of the challenge list; the other shows when challenge attempts come back and then
 * sends 49007. Each row is named after its player id, and the click handlers parse that name back.
 */
using System;
using System.Collections.Generic;
using Welrinex.GameBase.SDK;
using UnityEngine;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.Scene;
using BralaVio.FightCorpse.Utils;
using BrateLix.Local;
using BrateLix.Net;
using BrateLix.Net.Command;
using BrateLix.Resources;
using BrateLix.Scene;
using BrateLix.Scene.Arena;
using BrateLix.Scene.Characters;
using BrateLix.Scene.VO.Friend;
using BrateLix.HUD.Windows;

namespace BralaVio.FightCorpse.HUD.Windows {

	public class ArenaWindow : BaseWindow {

		public UILabel labScore;
		public UILabel labRank;

		public GameObject PlayerMsg;
		public GameObject btnAward;
		public GameObject[] tabsArr;
		public UIScrollView listView;
		public UITable listContent;

		/// <summary>
		/// The tab shown now; OnTabClick ignores a click on it, so code that must rebuild the same
		/// tab sets this to null first.
		/// </summary>
		private GameObject curSelTab;
		/// <summary>
		/// 0 means challenge list, 1 ranking, 2 fight records; AddArenaItem picks its layout from
		/// this value.
		/// </summary>
		private int curTabType = 0;
		private PlayerInfoUI playerInfo;
		/// <summary>
		/// Running position for ranking rows, reset to 1 by ShowRankList and raised once per row by
		/// AddArenaItem.
		/// </summary>
		private int rankNum;
		private List<FriendVO> challengeList = new List<FriendVO>();
		private List<FriendVO> rankList = new List<FriendVO>();
		private List<FriendVO> fightList = new List<FriendVO>();
		/// <summary>
		/// Countdown label inside the refresh row, set by EnableReFreshButton; it is null or
		/// destroyed while no challenge list is shown, which ChallengeReFreshTime checks.
		/// </summary>
		private UILabel labFreshTime;
		private HomeScene homeScene;
		/// <summary>
		/// Absolute time the refresh button comes back, computed as now plus the manager's
		/// remaining seconds.
		/// </summary>
		private DateTime freshTime;
		private int freshTimeId;
		/// <summary>
		/// Absolute time the next challenge attempt comes back; read by ChallengeNumRestoreTime on
		/// each tick.
		/// </summary>
		private DateTime challengeNumTimer;
		private int challengeNumTimeId;

		public ArenaWindow()
			: base() {
		}

		public override void OnAwake() {
			base.OnAwake();
			mTitleInfo.Clear();
			mTitleInfo.Add(TitleType.None);
			mTitleInfo.Add(TitleType.ArenaScore);
			mTitleInfo.Add(TitleType.Hounor);
			this.homeScene = (HomeScene)SceneManager.Instance.CurrentSence;
			// Both timers are only registered here; ShowChallengeNum, EnableReFreshButton and
			// OnFront start them later, and their handlers stop them again.
			this.freshTimeId = TimerManager.Instance.Add(new TimerEvent(ChallengeReFreshTime), 1, false);
			this.challengeNumTimeId = TimerManager.Instance.Add(new TimerEvent(ChallengeNumRestoreTime), 1, false);
			this.transform.FindChild("Anchor/List/tabs/btn1/labSel").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("ARENNA_LABLE_0");
			this.transform.FindChild("Anchor/List/tabs/btn1/labNormal").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("ARENNA_LABLE_1");
			this.transform.FindChild("Anchor/List/tabs/btn2/labNormal").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("ARENNA_LABLE_2");
			this.transform.FindChild("Anchor/List/tabs/btn2/labSel").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("ARENNA_LABLE_3");
			this.transform.FindChild("Anchor/List/tabs/btn3/labSel").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("ARENNA_LABLE_4");
			this.transform.FindChild("Anchor/List/tabs/btn3/labNormal").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("ARENNA_LABLE_5");
			this.transform.FindChild("Anchor/PlayerMsg/btnAward/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("ARENNA_LABLE_6");
			btnAward.AddComponent<UIEventListener>().onClick = OnViewAward;
			// InitTab comes from the base window; tab clicks arrive through the OnTabClick
			// override.
			InitTab(tabsArr);
		}


		public override void OnStart() {
			// The player panel must exist before OnMainRoleInfoUpdate, which calls ReFreshData on
			// it.
			playerInfo = PlayerMsg.AddComponent<PlayerInfoUI>();
			OnMainRoleInfoUpdate();
			ShowChallengeNum();
			NetManager.Instance.OnReceiveServerData += OnReceiveServerData;
			RoleManager.Instance.OnMainRoleInfoUpdateDelegateEvent += OnMainRoleInfoUpdate;
			ArenaManager.Instance.GetArenaRank();
			// Seeds the refresh deadline from the manager's cached seconds until a server reply
			// replaces it.
			this.freshTime = DateTime.Now.AddSeconds(ArenaManager.Instance.freshTime);
			base.OnStart();
		}

		private void OnViewAward(GameObject button) {
			ChallengeAwardWindow win = ShowWindow("ChallengeAwardWindow").GetComponent<ChallengeAwardWindow>();
			// ChallengeAwardWindow reads type; 1 is the value this window passes.
			win.type = 1;
		}

		public override void OnTabClick(UnityEngine.GameObject button) {
			if (curSelTab == button) {
				return;
			}

			curSelTab = button;
			listView.ResetPosition();
			// Rows are destroyed before the tab visuals switch and the new list is built, so lists
			// never pile up.
			clearList();
			// Puts every tab in its normal look first, then gives only the clicked tab the
			// selected look.
			for (int i = 0; i < tabsArr.Length; i++) {
				GameObject tab = tabsArr[i];
				tab.transform.Find("selbg").gameObject.SetActive(false);
				tab.transform.Find("labSel").gameObject.SetActive(false);
				tab.transform.Find("labNormal").gameObject.SetActive(true);
				tab.transform.Find("Background").gameObject.SetActive(true);
			}
			button.transform.Find("labSel").gameObject.SetActive(true);
			button.transform.Find("selbg").gameObject.SetActive(true);
			button.transform.Find("labNormal").gameObject.SetActive(false);
			button.transform.Find("Background").gameObject.SetActive(false);
			// Unlike the other handlers, the content depends on the tab object's name, so renaming
			// the tab objects breaks this switch.
			switch (button.name) {
				case "btn1":
					ShowChallengeList();
					break;
				case "btn2":
					ShowRankList();
					break;
				case "btn3":
					ShowRecordList();
					break;
			}
		}

		private void OnReceiveServerData(int cmd, BaseCommand data) {
			SCMD49003 recivData;
			SCMD49002 recivData2;
			switch (cmd) {
				case 49003:
					recivData = (SCMD49003)data;
					// Full arena reply: stores the three lists on the window, copies ranking and
					// timing data to the arena manager, then rebuilds the first tab.
					this.challengeList = recivData.challengeList;
					this.rankList = recivData.rankList;
					this.fightList = recivData.fightList;
					ArenaManager.Instance.arenaRankAwardList = recivData.areanRankAwardList;
					ArenaManager.Instance.arenaRankList = recivData.rankList;
					ArenaManager.Instance.fightTime = recivData.fightTime;
					ArenaManager.Instance.freshTime = recivData.freshTime;
					this.freshTime = DateTime.Now.AddSeconds(ArenaManager.Instance.freshTime);
					// Clearing the selection lets OnTabClick rebuild the challenge tab even when
					// it is already selected.
					this.curSelTab = null;
					ShowChallengeNum();
					OnTabClick(tabsArr[0]);
					RoleManager.Instance.roleBaseInfo.arena_rank = recivData.arena_rank;
					RoleManager.Instance.roleBaseInfo.arena_score = recivData.arena_score;
					RoleManager.Instance.roleBaseInfo.honour = recivData.honour;
					LocalManager.Instance.UpdatePlayer("arena_rank", recivData.arena_rank.ToString());
					LocalManager.Instance.UpdatePlayer("arena_score", recivData.arena_score.ToString());
					LocalManager.Instance.UpdatePlayer("honour", recivData.honour.ToString());
					// Fires the role update event by hand after writing rank, score and honour, so
					// listeners such as OnMainRoleInfoUpdate redraw.
					if (RoleManager.Instance.OnMainRoleInfoUpdateDelegateEvent != null) {
						RoleManager.Instance.OnMainRoleInfoUpdateDelegateEvent();
					}
					labScore.text = LanguageManager.Instance.GetValueByKey("ARENA_SCORE") + RoleManager.Instance.roleBaseInfo.arena_score;
					labRank.text = LanguageManager.Instance.GetValueByKey("ARENA_RANK") + RoleManager.Instance.roleBaseInfo.arena_rank;
					break;
				case 49002:
					recivData2 = (SCMD49002)data;
					// Only a reply that carries the opponent's info starts a fight; Release runs
					// before the scene change so this window stops getting events.
					if (recivData2.userInfo != null)
					{
						Release();
						ArenaManager.Instance.OtherPlayerBaseVO = recivData2.userInfo;
						ArenaManager.Instance.arena_Id = recivData2.arena_id;
						SceneManager.Instance.RequestEnterScence((int)SceneType.FIGHT, 601);
					}
					break;
				case 49006:
					// Reply 49006 is read with the same SCMD49003 type, but only its challenge
					// list and refresh time are used.
					recivData = (SCMD49003)data;
					this.challengeList = recivData.challengeList;
					ArenaManager.Instance.freshTime = recivData.freshTime;
					this.freshTime = DateTime.Now.AddSeconds(ArenaManager.Instance.freshTime);
					this.curSelTab = null;
					OnTabClick(tabsArr[0]);
					break;
				case 49007:
					// The server answer to the 49007 request sent when the restore countdown ends;
					// it redraws the attempt count.
					ShowChallengeNum();
					break;
				default:
					break;
			}
		}

		private void clearList()
		{
			// The count is read once, and Unity's Destroy takes effect at the end of the frame, so
			// GetChild(i) still sees every child during the loop.
			for (int i = 0, nlistlen = listContent.transform.childCount; i < nlistlen; i++)
			{
				Transform item = listContent.transform.GetChild(i);
				UnityEngine.Object.Destroy(item.gameObject);
			}
		}

		private void ShowChallengeNum() {
			string labText;
			// Attempts below the maximum with a restore time left start the per-second countdown;
			// otherwise the plain count is shown, for example "3/5".
			if (ArenaManager.Instance.challenge_num < RoleManager.Instance.roleBaseInfo.arena_max_num && ArenaManager.Instance.challenge_time > 0) {
				this.challengeNumTimer = DateTime.Now.AddSeconds(ArenaManager.Instance.challenge_time);
				TimerManager.Instance.Start(this.challengeNumTimeId);
			} else {
				labText = ArenaManager.Instance.challenge_num.ToString() + "/" + RoleManager.Instance.roleBaseInfo.arena_max_num.ToString();
				homeScene.MainInfoSetValue(1, labText);
			}
		}

		private void ChallengeNumRestoreTime() {
			string labText;
			if (ArenaManager.Instance.challenge_num < RoleManager.Instance.roleBaseInfo.arena_max_num && ArenaManager.Instance.challenge_time > 0) {
				labText = ArenaManager.Instance.challenge_num.ToString() + "/" + RoleManager.Instance.roleBaseInfo.arena_max_num.ToString();
				// Adds the time left to the count, wrapped in an NGUI colour tag; for example 2 of
				// 5 with one minute left shows "2/5" followed by that time.
				labText += "  [33ff00]" + TimerUtils.GetIntervalTime(this.challengeNumTimer, false, true, true) + "[-]";
				homeScene.MainInfoSetValue(1, labText);
				// Whole seconds past the deadline; zero or more means the attempt is due, so the
				// timer stops and the server is asked to update the count once.
				int num = (int)DateTime.Now.Subtract(this.challengeNumTimer).TotalSeconds;
				if (num >= 0) {
					TimerManager.Instance.Stop(this.challengeNumTimeId);
					SendDataToServer((ushort)49007);
				}
			} else {
				TimerManager.Instance.Stop(this.challengeNumTimeId);
				labText = ArenaManager.Instance.challenge_num.ToString() + "/" + RoleManager.Instance.roleBaseInfo.arena_max_num.ToString();
				homeScene.MainInfoSetValue(1, labText);
			}
		}

		private void ShowChallengeList() {
			this.curTabType = 0;
			// An empty list shows nothing, not even the refresh row, which is only added after the
			// opponent rows.
			if (challengeList.Count > 0) {
				GameObject ArenaFreshItem;
				Transform transFresh;
				foreach (FriendVO friendVO in challengeList) {
					AddArenaItem(curTabType, friendVO);
				}
				ArenaFreshItem = ResourcesManager.Instance.InstantiateHUDObject("ArenaFreshItem");
				transFresh = ArenaFreshItem.transform;
				ArenaFreshItem.AddComponent<UIDragScrollView>().scrollView = this.listView;
				transFresh.parent = this.listContent.transform;
				transFresh.localPosition = Vector3.zero;
				transFresh.localScale = Vector3.one;
				EnableReFreshButton(transFresh);
			}
		}

		/// <summary>
		/// trans must be the refresh row root; the button is its btnViewInfo child and labDisabel
		/// is the countdown label under that button.
		/// </summary>
		private void EnableReFreshButton(Transform trans) {
			GameObject btnReFresh = trans.FindChild("btnViewInfo").gameObject; ;
			labFreshTime = btnReFresh.transform.FindChild("labDisabel").GetComponent<UILabel>();
			UILabel labReFresh = btnReFresh.transform.FindChild("Label").GetComponent<UILabel>();
			// While seconds remain, the button is disabled and the countdown label runs; at zero
			// the button gets its text and a click handler, and the timer stops.
			if (ArenaManager.Instance.freshTime > 0) {
				labFreshTime.gameObject.SetActive(true);
				btnReFresh.GetComponent<UIButton>().enabled = false;
				labReFresh.gameObject.SetActive(false);
				labFreshTime.gameObject.SetActive(true);
				this.listContent.repositionNow = true;
				TimerManager.Instance.Start(freshTimeId);
			} else {
				labFreshTime.gameObject.SetActive(false);
				labReFresh.gameObject.SetActive(true);
				labReFresh.text = LanguageManager.Instance.GetValueByKey("ARENA_FEFRESH_BUTTON");
				labFreshTime.gameObject.SetActive(false);
				btnReFresh.GetComponent<UIButton>().enabled = true;
				btnReFresh.gameObject.AddComponent<UIEventListener>().onClick = OnFreshChallengeList;
				TimerManager.Instance.Stop(freshTimeId);
			}
		}

		private void ChallengeReFreshTime() {
			// The timer can tick while no refresh row exists, or after clearList destroyed it.
			if (labFreshTime == null || labFreshTime.transform == null) {
				return;
			}
			labFreshTime.text = LanguageManager.Instance.GetValueByKey("ARENA_FEFRESH_BUTTON_DISABEL") + TimerUtils.GetIntervalTime(this.freshTime, false, true, true);
			if ((int)DateTime.Now.Subtract(this.freshTime).TotalSeconds >= 0) {
				TimerManager.Instance.Stop(freshTimeId);
				// Zeroing the cached seconds makes EnableReFreshButton pick its enabled branch;
				// the label's grandparent is the refresh row it needs.
				ArenaManager.Instance.freshTime = 0;
				EnableReFreshButton(labFreshTime.transform.parent.transform.parent);
			}
		}

		private void ShowRankList() {
			rankNum = 1;
			curTabType = 1;
			foreach (FriendVO friendVO in rankList) {
				AddArenaItem(curTabType, friendVO);
			}
		}

		private void ShowRecordList() {
			curTabType = 2;
			foreach (FriendVO friendVO in fightList) {
				AddArenaItem(curTabType, friendVO);
			}
		}

		/// <summary>
		/// Builds one row from the ArenaItem prefab, setting the layout for the current tab type,
		/// then the shared avatar, level, name and score, and appends it to the table.
		/// </summary>
		private void AddArenaItem(int type, FriendVO friendVO) {
			GameObject ArenaItem = null;
			Transform trans = null;
			ArenaItem = ResourcesManager.Instance.InstantiateHUDObject("ArenaItem");
			trans = ArenaItem.transform;
			// The action button starts hidden; only an open challenge or a record with a revenge
			// option shows it again.
			trans.FindChild("buttons/btnViewInfo").gameObject.SetActive(false);
			// The row name holds the player id; OnShowUserInfo and both challenge handlers parse
			// it back with int.Parse.
			ArenaItem.name = friendVO.player_id.ToString();
			Transform labBoj, labOver;
			UILabel labTianZhan = trans.FindChild("buttons/btnViewInfo/labTianZhan").GetComponent<UILabel>();
			UILabel labFuChou = trans.FindChild("buttons/btnViewInfo/labFuChou").GetComponent<UILabel>();
			labTianZhan.text = LanguageManager.Instance.GetValueByKey("ARENA_TIAOZHAN");
			labFuChou.text = LanguageManager.Instance.GetValueByKey("ARENA_FUCHOU");
			switch (type) {
				case 0:
					labBoj = trans.FindChild("buttons/btnViewInfo");
					// State 0 shows the challenge button; any other state shows the win marker
					// instead.
					if (friendVO.state == 0)
					{
						labBoj.gameObject.SetActive(true);
						labBoj.gameObject.AddComponent<UIEventListener>().onClick = OnChallengePlayer;
					} else {
						labOver = trans.FindChild("buttons/win").transform;
						labOver.gameObject.SetActive(true);
						labOver.localPosition = Vector3.zero;
						labBoj.gameObject.SetActive(false);
					}
					break;
				case 1:
					// The top three ranks use sprites built from the position, such as "arenajz02"
					// for rank 2; rank 4 and lower show the number as text.
					if (rankNum < 4) {
						labBoj = trans.FindChild("buttons/ranknum");
						labBoj.gameObject.SetActive(true);
						labBoj.GetComponent<UISprite>().spriteName = "arenajz0" + rankNum.ToString();
					} else {
						labBoj = trans.FindChild("buttons/labRanknum");
						labBoj.gameObject.SetActive(true);
						labBoj.GetComponent<UILabel>().text = rankNum.ToString();
					}
					rankNum++;
					break;
				case 2:
					labOver = trans.FindChild("buttons/win");
					labOver.gameObject.SetActive(true);
					// Win values 1 and 2 show the revenge button and store the record id in the
					// hidden fid label; 2 greys the button out and disables it, and only 1 gets a
					// click handler.
					if (friendVO.win == 1 || friendVO.win == 2) {
						trans.FindChild("buttons/fid").GetComponent<UILabel>().text = friendVO.id.ToString();
						labOver.GetComponent<UISprite>().spriteName = "arenawd11";
						labOver.gameObject.SetActive(false);
						labBoj = trans.FindChild("buttons/btnViewInfo");
						labBoj.gameObject.SetActive(true);
						labTianZhan.gameObject.SetActive(false);
						labFuChou.gameObject.SetActive(true);
						if (friendVO.win == 2) {
							labBoj.GetComponent<UIButton>().enabled = false;
							labBoj.FindChild("Background").GetComponent<UISprite>().spriteName = "hsanniu01";
							labFuChou.gradientTop = new Color(0.8666667f, 0.8745098f, 0.8862745f, 1f);
							labFuChou.gradientBottom = new Color(0.42745098f, 0.42745098f, 0.42745098f, 1f);
						} else {
							labBoj.gameObject.AddComponent<UIEventListener>().onClick = OnFuVhouChallengePlayer;
						}
					} else {
						// Any other result keeps the win marker, moved to the centre of the button
						// area.
						labOver.localPosition = Vector3.zero;
					}
					break;
			}
			if (friendVO.sex == 1) {
				trans.FindChild("avatar").GetComponent<UISprite>().spriteName = "arenaface01";
			} else {
				trans.FindChild("avatar").GetComponent<UISprite>().spriteName = "arenaface02";
			}
			trans.FindChild("labLevel").GetComponent<UILabel>().text = "Lv" + friendVO.level.ToString();
			trans.FindChild("labName").GetComponent<UILabel>().text = friendVO.nickname;
			trans.FindChild("labJingJi").GetComponent<UILabel>().text = friendVO.arena_score.ToString();
			ArenaItem.AddComponent<UIDragScrollView>().scrollView = this.listView;
			trans.parent = this.listContent.transform;
			trans.localPosition = Vector3.zero;
			trans.localScale = Vector3.one;
			ArenaItem.gameObject.AddComponent<UIEventListener>().onClick = OnShowUserInfo;
			// Asks the NGUI table to lay the rows out again once this row has been added.
			this.listContent.repositionNow = true;
		}

		private void OnShowUserInfo(GameObject button) {
			int objName = int.Parse(button.name);
			UserInfoWindow win = ShowWindow("UserInfoWindow").GetComponent<UserInfoWindow>();
			win.uid = objName;
			win.OnCloseEvent = OnUserInfoWindowClose;
		}

		private void OnFreshChallengeList(GameObject button) {
			ArenaManager.Instance.FreshChallengeList();
		}

		private void OnUserInfoWindowClose() {

		}

		public void OnChallengePlayer(GameObject button) {
			CCMD49002 rqstData = new CCMD49002();
			// The button sits at buttons/btnViewInfo, so its grandparent is the row, whose name is
			// the player id.
			rqstData.uid = int.Parse(button.transform.parent.parent.name);
			SendDataToServer((ushort)49002, rqstData);
		}

		public void OnFuVhouChallengePlayer(GameObject button) {
			CCMD49002 rqstData = new CCMD49002();
			// A revenge request sends the record id stored in the fid label by AddArenaItem
			// together with the player id.
			int fid = int.Parse(button.transform.parent.FindChild("fid").GetComponent<UILabel>().text);
			rqstData.fid = fid;
			rqstData.uid = int.Parse(button.transform.parent.parent.name);
			SendDataToServer((ushort)49002, rqstData);
		}

		private void OnMainRoleInfoUpdate() {
			playerInfo.ReFreshData(RoleManager.Instance.roleBaseInfo);
		}

		public override void OnBack() {
			base.OnBack();
			TimerManager.Instance.Stop(challengeNumTimeId);
		}

		public override void OnFront() {
			base.OnFront();
			// Restarting unconditionally is harmless, because ChallengeNumRestoreTime stops the
			// timer at once if no countdown is running.
			TimerManager.Instance.Start(challengeNumTimeId);
		}

		private void Release() {
			TimerManager.Instance.Stop(freshTimeId);
			TimerManager.Instance.Stop(challengeNumTimeId);
			RoleManager.Instance.OnMainRoleInfoUpdateDelegateEvent -= OnMainRoleInfoUpdate;
			NetManager.Instance.OnReceiveServerData -= OnReceiveServerData;
		}

		public override void OnClose(GameObject button) {
			Release();
			base.OnClose(button);
		}
	}

}
