/*
 * Multiplayer tests of friends, chat, arena ranking and mail. Each runs against a server from
 * `Game.Host`, with every player a separate `Isolated.Run`. A player's data folder is kept so a
 * later run can resume that player with `ReturnHome`. Between runs, the fact checks `server.State`
 * directly. The runs must go in the order written, because each one acts on what the previous runs
 * left on the server. Helpers such as `TapAndWait`, `Search` and `Item` wait for the server's
 * answer and find rows in the friend list.
 */
using System;
using System.Linq;
using System.Reflection;
using BralaVio.FightCorpse.HUD.Windows;
using BralaVio.FightCorpse.Configs;
using BralaVio.FightCorpse.Scene;
using BralaVio.FightCorpse.VO;
using BrateLix.Net;
using BrateLix.Local;
using BrateLix.Scene;
using BrateLix.Scene.Characters;
using BrateLix.Scene.Friend;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace BralaVio.Tests
{
	public class SocialTests
	{
		// Inside a run: the program against the hosted server; a new player creates a role with this name and reaches home.
		internal static void NewPlayer(string name)
		{
			Game.Start(false);
			Game.ToCreateRole();
			Game.Tap("sysshuigang");
			// The name is written into the input's value directly, not typed.
			Player.Screen.Find("CreateRoleWindow/Anchor/offset/nameInput").GetComponent<UIInput>().value = name;
			Game.Tap("CreateRoleWindow/Anchor/offset/createRoleBtn");
			Game.AtHome();
		}

		// Taps a button and runs frames until the server's answer has been handled.
		internal static void TapAndWait(GameObject button)
		{
			// The assert fails if the button was not active to take the tap, before any waiting is
			// done.
			Assert.True(UICamera.Tap(button), "not active: " + button.name);
			Game.Settle();
		}

		internal static void TapAndWait(string path)
		{
			Assert.True(Player.Screen.Tap(path), "nothing to tap at " + path);
			Game.Settle();
		}

		/// <summary>
		/// Shared path prefix of the friend window's tabs, search input and list.
		/// </summary>
		const string FRIEND = "FriendWindow/Anchor_Content/offset/";

		/// <summary>
		/// Returns the first FriendItem with that nickname, or null so a caller can assert absence.
		/// A FriendWindow must be open, since `FindObjectOfType` finding none would leave `w` null.
		/// </summary>
		static FriendItem Item(string name)
		{
			FriendWindow w = Object.FindObjectOfType<FriendWindow>();
			foreach (FriendItem item in w.GetComponentsInChildren<FriendItem>())
			{
				if (item.friendVO.nickname == name)
				{
					return item;
				}
			}
			return null;
		}

		// Two players find each other by name, apply, accept, give love, see each other in the arena
		// ranking; applying to a friend is refused; one deletes the other; a new application is refused.
		[Fact]
		public void TwoPlayersBecomeFriendsGiveLoveDeleteAndRefuse()
		{
			GameServer.Server server = Game.Host();
			try
			{
				// Both players are new, each in their own fresh folder. The folders `a` and `b`
				// are kept so each player can come back later.
				string a = Isolated.Run(typeof(SocialTests), nameof(AlphaArrives));
				string b = Isolated.Run(typeof(SocialTests), nameof(BravoFindsAlphaAndApplies));
				Isolated.Run(typeof(SocialTests), nameof(AlphaAcceptsAndGivesLove), a);
				// Alpha gave love twice in one run, but Bravo's count is 1: the second give was
				// refused.
				Assert.Equal(1, server.State.players.Single(p => GameServer.State.Str(p.info, "nickname") == "Bravo").loveReceived);
				Isolated.Run(typeof(SocialTests), nameof(BravoSeesAlphaThenDeletesAndApplies), b);
				Isolated.Run(typeof(SocialTests), nameof(AlphaRefuses), a);
				// After the delete and the refusal, neither player keeps a friend or an
				// application.
				Assert.All(server.State.players, p => Assert.Empty(p.friends));
				Assert.All(server.State.players, p => Assert.Empty(p.applies));
			}
			finally
			{
				// Stopping in `finally` ends the server even when a phase fails.
				server.Stop();
			}
		}

		// The info window of a player found by name shows their name, ID, level, attributes and default body, and its
		// add button applies to them.
		[Fact]
		public void AnotherPlayersInfoWindowShowsThemAndApplies()
		{
			GameServer.Server server = Game.Host();
			try
			{
				Isolated.Run(typeof(SocialTests), nameof(AlphaArrives));
				Isolated.Run(typeof(SocialTests), nameof(BravoViewsAlphaAndApplies));
				Assert.Single(server.State.players.Single(p => GameServer.State.Str(p.info, "nickname") == "Alpha").applies);
			}
			finally
			{
				server.Stop();
			}
		}

		static void BravoViewsAlphaAndApplies()
		{
			NewPlayer("Bravo");
			OpenFriends();
			Search("Alpha");
			// The id is read from the search row first, so the info window's ID label can be
			// checked against it.
			int id = Item("Alpha").friendVO.player_id;
			TapAndWait(Item("Alpha").btnViewInfo.gameObject);
			UserInfoWindow w = Object.FindObjectOfType<UserInfoWindow>();
			Assert.Equal(new[] { "名字：Alpha", "ID：" + id, "等级：1" }, new[] { w.labName.text, w.labID.text, w.labLevel.text });
			Assert.StartsWith("攻击 : ", w.labMsg.text);
			// The default body is instantiated under playerBox.
			Assert.NotNull(w.PlayerMsg.transform.FindChild("playerBox/body_m(Clone)"));
			// Nothing threw during the frames run so far.
			Assert.Empty(PlayerLoop.exceptions);
			TapAndWait(w.btnAddFriend.gameObject);
		}

		// A chat message goes out filtered and cut to 50 characters, an empty one not at all, one that only begins a
		// banned word unchanged; the other player reads them and the broadcast of a rare draw, and views the item it links.
		[Fact]
		public void ChatMessagesAndARareDrawBroadcastReachTheOtherPlayer()
		{
			GameServer.Server server = Game.Host();
			try
			{
				Isolated.Run(typeof(SocialTests), nameof(AlphaChats));
				// Leaving out type 4 keeps only the three chat lines: the middle one is the 60 x's
				// cut to 50, and the blank one never reached the server.
				Assert.Equal(new[] { "hi ** there", new string('x', 50), "好傻!" }, server.State.messages.Where(m => GameServer.State.Int(m, "type") != 4).Select(m => GameServer.State.Str(m, "content")));
				Isolated.Run(typeof(SocialTests), nameof(BravoReadsAndViewsTheLinkedItem));
			}
			finally
			{
				server.Stop();
			}
		}

		static string[] ChatLines()
		{
			// The text of every label named Labmessage in the chat content, in child order.
			return Object.FindObjectOfType<ChatWindow>().messageContent.GetComponentsInChildren<UILabel>().Where(l => l.name == "Labmessage").Select(l => l.text).ToArray();
		}

		static void Say(string text)
		{
			Player.Screen.Find("ChatWindow/Input/Input").GetComponent<UIInput>().value = text;
			TapAndWait("ChatWindow/Input/Input/btnSend");
		}

		static void AlphaChats()
		{
			NewPlayer("Alpha");
			TapAndWait("HomeInfoWindow/Anchor/btnChat");
			// A message of only spaces sends nothing, so the list stays empty.
			Say("   ");
			Assert.Empty(ChatLines());
			Say("hi 傻逼 there");
			// After sending, the input is cleared.
			Assert.Equal("", Player.Screen.Find("ChatWindow/Input/Input").GetComponent<UIInput>().value);
			Say(new string('x', 60));
			Say("好傻!");
			Game.Frames(90);
			// Each line starts with the sender's name in NGUI colour markup, then a colon.
			Assert.Equal(new[] { "[4fe6f7]Alpha[-]:hi ** there", "[4fe6f7]Alpha[-]:" + new string('x', 50), "[4fe6f7]Alpha[-]:好傻!" }, ChatLines());
			// a cash draw of the home table, past the guide; the draw's roll of stars set to land on its 5 stars
			BaseModle.StaticM("player")["newstep"] = 9999;
			BetGoodsConfigVo cash = BetGoodsConfig.Instance.GetBetGoodsConfig(1);
			// Weights the roll so only 5 stars can land: each "5" in `star` becomes weight 1 and
			// each other entry 0. For example, star "3,4,5" gives starpro "0,0,1".
			cash.starpro = string.Join(",", cash.star.Split(',').Select(s => s == "5" ? "1" : "0"));
			((HomeScene)SceneManager.Instance.CurrentSence).OnShowBetWindow();
			Game.Frames(10);
			Game.Tap("BetWindow/SelTypeAnchor/offset/SelContent/btnCash");
			TapAndWait("BetWindow/SelTypeAnchor/offset/BetContent/betOneBtn");
			// A second settle lets the server's broadcast of the draw arrive as well.
			Game.Settle();
		}

		static void BravoReadsAndViewsTheLinkedItem()
		{
			NewPlayer("Bravo");
			TapAndWait("HomeInfoWindow/Anchor/btnChat");
			Game.Frames(10);
			// The chat window loads its history from the server after opening, hence the frames
			// and the settle.
			Game.Settle();
			string[] lines = ChatLines();
			Assert.Equal(new[] { "[4fe6f7]Alpha[-]:hi ** there", "[4fe6f7]Alpha[-]:" + new string('x', 50), "[4fe6f7]Alpha[-]:好傻!" }, lines.Take(3));
			// The fourth line is the broadcast of Alpha's 5-star draw.
			Assert.StartsWith("恭喜 Alpha 抽到了 5 星 ", lines[3]);
			// The broadcast holds exactly one listener named "goods", which is the item link.
			GameObject goods = Object.FindObjectOfType<ChatWindow>().messageContent.GetComponentsInChildren<UIEventListener>().Single(l => l.name == "goods").gameObject;
			TapAndWait(goods);
			// Tapping the link opens WeaponTip.
			Assert.NotNull(Player.Screen.Find("WeaponTip"));
		}

		// The mails the game put aside arrive at the next login; one is collected from its detail, the rest all at once.
		[Fact]
		public void MailAwardsAreCollectedOneAndAll()
		{
			GameServer.Server server = Game.Host();
			try
			{
				string data = Isolated.Run(typeof(SocialTests), nameof(MailsPutAside));
				Isolated.Run(typeof(SocialTests), nameof(CollectMails), data);
			}
			finally
			{
				server.Stop();
			}
		}

		static void MailsPutAside()
		{
			NewPlayer("Alpha");
			// Three mails are pushed into the local model: the title "gold" with content "100
			// gold" and amount 100, then cash 20, then love 5.
			BaseModle modle = new BaseModle();
			modle.PushGoodsInMail(2, "gold", "100 gold", "1", 100);
			modle.PushGoodsInMail(2, "cash", "20 cash", "2", 20);
			modle.PushGoodsInMail(2, "love", "5 love", "4", 5);
			// Saving "mail" writes the mails into the data folder, so they are there at the next
			// login.
			BaseModle.SaveData(BaseModle.StaticM("mail"), "mail");
		}

		static string[] MailTitles()
		{
			return Object.FindObjectOfType<MailWindow>().listContent.GetComponentsInChildren<UILabel>().Where(l => l.name == "labTitle").Select(l => l.text).ToArray();
		}

		static void CollectMails()
		{
			Game.ReturnHome(false);
			// The saved amounts are read before collecting, so each gain can be checked as a
			// difference.
			int gold = Game.Saved("gold"), cash = Game.Saved("cash"), love = Game.Saved("love");
			TapAndWait("HomeInfoWindow/Anchor/btnMail");
			Game.Frames(2);
			Assert.Equal(new[] { "gold", "cash", "love" }, MailTitles());
			// The first row is the gold mail, and tapping it opens its detail.
			TapAndWait(Object.FindObjectOfType<MailWindow>().listContent.transform.GetChild(0).gameObject);
			Assert.Equal("100 gold", Game.Label("MailDetailWindow/Anchor/labContent"));
			// The detail's get button collects that mail only and closes the detail. Gold rises by
			// 100 both in the save and on the role.
			TapAndWait("MailDetailWindow/Anchor/btnGetAll");
			Game.Frames(2);
			Assert.Null(Object.FindObjectOfType<MailDetailWindow>());
			Assert.Equal(gold + 100, Game.Saved("gold"));
			Assert.Equal(gold + 100, RoleManager.Instance.roleBaseInfo.gold);
			Assert.Equal(new[] { "cash", "love" }, MailTitles());
			// The list's get-all button collects the two mails left and empties `mailList`. It
			// then shows GetGoodsWin.
			TapAndWait("MailWindow/Anchor/btnGetAll");
			Game.Frames(2);
			Assert.Empty(MailTitles());
			Assert.Empty(BrateLix.Scene.Mail.MailManager.Instance.mailList);
			Assert.Equal(cash + 20, Game.Saved("cash"));
			Assert.Equal(love + 5, Game.Saved("love"));
			Assert.NotNull(Object.FindObjectOfType<GetGoodsWin>());
		}

		static void OpenFriends()
		{
			TapAndWait("HomeInfoWindow/Anchor/btnFriend");
			Assert.NotNull(Object.FindObjectOfType<FriendWindow>());
		}

		static void AlphaArrives()
		{
			NewPlayer("Alpha");
			OpenFriends();
			Assert.Empty(FriendManager.Instance.friendList);
		}

		static void BravoFindsAlphaAndApplies()
		{
			NewPlayer("Bravo");
			OpenFriends();
			// The partial key "alp" still finds Alpha, and the searcher's own name is not listed.
			Search("alp");
			Assert.NotNull(Item("Alpha"));
			Assert.Null(Item("Bravo"));
			TapAndWait(FRIEND + "tabs/btn4");
			TapAndWait(Item("Alpha").btnAdd.gameObject);
			// No tip after applying means the application went through.
			Assert.Null(Game.Tip());
		}

		static void AlphaAcceptsAndGivesLove()
		{
			Game.ReturnHome(false);
			OpenFriends();
			// The apply tab carries a notice while an application is waiting.
			Assert.True(Player.Screen.Find(FRIEND + "tabs/btn3").GetComponent<NoticeItem>().isNotice);
			TapAndWait(FRIEND + "tabs/btn3");
			FriendItem bravo = Item("Bravo");
			Assert.NotNull(bravo);
			// In the apply tab, tapping the row's `btnViewInfo` accepts the application, as the
			// friend list check below shows.
			TapAndWait(bravo.btnViewInfo.gameObject);
			Assert.Contains(FriendManager.Instance.friendList.Values, f => f.nickname == "Bravo");
			TapAndWait(FRIEND + "tabs/btn1");
			TapAndWait(Item("Bravo").btnGive.gameObject);
			// The second give in a row shows a tip, and the server counts only one love.
			TapAndWait(Item("Bravo").btnGive.gameObject);
			Assert.NotNull(Game.Tip());
		}

		static void Search(string key)
		{
			TapAndWait(FRIEND + "tabs/btn2");
			Player.Screen.Find(FRIEND + "searchList/Input").GetComponent<UIInput>().value = key;
			TapAndWait(FRIEND + "searchList/Input/btnSearch");
		}

		static void BravoSeesAlphaThenDeletesAndApplies()
		{
			Game.ReturnHome(false);
			TapAndWait("HomeInfoWindow/Anchor/btnArena");
			TapAndWait("ArenaWindow/Anchor/List/tabs/btn2");
			// The ranking tab lists both new players by name.
			string[] ranked = Object.FindObjectOfType<ArenaWindow>().listContent.GetComponentsInChildren<UILabel>().Where(l => l.name == "labName").Select(l => l.text).ToArray();
			Assert.Contains("Alpha", ranked);
			Assert.Contains("Bravo", ranked);
			TapAndWait("MainInfoWindow/Anchor/windInfo/btnBack");
			OpenFriends();
			Assert.Contains(FriendManager.Instance.friendList.Values, f => f.nickname == "Alpha");
			Search("Alpha");
			TapAndWait(Item("Alpha").btnAdd.gameObject);
			// The server refuses an application to someone who is already a friend.
			Assert.Equal("You are friends already.", Game.Tip());
			TapAndWait(FRIEND + "tabs/btn1");
			// In the friend tab, the row's `btnViewInfo` asks for confirmation, and OK deletes the
			// friend on both sides.
			TapAndWait(Item("Alpha").btnViewInfo.gameObject);
			TapAndWait("AlertWin/Anchor/OkBtn");
			Assert.Empty(FriendManager.Instance.friendList);
			Assert.Null(Item("Alpha"));
			Search("Alpha");
			// A new application after the delete goes through, for Alpha to refuse in the next
			// run.
			TapAndWait(Item("Alpha").btnAdd.gameObject);
		}

		static void AlphaRefuses()
		{
			Game.ReturnHome(false);
			OpenFriends();
			Assert.Empty(FriendManager.Instance.friendList);
			TapAndWait(FRIEND + "tabs/btn3");
			// In the apply tab, the row's `btnGive` with OK refuses the application, which empties
			// `applyList`.
			TapAndWait(Item("Bravo").btnGive.gameObject);
			TapAndWait("AlertWin/Anchor/OkBtn");
			Assert.Empty(FriendManager.Instance.applyList);
			Assert.Null(Item("Bravo"));
		}
	}
}
