using BrateLix.Local;
using BrateLix.Net;
using BrateLix.Net.Command;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.Characters;
using BrateLix.Scene.Skill;
using UnityEngine;
using Xunit;
using static BralaVio.Tests.BagTests;

namespace BralaVio.Tests
{
	// Mount, replace, unmount a weapon part; view skills, upgrade a skill.
	public class WeaponSkillTests
	{
		const string Holes = "WeaponWindow/WeaponPartPanle/Weapon/Holes/";

		// The two parts of the first city's 6-star award (dungeons 101 and 102 played, the award claimed): mount one in the
		// open hole, unmount it for 100 gold (shown and saved); a hole above the weapon's level is refused; unmounting without
		// the gold is refused. Replacing: the tip's replace lists the parts of the mounted one's kind, the chosen one goes in
		// after the confirmation and the old one does not come back to the bag.
		[Fact]
		public void MountAndUnmountAWeaponPart()
		{
			string data = Isolated.Run(typeof(DungeonTests), nameof(DungeonTests.FirstDungeon));
			Isolated.Run(typeof(DungeonTests), nameof(DungeonTests.SecondDungeon), data);
			Isolated.Run(typeof(WeaponSkillTests), nameof(PartBody), data);
		}

		static int Hole(int weapon)
		{
			return int.Parse(SavedGoods(weapon)["holes"].ToString().Split('|')[0]);
		}

		static void PartBody()
		{
			Game.ReturnHome();
			Game.TapBuilding("wangge01");
			Game.Tap(Holes + "0");
			Game.Tap("WeaponWindow/WeaponPartPanle/Parts/PartsList/scroll/table/0");
			Game.Tap("WeaponTip/Anchor_TOP/buttons/btn1");
			Game.Settle();
			int weapon = Goods(30001).id, part = Hole(weapon), second = Goods(31001).id;
			Assert.NotEqual(0, part);
			Assert.False(GoodsListManage.Instance.BackPackGoodsList.ContainsKey(part));

			int gold = RoleManager.Instance.roleBaseInfo.gold;
			Game.Tap(Holes + "0");
			Game.Tap("WeaponTip/Anchor_TOP/buttons/btn1");
			Game.Tap("AlertWin/Anchor/OkBtn");
			Game.Settle();
			Assert.True(GoodsListManage.Instance.BackPackGoodsList.ContainsKey(part));
			Assert.Equal("0", SavedGoods(weapon)["holes"].ToString().Split('|')[0]);
			Assert.Equal(gold - 100, RoleManager.Instance.roleBaseInfo.gold);
			Assert.Equal(gold - 100, Game.Saved("gold"));

			NetManager.Instance.SendData(15301, new CCMD15301 { type = 1, gid = weapon, pid = part, hole_num = 1 });
			Game.Settle();
			Assert.Equal("0", SavedGoods(weapon)["holes"].ToString().Split('|')[1]);
			Assert.True(GoodsListManage.Instance.BackPackGoodsList.ContainsKey(part));

			Game.Tap(Holes + "0");
			Game.Tap("WeaponWindow/WeaponPartPanle/Parts/PartsList/scroll/table/0");
			Game.Tap("WeaponTip/Anchor_TOP/buttons/btn1");
			Game.Settle();
			part = Hole(weapon);
			second = Goods(31001).id;
			LocalManager.Instance.UpdatePlayer("gold", "0");
			Game.Tap(Holes + "0");
			Game.Tap("WeaponTip/Anchor_TOP/buttons/btn1");
			Game.Tap("AlertWin/Anchor/OkBtn");
			Game.Settle();
			Assert.Equal(part, Hole(weapon));

			Game.Tap(Holes + "0");
			Game.Tap("WeaponTip/Anchor_TOP/buttons/btn3");
			Game.Tap("WeaponWindow/WeaponPartPanle/Parts/PartsList/scroll/table/0");
			Game.Tap("WeaponTip/Anchor_TOP/buttons/btn1");
			Assert.Equal("确定要替换该配件吗？", Game.Label("AlertWin/Anchor/labMessage"));
			Game.Tap("AlertWin/Anchor/OkBtn");
			Game.Settle();
			Assert.Equal(second, Hole(weapon));
			Assert.False(GoodsListManage.Instance.BackPackGoodsList.ContainsKey(second));
			Assert.False(GoodsListManage.Instance.BackPackGoodsList.ContainsKey(part));
			Assert.NotEqual("4", SavedGoods(part)["location"].ToString());
			Assert.Empty(PlayerLoop.exceptions);
		}

		// The tutorial draw (command 15300) gives the sniper rifle with its skill. The skill of the equipped weapon shows in the skill window; upgrading it above the player's level is refused,
		// within it costs the level's gold.
		[Fact]
		public void ViewAndUpgradeASkill()
		{
			Isolated.Run(typeof(WeaponSkillTests), nameof(SkillBody));
		}

		static void SkillBody()
		{
			Game.StartAtHome();
			NetManager.Instance.SendData(15300, new CCMD15300 { type = 1, num = 1 });
			Game.Settle();
			BagPackManager.Instance.EquipGoods(Goods(43100).id);
			Game.Settle();
			Game.TapBuilding("qiangba");
			Assert.Single(SkillManager.Instance.skillIds);
			Game.Tap("SkillWindow/Anchor/offset/left/aSkill/" + SkillManager.Instance.skillIds[0]);
			Assert.Equal("狙击", Game.Label("SkillWindow/Anchor/offset/right/labName"));
			SkillVoLevel(out int id, out int level);
			Assert.Equal(1, level);
			int gold = RoleManager.Instance.roleBaseInfo.gold;
			Game.Tap("SkillWindow/Anchor/offset/right/btnUpgrd");
			Game.Settle();
			SkillVoLevel(out id, out level);
			Assert.Equal(1, level);
			Assert.Equal(gold, Game.Saved("gold"));
			LocalManager.Instance.UpdatePlayer("level", "2");
			Game.Tap("SkillWindow/Anchor/offset/right/btnUpgrd");
			Game.Settle();
			SkillVoLevel(out id, out level);
			Assert.Equal(2, level);
			Assert.True(RoleManager.Instance.roleBaseInfo.gold < gold);
			Assert.Equal(RoleManager.Instance.roleBaseInfo.gold, Game.Saved("gold"));
			gold = RoleManager.Instance.roleBaseInfo.gold;
			Game.Tap("SkillWindow/Anchor/offset/right/btnUpgrd");
			Game.Settle();
			SkillVoLevel(out id, out level);
			Assert.Equal(2, level);
			Assert.Equal(gold, Game.Saved("gold"));
			Assert.Empty(PlayerLoop.exceptions);
		}

		static void SkillVoLevel(out int id, out int level)
		{
			id = SkillManager.Instance.skillIds[0];
			level = SkillManager.Instance.GetPlayerSkillById(id).level;
		}
	}
}
