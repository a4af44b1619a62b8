/*
 * These bag tests drive the running game as a player would. Each Fact runs its body through
 * Isolated.Run, and the body starts at home and gives goods through the game's own local drop and
 * command 30005. It then taps a home building to open a window and taps cells and buttons by their
 * scene paths. Results are checked both in the managers' in-memory goods lists and role info and
 * in the saved BaseModle.StaticM tables. Two of the bodies finish by checking that PlayerLoop
 * recorded no exceptions.
 */
using System.Collections.Generic;
using System.Linq;
using BralaVio.FightCorpse.HUD.Windows;
using BralaVio.FightCorpse.Scene;
using BrateLix.Local;
using BrateLix.Local.DB;
using BrateLix.Net;
using BrateLix.Net.Command;
using BrateLix.Scene;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.Characters;
using BrateLix.Scene.Mail;
using BrateLix.Scene.VO.BackPack;
using LitJson;
using UnityEngine;
using Xunit;

namespace BralaVio.Tests
{
	// The bag, its tip, equipping, selling, decomposing, composing materials, the collection reward.
	// Windows open by tapping the home buildings.
	public class BagTests
	{
		public const string Bag = "BagBgWindow/Anchor/offset/bagInfUI/";
		/// <summary>
		/// Cell + "0" is the first cell of the first page (weaponList0) of whatever tab is shown,
		/// so the same path serves every tab and both the sell and decompose modes.
		/// </summary>
		public const string Cell = Bag + "bagInfo/weaponBox/GoodsListView/ScrollView/PageGrid/weaponList0/";
		public const string Sel = "BagBgWindow/Anchor/offset/SelGoodsContent/";

		// Gives goods by the game's own drop-code path (LocalManager.MakeLocalDrop + command 30005).
		public static void Give(int dropId, params int[] items)
		{
			int code = LocalManager.Instance.MakeLocalDrop(dropId, new List<int>(items));
			// The drop code made locally is sent as a string field of the command, so the claim
			// goes through the same handler a real drop code would.
			NetManager.Instance.SendData(30005, new CCMD30005 { code = code.ToString() });
			Game.Settle();
		}

		public static void Back()
		{
			Game.Tap("MainInfoWindow/Anchor/windInfo/btnBack");
			Game.Frames(20);
		}

		public static GoodsInfo Goods(int goodsId)
		{
			// The bag is searched before the equipped list, and the first good with that goods id
			// wins. A good moved between them is still found, and its location tells where it is;
			// null means it is in neither, which the decompose check relies on.
			foreach (GoodsInfo g in GoodsListManage.Instance.BackPackGoodsList.Values) if (g.goods_id == goodsId) return g;
			foreach (GoodsInfo g in GoodsListManage.Instance.CurEquipGoodsList.Values) if (g.goods_id == goodsId) return g;
			return null;
		}

		public static int Num(int goodsId)
		{
			GoodsInfo g = Goods(goodsId);
			// An absent good counts 0. Only the first stack found is read, so several stacks of
			// one goods id give just that stack's num.
			return g == null ? 0 : g.num;
		}

		public static JsonData SavedGoods(int id)
		{
			MData goods = BaseModle.StaticM("goods");
			// The match is on the saved row's id, the instance id used as the bag key, not the
			// goods id. Both sides are compared as strings because the row holds JsonData.
			for (int i = 0; i < goods.Count; i++) if (goods[i]["id"].ToString() == id.ToString()) return goods[i];
			return null;
		}

		[Fact]
		public void BagTabsTipEquipSellAndDecompose()
		{
			Isolated.Run(typeof(BagTests), nameof(BagBody));
		}

		static void BagBody()
		{
			Game.StartAtHome();
			Give(4, 402);
			Give(1, 104, 105);
			Game.TapBuilding("shubao01");
			Game.Tap(Bag + "tabs/btn4");
			GoodsListView view = Object.FindObjectOfType<BagWindow>().bagInfo;
			// After the two drops, tab 4 shows nothing and tab 1 shows exactly one good, the one
			// whose tip is opened next.
			Assert.Empty(view.goodsList);
			Game.Tap(Bag + "tabs/btn1");
			Assert.Single(view.goodsList);
			Game.Tap(Cell + "0");
			Assert.Equal("冲锋枪", Game.Label("WeaponTip/Anchor_TOP/top/txtName"));
			// hp is taken before any armour is worn: wearing the helmet must add 51 and taking it
			// off must bring hp back to this value.
			int hp = RoleManager.Instance.roleBaseInfo.hp;
			Game.Tap("WeaponTip/Anchor_TOP/buttons/btn1");
			Game.Settle();
			Assert.Equal(40000, RoleManager.Instance.roleBaseInfo.gunBodyId);
			Assert.Equal(GoodsLocation.Equiping, Goods(40000).location);
			// Equipping 40000 leaves good 30001 in the bag, which is what the later decompose in
			// tab 1 acts on.
			Assert.Equal(GoodsLocation.BackPack, Goods(30001).location);
			Game.Tap(Bag + "tabs/btn3");
			Game.Tap(Cell + "0");
			Assert.Equal("头盔", Game.Label("WeaponTip/Anchor_TOP/top/txtName"));
			Game.Tap("WeaponTip/Anchor_TOP/buttons/btn1");
			Game.Settle();
			Assert.Equal(hp + 51, RoleManager.Instance.roleBaseInfo.hp);
			// The helmet is opened from the player's hat slot, and the same tip button btn1 that
			// equipped it now takes it off.
			Game.Tap("BagBgWindow/Anchor/offset/playerUI/hat/WeaponItem");
			Game.Tap("WeaponTip/Anchor_TOP/buttons/btn1");
			Game.Settle();
			Assert.Equal(hp, RoleManager.Instance.roleBaseInfo.hp);
			Assert.Equal(GoodsLocation.BackPack, Goods(62001).location);

			int gold = RoleManager.Instance.roleBaseInfo.gold;
			// The instance ids are read before selling, because sold goods leave BackPackGoodsList
			// and could no longer be looked up by goods id.
			int helmet = Goods(62001).id, armour = Goods(60001).id;
			Game.Tap(Bag + "btnSell");
			Game.Tap(Bag + "tabs/btn3");
			Game.Tap(Cell + "0");
			Game.Tap(Cell + "0");
			Game.Tap(Sel + "btnOK");
			Game.Tap("AlertWin/Anchor/OkBtn");
			Game.Settle();
			// Selling the helmet and the armour together pays 100 gold, checked in memory and in
			// the saved player row alike.
			Assert.Equal(gold + 100, RoleManager.Instance.roleBaseInfo.gold);
			Assert.Equal(gold + 100, Game.Saved("gold"));
			Assert.False(GoodsListManage.Instance.BackPackGoodsList.ContainsKey(helmet));
			Assert.False(GoodsListManage.Instance.BackPackGoodsList.ContainsKey(armour));
			// The sold armour's saved row is kept with num "0" rather than deleted.
			Assert.Equal("0", SavedGoods(armour)["num"].ToString());

			// Cancel leaves sell mode before decompose mode (btnDsty) is entered.
			Game.Tap(Sel + "btnCancel");
			Game.Tap(Bag + "btnDsty");
			Game.Tap(Bag + "tabs/btn1");
			// The two stone kinds are summed because only growth of the total is asserted, not
			// which kind the decompose yields.
			int stones = Num(10010) + Num(10012);
			Game.Tap(Cell + "0");
			Game.Tap(Sel + "btnOK");
			Game.Tap("AlertWin/Anchor/OkBtn");
			Game.Settle();
			Assert.Null(Goods(30001));
			Assert.True(Num(10010) + Num(10012) > stones);
			Assert.NotNull(Object.FindObjectOfType<DeComposeMaterialWindow>());
			Assert.Empty(PlayerLoop.exceptions);
		}

		// A tab holding more goods than three pages show: the bag is built for all its cells, so every armour is shown.
		[Fact]
		public void ATabOfMoreThanThreePagesShowsAllItsGoods()
		{
			Isolated.Run(typeof(BagTests), nameof(ManyArmours));
		}

		static void ManyArmours()
		{
			Game.StartAtHome();
			Give(1, Enumerable.Repeat(104, 30).ToArray());
			Game.TapBuilding("shubao01");
			Game.Tap(Bag + "tabs/btn3");
			GoodsListView view = Object.FindObjectOfType<BagWindow>().bagInfo;
			// Inactive children are counted too (the true argument), so cells on pages not shown
			// still count if they hold an equipVO.
			Assert.Equal(view.goodsList.Count, view.GetComponentsInChildren<WeaponItem>(true).Count(w => w.equipVO != null));
			// More than 27 goods make sure the tab really spans beyond three pages.
			Assert.True(view.goodsList.Count > 27);
		}

		// Composing 5 stones into one better stone costs 100 gold; too few stones refuse; selling a stack pays per piece;
		// the collection reward pays its cash once. A drop claimed with the bag full: the armour goes to a mail, the stones
		// (materials) still into the bag.
		[Fact]
		public void MaterialComposeSellStackAndCollectionReward()
		{
			Isolated.Run(typeof(BagTests), nameof(MaterialBody));
		}

		static void MaterialBody()
		{
			Game.StartAtHome();
			Give(4, 402);
			Game.TapBuilding("jiazi01");
			int gold = RoleManager.Instance.roleBaseInfo.gold;
			const string list = "MaterialWindow/Anchor/List/listView/listContent/WeaponItem";
			const string compose = "MaterialWindow/Anchor/ComposetPanle/ComposeContent/";
			Game.Tap(list);
			Game.Tap("MaterialWindow/Anchor/EquipInfoPanel/offset/buttons/btnEquip");
			// The first material's btnEquip opens the compose panel, and btnCompose composes it.
			Game.Tap(compose + "btnCompose");
			Game.Settle();
			Assert.Equal(0, Num(10010));
			Assert.Equal(1, Num(10014));
			Assert.Equal(gold - 100, RoleManager.Instance.roleBaseInfo.gold);
			Assert.Equal(gold - 100, Game.Saved("gold"));

			Give(1, 106);
			// The list is re-entered through tab 2 and back to tab 1 after the drop before its
			// first item is tapped again.
			Game.Tap("MaterialWindow/Anchor/List/tabs/btn2");
			Game.Tap("MaterialWindow/Anchor/List/tabs/btn1");
			Game.Tap(list);
			Game.Tap("MaterialWindow/Anchor/EquipInfoPanel/offset/buttons/btnEquip");
			Game.Tap(compose + "btnCompose");
			Game.Settle();
			Assert.Equal(2, Num(10010));
			// Two stones are fewer than a compose needs: both remain and no gold is taken.
			Assert.Equal(gold - 100, RoleManager.Instance.roleBaseInfo.gold);

			Game.Tap(compose + "btnClose");
			Game.Tap("MaterialWindow/Anchor/EquipInfoPanel/offset/buttons/btnParts");
			// The amount to sell is typed into the number window's input. Two pieces give 20 gold,
			// so 10 a piece, and the 10010 count drops from 2 to 0.
			Player.Screen.Find("InPutNumWin").GetComponentInChildren<UIInput>().value = "2";
			Game.Tap("InPutNumWin/Anchor/OkBtn");
			Game.Settle();
			Assert.Equal(0, Num(10010));
			Assert.Equal(gold - 100 + 20, RoleManager.Instance.roleBaseInfo.gold);
			Back();

			int cash = RoleManager.Instance.roleBaseInfo.cash;
			Game.TapBuilding("yifugui01");
			Game.Tap("TuJianWindow/scrollView/listContent/TuJianGunItem_40000/btnAward");
			Game.Settle();
			Assert.Equal(cash + 5, RoleManager.Instance.roleBaseInfo.cash);
			Assert.Equal(cash + 5, Game.Saved("cash"));
			// The button may or may not still be shown after the first claim. Either way a second
			// claim must leave saved cash at +5.
			if (Game.Open("TuJianWindow/scrollView/listContent/TuJianGunItem_40000/btnAward"))
			{
				Game.Tap("TuJianWindow/scrollView/listContent/TuJianGunItem_40000/btnAward");
				Game.Settle();
			}
			Assert.Equal(cash + 5, Game.Saved("cash"));

			// cell_num is set to the number of bag goods whose type is not 4, so the bag is full
			// for those goods while type 4 goods are left out of the count.
			LocalManager.Instance.UpdatePlayer("cell_num", GoodsListManage.Instance.BackPackGoodsList.Values.Count(g => g.type != 4).ToString());
			int stones = Num(10010), mails = BaseModle.StaticM("mail").Count;
			// With the bag full, armour 60001 does not enter the bag while the two stones do, and
			// a tip is shown.
			Give(1, 104, 106);
			Assert.Equal(0, Num(60001));
			Assert.Equal(stones + 2, Num(10010));
			Assert.Equal("背包已满，物品已发送到邮箱", Game.Tip());
			MData mail = BaseModle.StaticM("mail");
			Assert.Equal(mails + 1, mail.Count);
			// The new mail is appended, so it sits at the old count's index, and its award reads
			// 60001 with the two further fields 1 and 1.
			Assert.Equal("60001|1|1", mail[mails]["award"].ToString());
			Assert.Contains(MailManager.Instance.mailList.Values, m => m.award == "60001|1|1");
			Assert.Empty(PlayerLoop.exceptions);
		}
	}
}
