using System;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.HUD.Windows;
using BralaVio.FightCorpse.Scene;
using BralaVio.FightCorpse.VO.DialyCheck;
using BrateLix.Local;
using BrateLix.Net;
using BrateLix.Net.Command;
using BrateLix.Scene;
using BrateLix.Scene.Characters;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace BralaVio.Tests
{
	public class DailyTests
	{
		// The row the first check-in of this month gives (day 1), from the same date source the game keys check-in by.
		static BasicDialyCheckVO FirstRow()
		{
			foreach (BasicDialyCheckVO vo in DialyCheckManager.Instance.DialyCheckDic.Values)
				if (vo.year == DateTime.Now.Year && vo.month == DateTime.Now.Month && vo.day == 1) return vo;
			return null;
		}

		// Check-in from the home button gives day 1's reward; a second check-in the same day is refused.
		[Fact]
		public void CheckInOnceADayInOrder()
		{
			Isolated.Run(typeof(DailyTests), nameof(CheckIn));
		}

		static void CheckIn()
		{
			Game.StartAtHome();
			BasicDialyCheckVO row = FirstRow();
			Assert.True(row != null, "dialycheck.json has no rows for this month");
			Assert.Equal("1|1000", row.goods);
			int gold = Game.Saved("gold");
			Game.Tap("HomeInfoWindow/Anchor/btnDialyCheck");
			Game.Tap("DialyCheckWindow/Anchor/scroll/content/DialyCheckItem");
			Game.RunUntil(() => Object.FindObjectOfType<GetGoodsWin>() != null);
			Assert.Equal(gold + 1000, RoleManager.Instance.roleBaseInfo.gold);
			CCMD61000 again = new CCMD61000();
			again.id = int.Parse(row.year.ToString() + row.month + 2);
			NetManager.Instance.SendData(61000, again);
			Game.Frames(30);
			Assert.Equal(gold + 1000, Game.Saved("gold"));
			Assert.Equal(0, Game.Saved("cash") - RoleManager.Instance.roleBaseInfo.cash);
			Assert.Equal(1, BaseModle.StaticM("player_dialycheck").Count);
		}

		// A VIP gets the check-in reward twice over.
		[Fact]
		public void VipCheckInIsDouble()
		{
			Isolated.Run(typeof(DailyTests), nameof(VipCheckIn));
		}

		static void VipCheckIn()
		{
			Game.StartAtHome();
			BaseModle.StaticM("player")["vip"] = 1;
			int gold = Game.Saved("gold");
			Game.Tap("HomeInfoWindow/Anchor/btnDialyCheck");
			Game.Tap("DialyCheckWindow/Anchor/scroll/content/DialyCheckItem");
			Game.RunUntil(() => Game.Saved("gold") == gold + 2000);
		}

		// Bet draws from the home table: the tutorial draw is free; then one gold draw costs 1000 and gives goods; a ticket draw takes
		// a ticket and no gold; ten draws without the gold (9000) are refused with the gold pack offered.
		[Fact]
		public void BetDrawsOneTenAndWithMaterial()
		{
			Isolated.Run(typeof(DailyTests), nameof(Bet));
		}

		// Skips the drawn weapon's reveal until the draw buttons are back.
		internal static void SkipReveal()
		{
			Game.RunUntil(() => {
				Player.Screen.Tap("BetWindow/SelTypeAnchor/offset/btnSkip");
				Player.Screen.Tap("BetWindow/gunInfo");
				return Game.Open("BetWindow/SelTypeAnchor/offset/BetContent/betMaterialBtn");
			}, 600);
		}

		static void Bet()
		{
			Game.StartAtHome();
			Game.Tap("NewStepWindow/anchorHand/offset/go/btnClick");
			Game.TapBuilding("zuozi02");
			Game.Frames(10);
			int goods = BaseModle.StaticM("goods").Count;
			Game.Tap("BetWindow/SelTypeAnchor/offset/SelContent/btnGold");
			Game.Tap("BetWindow/SelTypeAnchor/offset/BetContent/betOneBtn");
			Game.RunUntil(() => ShopTests.Count(40000) == 1);
			Assert.Equal(5000, Game.Saved("gold"));
			SkipReveal();
			BaseModle.StaticM("player")["newstep"] = 9999;
			Game.Tap("BetWindow/SelTypeAnchor/offset/BetContent/betOneBtn");
			Game.RunUntil(() => RoleManager.Instance.roleBaseInfo.gold == 4000);
			Assert.True(BaseModle.StaticM("goods").Count > goods + 1);
			SkipReveal();
			int tickets = ShopTests.Count(10006);
			Game.Tap("BetWindow/SelTypeAnchor/offset/BetContent/betMaterialBtn");
			Game.RunUntil(() => ShopTests.Count(10006) == tickets - 1);
			Assert.Equal(4000, Game.Saved("gold"));
			SkipReveal();
			Game.Tap("BetWindow/SelTypeAnchor/offset/BetContent/betTenBtn");
			Game.RunUntil(() => Game.Open("JinBiLiBao"));
			Assert.Equal(4000, Game.Saved("gold"));
		}
	}
}
