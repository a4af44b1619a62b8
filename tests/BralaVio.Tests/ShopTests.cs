using System.Reflection;
using System.Collections.Generic;
using BralaVio.FightCorpse.HUD.Windows;
using BrateLix.Local;
using BrateLix.Local.DB;
using BrateLix.Scene.Characters;
using LitJson;
using UnityEngine;
using Xunit;

namespace BralaVio.Tests
{
	public class ShopTests
	{
		// Honour and cash tabs: a cash buy takes the price and puts the goods in the bag and raises "shangchenggoumai";
		// an honour buy without honour is refused, with honour it takes it; trying on fashion changes the cloth until the shop closes.
		[Fact]
		public void BuyInHonourAndCashShopAndTryOnFashion()
		{
			Isolated.Run(typeof(ShopTests), nameof(BuyInShops));
		}

		static void BuyInShops()
		{
			Game.StartAtHome();
			Game.Tap("HomeInfoWindow/Anchor/btnShop");
			Game.Tap("ShopWindow/Anchor/List/tabs/btn3");
			int cash = RoleManager.Instance.roleBaseInfo.cash;
			int cloth = RoleManager.Instance.roleBaseInfo.Cloth;
			Game.Tap("ShopWindow/Anchor/List/listView/listContent/ShopItem/btnTry");
			Assert.Equal(50001, RoleManager.Instance.roleBaseInfo.Cloth);
			Game.Tap("ShopWindow/Anchor/List/listView/listContent/ShopItem/btnBuy");
			Game.RunUntil(() => RoleManager.Instance.roleBaseInfo.cash == cash - 50);
			Assert.Equal(1, Count(50001));
			Game.Tap("ShopWindow/Anchor/List/tabs/btn2");
			int stones = Count(10010);
			Game.Tap("ShopWindow/Anchor/List/listView/listContent/ShopItem/btnBuy");
			Game.Frames(30);
			Assert.Equal(stones, Count(10010));
			BaseModle.StaticM("player")["honour"] = 15;
			Game.Tap("ShopWindow/Anchor/List/listView/listContent/ShopItem/btnBuy");
			Game.RunUntil(() => Count(10010) == stones + 1);
			Assert.Equal(5, (int)BaseModle.StaticM("player")["honour"]);
			Game.Tap("MainInfoWindow/Anchor/windInfo/btnBack");
			Assert.Equal(cloth, RoleManager.Instance.roleBaseInfo.Cloth);
		}

		// Goods of the bag with that id (a row a piece for gear, num for materials).
		internal static int Count(int goodsId)
		{
			int n = 0;
			MData goods = BaseModle.StaticM("goods");
			for (int i = 0; i < goods.Count; i++)
			{
				if ((int)goods[i]["goods_id"] == goodsId)
				{
					n += goods[i]["num"] == null ? 1 : int.Parse(goods[i]["num"].ToString());
				}
			}
			return n;
		}

		// Every real-money path answers unpaid: energy (limited tab), the cash shop, the VIP card and a gift pack fail and credit nothing.
		[Fact]
		public void RealMoneyPurchasesFailUnpaid()
		{
			Isolated.Run(typeof(ShopTests), nameof(UnpaidPurchases));
		}

		static void UnpaidPurchases()
		{
			Game.StartAtHome();
						int cash = Game.Role.cash, gold = Game.Role.gold, energy = Game.Role.energy, potions = Count(10000);
			Game.Tap("HomeInfoWindow/Anchor/btnShop");
			Game.Tap("ShopWindow/Anchor/List/listView/listContent/ShopItem/btnBuy");
			Game.Frames(30);
			Game.Tap("MainInfoWindow/Anchor/windInfo/btnBack");
			Game.Tap("HomeInfoWindow/Anchor/btnChongZhi");
			Game.Tap("CashShopWindow/Anchor/listView/listContent/CashShopItem");
			Game.Frames(30);
			Game.Tap("MainInfoWindow/Anchor/windInfo/btnBack");
			((BralaVio.FightCorpse.Scene.HomeScene)BrateLix.Scene.SceneManager.Instance.CurrentSence).OnShowVIPWin();
			Game.Frames(5);
			Game.Tap("VipWindow/Anchor/btnOK");
			Game.Frames(30);
			Game.Tap("VipWindow/Anchor/btnClose");
			BrateLix.Scene.SceneManager.Instance.CurrentSence.CheckBuyGold();
			Game.Frames(5);
			Game.Tap("JinBiLiBao/Anchor/btnGet");
			Game.Frames(30);
			Assert.Equal(new[] { cash, gold, energy }, new[] { Game.Role.cash, Game.Role.gold, Game.Role.energy });
			Assert.False(Game.Role.isVip);
			Assert.Equal(potions, Count(10000));
			Assert.False(BrateLix.Scene.SceneManager.Instance.SceneLoadingShowing());
			Assert.Empty(PlayerLoop.exceptions);
		}

		// With the billing stand-in set paid (here only), the same paths credit what the local model computes.
		[Fact]
		public void PaidPurchasesCreditWhatTheModelComputes()
		{
			Isolated.Run(typeof(ShopTests), nameof(PaidPurchases));
		}

		static void PaidPurchases()
		{
			Game.StartAtHome();
			PaidBilling.Install();
						int cash = Game.Role.cash, gold = Game.Role.gold, potions = Count(10000);
			Game.Tap("HomeInfoWindow/Anchor/btnShop");
			Game.Tap("ShopWindow/Anchor/List/listView/listContent/ShopItem/btnBuy");
			Game.RunUntil(() => Game.Role.energy == 2 * Game.Role.max_energy);
			Assert.Equal(potions, Count(10000));
			Game.Tap("MainInfoWindow/Anchor/windInfo/btnBack");
			Game.Tap("HomeInfoWindow/Anchor/btnChongZhi");
			Game.Tap("CashShopWindow/Anchor/listView/listContent/CashShopItem");
			Game.RunUntil(() => Game.Role.cash == cash + 120);
			Game.Tap("MainInfoWindow/Anchor/windInfo/btnBack");
			((BralaVio.FightCorpse.Scene.HomeScene)BrateLix.Scene.SceneManager.Instance.CurrentSence).OnShowVIPWin();
			Game.Frames(5);
			Game.Tap("VipWindow/Anchor/btnOK");
			Game.RunUntil(() => Game.Role.isVip);
			Assert.Equal(cash + 120 + 300, Game.Role.cash);
			BrateLix.Scene.SceneManager.Instance.CurrentSence.CheckBuyGold();
			Game.Frames(5);
			Game.Tap("JinBiLiBao/Anchor/btnGet");
			Game.RunUntil(() => Game.Role.gold == gold + 50000);
		}

		// The not-enough-currency offers: a cash buy beyond the player's cash offers the diamond pack.
		// The gift code from the Android side gives the drop of its three items.
		[Fact]
		public void NotEnoughCashOffersAPackAndAGiftCodeGivesItsItems()
		{
			Isolated.Run(typeof(ShopTests), nameof(OfferAndGift));
		}

		static void OfferAndGift()
		{
			Game.StartAtHome();
						BaseModle.StaticM("player")["cash"] = 10;
			Game.Tap("HomeInfoWindow/Anchor/btnShop");
			Game.Tap("ShopWindow/Anchor/List/tabs/btn3");
			Game.Tap("ShopWindow/Anchor/List/listView/listContent/ShopItem/btnBuy");
			Game.RunUntil(() => Object.FindObjectOfType<LiBaoBaseWin>() != null);
			Assert.NotNull(Player.Screen.Find("ZuanShiLiBao"));
			Assert.Equal(0, Count(50001));
			int gold = Game.Role.gold, cash = 10, stones = Count(10010);
			GameObject.Find("GameMain").SendMessage("ShowGift", "1801|1802|1803");
			Game.RunUntil(() => Count(10010) == stones + 2);
			Assert.Equal(new[] { gold + 1000, cash + 50 }, new[] { Game.Role.gold, Game.Role.cash });
			Game.RunUntil(() => Object.FindObjectOfType<GetGoodsWin>() != null);
		}
	}

	// Test-only Java side of com.bribevo.scode.GiftController: the billing answers paid (PayComplete on GameMain, on the next
	// frame as the Android player sends it); the other calls answer as the engine's stand-in does.
	public class PaidBilling
	{
		public static void Install()
		{
			Dictionary<string, object> classes = (Dictionary<string, object>)JavaSide().GetField("Classes", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
			classes["com.bribevo.scode.GiftController"] = new PaidBilling();
		}

		static System.Type JavaSide()
		{
			return typeof(GameObject).Assembly.GetType("UnityEngine.JavaSide");
		}

		public void payment(int paycode)
		{
			JavaSide().GetMethod("SendMessage", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { "GameMain", "PayComplete", paycode.ToString() });
		}

		public bool getDropA() { return false; }
		public bool getDropB() { return false; }
		public bool getIsView() { return true; }
		public bool getBuy() { return true; }
		public bool getAct() { return false; }
		public string VersionFuntion() { return "1.0"; }
		public string AboutFuntion() { return string.Empty; }
		public void getGift() { }
	}
}
