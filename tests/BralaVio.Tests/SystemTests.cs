/*
 * Drives whole-game runs through Isolated.Run to check system behaviour: the back key requesting a
 * quit, a failed request offering retry or cancel, a lost-session reply logging out, refusals
 * during role creation, and another player's details opened from the arena ranking. Each static
 * body taps UI paths by name and waits on conditions with Game.RunUntil. Server traffic is checked
 * by putting a fresh StringWriter in Game.Server.Log and searching it for "cmd=" entries. The
 * writer must be in place before the tap whose request it should catch.
 */
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using BralaVio.FightCorpse.HUD.Buttons;
using BralaVio.FightCorpse.HUD.Windows;
using BrateLix.Local;
using BrateLix.Net;
using BrateLix.Scene;
using BrateLix.Scene.Characters;
using UnityEngine;
using Object = UnityEngine.Object;
using Xunit;

namespace BralaVio.Tests
{
	public class SystemTests
	{
		// The Android back key quits through the Android side.
		[Fact]
		public void TheBackKeyQuits()
		{
			Isolated.Run(typeof(SystemTests), nameof(BackKey));
		}

		static void BackKey()
		{
			// Five frames pass before the key, and the quit flag is checked as still false, so a
			// quit seen afterwards can only come from the Escape press.
			Game.Start();
			Game.Frames(5);
			Assert.False(Application.isQuitRequested);
			Input.PressKey(KeyCode.Escape);
			Game.Frames(2);
			Assert.True(Application.isQuitRequested);
		}

		// A server request that fails offers a retry; the retry sends it again; a cancel lets the next requests go.
		[Fact]
		public void AFailedRequestOffersARetryThatSendsItAgain()
		{
			Isolated.Run(typeof(SystemTests), nameof(RetryAfterFailure));
		}

		static void RetryAfterFailure()
		{
			Game.StartAtHome();
			Game.Tap("NewStepWindow/anchorHand/offset/go/btnClick");
			// The port is kept so Restart can bring a server back on the same address the client
			// still sends to after Stop.
			int port = new System.Uri(Game.Server.Url).Port;
			Game.Server.Stop();
			Game.Tap("HomeInfoWindow/Anchor/btnFriend");
			Game.RunUntil(() => Game.Open("NetErrorWindow"));
			Assert.Equal("网络连接失败，请检查网络后重试", Game.Label("NetErrorWindow/Anchor/labMessage"));
			Game.Tap("NetErrorWindow/Anchor/btnOK");
			// With the server still down, the OK (retry) fails again and the error window reopens,
			// which shows the retry really sent the request.
			Game.RunUntil(() => Game.Open("NetErrorWindow"));
			// The server is restarted before the second OK, so that retry succeeds and cmd=15600
			// appears in the new log.
			StringWriter log = Restart(port);
			Game.Tap("NetErrorWindow/Anchor/btnOK");
			Game.RunUntil(() => !NetManager.Instance.isSending && log.ToString().Contains("cmd=15600"));
			Assert.False(Game.Open("NetErrorWindow"));

			Game.Tap("MainInfoWindow/Anchor/windInfo/btnBack");
			Game.Server.Stop();
			Game.Tap("HomeInfoWindow/Anchor/btnFriend");
			Game.RunUntil(() => Game.Open("NetErrorWindow"));
			Game.Tap("NetErrorWindow/Anchor/btnCancel");
			// Cancel must clear isSending; the later friend tap, after the restart, is expected to
			// send normally.
			Assert.False(NetManager.Instance.isSending);
			Game.Tap("MainInfoWindow/Anchor/windInfo/btnBack");
			log = Restart(port);
			Game.Tap("HomeInfoWindow/Anchor/btnFriend");
			Game.RunUntil(() => !NetManager.Instance.isSending && log.ToString().Contains("cmd=15600"));
		}

		static StringWriter Restart(int port)
		{
			// A new server replaces the stopped one on the same port. Its log is set after Start,
			// so it holds only requests sent after the restart.
			Game.Server = new GameServer.Server(1, null);
			Game.Server.Start(port);
			Game.Server.Log = new StringWriter();
			return (StringWriter)Game.Server.Log;
		}

		// A reply saying the session is lost logs the player out to the start screen, with one alert however many replies
		// say so (the notice polls); logging in again reaches home, and the login is reported to the action log.
		[Fact]
		public void ALostSessionLogsOutToTheStartScreenAndTheNextLoginReachesHome()
		{
			Isolated.Run(typeof(SystemTests), nameof(Logout));
		}

		static void Logout()
		{
			Game.StartAtHome();
			Game.Tap("NewStepWindow/anchorHand/offset/go/btnClick");
			HttpListener lost = new HttpListener();
			// A second listener, one port above the game server, answers every request with the
			// NOT_LOGIN error. Pointing HTTP_CMD_URL at it makes the client see a lost session.
			string url = "http://127.0.0.1:" + (new System.Uri(Game.Server.Url).Port + 1) + "/";
			lost.Prefixes.Add(url);
			lost.Start();
			int replies = 0;
			Task.Run(() => {
				while (lost.IsListening)
				{
					try
					{
						HttpListenerContext c = lost.GetContext();
						// Interlocked is used because this loop runs on a pool thread while the
						// test thread reads replies.
						System.Threading.Interlocked.Increment(ref replies);
						byte[] body = Encoding.UTF8.GetBytes("{\"error\":\"NOT_LOGIN\"}");
						c.Response.OutputStream.Write(body, 0, body.Length);
						c.Response.Close();
					}
					catch (System.Exception)
					{
						// GetContext throws once lost.Close stops the listener, and that ends the
						// loop.
						return;
					}
				}
			});
			string game = NetManager.Instance.HTTP_CMD_URL;
			NetManager.Instance.HTTP_CMD_URL = url;
			Game.Tap("HomeInfoWindow/Anchor/btnFriend");
			Game.RunUntil(() => Game.Open("AlertWin"));
			// the notice polls get the same reply: still one alert
			Game.RunUntil(() => replies > 2, 1000);
			Game.Settle();
			lost.Close();
			// Splitting on the window tag gives two pieces when it appears exactly once. So this
			// checks for a single alert despite the repeated replies.
			Assert.Equal(2, Player.Screen.Show().Split("[AlertWin]").Length);
			// The real URL is restored before the OK tap, so the next login reaches the game
			// server.
			NetManager.Instance.HTTP_CMD_URL = game;
			Assert.Equal("您的账号已在别处登录，请重新登录", Game.Label("AlertWin/Anchor/labMessage"));
			// The old account object is kept so the wait below can tell when a new one has been
			// loaded after logout.
			object account = RoleManager.Instance.AccountInfo;
			Game.Tap("AlertWin/Anchor/OkBtn");
			Game.RunUntil(() => SceneManager.Instance.CurrentSence is StartSence && RoleManager.Instance.AccountInfo != account);
			Assert.Null(Object.FindObjectOfType<HomeInfoWindow>());

			StringWriter log = new StringWriter();
			Game.Server.Log = log;
			Game.Tap("StartWindow/Anchor/satrtGameBtn");
			Game.AtHome();
			Game.RunUntil(() => log.ToString().Contains("cmd=30008"));
		}
		// Role creation: no sex chosen, and a name with a banned word, are refused with a tip; a random name goes through.
		[Fact]
		public void RoleCreationRefusesABannedWordAndTakesARandomName()
		{
			Isolated.Run(typeof(SystemTests), nameof(CreateRole));
		}

		static void CreateRole()
		{
			Game.Start();
			Game.ToCreateRole();
			Game.Tap("CreateRoleWindow/Anchor/offset/autoRoleName");
			Assert.Equal("请选择角色", Game.Tip());
			Game.Frames(120);
			Game.Tap("sysshuigang2");
			UILabel name = Player.Screen.Find("CreateRoleWindow/Anchor/offset/nameInput/Label").GetComponent<UILabel>();
			name.text = "小傻逼";
			Game.Tap("CreateRoleWindow/Anchor/offset/createRoleBtn");
			Assert.Equal("角色名不合法，请重新输入", Game.Tip());
			Game.Frames(150);
			// The refused name must leave no saved player row.
			Assert.True(BaseModle.StaticM("player").IsNull);
			Game.Tap("CreateRoleWindow/Anchor/offset/autoRoleName");
			Assert.NotEqual("小傻逼", name.text);
			Game.Tap("CreateRoleWindow/Anchor/offset/createRoleBtn");
			Game.AtHome();
			Assert.Equal(name.text, RoleManager.Instance.roleBaseInfo.name);
			Assert.Equal(2, RoleManager.Instance.roleBaseInfo.sex);
		}

		// Another player's details from a ranking entry, asked of the game server.
		[Fact]
		public void ARankingEntryShowsThatPlayersDetails()
		{
			Isolated.Run(typeof(SystemTests), nameof(ViewPlayer));
		}

		static void ViewPlayer()
		{
			Game.StartAtHome();
			Game.Tap("NewStepWindow/anchorHand/offset/go/btnClick");
			StringWriter log = new StringWriter();
			Game.Server.Log = log;
			Game.Tap("HomeInfoWindow/Anchor/btnArena");
			// The arena's request, cmd=49003, must complete before the ranking tab is tapped.
			Game.RunUntil(() => !NetManager.Instance.isSending && log.ToString().Contains("cmd=49003"));
			Game.Frames(10);
			Game.Tap("ArenaWindow/Anchor/List/tabs/btn2");
			Game.RunUntil(() => Player.Screen.Find("ArenaWindow/Anchor/List/ListView/ListContent").transform.childCount > 0);
			GameObject entry = Player.Screen.Find("ArenaWindow/Anchor/List/ListView/ListContent").transform.GetChild(0).gameObject;
			Assert.True(UICamera.Tap(entry));
			// The wait compares the window's ID label with the entry object's name, so entries are
			// expected to be named by that ID.
			Game.RunUntil(() => Object.FindObjectOfType<UserInfoWindow>() != null && Object.FindObjectOfType<UserInfoWindow>().labID.text == "ID：" + entry.name);
			Assert.EndsWith(RoleManager.Instance.roleBaseInfo.name, Object.FindObjectOfType<UserInfoWindow>().labName.text);
		}
	}
}
