/*
 * Runs the start scene as a chain of server replies. On load it sends the local resource version
 * (20001). The reply either downloads the listed files behind UpdateWindow or goes straight to
 * OnUpdated, which loads the config data through MainManager. Once the data is ready, the device
 * id is sent (9000), and the account reply sets the server and allows the start button. Clicking
 * start sends a login (10000): a reply without playerInfo plays the intro window leading to role
 * creation; otherwise the heartbeat starts and the home scene opens.
 */
using UnityEngine;
using BrateLix.Core;
using BrateLix.Net;
using BrateLix.Net.Command;
using BrateLix.Scene;
using BrateLix.Scene.Characters;
using BrateLix.Scene.VO;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.Configs;
using BralaVio.FightCorpse.VO.Role;
using BralaVio.FightCorpse.HUD.Windows;
using BralaVio.FightCorpse.Scene.OpenFunction;
using Welrinex.GameBase.SDK;

namespace BralaVio.FightCorpse.HUD.Buttons
{
	/// <summary>
	/// 第一幕：开始幕。版本检查与更新、加载配置、获取账号，点击开始后登录：新玩家进入创建角色，老玩家进入主场景
	/// </summary>
	public class StartSence : GameScene
	{
		private StartWindow startWindow;
		private UpdateWindow updateWindow;
		/// <summary>
		/// False until the account reply arrives, and cleared on each click, so a login is only
		/// sent once an account is known.
		/// </summary>
		private bool canStart;

		public override void OnSceneLoaded()
		{
			base.OnSceneLoaded();
			startWindow = ShowWindow("StartWindow").GetComponent<StartWindow>();
			startWindow.satrtGameBtn.AddComponent<UIEventListener>().onClick = OnStartGame;
			CCMD20001 cmd = new CCMD20001();
			cmd.version = ResourceDynamicLoad.Instance.GetLocalVersion();
			SendDataToServer(20001, cmd);
		}

		public override void OnReceiveServerData(int cmd, BaseCommand data)
		{
			// Replies are routed by command number; any other number is ignored here.
			switch (cmd)
			{
				case 20001:
					OnVersionCallBack(data as SCMD20001);
					break;
				case 9000:
					OnAccountCallBack(data as SCMD90000);
					break;
				case 10000:
					OnLoginCallBack(data as SCMD10000);
					break;
			}
		}

		private void OnVersionCallBack(SCMD20001 data)
		{
			// A download runs only when the reply has a version with at least one file. A null
			// version or an empty list goes straight to OnUpdated.
			if (data.version != null && data.version.fileList.Count > 0)
			{
				updateWindow = ShowWindow("UpdateWindow").GetComponent<UpdateWindow>();
				// OnUpdated is also the finish callback of the download, so both paths meet there.
				ResourceDynamicLoad.Instance.Load(data.version, OnUpdating, OnUpdated, OnUpdateTimeOut);
				return;
			}
			OnUpdated();
		}

		private void OnUpdating(int loaded, int total)
		{
			// Cast to float so that, for example, 3 of 12 files gives 0.25 instead of integer 0.
			updateWindow.ProgressBar.value = (float)loaded / total;
			updateWindow.LoadingSenceDelegateEvent(loaded + "/" + total);
		}

		private void OnUpdateTimeOut(DownLoadVO vo)
		{
			updateWindow.OnUpdateFail();
		}

		private void OnUpdated()
		{
			// updateWindow is still null when no download ran.
			if (updateWindow != null)
			{
				updateWindow.Close();
			}
			SceneManager.Instance.ShowLoading();
			// The callback is set before InitData, so even a finish inside InitData reaches
			// OnDataInited.
			MainManager.Instance.OnDataInited = OnDataInited;
			MainManager.Instance.InitData();
		}

		private void OnDataInited()
		{
			SceneManager.Instance.HideLoading();
			CCMD90000 cmd = new CCMD90000();
			cmd.idfa = SystemInfo.deviceUniqueIdentifier;
			SendDataToServer(9000, cmd);
		}

		private void OnAccountCallBack(SCMD90000 data)
		{
			RoleManager.Instance.AccountInfo = data.accountInfo;
			RoleManager.Instance.currentServer = new ServerInfoVo();
			RoleManager.Instance.currentServer.sn = data.sn;
			// Only sn comes from the reply; the displayed name is a localized string.
			RoleManager.Instance.currentServer.name = LanguageManager.Instance.GetValueByKey("LOCAL_SERVER");
			startWindow.server_title.text = RoleManager.Instance.currentServer.name;
			startWindow.server_title.gameObject.AddComponent<UIEventListener>().onClick = OnServerTitle;
			canStart = true;
		}

		private void OnServerTitle(GameObject go)
		{
			ServerListWindow serverList = ShowWindow("ServerListWindow").GetComponent<ServerListWindow>();
			// The list window is given only the current server, which is also marked as the last
			// one.
			serverList.all_Server_List.Add(RoleManager.Instance.currentServer);
			serverList.last_Server = RoleManager.Instance.currentServer;
			serverList.OnServerSelDelegate = OnServerSel;
		}

		private void OnServerSel(ServerInfoVo server)
		{
			RoleManager.Instance.currentServer = server;
			startWindow.server_title.text = server.name;
		}

		private void OnStartGame(GameObject go)
		{
			if (!canStart)
			{
				return;
			}
			// Cleared before sending, so a second tap before the reply sends nothing.
			canStart = false;
			ShowLoading(true);
			CCMD10000 cmd = new CCMD10000();
			cmd.accountkey = RoleManager.Instance.AccountInfo.accountkey;
			cmd.sn = RoleManager.Instance.currentServer.sn;
			SendDataToServer(10000, cmd);
		}

		private void OnLoginCallBack(SCMD10000 data)
		{
			ShowLoading(false);
			// No playerInfo means there is no role yet: the intro window plays, and its end
			// delegate opens role creation.
			if (data.playerInfo == null)
			{
				PianTouWindow pianTou = ShowWindow("PianTouWindow").GetComponent<PianTouWindow>();
				pianTou.PianTouEndDelegateEvent = MainManager.Instance.ShowCreateRoleScene;
				return;
			}
			// Career and sex come from RoleManager.roleBaseInfo, not from this reply; the default
			// cloth is the basicId of that role's bodyUp.
			RoleVO tVO = RoleBasicConfig.Instance.GetBasicRoleById(RoleManager.Instance.roleBaseInfo.career, RoleManager.Instance.roleBaseInfo.sex);
			RoleManager.Instance.defCloth = tVO.bodyUp.basicId;
			NetManager.Instance.RunHeartBeat(true);
			SceneManager.Instance.isLogin = true;
			OpenFunctionManager.Instance.CheckNewFunctionOpen();
			SceneManager.Instance.EnterHomeScence();
		}
	}
}
