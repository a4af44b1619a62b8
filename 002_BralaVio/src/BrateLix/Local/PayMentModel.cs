/*
 * Handles two purchases: a cash top-up (30000) and a gift pack (30007); both write into the
 * inherited RETURN_DATA that HandleCMD serializes. A top-up finds the cash shop entry by id,
 * credits its cash plus present, doubles that on the first payment, records it in pay_log and may
 * grant VIP. A gift pack splits its goods list and credits each entry as currency, experience or a
 * backpack item, mailing items that don't fit. Both refresh shop data from ShopManager first, pass
 * the price to CheckOpenVip, save the player and send the player info.
 */
using System;
using System.Collections.Generic;
using LitJson;
using BrateLix.Net.Command;
using BrateLix.Scene.Shop;
using BrateLix.Scene.Shop.Vo;
using BrateLix.Local.DB;
using BrateLix.Local;
using BrateLix.Scene.VO.BackPack;
using BrateLix.Scene.BackPack;
using BralaVio.FightCorpse.VO.LiBao;
namespace BrateLix.Local
{
	public class PayMentModel:BaseModle
	{
	
		public PayMentModel()
		{
		}
		override public string HandleCMD(int cmd,BaseCommand data)
		{
	
			switch(cmd)
			{
			case 30000:
				OnPayMent((CCMD30000)data);
				break;
			case 30007:
				BuyLiBao((CCMD30007)data);
				break;
			}
			return HashtableToString(RETURN_DATA);
		}
		
		private void OnPayMent(CCMD30000 data)
		{
			ShopManager.Instance.ResetCashShop();
			foreach(CashShopVO cashshop in ShopManager.Instance.cashShopList)
			{
				if(cashshop.id == data.id)
				{
					// The amount is doubled while pay_log is still empty: cash 60 plus present 6
					// gives 66, or 132 on the first payment.
					int cash = cashshop.cash + cashshop.present;
					//首次赠送点券翻倍
					MData payLog = M("pay_log");
					if(payLog.Count < 1)
					{
						cash = cash *2;
					}
					JsonData add = new JsonData();
					add["id"] = data.id;
					add["cash"] = cash;
					payLog.add(add);
					M("pay_log").save();
					CheckOpenVip(cashshop.price);
					PLAYER_INFO["cash"] = intval(PLAYER_INFO["cash"]) +cash;
					// A security value of "vip" turns VIP on only when it is 0, then recalculates
					// the player; either way a success message is set.
					if(data.security =="vip")
					{
						if(intval(PLAYER_INFO["vip"]) ==0)
						{
							PLAYER_INFO["vip"]="1";
							CalculatePlayer();
						}
						RETURN_DATA["info"]=L("VIP_SUCCESS");
					}else
					{
						RETURN_DATA["info"]=L("PAY_SUCCESS");
					}
					M("player").save();
					SaveLog("ATCION_BUY_CASH",cashshop.price+";"+cash);
		
					// Only the first matching entry is processed; with no match nothing is
					// credited and only the player info is sent.
					break;
				}
			}
			SendPlayerInfo();
		}
		
		
		void BuyLiBao(CCMD30007 data)
		{
			ShopManager.Instance.ResetLiBao();
			LiBaoVO liBao = ShopManager.Instance.GetLiBaoVO(data.id);
			List<int> goodsids = new List<int>();
			MData gotGoods = new MData();
			JsonData addGoods = null;
			// Pack goods are comma-separated id|amount entries, and each id is compared as text
			// with the configured currency and experience ids.
			string[] goodsData = explode(",",liBao.goods);
			List<int> newGoodsIds = new List<int>();
			foreach(string str in goodsData)
			{
				string[] info = explode("|",str);
				if(info[0] == C("GOODS_GOLD"))
				{
					PLAYER_INFO["gold"] = intval(PLAYER_INFO["gold"])+intval(info[1]);
					addGoods = new JsonData();
					addGoods["goods_id"] = C("GOODS_GOLD");
					addGoods["num"] = info[1];
					gotGoods.Add(addGoods);
				}else if(info[0] == C("GOODS_CASH"))
				{
					PLAYER_INFO["cash"] = intval(PLAYER_INFO["cash"])+intval(info[1]);
					addGoods = new JsonData();
					addGoods["goods_id"] = C("GOODS_CASH");
					addGoods["num"] = info[1];
					gotGoods.Add(addGoods);
				}else if(info[0] == C("GOODS_POWER"))
				{
					PLAYER_INFO["energy"] = intval(PLAYER_INFO["energy"])+intval(info[1]);
					addGoods = new JsonData();
					addGoods["goods_id"] = C("GOODS_POWER");
					addGoods["num"] = info[1];
					gotGoods.Add(addGoods);
				}else if(info[0] == C("GOODS_LOVE"))
				{
					PLAYER_INFO["love"] = intval(PLAYER_INFO["love"])+intval(info[1]);
					addGoods = new JsonData();
					addGoods["goods_id"] = C("GOODS_LOVE");
					addGoods["num"] = info[1];
					gotGoods.Add(addGoods);
				}else if(info[0] == C("GOODS_EXP"))
				{
					// Experience is added before CheckPlayerLevelUp, so the reply carries the
					// level and energy from both before and after any level up.
					int exp = intval(info[1]);
					
					RETURN_DATA["old_level"] = PLAYER_INFO["level"];
					RETURN_DATA["old_energy"] = PLAYER_INFO["energy"];
					
					PLAYER_INFO["exp"] = intval(PLAYER_INFO["exp"])+exp;
					
					addGoods = new JsonData();
					addGoods["goods_id"] = C("GOODS_EXP");
					addGoods["num"] = info[1];
					gotGoods.Add(addGoods);
					
					CheckPlayerLevelUp(PLAYER_INFO);
					RETURN_DATA["new_level"] = PLAYER_INFO["level"];
					RETURN_DATA["new_energy"] = PLAYER_INFO["energy"];
				}else{
					string goodsid;
					string num;
					string star;
					// Item entries are goodsid|num|star, with num before star (mail awards use the
					// reverse order); star becomes "1" when the third field is absent.
					if(info.Length == 3)
					{
						goodsid  = info[0];
						num = info[1];
						star = info[2];
					}else
					{
						goodsid  = info[0];
						num = info[1];
						star = "1";
					}
					
					
					addGoods = new JsonData();
					addGoods["goods_id"] = goodsid;
					addGoods["num"] = num;
					gotGoods.Add(addGoods);
					
					GoodsBasic tempData = GoodsListManage.Instance.getBasicGood(intval(goodsid));
				    int type = tempData.type;
					int subtype = tempData.subtype;
					// A non-material item that the backpack can't hold goes out as a system mail
					// instead, and its mail id is collected so the reply can list the new mails.
					if (!CheckIsMaterial(type, subtype) && !CheckPlayerBackPack(intval(num)))
					{
						int mailId = PushGoodsInMail(intval(C("MAIL_TYPE_SYS")),L("SYS_MAIL_TITLE_1"),L("SYS_MAIL_CONTENT_1"),goodsid+"|"+star,intval(num));
						array_push(goodsids,mailId);
						RETURN_DATA["info"] = L("BACKPACK_IS_FULL_PUT_IN_MAIL");
					}else
					{
						int newGoodsId = give_goods(goodsid+"|"+star,C("IN_BACKPACK"),intval(num));
						array_push(newGoodsIds,newGoodsId);
					}
					
				}
				
			}
			if(goodsids.Count>0)
			{
				RETURN_DATA["mail"] = getListByIds("mail","id",goodsids);
			}
			if(newGoodsIds.Count > 0)
			{
				RETURN_DATA["goods"] = getPlayerGoodsList(newGoodsIds);
			}
			RETURN_DATA["gotGoods"] = gotGoods;
			// Pack id 1 also sets the xslb flag on the player.
			if(data.id == 1)
			{
				PLAYER_INFO["xslb"] = 1;
			}
			CheckOpenVip(liBao.price);
			M("player").save();
		
			SendPlayerInfo();
			SaveLog("ATCION_BUY_LIBAO",liBao.price.ToString(),gotGoods);
			
		}
		
		
	}
}
