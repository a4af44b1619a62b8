using BrateLix.Local;
using BrateLix.Local.DB;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.Characters;
using UnityEngine;
using Xunit;
using static BralaVio.Tests.BagTests;

namespace BralaVio.Tests
{
	// Strengthen (materials and cash), up-star, polish (material, cash, apply).
	public class EquipTests
	{
		const string Stren = "StrengthenWindow/Anchor/";
		const string Polish = "EquipPolishWindow/Anchor/polish_content/offset/";

		static int Gold { get { return RoleManager.Instance.roleBaseInfo.gold; } }
		static int Cash { get { return RoleManager.Instance.roleBaseInfo.cash; } }

		// The starting weapon (equipped), from its tip in the bag (the strengthen building opens at level 3): refused below
		// the player's level, then by materials+gold (success or a failure that still spends them) and by cash; without gold
		// or cash it is refused and nothing is spent.
		[Fact]
		public void StrengthenWithMaterialsAndCashAndItsRefusals()
		{
			Isolated.Run(typeof(EquipTests), nameof(StrengthenBody));
		}

		static void StrengthenBody()
		{
			Game.StartAtHome();
			Give(1, 106);
			Game.TapBuilding("shubao01");
			Game.Tap("BagBgWindow/Anchor/offset/playerUI/gun1/WeaponItem");
			Game.Tap("WeaponTip/Anchor_TOP/buttons/btn1");
			int id = Goods(30001).id;
			int gold = Gold, stones = Num(10010);
			Game.Tap(Stren + "btnStreng1");
			Game.Settle();
			Game.Frames(50);
			Assert.Equal(gold, Gold);
			Assert.Equal(stones, Num(10010));
			Assert.Equal("0", SavedGoods(id)["stren_num"].ToString());

			LocalManager.Instance.UpdatePlayer("level", "10");
			int fails = 0, wins = 0;
			for (int i = 0; i < 8 && (fails == 0 || wins == 0); i++)
			{
				int before = int.Parse(SavedGoods(id)["stren_num"].ToString());
				while (Num(10010) < before + 1) Give(1, 106);
				gold = Gold; stones = Num(10010);
				Game.Tap(Stren + "btnStreng1");
				Game.Settle();
				Game.Frames(50);
				int after = int.Parse(SavedGoods(id)["stren_num"].ToString());
				Assert.Equal(gold - 100 * (before + 1), Gold);
				Assert.Equal(stones - (before + 1), Num(10010));
				if (after == before) fails++; else { Assert.Equal(before + 1, after); wins++; }
			}
			Assert.True(fails > 0 && wins > 0, "fails " + fails + " wins " + wins);
			int n = int.Parse(SavedGoods(id)["stren_num"].ToString()), cash = Cash, atk = RoleManager.Instance.roleBaseInfo.attack;
			SavedGoods(id)["randpro"] = "attack|3000,hp|10";	// the level-10 attack cap is 3000: attack keeps its value
			Game.Tap(Stren + "btnStreng2");
			Game.Settle();
			Game.Frames(50);
			Assert.Equal("attack|3000,hp|11", SavedGoods(id)["randpro"].ToString());
			Assert.Equal(cash - 5 * (n + 1), Cash);
			Assert.Equal(cash - 5 * (n + 1), Game.Saved("cash"));
			Assert.Equal((n + 1).ToString(), SavedGoods(id)["stren_num"].ToString());
			Assert.True(RoleManager.Instance.roleBaseInfo.attack > atk);

			LocalManager.Instance.UpdatePlayer("gold", "0");
			LocalManager.Instance.UpdatePlayer("cash", "0");
			stones = Num(10010);
			Game.Tap(Stren + "btnStreng1");
			Game.Settle();
			Game.Frames(50);
			Game.Tap(Stren + "btnStreng2");
			Game.Settle();
			Game.Frames(50);
			Assert.Equal((n + 1).ToString(), SavedGoods(id)["stren_num"].ToString());
			Assert.Equal(stones, Num(10010));
			Assert.Empty(PlayerLoop.exceptions);
		}

		// Up-star from the body weapon's tip spends the star stone; without one it is refused. Polish: material
		// polish without enough stones is refused, cash polish spends cash and offers new properties, apply keeps them.
		[Fact]
		public void UpStarAndPolish()
		{
			Isolated.Run(typeof(EquipTests), nameof(UpStarPolishBody));
		}

		static void UpStarPolishBody()
		{
			Game.StartAtHome();
			Give(4, 403, 404);
			int id = Goods(30001).id;
			Game.TapBuilding("shubao01");
			Game.Tap("BagBgWindow/Anchor/offset/playerUI/gun1/WeaponItem");
			Game.Tap("WeaponTip/Anchor_TOP/buttons/btn3");
			Game.Tap("UpStarWindow/Anchor/offset/btnOK");
			Game.Settle();
			Assert.Equal("2", SavedGoods(id)["star"].ToString());
			Assert.Equal(0, Num(10012));
			Game.Tap("UpStarWindow/Anchor/offset/btnOK");
			Game.Settle();
			Assert.Equal("2", SavedGoods(id)["star"].ToString());
			Back();

			Game.TapBuilding("gongzuotai01");
			int cash = Cash;
			Game.Tap(Polish + "Bottom/material/btnTrain");
			Game.Settle();
			Assert.Equal(1, Num(10011));
			Assert.Equal("", SavedGoods(id)["new_polish_pro"].ToString());
			Game.Tap(Polish + "Bottom/cash/btnCTrain");
			Game.Settle();
			Assert.Equal(cash - 200, Cash);
			string offered = SavedGoods(id)["new_polish_pro"].ToString();
			Assert.NotEqual("", offered);
			Assert.NotEqual("无\n无\n", Game.Label(Polish + "up/rightPro/labNewMsg"));
			Game.Tap(Polish + "up/btnRepleace");
			Game.Settle();
			Assert.Equal(offered, SavedGoods(id)["polish_pro"].ToString());
			Assert.NotEqual("无\n无\n", Game.Label(Polish + "up/leftPro/labNowMsg"));
			// a second polish applied takes the place of the first one's properties, on disk too
			LocalManager.Instance.UpdatePlayer("cash", "1000");
			Game.Tap(Polish + "Bottom/cash/btnCTrain");
			Game.Settle();
			Game.Tap(Polish + "up/btnRepleace");
			Game.Settle();
			MData rows = BaseModle.M_DB("goods_attribute");
			int polishRows = 0;
			for (int i = 0; i < rows.Count; i++) if (rows[i]["gid"].ToString() == id.ToString() && rows[i]["type"].ToString() == "2") polishRows++;
			Assert.Equal(SavedGoods(id)["polish_pro"].ToString().Split(',').Length, polishRows);
			Assert.Empty(PlayerLoop.exceptions);
		}
	}
}
