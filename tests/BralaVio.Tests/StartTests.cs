using System.IO;
using BralaVio.FightCorpse.HUD.Windows;
using BralaVio.FightCorpse.Scene;
using BrateLix.HUD;
using BrateLix.Scene;
using BrateLix.Scene.Characters;
using BrateLix.Scene.VO;
using SDK.Reference;
using UnityEngine;
using Xunit;

namespace BralaVio.Tests
{
	public class StartTests
	{
		// A new player: start screen, intro, role creation, home; the next run of the same data reaches home directly.
		[Fact]
		public void NewPlayerCreatesARoleAndReachesHomeAndANewRunReturnsHome()
		{
			string data = Isolated.Run(typeof(StartTests), nameof(CreateRoleAndReachHome));
			Isolated.Run(typeof(StartTests), nameof(ReturnHome), data);
		}

		// A creation refused for its empty name lets the player pick the other role and create it.
		[Fact]
		public void ARefusedCreationLetsThePlayerPickAnotherRole()
		{
			Isolated.Run(typeof(StartTests), nameof(CreateAfterARefusal));
		}

		static void CreateAfterARefusal()
		{
			Game.Start();
			Game.ToCreateRole();
			Game.Tap("sysshuigang");
			Player.Screen.Type("CreateRoleWindow/Anchor/offset/nameInput", "");
			Game.Tap("CreateRoleWindow/Anchor/offset/createRoleBtn");
			Game.Frames(200);
			Game.Settle();
			Game.Tap("sysshuigang2");
			Game.Tap("CreateRoleWindow/Anchor/offset/autoRoleName");
			Game.Tap("CreateRoleWindow/Anchor/offset/createRoleBtn");
			Game.AtHome();
			Assert.Equal(2, RoleManager.Instance.roleBaseInfo.sex);
		}

		// A server of version 3 with an update file: the first start downloads it and stores the version, the next start downloads none.
		[Fact]
		public void AnUpdateIsDownloadedOnceAndANewRunDownloadsNone()
		{
			string data = Isolated.NewDataFolder(), file = Path.Combine(data, "u.txt");
			Directory.CreateDirectory(data + "-files");
			File.WriteAllText(Path.Combine(data + "-files", "u.txt"), "update");
			Isolated.Run(typeof(StartTests), nameof(StartAtVersion3), data);
			Assert.Equal("update", File.ReadAllText(file));
			File.Delete(file);
			Isolated.Run(typeof(StartTests), nameof(StartAtVersion3), data);
			Assert.False(File.Exists(file));
		}

		static void StartAtVersion3()
		{
			Game.Server = Game.Host(3, Application.persistentDataPath + "-files");
			Game.StartScreen(false);
		}

		// The start screen shows the account's server; tapping it lists that server, and a pick sets it and the title.
		[Fact]
		public void TheServerTitleListsTheServerAndAPickSetsIt()
		{
			Isolated.Run(typeof(StartTests), nameof(PickServer));
		}

		static void PickServer()
		{
			Game.StartScreen();
			UILabel title = Player.Screen.Find("StartWindow/Anchor/server_title").GetComponent<UILabel>();
			ServerInfoVo server = RoleManager.Instance.currentServer;
			Assert.Equal("本地服务器", title.text);
			Game.Tap("StartWindow/Anchor/server_title");
			Assert.Equal("本地服务器", Game.Label("ServerListWindow/Anchor/scroll/itemContent/0/Name"));
			RoleManager.Instance.currentServer = null;
			title.text = string.Empty;
			Game.Tap("ServerListWindow/Anchor/scroll/itemContent/0");
			Assert.Same(server, RoleManager.Instance.currentServer);
			Assert.Equal("本地服务器", title.text);
			Assert.Null(Object.FindObjectOfType<ServerListWindow>());
		}

		static void CreateRoleAndReachHome()
		{
			Game.StartAtHome();
			Assert.NotNull(Object.FindObjectOfType<MainInfoWindow>());
			Assert.NotEqual(string.Empty, RoleManager.Instance.roleBaseInfo.name);
			Assert.Equal(1, RoleManager.Instance.roleBaseInfo.sex);
		}

		static void ReturnHome()
		{
			Game.StartScreen();
			Assert.Equal(GiftManager.Instance.GetVersion(), Game.Label("StartWindow/Anchor/labVersion"));
			Assert.Equal((string)BrateLix.Local.BaseModle.StaticM("zb_user")["accountkey"], RoleManager.Instance.AccountInfo.accountkey);
			Game.Tap("StartWindow/Anchor/satrtGameBtn");
			Game.AtHome();
			Assert.Null(Object.FindObjectOfType<CreateRoleWindow>());
		}
	}
}
