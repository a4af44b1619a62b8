/*
 * Builds the client's shop listings and carries out one shop purchase. ShopGoods lists the
 * ShopManager entries that still pass CheckBuyLimt, and CashShopGoods copies every cash shop
 * entry. BuyShopGoods (15019) checks backpack space and charges honour or cash depending on the
 * request type. It then adds energy, forwards AP purchases to the network, or gives a backpack
 * item. Last, it updates tasks and logs, saves the player and, for limited items, raises the
 * shop_limit counter and returns a refreshed listing.
 */
using System.Collections.Generic;
using LitJson;
using BrateLix.Scene.Shop;
using BrateLix.Net.Command;
using BrateLix.Scene.Shop.Vo;
using BrateLix.Local.DB;
using BrateLix.Local;
using BrateLix.Net;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.VO.BackPack;
namespace BrateLix.Local
{
	public class ShopModel : BaseModle
	{
		public ShopModel()
		{
			
		}
		
		override public string HandleCMD(int cmd,BaseCommand data)
		{
			switch(cmd)
			{
			case 15019:

			    BuyShopGoods((CCMD15019)data);
			    break;

			}
			return HashtableToString(RETURN_DATA);
		}
		
		public MData ShopGoods()
		{
			MData shopGoods = new MData();
			foreach(ShopGoodsVo shopInfo  in ShopManager.Instance.ShopGoodsVoDic.Values)
			{
				//验证是否可以买
				if(!CheckBuyLimt(shopInfo))
				{
					continue;
				}
				JsonData goods = new JsonData();
				goods["id"] = shopInfo.id;
				goods["goods_id"] = shopInfo.goods_id;
				goods["star"] = shopInfo.star;
				goods["price"] = shopInfo.price;
				goods["honour"] = shopInfo.honour;
				goods["payid"] = shopInfo.payid;
				goods["xs_price"] = shopInfo.xs_price;
				// Limited-time sale start and end are always sent as 0.
				goods["xs_start_time"] = 0;
				goods["xs_end_time"] = 0;
				goods["limit_num"] = shopInfo.limit_num;
				goods["limit_day"] = shopInfo.limit_day;
				shopGoods.Add(goods);
				
			}
			return shopGoods;
		}
		
		public bool CheckBuyLimt(ShopGoodsVo shopGoodsInfo)
		{
			// Only entries with limit_num above 0 are capped, and a missing shop_limit row passes.
			// With limit 3 and a stored num of 3 the method returns false and the item is hidden.
			if(shopGoodsInfo.limit_num >0)
			{
				JsonData limitWhere = new JsonData();
				limitWhere["id"] = shopGoodsInfo.id;
				JsonData limit = M("shop_limit").where(limitWhere).find();
				if(limit != null && intval(limit["num"]) >= shopGoodsInfo.limit_num)
				{
					return false;
				}
			}
			return true;
		}
		
		public MData CashShopGoods()
		{
			MData shopGoods = new MData();
			foreach(CashShopVO shopInfo in ShopManager.Instance.CashShopVODic.Values)
			{
				JsonData goods = new JsonData();
				goods["id"] = shopInfo.id;
				goods["cash"] = shopInfo.cash;
				goods["first_present"] = shopInfo.first_present;
				goods["present"] = shopInfo.present;
				goods["limitbuy"] = shopInfo.limitbuy;
				goods["recommond"] = shopInfo.recommond;
				goods["icon"] = shopInfo.icon;
				goods["dec"] = shopInfo.dec;
				goods["price"] = shopInfo.price;
				goods["identifier"] = shopInfo.identifier;
				
				shopGoods.Add(goods);
				
			}
			return shopGoods;
		}
		
		public void BuyShopGoods(CCMD15019 data)
		{
			int type = data.type;
			int id = data.id;
			ShopGoodsVo shopGoodsInfo = ShopManager.Instance.ShopGoodsVoDic[id];
			int goods_id = shopGoodsInfo.goods_id;
			int star = shopGoodsInfo.star;
			List<int> ids = new List<int>();
			string costWhat = string.Empty;
			// Every purchase needs one free slot up front, before any currency is checked or
			// spent.
			if(!CheckPlayerBackPack(1))
			{
				RETURN_DATA["error"] = L("BACKPACK_IS_FULL");
				SaveLog("ATCION_SHOP_BUY","失败："+L("BACKPACK_IS_FULL"));
				return;
			}
			
			if(!empty(shopGoodsInfo))
			{
				int price = 0;
				// Type 1 pays in honour and type 2 in cash; each returns early with an error and a
				// log entry when the balance is short, before anything is charged.
				if(type ==1)
				{//表示青龙令购买
					price = shopGoodsInfo.honour;
					if(!CheckPlayerHonour(price))
					{
						RETURN_DATA["error"] = L("HONOUR_NOT_ENOUGH");
						SaveLog("ATCION_SHOP_BUY","失败："+L("HONOUR_NOT_ENOUGH"));
						return;
					}
					costWhat = "荣誉:"+price;
					CostPlayerHonour(price);
				}else if(type ==2)
				{//表示钻石购买
					price = shopGoodsInfo.price;
					if(!CheckPlayerCash(price))
					{
						RETURN_DATA["error"] = L("CASH_NOT_ENOUGH");
						SaveLog("ATCION_SHOP_BUY","失败："+L("CASH_NOT_ENOUGH"));
						return;
					}
					costWhat = "钻石:"+price;
					CostPlayerCash(price);
				}
				if(star <1)
				{//默认1
					star = 1;
				}
				
				// Energy goes up by max_energy, not a fixed amount: 30 energy with a max of 100
				// becomes 130, and the message shows 100.
				if(goods_id == intval(C("ENERGY_GOODS_ID")))
				{//特殊处理 买体力
					int old =	intval(PLAYER_INFO["energy"]);
					old += intval(PLAYER_INFO["max_energy"]);
			    	PLAYER_INFO["energy"] = old;
					old = intval(PLAYER_INFO["max_energy"]);
			    	RETURN_DATA["info"] = L("BUY_ENERGY_SUCCESS") + old;
				}

				else if(goods_id == intval(C("AP_GOODS_ID")))
				{//特殊处理 买AP
					// The AP purchase queues a new 15019 request with the same type and id on
					// NetManager; nothing is given locally.
					CCMD15019 data1 = new CCMD15019();
					data1.type = type;
					data1.id = data.id;			
			    	NetManager.Instance.PushSendNetData(15019, data1);
				}else
				{
					GoodsBasic tempData = GoodsListManage.Instance.getBasicGood(intval(goods_id));
				    int subtype = tempData.subtype;
				    int typeId = tempData.type;
			        // Materials skip this second backpack check; other items get one copy at the
			        // resolved star.
			        if (!CheckIsMaterial(typeId, subtype) && !CheckPlayerBackPack(1))
					{
				        RETURN_DATA["error"] = L("BACKPACK_IS_FULL");
				        return;
				    }
			    	int newid = give_goods(goods_id+"|"+star,C("IN_BACKPACK"),1);
			    	array_push(ids,newid);
					RETURN_DATA["goods"] = getPlayerGoodsList(ids);
					RETURN_DATA["info"] = L("BUY_GOODS_SUCCESS");
				}
				
				// Task keys depend on the currency: honour buys count as rongyuduihuan, all others
				// as shangchenggoumai.
				if(type == 1)
				{
					string[] types = {"goods","rongyuduihuan"};
					RETURN_DATA["task"] = CheckTask(types);
				}else
				{
					string[] types = {"goods","shangchenggoumai"};
					RETURN_DATA["task"] = CheckTask(types);
				}
				SaveLog("ATCION_SHOP_BUY","花费,"+costWhat ,ids);
				SendPlayerInfo();
				M("player").save();
				//验证是否是购买限制物品
				if(shopGoodsInfo.limit_num >0)
				{
					// After the purchase, the first buy of a limited item creates a shop_limit row
					// with num 1 and later buys add one; the refreshed list then hides items at
					// their cap.
					JsonData limitWhere = new JsonData();
					limitWhere["id"] = shopGoodsInfo.id;
					JsonData limit = M("shop_limit").where(limitWhere).find();
					if(limit == null)
					{
						JsonData info = new JsonData();
						info["id"] = shopGoodsInfo.id;
						info["num"] = 1;
						M("shop_limit").add(info);
					}else{
						limit["num"] = intval(limit["num"]) + 1;
					}
					M("shop_limit").save();
					RETURN_DATA["shop"] = ShopGoods();
				}
			}
		}
		

		
	}

}
