/*
 * UI tests of the home scene, driven through the `Game` and `Player.Screen` helpers. Each [Fact]
 * runs a static body through `Isolated.Run`, so every body starts a freshly loaded program with
 * its own static state. Two-phase tests pass the data folder returned by the first run into the
 * second, so the second program reads what the first one saved locally. `Close` is the shared way
 * to dismiss a window and check that it went away.
 */
using BralaVio.FightCorpse.Configs;
using BralaVio.FightCorpse.HUD.Windows;
using BralaVio.FightCorpse.Scene.NewStep;
using BralaVio.FightCorpse.Scene.OpenFunction;
using BrateLix.HUD.Windows;
using BrateLix.Local;
using BrateLix.Local.DB;
using BrateLix.Scene;
using BrateLix.Scene.Characters;
using BrateLix.Scene.VO.Player;
using UnityEngine;
using Welrinex.GameBase.SDK;
using Xunit;

namespace BralaVio.Tests
{
	public class HomeTests
	{
		// Closes the window by the top bar's back button when it is a full-screen one, else by its own close button.
		static void Close(string window)
		{
			// The window's `isFullWin` flag decides which control closes it, because full-screen
			// windows have their back button on the top bar rather than on themselves.
			BaseWindow w = Player.Screen.Find(window).GetComponent<BaseWindow>();
			if (w.isFullWin)
			{
				Game.Tap("MainInfoWindow/Anchor/windInfo/btnBack");
			}
			else
			{
				Assert.True(UICamera.Tap(w.closeBtn.gameObject));
			}
			// Allows 20 frames for the close to take effect before checking that the window has
			// gone.
			Game.Frames(20);
			Assert.False(Game.Open(window), window + " still open");
		}

		// A new player at home: the guide's first step, each building and side button open at level 1, the top bar and its buttons.
		[Fact]
		public void NewPlayerAtHomeTapsTheGuideBuildingsSideButtonsAndTopBar()
		{
			// `Run` gets no data folder here, so `AtHome` starts with a new empty one, as a first
			// launch would.
			Isolated.Run(typeof(HomeTests), nameof(AtHome));
		}

		static void AtHome()
		{
			Game.StartAtHome();
			// While the first guide step is showing, the VIP offer stays closed.
			Assert.Equal("欢迎来到基地，点击屏幕继续", Game.Label("NewStepWindow/anchorMessage/message/labMessage"));
			Assert.False(Game.Open("VipWindow"));
			// One tap on the guide's hand ends the guide: its window closes and `IsNewStep` turns
			// false.
			Game.Tap("NewStepWindow/anchorHand/offset/go/btnClick");
			Assert.False(Game.Open("NewStepWindow"));
			Assert.False(NewStepManager.Instance.IsNewStep());

			// Pairs of entries: a building name at each even index and the window it opens at the
			// next odd index. For example, i = 0 taps "ditu01" and expects "WorldMap". The array
			// must have an even length, or `buildings[i + 1]` goes out of range.
			string[] buildings = { "ditu01", "WorldMap", "shubao01", "BagBgWindow", "zuozi02", "BetWindow", "gongzuotai01", "EquipPolishWindow",
				"jiazi01", "MaterialWindow", "wangge01", "WeaponWindow", "qiangba", "SkillWindow", "beizi01", "FriendWindow",
				"yifugui01", "TuJianWindow" };
			for (int i = 0; i < buildings.Length; i += 2)
			{
				Game.TapBuilding(buildings[i]);
				Assert.True(Game.Open(buildings[i + 1]), buildings[i] + " opened no " + buildings[i + 1]);
				Close(buildings[i + 1]);
			}
			// This building opens no window and only shows a tip.
			Game.TapBuilding("shadai01");
			Assert.Equal("功能暂未开放，敬请期待", Game.Tip());

			// Same pair layout as the buildings: a button under HomeInfoWindow/Anchor, then the
			// window it opens.
			string[] side = { "btnChat", "ChatWindow", "btnShop", "ShopWindow", "btnChongZhi", "CashShopWindow", "btnArena", "ArenaWindow",
				"btnTask", "TaskWindow", "btnMail", "MailWindow", "btnDialyCheck", "DialyCheckWindow", "btnFriend", "FriendWindow" };
			for (int i = 0; i < side.Length; i += 2)
			{
				Game.Tap("HomeInfoWindow/Anchor/" + side[i]);
				// Unlike the building loop, this loop waits 20 frames after each tap before
				// checking the window.
				Game.Frames(20);
				Assert.True(Game.Open(side[i + 1]), side[i] + " opened no " + side[i + 1]);
				Close(side[i + 1]);
			}

			// The labels are compared with the role's own values, so the test does not fix the
			// starting gold, cash or energy. Only the level is fixed, at 1.
			PlayerBaseVo role = RoleManager.Instance.roleBaseInfo;
			Assert.Equal(role.name, Game.Label("MainInfoWindow/Anchor/playerInfo/labName"));
			Assert.Equal("Lv1", Game.Label("MainInfoWindow/Anchor/playerInfo/labLevel"));
			Assert.Equal(role.gold.ToString(), Game.Label("MainInfoWindow/Anchor/valueInfo/gold/labValue"));
			Assert.Equal(role.cash.ToString(), Game.Label("MainInfoWindow/Anchor/valueInfo/cash/labValue"));
			// Energy is shown as current and maximum joined by "/".
			Assert.Equal(role.energy + "/" + role.max_energy, Game.Label("MainInfoWindow/Anchor/valueInfo/energy/labValue"));
			Game.Tap("MainInfoWindow/Anchor/valueInfo/gold/btnAdd");
			Assert.True(Game.Open("JinBiLiBao"));
			Close("JinBiLiBao");
			Game.Tap("MainInfoWindow/Anchor/valueInfo/cash/btnAdd");
			Assert.True(Game.Open("CashShopWindow"));
			Close("CashShopWindow");
			// The energy add button opens the shop at `startIndex` 1, so the check reads that
			// field instead of a window name.
			Game.Tap("MainInfoWindow/Anchor/valueInfo/energy/btnAdd");
			Assert.Equal(1, Player.Screen.Find("ShopWindow").GetComponent<ShopWindow>().startIndex);
			Close("ShopWindow");
			// Tapping the player panel opens BagBgWindow with a PlayerInfoWindow inside it. That
			// window's name label ends with the role name.
			Game.Tap("MainInfoWindow/Anchor/playerInfo");
			Game.Frames(20);
			Assert.True(Game.Open("BagBgWindow"));
			Assert.EndsWith(role.name, Player.Screen.Find("PlayerInfoWindow").GetComponent<PlayerInfoWindow>().labName.text);
			Close("BagBgWindow");
			Game.Tap("MainInfoWindow/Anchor/btnSetting");
			// SettingWindow is left open, and the program is unloaded when the body returns.
			Assert.True(Game.Open("SettingWindow"));
		}

		// A building whose function the player's level has not reached shows the level it opens at, and opens nothing.
		[Fact]
		public void ALockedBuildingShowsItsOpeningLevel()
		{
			Isolated.Run(typeof(HomeTests), nameof(LockedBuilding));
		}

		static void LockedBuilding()
		{
			Game.StartAtHome();
			Game.Tap("NewStepWindow/anchorHand/offset/go/btnClick");
			// `CurrentSence` has to be cast to the home scene to reach `titleList`. The strengthen
			// building's title already shows its opening level before any tap.
			Assert.Equal("3级开放", ((BralaVio.FightCorpse.Scene.HomeScene)SceneManager.Instance.CurrentSence).titleList["HOME_TILE_STREN"].txtTitle.text);
			Game.TapBuilding("daojuxiangzi");
			Assert.Equal("3级开放", Game.Tip());
			Assert.False(Game.Open("SelEquipStrenWindow"));
		}

		// The sound switches of the settings are kept for the next run.
		[Fact]
		public void SoundSwitchesAreKeptForTheNextRun()
		{
			// The data folder returned by the first run is handed to the second, so the second run
			// starts with the settings that were saved.
			string data = Isolated.Run(typeof(HomeTests), nameof(SwitchSoundsOff));
			Isolated.Run(typeof(HomeTests), nameof(SoundsStayOff), data);
		}

		static void SwitchSoundsOff()
		{
			Game.StartAtHome();
			Game.Tap("NewStepWindow/anchorHand/offset/go/btnClick");
			Game.Tap("MainInfoWindow/Anchor/btnSetting");
			// One tap on each button switches its sound off. The background button then shows its
			// OFF child, and the effects button hides its ON child.
			Game.Tap("SettingWindow/Anchor/btnBGMusic");
			Game.Tap("SettingWindow/Anchor/btnMusic");
			Assert.True(Game.Open("SettingWindow/Anchor/btnBGMusic/OFF"));
			Assert.False(Game.Open("SettingWindow/Anchor/btnMusic/ON"));
		}

		static void SoundsStayOff()
		{
			// `Start` here, without going home, is enough: after 5 frames `SoundManager` already
			// holds the saved switches.
			Game.Start();
			Game.Frames(5);
			Assert.True(SoundManager.Instance.StopBg);
			Assert.True(SoundManager.Instance.StopEffect);
		}

		// A returning player past the guide: the local save read again, energy restored for the time away, the VIP offer,
		// then the daily check-in.
		[Fact]
		public void AReturningPlayerGetsEnergyBackThenTheVipOfferThenTheCheckIn()
		{
			// `NewPlayer` only reaches home, which leaves a local save in a new folder for the
			// second run to edit.
			string data = Isolated.Run(typeof(HomeTests), nameof(NewPlayer));
			Isolated.Run(typeof(HomeTests), nameof(ReturnAfterTenMinutes), data);
		}

		static void NewPlayer()
		{
			Game.StartAtHome();
		}

		static void ReturnAfterTenMinutes()
		{
			// `StartScreen` stops at the start window, so the stored player model can be edited
			// before the game reads it on start.
			Game.StartScreen();
			MData player = BaseModle.StaticM("player");
			string name = (string)player["nickname"];
			// Marks the guide as finished, so no guide window opens on return.
			player["newstep"] = NEW_STEP.STEP_END;
			player["energy"] = 10;
			// Seconds since the Unix epoch, minus 600. Subtracting the epoch converted to local
			// time from the local now gives that count, so the last energy time lies ten minutes
			// back.
			player["energy_time"] = (int)(System.DateTime.Now - new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc).ToLocalTime()).TotalSeconds - 600;
			Game.Tap("StartWindow/Anchor/satrtGameBtn");
			Game.AtHome();
			Assert.Equal(name, RoleManager.Instance.roleBaseInfo.name);
			// The stored 10 energy plus 2 for the 600 seconds away gives 12. The label begins with
			// "12/52 " and has more text after the space.
			Assert.Equal(12, RoleManager.Instance.roleBaseInfo.energy);
			Assert.StartsWith("12/52 ", Game.Label("MainInfoWindow/Anchor/valueInfo/energy/labValue"));
			Assert.False(Game.Open("NewStepWindow"));
			// The VIP offer comes first. The check-in opens only once the offer is closed.
			Assert.True(Game.Open("VipWindow"));
			Assert.False(Game.Open("DialyCheckWindow"));
			Close("VipWindow");
			Assert.True(Game.Open("DialyCheckWindow"));
		}

		// A level-up at a dungeon's result (its pop-up), then back home, once the dungeon list and world map that reopen are
		// closed, the unlock of the function that level opens: its side button appears.
		[Fact]
		public void ALevelUpOpensTheSideButtonOfTheFunctionItUnlocks()
		{
			string data = Isolated.Run(typeof(HomeTests), nameof(NewPlayer));
			Isolated.Run(typeof(HomeTests), nameof(LevelUp), data);
		}

		static void LevelUp()
		{
			Game.StartScreen();
			BaseModle.StaticM("player")["newstep"] = NEW_STEP.STEP_END;
			// Guide done and exp set to 90, so that the one fight below raises the player to level
			// 2.
			BaseModle.StaticM("player")["exp"] = 90;
			Game.Tap("StartWindow/Anchor/satrtGameBtn");
			Game.AtHome();
			// A returning player gets the VIP offer and then the check-in, so both are closed in
			// that order.
			Close("VipWindow");
			Close("DialyCheckWindow");
			// At level 1 the challenge side button is not shown.
			Assert.False(Game.Open("HomeInfoWindow/Anchor/btnChallenge"));

			Game.EnterDungeon(1, 101);
			// The fight is run until the level-up pop-up opens on the result screen.
			DungeonTests.Fight(() => Game.Open("PlayerLevelUpWin"));
			Assert.Equal("Lv.2", Player.Screen.Find("PlayerLevelUpWin").GetComponent<PlayerLevelUpWin>().labNewLevel.text);
			Close("PlayerLevelUpWin");
			Game.Tap("FightOverPanel/Anchor/offset/buttons/back");
			Game.AtHome();
			// Back home, the dungeon list and the world map reopen, and the unlock waits: the
			// button is still hidden until both are closed.
			Assert.False(Game.Open("HomeInfoWindow/Anchor/btnChallenge"));
			Close("FuBenWindow");
			Close("WorldMap");
			// Once the two windows close, LockHomeWindow appears with the button. After 60 frames
			// it is gone, and the function is marked open.
			Assert.True(Game.Open("LockHomeWindow"));
			Assert.True(Game.Open("HomeInfoWindow/Anchor/btnChallenge"));
			Game.Frames(60);
			Assert.False(Game.Open("LockHomeWindow"));
			Assert.True(OpenFunctionManager.Instance.GetFuncitonLockVO(FUNCTIONID.CHALLENG).isOpen);
		}
	}
}
