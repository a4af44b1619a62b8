using System;
using System.Collections.Generic;
using System.Linq;
using BralaVio.FightCorpse.HUD.Windows;
using BralaVio.FightCorpse.Scene;
using BrateLix.Scene;
using BrateLix.Scene.Characters;
using BrateLix.Scene.Map;
using BrateLix.Scene.VO.map;
using BralaVio.FightCorpse.Scene.Characters.OtherPlayer;
using BralaVio.FightCorpse.Scene.Characters.Player;
using UnityEngine;
using Xunit;

namespace BralaVio.Tests
{
	public class DungeonTests
	{
		static MapVO Map(int city, int map)
		{
			return MapManager.Instance.GetCityVOById(city).GetMapVo(map);
		}

		// Runs the fight with the attack stick held (NGUI's press on its thumb) until done() holds.
		internal static void Fight(Func<bool> done)
		{
			Player.Screen.Find("Joystick/Anchor_BottomRight/joystickAttack/thumb").SendMessage("OnPress", true);
			Game.RunUntil(done, 20000);
			Game.Frames(2);
		}

		static void FightUntil(string window)
		{
			Fight(() => Game.Open(window));
		}

		// A new player: the world map (the limited-time city opens at level 3), the first city's dungeon list and details, its
		// difficulty choice, the first dungeon fought by hand to its end (auto-fight refused until it is passed; waves, the
		// second area and its boss, drops), the result with its rewards; back home.
		[Fact]
		public void FirstDungeonFromTheWorldMapToItsResult()
		{
			Isolated.Run(typeof(DungeonTests), nameof(FirstDungeon));
		}

		internal static void FirstDungeon()
		{
			Game.StartAtHome();
			Game.Tap("NewStepWindow/anchorHand/offset/go/btnClick");
			Game.TapBuilding("ditu01");
			Assert.Equal("废弃城区", Game.Label("WorldMap/Anchor/cities/city1/labName"));
			Assert.Equal("3级开放", Game.Label("WorldMap/Anchor/cities/city9999/labName"));
			Game.Tap("WorldMap/Anchor/cities/city1");
			Assert.Equal("废弃城区", Game.Label("FuBenWindow/Anchor_Left/MapList/top/titleTxt"));
			Assert.Equal("废弃工厂", Game.Label("FuBenWindow/Anchor_Left/MapInfo/labName"));
			Assert.Equal("52/52", Game.Label("FuBenWindow/Anchor_Left/MapInfo/Power/labPower"));
			Assert.Equal(1, Map(1, 101).status_1);
			Assert.Equal(0, Map(1, 102).status_1);
			Game.Tap("FuBenWindow/Anchor_Left/MapList/top/btnModel");
			Assert.False(Player.Screen.Find("FuBenModelWindow/models/model2").GetComponent<UIButton>().enabled);
			Game.Tap("FuBenModelWindow/models/model1");
			Assert.False(Game.Open("FuBenModelWindow"));
			Game.Tap("FuBenWindow/Anchor_Left/MapInfo/btnStart");
			Game.InDungeon();
			Assert.Equal(52, Game.Role.energy);
			Game.Tap("ControlPanelWindow/Anchor_BottomLeft/btnAutoAttack");
			Assert.False(((PlayerCharacter)SceneManager.Instance.CurrentSence.Player).isAutoFlight);
			Assert.Equal("通关该副本后开启自动战斗", Game.Label("FlowFontTips/labMsg"));
			int gold = Game.Role.gold;
			FightUntil("FightOverPanel/Anchor/offset/buttons/back");
			Assert.NotEqual("0", Game.Label("ControlPanelWindow/Anchor_TopRight/gold/labValue"));
			Assert.Equal(20, Game.Role.exp);
			Assert.Equal(2, Map(1, 101).status_1);
			Assert.Equal(1, Map(1, 102).status_1);
			Assert.True(Game.Role.gold >= gold + 100);
			Game.Tap("FightOverPanel/Anchor/offset/buttons/back");
			Game.AtHome();
			Assert.Equal("准备好了，出发去战斗吧", Game.Label("NewStepWindow/anchorMessage/message/labMessage"));
		}

		// The same player on a new run: the first dungeon again on auto-fight, once more, paused and left; the second
		// dungeon to its card flip, its three stars opening the second city; the first city's star reward. Then the
		// second city's dungeon: no city follows it, and its result comes all the same.
		[Fact]
		public void AutoOnceMoreQuitCardFlipNextCityStarRewardAndTheLastCity()
		{
			string data = Isolated.Run(typeof(DungeonTests), nameof(FirstDungeon));
			Isolated.Run(typeof(DungeonTests), nameof(SecondDungeon), data);
			Isolated.Run(typeof(DungeonTests), nameof(LastCity), data);
		}

		internal static void SecondDungeon()
		{
			Game.ReturnHome();
			Game.Tap("NewStepWindow/anchorHand/offset/go/btnClick");
			Game.EnterDungeon(1, 101);
			Game.Tap("ControlPanelWindow/Anchor_BottomLeft/btnAutoAttack");
			Assert.True(((PlayerCharacter)SceneManager.Instance.CurrentSence.Player).isAutoFlight);
			Game.RunUntil(() => Game.Open("FightOverPanel/Anchor/offset/buttons/OneMore"), 20000);
			Assert.Equal(40, Game.Role.exp);
			Game.Tap("FightOverPanel/Anchor/offset/buttons/OneMore");
			Game.RunUntil(() => !Game.Open("FightOverPanel") && BralaVio.FightCorpse.Scene.State.BaseAIController.monsterList.Count > 0, 2000);
			Game.Tap("ControlPanelWindow/Anchor_TopRight/btnFuBen");
			Assert.Equal(0f, Time.timeScale);
			Game.Tap("ExitWindow/Anchor/btnContinue");
			Assert.Equal(1f, Time.timeScale);
			Game.Tap("ControlPanelWindow/Anchor_TopRight/btnFuBen");
			Game.Tap("ExitWindow/Anchor/btnExit");
			Game.AtHome();
			Assert.Equal(40, Game.Role.exp);
			Game.EnterDungeon(1, 102);
			FightUntil("DRemake");
			Game.Tap("DRemake/Anchor/items/item3");
			Game.RunUntil(() => Game.Open("GetGoodsWin"));
			Game.Tap("DRemake/Anchor/btnClose");
			Game.RunUntil(() => Game.Open("FightOverPanel/Anchor/offset/buttons/back"));
			Assert.Equal(2, Map(1, 102).status_1);
			Assert.Equal(3, Map(1, 102).star_1);
			Assert.True(MapManager.Instance.GetCityVOById(2).isOpened);
			Assert.Equal(1, Map(2, 201).status_1);
			Game.Tap("FightOverPanel/Anchor/offset/buttons/back");
			Game.AtHome();
			Game.TapBuilding("ditu01");
			Game.Tap("WorldMap/Anchor/cities/city1");
			Game.Tap("FuBenWindow/Anchor_Left/MapList/top/btnAward");
			Assert.Equal("6/18", Game.Label("FuBenAwardWindow/Anchor/sliderProg/labProg"));
			int cash = Game.Role.cash;
			Game.Tap("FuBenAwardWindow/Anchor/ListView/ListContent/FubenAwardItem(Clone)/btnAward");
			Game.RunUntil(() => Game.Open("GetGoodsWin"));
			Assert.Equal(cash + 60, Game.Role.cash);
		}

		// After the guide entering costs energy; the player dies, revives once paid, dies again and leaves for home;
		// too little energy refuses the next entry.
		[Fact]
		public void EntryCostsEnergyDeathRevivesOrLeavesAndTooLittleEnergyRefusesEntry()
		{
			Isolated.Run(typeof(DungeonTests), nameof(EnergyAndDeath));
		}

		static void Die()
		{
			SceneManager.Instance.CurrentSence.Player.DataVo.hp = 1;
			Player.Screen.Find("Joystick/Anchor_BottomRight/joystickAttack/thumb").SendMessage("OnPress", false);
			Game.RunUntil(() => Game.Open("ReLifePanel/Anchor/btnOk"), 3000);
		}

		static void EnergyAndDeath()
		{
			Game.StartAtHome();
			Game.Tap("NewStepWindow/anchorHand/offset/go/btnClick");
			BrateLix.Local.DB.MData save = BrateLix.Local.BaseModle.StaticM("player");
			save["newstep"] = 9999;
			save["energy"] = 7;
			save["energy_time"] = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
			Game.EnterDungeon(1, 101);
			Assert.Equal(2, Game.Role.energy);
			Die();
			Game.Tap("ReLifePanel/Anchor/btnOk");
			Assert.True(Game.Open("ReLifePanel"));
			GameObject.Find("GameMain").SendMessage("PayComplete", "14");
			Game.RunUntil(() => !Game.Open("ReLifePanel") && Game.Open("GetGoodsWin"));
			Assert.False(SceneManager.Instance.CurrentSence.Player.IsDeath);
			Game.Tap("GetGoodsWin/clickbg");
			Die();
			Game.Tap("ReLifePanel/Anchor/btnCancel");
			Game.AtHome();
			Game.TapBuilding("ditu01");
			Game.Tap("WorldMap/Anchor/cities/city1");
			Game.Tap("FuBenWindow/Anchor_Left/MapInfo/btnStart");
			Game.Frames(30);
			Assert.Equal("体力不足", Game.Tip());
			Assert.IsType<HomeScene>(SceneManager.Instance.CurrentSence);
		}

		static void LastCity()
		{
			Game.ReturnHome();
			Game.EnterDungeon(2, 201);
			FightUntil("DRemake");
			Game.Tap("DRemake/Anchor/btnClose");
			Game.RunUntil(() => Game.Open("FightOverPanel/Anchor/offset/buttons/back"));
			Assert.Equal(2, Map(2, 201).status_1);
			Assert.Null(MapManager.Instance.GetCityVOById(3));
		}

		// A friend helper: a player without VIP is offered the VIP window; a VIP player picks a friend from the list (from the
		// game server), the friend's data comes with the entry and the friend fights along in the dungeon.
		[Fact]
		public void FriendHelperNeedsVipAndAVipPlayerTakesAFriendAlong()
		{
			GameServer.Server server = Game.Host();
			try
			{
				Isolated.Run(typeof(DungeonTests), nameof(FriendArrives));
				string data = Isolated.Run(typeof(DungeonTests), nameof(HelperWithoutVip));
				GameServer.Player alpha = server.State.players.Single(p => GameServer.State.Str(p.info, "nickname") == "Alpha");
				GameServer.Player bravo = server.State.players.Single(p => GameServer.State.Str(p.info, "nickname") == "Bravo");
				alpha.friends.Add(bravo.uid);
				bravo.friends.Add(alpha.uid);
				Isolated.Run(typeof(DungeonTests), nameof(HelperWithVip), data);
				Assert.True(bravo.helped.ContainsKey(alpha.uid));
			}
			finally
			{
				server.Stop();
			}
		}

		static void FriendArrives()
		{
			SocialTests.NewPlayer("Alpha");
		}

		static void HelperWithoutVip()
		{
			SocialTests.NewPlayer("Bravo");
			Game.Tap("NewStepWindow/anchorHand/offset/go/btnClick");
			Game.TapBuilding("ditu01");
			Game.Tap("WorldMap/Anchor/cities/city1");
			Game.Tap("FuBenWindow/Anchor_Left/MapInfo/filghtFriend");
			Assert.Equal("好友助战是VIP特权，是否开通VIP？", Game.Label("AlertWin/Anchor/labMessage"));
			Game.Tap("AlertWin/Anchor/OkBtn");
			Assert.True(Game.Open("VipWindow"));
		}

		static void HelperWithVip()
		{
			BrateLix.Local.BaseModle.StaticM("player")["vip"] = 1;
			BrateLix.Local.BaseModle.StaticM("player")["newstep"] = 9999;
			Game.ReturnHome(false);
			Game.Tap("DialyCheckWindow/Anchor/btnClose");
			Assert.True(Game.Role.isVip);
			Game.TapBuilding("ditu01");
			Game.Tap("WorldMap/Anchor/cities/city1");
			Game.Tap("FuBenWindow/Anchor_Left/MapInfo/filghtFriend");
			Game.Settle();
			Game.Tap("SelectFriendWindow/Anchor/offset/friendList/ListView/ListContent/item_0");
			Assert.Equal("Alpha", BrateLix.Scene.Friend.FriendManager.Instance.fightFriendVO.nickname);
			Game.Tap("SelectFriendWindow/Anchor/offset/Anchor_TOP/offset/btnClose");
			Game.Tap("FuBenWindow/Anchor_Left/MapInfo/btnStart");
			Game.InDungeon();
			OtherPlayerCharacter friend = UnityEngine.Object.FindObjectOfType<OtherPlayerCharacter>();
			Assert.Equal("Alpha", friend.NickName);
			Assert.Null(BrateLix.Scene.Friend.FriendManager.Instance.fightFriendVO);
			// Bravo does not fire: the friend's shots bring the first monster down
			List<Character> monsters = BralaVio.FightCorpse.Scene.State.BaseAIController.monsterList;
			Game.RunUntil(() => monsters.Count > 0);
			Character monster = monsters[0];
			Game.RunUntil(() => monster.IsDeath, 900);
			Assert.False(friend.IsDeath);
		}
	}
}
