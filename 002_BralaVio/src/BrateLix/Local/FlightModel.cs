/*
 * Runs dungeon logic on the client: HandleCMD maps a command number to a handler, and every
 * handler writes its reply into the shared RETURN_DATA table, which is then serialized. Entering a
 * map restores and charges energy, then GetDropPool rolls one drop per monster into the
 * "player_fuben" record and stores extra item packages in "player_fuben2". A later fight result or
 * challenge submission grants only ids found in that stored drop string, then clears the record,
 * so the pool must be generated before the result is submitted. GetTDrop redeems one
 * "player_fuben2" package by its id. The award handlers record claims in "player_fuben_award" and
 * "player_tujian".
 */
using System;
using System.Collections.Generic;
using LitJson;
using BrateLix.Local.DB;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.VO.drop;
using BralaVio.FightCorpse.VO.Player;
using BrateLix.Net.Command;
using BrateLix.Scene.Map;
using UnityEngine;
using BrateLix.Scene.VO.map;
using BrateLix.Scene.VO.BackPack;
using BrateLix.Scene.VO.TuJian;
using BrateLix.Scene.BackPack;

namespace BrateLix.Local {
	/**
	 * 副本管理模块
	 */
	public class FlightModel : BaseModle {
		
		public FlightModel() {
		}
		
		/**
		 * 处理 CMD 指令
		 */
		public override string HandleCMD(int cmd, BaseCommand data) {
			// Each case casts data to the command class that matches its number. Cases 30006 to
			// 30008 run no handler, and numbers not listed fall through to the return below
			// without changing RETURN_DATA.
			switch (cmd) {
			case 30003:
				GetFuBenAward((CCMD30003)data);
				break;
			case 30004:
				GetTuJIanAward((CCMD30004)data);
				break;
			case 30005:
				GetTDrop((CCMD30005)data);
				break;
			case 30006:
				break;
			case 30007:
				break;
			case 30008:
				break;
			case 30009:
				MakeChallengeDrop();
				break;
			case 30010:
				CCMD30010 ccmd30010 = (CCMD30010)data;
				SubmitChallengeDrop(ccmd30010.goods_str);
				break;

			case 12005:
				EnterScene((CCMD12005)data);
				break;
			case 20004:
				OnPlayerReLife();
				break;
			case 15305:
				OnSubmitFligthResult((CCMD15305)data);
				break;
			}
			// The reply is RETURN_DATA serialized by HashtableToString, whichever case ran.
			return HashtableToString (RETURN_DATA);
		}
		/**
		 * 进入场景
		 */
		private void EnterScene(CCMD12005 data) {
			// model is the difficulty: 1 normal, 2 elite, 3 nightmare, matching the log text
			// below. It selects both the energy cost and the drop id.
			int mapId = data.mapId;
			int cityId = data.cityId;
			int model = data.model;
			
			MapVO mapvo = MapManager.Instance.GeMapVOById(cityId, mapId);
			// When no map is found, the energy and drop steps are skipped, but the scene fields
			// below are still set with result 1.
			if(!empty(mapvo)) {
				// Only map types 1 and 4 charge energy and build a drop pool. Any other type that
				// is found only writes the enter-home log.
				if(mapvo.type == 1 || mapvo.type == 4) {
					// Energy is charged only once newstep has reached NEW_STEP_END. Before that,
					// entry is free but the drop pool is still built.
					if(intval(PLAYER_INFO["newstep"]) >= intval(C("NEW_STEP_END"))) {
						// Restoring first means energy regained since energy_time counts before
						// the cost check.
						RestorePlayerEnergy();//回复体力
						// energy1 is the default, so a model other than 2 or 3 is charged like
						// model 1.
						int costEnergy = mapvo.energy1;
						if(model == 1) {
							costEnergy = mapvo.energy1;
						}else if(model == 2) {
							costEnergy = mapvo.energy2;
						}else if(model == 3) {
							costEnergy = mapvo.energy3;
						}
						// On failure the method returns before any drop pool, relive reset or
						// scene field is written, so the reply holds only the error.
						if(! CheckPlayerEnergy(costEnergy)) {//先检查体力是否够，不够什么也不干紧接着返回错误信息
							RETURN_DATA["error"] = L("ENERGY_NOT_ENOUGH");
							return;
						}
						CostPlayerEnergy(costEnergy);
					}
					
					// Drop ids follow the same model split as the energy cost: dropid for model 1
					// or any unknown value, dropid1 for 2, dropid2 for 3.
					int dropMonsterId = mapvo.dropid;
					if(model == 2) {
						dropMonsterId = mapvo.dropid1;
					}else if(model == 3)
					{
						dropMonsterId = mapvo.dropid2;
					}
					// GetDropPool rewrites the pending "player_fuben" record, so entering again
					// replaces any drop from an earlier entry that was never submitted.
					JsonData dropData = GetDropPool(cityId, mapId, mapvo.GetMonsterNum(), dropMonsterId);
					RETURN_DATA["drop"] = dropData["drop"];
					RETURN_DATA["tdrop"] = dropData["tdrop"];
					RETURN_DATA["odrop"] = dropData["odrop"];
					// The relive counter starts from zero on every dungeon entry.
					ResetReLiveTimes();
					SendPlayerInfo();
					// mText is used only in the log line.
					string mText = "普通难度";
					if(model == 2) {
						mText = "精英难度";
					}else if(model == 3) {
						mText = "噩梦难度";
					}
					SaveLog(C("ATCION_ENTER_FUBEN"), mapvo.name+",模式："+mText);
				}else{
					SaveLog(C("ATCION_ENTER_HOME"));
				}
			}
			// Every path except the energy error ends here. times is always 0, and revivecost
			// passes the config value through unchanged.
			SendPlayerInfo();
			RETURN_DATA["result"] = 1;
			RETURN_DATA["sceneid"] = mapId;
			RETURN_DATA["times"] = 0;//免费复活次数
			RETURN_DATA["revivecost"] = C("RELIVE_TIMES_BASE_COST");
		}
		
		
		/**
		 * 重置信息复活次数
		 **/
		public void ResetReLiveTimes() {
			// The counter lives in PLAYER_INFO and is persisted by saving the "player" table, the
			// same pattern the other handlers use after editing PLAYER_INFO.
			PLAYER_INFO["relive_times"] = 0;
			M("player").save();
		}
		/**
		 * 进入副本随机生成掉落库
		 */
		public JsonData GetDropPool(int city_id, int map_id, int monster_num, int dropid) {
			
			// The record is cleared and saved before it is refilled, so the record written further
			// down replaces any earlier pending drop.
			MData dbPlayerFuben = M ("player_fuben");
			dbPlayerFuben.Clear();
			dbPlayerFuben.save();
			JsonData item = null;
			string dropStr = string.Empty;
			
			DropVO dropVo = DropManager.Instance.GetDropVOById (dropid);
			
			int droppro = 0;
			
			List<int> tempIdList = new List<int>();
			List<int> tempProList = new List<int>();
			// droppro is read inside the loop. When the drop has no items it stays 0, and because
			// the roll below is at least 1, no monster drops anything.
			foreach(ItemVO itemvo in dropVo.items) {
				droppro = dropVo.droppro;
				array_push(tempProList, itemvo.probability);
				array_push(tempIdList, itemvo.id);
			}
			// drop holds one slot per monster, in monster order. 0 means that monster drops
			// nothing.
			JsonData drop = new JsonData();
			int i;
			for(i=0;i<monster_num;i++) {
				drop.Add(0);
			}
			int index;
			for(i=0;i<monster_num;i++) {
				// Random.Range with int bounds excludes the upper bound, so the roll is 1 to 99.
				// With droppro 30, rolls 1 to 30 succeed, which is 30 of 99 outcomes. A droppro of
				// 99 or more always drops.
				if(droppro >= UnityEngine.Random.Range(1, 100)) {
					// get_rand returns a position in the probability list, and the same position
					// is read from the id list, so the two lists must stay parallel. Nothing is
					// removed, so two monsters can drop the same id.
					index = get_rand(tempProList);
					drop[i] = tempIdList[index];
					// Each drop id is appended with a trailing separator, for example
					// "101|101|205|". Submitted results are later matched against this string.
					dropStr += tempIdList[index]+"|";
				}
			}
			
			
			// status starts at 0, and rand is always written empty.
			int id = GetAutoId(dbPlayerFuben.name);
			dbPlayerFuben["id"] = id;
			dbPlayerFuben["player_id"] = PLAYER_ID;
			dbPlayerFuben["city_id"] = city_id;
			dbPlayerFuben["map_id"] = map_id;
			dbPlayerFuben["drop_id"] = dropid;
			dbPlayerFuben["drop"] = dropStr;
			dbPlayerFuben["rand"] = string.Empty;
			dbPlayerFuben["f_time"] = time();
			dbPlayerFuben["status"] = 0;
			dbPlayerFuben.save();
			
			// Every area monster with a nonzero dropId adds its id, joined by "|", for example
			// "7|9|7". Duplicates are kept, so each such monster gets its own package.
			MapVO mapvo = MapManager.Instance.GeMapVOById(city_id, map_id);
			string dropIds = string.Empty;
			foreach(AreaVO areaVo in mapvo.areas) {
				foreach(AreaMonsterVO monsterVo in areaVo.monsters) {
					if(monsterVo.dropId != 0) {
						if(empty(dropIds)) {
							dropIds = monsterVo.dropId.ToString();
						}else{
							dropIds = dropIds + "|" + monsterVo.dropId.ToString();
						}
					}
				}
			}
			
			MData dbPlayerFuben2 = M ("player_fuben2");
			MData jsDropData = new MData();
			
			string items = string.Empty;
			// Each monster drop id becomes one package of three distinct items from GetDropItem.
			// The stored row and the client copy share the same id, exposed to the client as
			// "code", which GetTDrop later looks up as "id".
			if(!empty(dropIds)) {
				// The package table is cleared only when the map has monster drop ids. Otherwise
				// the fixed packages below are added to whatever packages are already stored.
				dbPlayerFuben2.Clear();
				string[] didArray = explode("|", (object)dropIds);
				tempProList.Clear();
				tempIdList.Clear();
				foreach (string did in didArray) {
					items = GetDropItem(intval(did), 3);
					item = new JsonData();
					id = GetAutoId(dbPlayerFuben2.name);
					item["id"] = id;
					item["player_id"] = PLAYER_ID;
					item["city_id"] = city_id;
					item["map_id"] = map_id;
					item["drop_id"] = did;
					item["items_id"] = items;
					item["f_time"] = time();
					dbPlayerFuben2.add(item, false);
					item = new JsonData();
					item["code"] = id;
					item["drop_id"] = did;
					item["items"] = items;
					jsDropData.add(item, false);
				}
			}
			
			//固定掉落
			{
				// Fixed drop 10005 draws six items, which are split into two packages of three.
				// Entries 0 to 2 are written when i1 is 2, and entries 3 to 5 when i1 is 5.
				// "a|b|c|d|e|f" becomes "a|b|c" and "d|e|f". The loop reads six entries, so this
				// drop must yield six.
				int dropid1 = 10005;
				{
					MData ODropData = new MData();
					items = GetDropItem(intval(dropid1), 6);
					{
						string[] itemsa = explode("|", (object)items);
						items = string.Empty;
						for(int i1=0;i1<6;i1++) {
							if(items == string.Empty) {
								items = itemsa[i1];
							}else{
								items = items+"|"+itemsa[i1];
							}
							
							if(i1 == 2 || i1 == 5) {
								item = new JsonData();
								id = GetAutoId(dbPlayerFuben2.name);
								item["id"] = id;
								item["player_id"] = PLAYER_ID;
								item["city_id"] = city_id;
								item["map_id"] = map_id;
								item["drop_id"] = dropid1;
								item["items_id"] = items;
								item["f_time"] = time();
								dbPlayerFuben2.add(item, false);
								item = new JsonData();
								item["code"] = id;
								item["drop_id"] = dropid1;
								item["items"] = items;
								ODropData.add(item, false);
								// Resetting items starts the second group of three from empty.
								items = string.Empty;
							}
						}
						
						// A third fixed package of three items comes from drop 10006 and is placed
						// in odrop with the other two.
						int dropid2 = 10006;
						items = GetDropItem(intval(dropid2), 3);
						item = new JsonData();
						id = GetAutoId(dbPlayerFuben2.name);
						item["id"] = id;
						item["player_id"] = PLAYER_ID;
						item["city_id"] = city_id;
						item["map_id"] = map_id;
						item["drop_id"] = dropid2;
						item["items_id"] = items;
						item["f_time"] = time();
						dbPlayerFuben2.add(item, false);
						item = new JsonData();
						item["code"] = id;
						item["drop_id"] = dropid2;
						item["items"] = items;
						ODropData.add(item, false);
						
						// One save persists the monster packages and the fixed packages together.
						dbPlayerFuben2.save();
						
						{
							// The result shape is: drop holds the per-monster ids (0 for none),
							// tdrop holds the monster packages, and odrop holds the three fixed
							// packages. Each package carries code, drop_id and items.
							JsonData JsonDropData = new JsonData();
							JsonDropData["drop"] = drop;
							JsonDropData["tdrop"] = jsDropData;
							JsonDropData["odrop"] = ODropData;
							
							return JsonDropData;
						}
					}
				}
			}
		}
		
		
		/**
		 * 客户端没有服务端协助自己生成物品
		 * dropId掉落Id，itemList这个掉落生成物品
		 */
		public int MakeLocalDrop(int dropId, List<int> itemList) {
			// The ids are joined with "|", so [3, 8] becomes "3|8". The row is saved with city and
			// map 0 and nothing is cleared. The returned id can be redeemed through GetTDrop like
			// a pool package.
			MData mdbPlayerFuben2 = M ("player_fuben2");
			string items = string.Empty;
			foreach(int temp in itemList) {
				if(items == string.Empty) {
					items = temp.ToString();
				}else{
					items = items + "|" + temp.ToString();
				}
			}
			JsonData fubenData = new JsonData();
			int id = GetAutoId(mdbPlayerFuben2.name);
			fubenData["id"] = id;
			fubenData["player_id"] = PLAYER_ID;
			fubenData["city_id"] = 0;
			fubenData["map_id"] = 0;
			fubenData["drop_id"] = dropId;
			fubenData["items_id"] = items;
			fubenData["f_time"] = time();
			mdbPlayerFuben2.add(fubenData, false);
			mdbPlayerFuben2.save();
			return id;
		}
		
		/// <summary>
		/// Draws num items without replacement. Each chosen entry is removed from both parallel
		/// lists, so no id repeats in one result. With ids 11, 12, 13, 14 and num 3 the result
		/// could be "13|11|14". The drop must have at least num items.
		/// </summary>
		private string GetDropItem(int drop_id, int num) {
			List<int> proarr = new List<int> ();
			List<int> idarr = new List<int> ();
			string itemStr = string.Empty;
			
			DropVO drop = DropManager.Instance.GetDropVOById (drop_id);
			if(drop != null) {
				foreach(ItemVO itemvo in drop.items) {
					array_push(proarr, itemvo.probability);
					array_push(idarr, itemvo.id);
				}
				for(int i=0; i<num; i++) {
					int index = get_rand(proarr);
					int tid = idarr[index];
					if(itemStr == string.Empty) {
						itemStr = tid.ToString();
					}else{
						itemStr += "|"+tid.ToString();
					}
					idarr.RemoveAt(index);
					proarr.RemoveAt(index);
				}
			}
			
			// When the drop id is unknown the result is an empty string.
			return itemStr;
		}
		
		/**
		 * 初始化玩家副本信息
		 */
		public void InitPlayerMap() {
			// Builds the initial "player_map" rows for city 1 and for the limited city, then saves
			// once.
			MData dbPlayerMap = M ("player_map");
			int openday = 0;
			JsonData data = new JsonData();
			// The local openday is a counter that is 0 only for the first map. The row's openday
			// field takes mapvo.openday instead.
			int city_id = 1; //第一个城市ID为1的城市
			CityVO city = MapManager.Instance.GetCityVOById(city_id);
			foreach(MapVO mapvo in city.maps) {
				data = new JsonData();
				data ["player_id"] = PLAYER_ID;
				data ["city_id"] = city.id;
				data ["map_id"] = mapvo.id;
				data ["openday"] = mapvo.openday;
				data ["start_date"] = 0;
				data ["end_date"] = 0;
				data ["score"] = 0;
				data ["star_1"] = 0;
				data ["star_2"] = 0;
				data ["star_3"] = 0;
				data ["level"] = 1;
				//默认都是不可以挑战
				data ["status_1"] = 0;
				data ["status_2"] = 0;
				data ["status_3"] = 0;
				// Of the two level assignments, the later one, 0, is the value stored.
				data ["level"] = 0;// 1 普通 2精英 3 困难
				//每张地图第一次默认为未通关
				if(openday == 0) {
					data ["status_1"] = 1;
				}
				
				openday++;
				dbPlayerMap.add(data, false);
			}
			
			// Every map of the limited city starts with all statuses at 0. GetPlayerMap opens the
			// first map of the current weekday.
			city = MapManager.Instance.GetCityVOById(intval(C("LIMIT_FUBEN_CITYID")));
			foreach(MapVO mapvo in city.maps) {
				data = new JsonData();
				data ["player_id"] = PLAYER_ID;
				data ["city_id"] = city.id;
				data ["map_id"] = mapvo.id;
				data ["openday"] = mapvo.openday;
				data ["start_date"] = 0;
				data ["end_date"] = 0;
				data ["score"] = 0;
				data ["star_1"] = 0;
				data ["star_2"] = 0;
				data ["star_3"] = 0;
				data ["status_1"] = 0;
				data ["status_2"] = 0;
				data ["status_3"] = 0;
				data ["level"] = 0;// 1 普通 2精英 3 困难
				dbPlayerMap.add(data, false);
			}
			dbPlayerMap.save();
		}
		
		/**
		 * 获取所有玩家副本信息
		 */
		public MData GetPlayerMap() {
			// Returns every row, and marks limited-city rows with isshow according to today's
			// weekday.
			MData mdbPlayerMap = M ("player_map");
			MData dbData = new MData();
			// DayOfWeek gives Sunday as 0. Mapping it to 7 makes Monday to Sunday 1 to 7, matching
			// openday. On a Sunday, rows with openday 7 are shown.
			int week = (int)DateTime.Today.DayOfWeek;
			if(week == 0){
				week = 7;
			}
			int isHead = 0;
			for(int i=0;i<mdbPlayerMap.Count;i++) {
				JsonData item = mdbPlayerMap[i];
				// Rows outside the limited city keep the string "1". Limited-city rows get a
				// number 1 or 0 below.
				item["isshow"] = "1";
				if(intval(item["city_id"]) == intval(C("LIMIT_FUBEN_CITYID"))) {
					if(intval(item["openday"]) == week) {
						item["isshow"] = 1;
						// Only the first matching row in table order is raised from 0 to 1. isHead
						// counts every match, so later rows for the same day stay locked.
						if(isHead == 0 && intval(item["status_1"]) == 0) {
							item["status_1"] = 1;
						}
						isHead ++;
					}else{
						item["isshow"] = 0;
					}
					dbData.Add(item);
				}else{
					dbData.Add(item);
				}
			}
			return dbData;
		}
		
		/**
		 * 领取关卡获得奖励
		 */
		public void GetFuBenAward(CCMD30003 data) {
			// A city and star award can be claimed once. When "player_fuben_award" already has a
			// row for this cityid and star, nothing is granted and RETURN_DATA is left unchanged.
			int cityId = data.cityId;
			int star = data.star;
			JsonData where = new JsonData();
			where["cityid"] = cityId;
			where["star"] = star;
			MData items = new MData();
			JsonData item = null;
			JsonData gotGood = M("player_fuben_award").where(where).find();
			if(null == gotGood) {
				// The award key joins city and star, so city 2 with star 3 reads "2_3".
				FuBenAwardVO fubenAward = MapManager.Instance.GetFuBenAwardVO(cityId+"_"+star);
				if(!empty(fubenAward.goods)) {
					// goods is a comma list of "goodsId|star|num" entries, for example
					// "1001|2|1,1002|0|5".
					string []goods = explode(",", (object)fubenAward.goods);
					List<int> player_goods_id_arr = new List<int> ();
					int needBackPackNum = 0;
					foreach(string goodsKey in goods) {
						string []goodsArr = explode("|", (object)goodsKey);
						int goodsId = intval(goodsArr[0]);
						// The third field, stored here in skillid, is the same count read as
						// goodsNum below. needBackPackNum therefore sums the counts of
						// non-material goods, and materials need no backpack space.
						int skillid = intval(goodsArr[2]);
						//第二步：判读是否可以放背包
						GoodsBasic goodVo = GoodsListManage.Instance.getBasicGood(goodsId);
						int goodType = goodVo.type;
						int goodSubType = goodVo.subtype;
						if(!CheckIsMaterial(goodType, goodSubType)) {
							needBackPackNum += skillid;
						}
					}
					// The space check runs before anything is granted. When it fails, no goods,
					// currency or claim row is written.
					if(needBackPackNum > 0 && !CheckPlayerBackPack(needBackPackNum)) {//先检查背包剩余数量
						RETURN_DATA["error"] = L("BACKPACK_IS_FULL");
						return;
					}
					foreach(string goodsKey in goods) {
						string []goodsArr = explode("|", (object)goodsKey);
						int goodsId = intval(goodsArr[0]);
						int goodsStar = intval(goodsArr[1]);
						int goodsNum = intval(goodsArr[2]);
						
						item = new JsonData();
						item["goods_id"] = goodsId;
						item["num"] = goodsNum;
						items.Add(item);
						
						int offsetId = 0;
						// Goods with a star are given under the key "id|star", and goods with star
						// 0 under the plain id.
						if(goodsStar > 0) {
							offsetId = give_goods(goodsId+"|"+goodsStar, C("IN_BACKPACK"), goodsNum);
						}else{
							offsetId = give_goods(goodsId.ToString(), C("IN_BACKPACK"), goodsNum);
						}
						array_push(player_goods_id_arr, offsetId);
					}
					RETURN_DATA["goods"] = getPlayerGoodsList(player_goods_id_arr);
				}
				
				// exp goes through intval, while the other award fields are used directly as ints.
				// Level and energy are returned before and after the level-up check.
				int addValue = intval(fubenAward.exp);
				//添加经验
				if(addValue > 0) {
					RETURN_DATA["old_level"] = PLAYER_INFO["level"];
					RETURN_DATA["old_energy"] = PLAYER_INFO["energy"];
					PLAYER_INFO["exp"] = intval(PLAYER_INFO["exp"]) + addValue;
					CheckPlayerLevelUp(PLAYER_INFO);
					RETURN_DATA["new_level"] = PLAYER_INFO["level"];
					RETURN_DATA["new_energy"] = PLAYER_INFO["energy"];
				}
				
				
				//添加金币
				addValue = fubenAward.gold;
				if(addValue > 0) {
					PLAYER_INFO["gold"] = intval(PLAYER_INFO["gold"]) + addValue;
					item = new JsonData();
					item["goods_id"] = C("GOODS_GOLD");
					item["num"] = addValue;
					items.Add(item);
				}
				
				
				//添加钻石
				addValue = fubenAward.cash;
				if(addValue > 0) {
					PLAYER_INFO["cash"] = intval(PLAYER_INFO["cash"]) + addValue;
					item = new JsonData();
					item["goods_id"] = C("GOODS_CASH");
					item["num"] = addValue;
					items.Add(item);
				}
				
				
				//添加体力
				addValue = fubenAward.energy;
				if(addValue > 0) {
					PLAYER_INFO["energy"] = intval(PLAYER_INFO["energy"]) + addValue;
					item = new JsonData();
					item["goods_id"] = C("GOODS_POWER");
					item["num"] = addValue;
					items.Add(item);
				}
				
				//添加爱心
				addValue = fubenAward.love;
				if(addValue> 0) {
					PLAYER_INFO["love"] = intval(PLAYER_INFO["love"]) + addValue;
					item = new JsonData();
					item["goods_id"] = C("GOODS_LOVE");
					item["num"] = addValue;
					items.Add(item);
				}
				
				// The claim row is written with status 2 after all grants. The re-query then
				// returns the rows for this cityid and star.
				item = new JsonData();
				item["player_id"] = PLAYER_ID;
				item["cityid"] = cityId;
				item["star"] = star;
				item["status"] = 2;
				M("player_fuben_award").add(item);
				M("player_fuben_award").save();
				
				RETURN_DATA["gotGoods"] = items;
				where.Clear();
				where["cityid"] = cityId;
				where["star"] = star;
				RETURN_DATA["fubenaward"] = M("player_fuben_award").where(where).select();
				SendPlayerInfo();
				M("player").save();
				SaveLog("ATCION_FUBEN_AWARD", items);
			}
		}
		/**
		 * 查询玩家领取奖励情况
		 */
		public JsonData GetAllFuBenAward() {
			return M ("player_fuben_award");
		}

		/**
		 * 查询玩家领取图鉴奖励情况
		 */
		public JsonData GetAllTuJianAward() {
			return M ("player_tujian");
		}
		
		/**
		 * 恢复体力
		 */
		public JsonData RestorePlayerEnergy() {
			//定时回复体力实现方式，登陆时计算时间间隔，间隔内回复了体力，再下一次点击的时候将时间重新标记为现在，原来得余数依然保存，记住只有回复体力才重新标记
			int playerEnergy = intval(PLAYER_INFO["energy"]);//玩家当前剩余体力
			// Energy is recovered in whole points, each taking energy_time minutes from the career
			// row.
			int playerMaxEnergy = intval(PLAYER_INFO["max_energy"]);//玩家最大体力
			JsonData retuanJson = new JsonData();
			int nextTime = 0;//下一次回复体力还剩多少时间
			
			// At or above max energy nothing changes, and the reply reports 0 seconds to the next
			// point.
			if(playerMaxEnergy > playerEnergy) {// 大于的时候才有必要计算
				CareerVO cvo = MapManager.Instance.GetCareerInfo(1); //截止此刻，配置表中只有一条数据，即回复体力id为1
				int rtime = cvo.energy_time;//每个体力多长时间回复
				// Example: with rtime 5 and 17 minutes since energy_time, 3 points are recovered.
				// energy_time moves forward 900 seconds, so the 2 leftover minutes still count,
				// and nextTime becomes 300 - 120 = 180 seconds.
				JsonData diffTime = timediff(intval(PLAYER_INFO["energy_time"]), (int)time());//计算回复的体力多少
				int restorePlayerEnergy = Mathf.FloorToInt(intval(diffTime["min"])/(float)rtime);
				if(restorePlayerEnergy >0) {
					playerEnergy =playerEnergy+ restorePlayerEnergy;
					// Reaching max caps energy and resets energy_time to now, which discards any
					// leftover minutes.
					if(playerEnergy >= playerMaxEnergy) {
						playerEnergy = playerMaxEnergy;
						nextTime = 0;
						PLAYER_INFO["energy_time"] = time();
					}else{
						int energyTime = intval(PLAYER_INFO["energy_time"]) + restorePlayerEnergy*rtime*60;
						PLAYER_INFO["energy_time"] = energyTime;
						nextTime = rtime*60 - ((int)time() - energyTime);
					}
					PLAYER_INFO["energy"] = playerEnergy;
					M ("player").save();
				}else{
					// When no full point has passed, energy_time is left alone. The wait is the
					// point length minus the "sec" field of the difference.
					nextTime = rtime*60-intval(diffTime["sec"]);
				}
			}
			
			// Returns the current energy and the seconds until the next point.
			retuanJson ["energy"] = playerEnergy;
			retuanJson["energy_time"] = nextTime;
			return retuanJson;
		}
		
		/**
		 * 处理前台传过来的战斗结果
		 */
		public void OnSubmitFligthResult(CCMD15305 data) {
			int cityId = data.cityId;
			int mapId = data.mapId;
			int score = data.score;
			int star = data.star;
			int level = data.level;
			int monsterNum = data.monster_num;
			
			List<int> dropArr = new List<int> ();
			// goods_str is a "|"-separated list of drop ids. Each entry goes through intval.
			string []dropItems = explode("|", (object)data.goods_str);
			foreach(string item in dropItems) {
				dropArr.Add(intval(item));
			}
			
			JsonData where = new JsonData();
			where ["city_id"] = cityId;
			where ["map_id"] = mapId;
			where ["status"] = 0;
			
			
			// The pending record written by GetDropPool is required. Without it the method returns
			// and grants nothing.
			MData mdbPlayerFuben = M ("player_fuben");
			if(empty(mdbPlayerFuben)) {
				return;
			}
			
			List<int> playerdrop = new List<int> ();
			// Only submitted ids that appear in the stored drop string are kept. Item details are
			// then read from the stored drop_id.
			string[] drop = explode("|", (object)mdbPlayerFuben["drop"]);
			foreach(int item in dropArr) {
				if(in_array(item, drop)) {
					array_push(playerdrop, item);
				}
			}
			
			int dropid = intval(mdbPlayerFuben["drop_id"]);
			DropVO dropvo = DropManager.Instance.GetDropVOById(dropid);
			int tempGold = 0;
			int tempCash = 0;
			List<string> tempGoods = new List<string> ();//需要放到背包里
			foreach(int it in playerdrop) {
				ItemVO itemvo = dropvo.GetItemById(it);
				if(itemvo == null) {
					continue;
				}
				int type = itemvo.type;
				// Type 1 adds gold, type 7 adds cash, and type 6 queues "goods_id|num" for goods
				// handling. Other types give nothing.
				if(type == 1) {
					tempGold = tempGold + itemvo.num;
				}else if(type == 7) {
					tempCash = tempCash + itemvo.num;
				}else if(type == 6) {//掉落的装备放到背包里
					array_push(tempGoods, itemvo.goods_id+"|"+itemvo.num);
				}
			}
			
			where.Clear();
			where ["city_id"] = cityId;
			where ["map_id"] = mapId;
			
			JsonData playermap = M ("player_map").where(where).find();
			
			string starType;
			string starTypeNum;
			// level chooses which status and star columns change. Any value other than 2 or 3 uses
			// the normal-difficulty columns.
			if (level == 3) {
				starType = "status_3";
				starTypeNum = "star_3";
			}else if (level == 2) {
				starType = "status_2";
				starTypeNum = "star_2";
			}else {
				starType = "status_1";
				starTypeNum = "star_1";
			}
			// Best results are kept: with a stored score of 1200 and a submitted 900, the score
			// stays 1200. Stars for the played difficulty and the highest level work the same way.
			if(score >= intval(playermap["score"])) {
				playermap["score"] = score;
			}else{
				playermap["score"] = intval(playermap["score"]);
			}
			if(star >= intval(playermap[starTypeNum])) {
				playermap[starTypeNum] = star;
			}else{
				playermap[starTypeNum] = intval(playermap[starTypeNum]);
			}
			if(level >= intval(playermap["level"])) {
				playermap["level"] = level;
			}else {
				playermap["level"] = playermap["level"];
			}
			// Marks this difficulty as cleared, using the status values 0 locked, 1 open and 2
			// cleared.
			playermap[starType] = 2;//当前打过的关卡
			
			bool isopen = false;
			int openday = intval(playermap["openday"]);
			where.Clear();
			where ["city_id"] = cityId;
			MData mplayermap = M ("player_map").where(where).select();
			// For the limited city, success means every map sharing this map's openday has
			// status_1 of at least 2. For other cities, every map in the city must have it.
			bool isSuccess = true;
			//解锁下一张图
			if (cityId == intval(C("LIMIT_FUBEN_CITYID"))) {
				for(int i=0; i<mplayermap.Count; i++) {
					JsonData item = mplayermap[i];
					if(intval(item["openday"]) == openday && intval(item["status_1"]) < 2) {
						isSuccess = false;
						break;
					}
				}
			}else{
				for(int i=0; i<mplayermap.Count; i++) {
					JsonData item = mplayermap[i];
					if(intval(item["status_1"]) < 2) {
						isSuccess = false;
						break;
					}
				}
			}
			string nextStarType = string.Empty;
			// After a normal-difficulty clear, the next city is opened (never from the limited
			// city) and elite opens on the first map. An elite clear opens nightmare. A nightmare
			// clear opens nothing further.
			if(isSuccess) {
				if(level == 1) {
					if(cityId != intval(C("LIMIT_FUBEN_CITYID"))) {
						isopen = true;
						openNewCity(cityId+1);
					}
					nextStarType = "status_2";
				} else if (level == 2) {
					nextStarType = "status_3";
				}
				if(!empty(nextStarType)) {
					if(cityId == intval(C("LIMIT_FUBEN_CITYID"))) {//区分限时和老的组织代码逻辑
						where.Clear();
						where ["city_id"] = cityId;
						where["openday"] = openday;
						// Rows are sorted by map_id, so the first map of the city (or of that
						// openday group) gets the next difficulty.
						mplayermap = M ("player_map").where(where).select().order("map_id");
					}else {
						where.Clear();
						where ["city_id"] = cityId;
						mplayermap = M ("player_map").where(where).select().order("map_id");
					}
					JsonData nextmapinfo = mplayermap [0];
					// LitJson serializes a number 0 as "0", so only a numeric 0 is raised to 1. A
					// status that is already 1 or 2 is left as it is.
					if(nextmapinfo[nextStarType].ToJson() == "0") {
						nextmapinfo[nextStarType] = 1;
					}
				}
			}
			// Unless a new city was opened, the next map id in the same city gets the played
			// difficulty opened. Clearing map 103 on elite sets status_2 of map 104 to 1 if it was
			// 0.
			if(! isopen) {
				where.Clear();
				where ["city_id"] = cityId;
				where ["map_id"] = (mapId+1);
				playermap = M ("player_map").where(where).find();
				if(playermap != null) {
					if(intval(playermap[starType]) < 1) {
						playermap [starType] = 1;
					}
				}
			}
			where.Clear();
			where ["city_id"] = cityId;
			where ["map_id"] = mapId;
			// One save persists all of the progress edits above, including rows added by
			// openNewCity.
			M ("player_map").save();
			
			CityVO city = MapManager.Instance.GetCityVOById (cityId);
			MapVO map = city.GetMapVo (mapId);
			// Map gold is always added to the dropped gold. exp is a comma list indexed by level,
			// so "10,20,40" at level 2 gives 20. A list that is too short gives 0.
			int gold = map.gold;
			string exp = map.exp;
			string[] expArr = explode(",", (object)exp);
			int tmpexp = 0;
			if(expArr.Length > level-1) {
				tmpexp = intval(expArr [level-1]);
			}
			int tpmGold = intval(gold)+ intval(tempGold);
			PLAYER_INFO["gold"] = intval(PLAYER_INFO["gold"]) + tpmGold;
			PLAYER_INFO["cash"] = intval(PLAYER_INFO["cash"]) + tempCash;
			RETURN_DATA["old_level"] = PLAYER_INFO["level"];
			RETURN_DATA["new_level"] = PLAYER_INFO["level"];
			RETURN_DATA["old_energy"] = 0;
			RETURN_DATA["new_energy"] = 0;
			// The limited city gives no experience. Its reply then shows the same level before and
			// after, and energy as 0.
			if(cityId != intval(C("LIMIT_FUBEN_CITYID"))) {
				RETURN_DATA["old_level"] = PLAYER_INFO["level"];
				RETURN_DATA["old_energy"] = PLAYER_INFO["energy"];
				PLAYER_INFO["exp"] = intval(PLAYER_INFO["exp"]) + tmpexp;
				CheckPlayerLevelUp(PLAYER_INFO);
				RETURN_DATA["new_level"] = PLAYER_INFO["level"];
				RETURN_DATA["new_energy"] = PLAYER_INFO["energy"];
			}
			M("player").save();
			
			int tempBackpackItemNum = 0;
			List<int> goods = new List<int> ();
			List<JsonData> tempBackpackItems = new List<JsonData>();
			List<JsonData> tempOtherItems = new List<JsonData>();
			MData gotGoods = new MData();
			JsonData gotGoodItem = null;
			
			// Variant lookup uses the stored drop id for normal difficulty, and the map's dropid1
			// or dropid2 for elite or nightmare.
			int tdropid = intval(mdbPlayerFuben["drop_id"]);
			mdbPlayerFuben.Clear();
			if(level == 2) {
				tdropid = map.dropid1;
			}else if(level == 3) {
				tdropid = map.dropid2;
			}
			foreach(string goodsKey in tempGoods) {
				string []goodsArr = explode("|", (object)goodsKey);
				int goodsId = intval(goodsArr[0]);
				int goodsNum = intval(goodsArr[1]);
				GoodsBasic goodVo = GoodsListManage.Instance.getBasicGood(goodsId);
				if(!empty(goodVo)) {
					int goodType = goodVo.type;
					int goodSubType = goodVo.subtype;
					// Each unit of non-material goods becomes its own instance. A variant is
					// picked from the type 6 entries for this goods id, then a skill is picked by
					// weight from skillpro, whose positions pair with the skill list. An
					// out-of-range pick gives skill 0.
					if(!CheckIsMaterial(goodType, goodSubType)) {
						tempBackpackItemNum += intval(goodsNum);
						DropVO dd = DropManager.Instance.GetDropVOById (tdropid);
						List<ItemVO> gg = new List<ItemVO> ();
						foreach(ItemVO jo in dd.items) {
							if (jo.type == 6 && jo.goods_id == goodsId) {
								gg.Add (jo);
							}
						}
						for (int i=0; i<goodsNum; i++) {
							int idx = GetDropIndex (gg);
							if (gg != null && gg.Count > 0) {
								// A variant index past the end of the list falls back to the first
								// entry.
								if (idx >= gg.Count) {
									idx = 0;
								}
								ItemVO jo = gg [idx];
								int itemAddStar = jo.star;
								string[] skillStr = explode (",", (object)(jo.skillpro));
								string[] skillArr = explode (",", (object)(jo.skill));
								idx = get_rand (skillStr);
								int skillId = 0;
								if (idx < skillArr.Length) {
									skillId = intval (skillArr [idx]);
								}
								JsonData tempGood = new JsonData ();
								tempGood ["goods_id"] = goodsId;
								tempGood ["star"] = itemAddStar;
								tempGood ["skillid"] = skillId;
								array_push (tempBackpackItems, tempGood);
							}
						}
					}else {
						// Materials are kept whole with their count and go to the backpack further
						// down.
						JsonData tempGood = new JsonData();
						tempGood["goods_id"] = goodsId;
						tempGood["num"] = goodsNum;
						array_push(tempOtherItems, tempGood);
					}
				}
			}
			List<int> tempItemId = new List<int> ();//发往邮箱的物品集
			List<int> skills = new List<int>();
			// When the backpack cannot hold every non-material unit, all of them are mailed, one
			// mail per unit carrying its star and skill. Otherwise each unit's skill is created
			// first and its id is passed to give_goods.
			if (!CheckPlayerBackPack (tempBackpackItemNum)) {
				foreach(JsonData tempBackpackItem in tempBackpackItems) {
					int mailId = PushGoodsInMail (intval(C("MAIL_TYPE_SYS")), L("SYS_MAIL_TITLE_1"), L("SYS_MAIL_CONTENT_1"), tempBackpackItem["goods_id"]+"|"+tempBackpackItem["star"], 1, tempBackpackItem["skillid"].ToString(), string.Empty);
					array_push (tempItemId,mailId);
					RETURN_DATA ["info"] = L ("BACKPACK_IS_FULL_PUT_IN_MAIL");
				}
			}else {
				string paramSkillIds = string.Empty;
				foreach(JsonData tempBackpackItem in tempBackpackItems) {
					int tempSkillId = intval(tempBackpackItem["skillid"]);
					int skillId = 0;
					if(tempSkillId > 0) {
						skillId = addPlayerSkill(PLAYER_ID, tempSkillId, 1, 0);
						array_push(skills, skillId);
					}
					paramSkillIds += "," + tempSkillId;
					int itId = give_goods(tempBackpackItem["goods_id"]+"|"+tempBackpackItem["star"], C("IN_BACKPACK"), 1, skillId);
					array_push(goods, itId);
					gotGoodItem = new JsonData();
					gotGoodItem["goods_id"] = itId;
					gotGoodItem["num"] = 1;
					gotGoods.Add(gotGoodItem);
				}
			}
			// Materials always go to the backpack, whether or not the non-material units were
			// mailed.
			foreach (JsonData itr in tempOtherItems) {
				int itId1 = give_goods(itr["goods_id"].ToString(), C("IN_BACKPACK"), intval(itr["num"]));
				array_push(goods, itId1);
				gotGoodItem = new JsonData ();
				gotGoodItem ["goods_id"] = itId1;
				gotGoodItem ["num"] = intval(itr["num"]);
				gotGoods.Add (gotGoodItem);
			}
			if(skills.Count > 0) {
				M ("skill").save();
			}
			// The reply carries the refreshed map list from GetPlayerMap, so the client sees the
			// difficulties that were opened.
			RETURN_DATA["player_map"] = GetPlayerMap();
			RETURN_DATA["exp"] = tmpexp;
			RETURN_DATA["gold"] = tpmGold;
			RETURN_DATA["cash"] = tempCash;
			RETURN_DATA["score"] = score;
			RETURN_DATA["star"] = star;
			RETURN_DATA["level"] = level;
			RETURN_DATA["goods"] = getPlayerGoodsList(goods);
			RETURN_DATA["gotGoods"] = gotGoods;
			if(tempItemId.Count > 0){
				RETURN_DATA["mail"] = getListByIds("mail", "id", tempItemId);
			}
			if(skills.Count > 0) {
				RETURN_DATA["skills"] = getPlayerSkillList(skills);
			}
			// Only the earliest unfinished of the two tutorial steps is advanced.
			if(intval(PLAYER_INFO["newstep"]) < intval(C("NEW_STEP_FIRST_TASK"))) {
				CheckNewStep(C("NEW_STEP_FIRST_TASK"));
			}else if(intval(PLAYER_INFO["newstep"]) < intval(C("NEW_STEP_SECOND_TASK"))) {
				CheckNewStep(C("NEW_STEP_SECOND_TASK"));
			}
			string killTask = monsterNum.ToString();
			string guanka = cityId+"|"+level;
			if(isopen) {
				// A "wanchengquyu" entry with "city|level" is added only when a new city was
				// opened.
				string[] taskArr = {"goods","guanka","wanmeitongguan","kill|"+killTask,"wanchengquyu|"+guanka};
				RETURN_DATA ["task"] = CheckTask (taskArr);
			}else {
				string[] taskArr = {"goods","guanka","wanmeitongguan","kill|"+killTask};
				RETURN_DATA ["task"] = CheckTask (taskArr);
			}
			// Clearing and saving the record means a later submit without a new pool hits the
			// empty check above and returns.
			mdbPlayerFuben.Clear();
			mdbPlayerFuben.save();
			M ("player").save();
			SendPlayerInfo();			//发送玩家数据
			// gotGoods is rebuilt for the log using goods ids and counts instead of the returned
			// item ids.
			gotGoods.Clear ();
			foreach (JsonData itr in tempBackpackItems) {
				JsonData temp = new JsonData ();
				temp ["goods_id"] = itr["goods_id"];
				temp ["num"] = 1;
				gotGoods.Add (temp);
			}
			foreach (JsonData itr in tempOtherItems) {
				JsonData temp = new JsonData ();
				temp ["goods_id"] = itr["goods_id"];
				temp ["num"] = intval(itr ["num"]);
				gotGoods.Add (temp);
			}
			SaveLog("ATCION_SUBMIT_FILGHT",map.name+":星级:"+star+",得分:"+score+",金币:"+tpmGold+",钻石:"+tempCash+",等级:"+RETURN_DATA["old_level"]+"->"+RETURN_DATA["new_level"], gotGoods);
		}

		private int GetDropIndex(List<ItemVO> base_drop_list) {
			// Collects the variant weights in list order, so the index from get_rand refers to a
			// position in base_drop_list.
			List<int> probabilityList = new List<int> ();
			foreach (ItemVO data2 in base_drop_list) {
				array_push(probabilityList, data2.probability);
			}
			return get_rand (probabilityList);
		}

		/**
		 * 开启新的城市
		 */
		private void openNewCity(int city_id) {
			// Rows are added only when the city has none yet, and an unknown city adds nothing.
			// Only the first map starts open at normal difficulty. Nothing is saved here, so the
			// caller's "player_map" save persists the rows.
			MData playerMapDb = M ("player_map");
			JsonData where_o = new JsonData ();
			where_o ["city_id"] = city_id;
			MData RESULT = playerMapDb.where(where_o).select();
			if(RESULT.Count < 1) {
				int openday = 0;
				JsonData data = new JsonData();
				CityVO city = MapManager.Instance.GetCityVOById(city_id);
				if(city == null) {
					return;
				}
				foreach(MapVO mapvo in city.maps) {
					data = new JsonData();
					data ["player_id"] = PLAYER_ID;
					data ["city_id"] = city.id;
					data ["map_id"] = mapvo.id;
					data ["openday"] = mapvo.openday;
					data ["start_date"] = 0;
					data ["end_date"] = 0;
					data ["score"] = 0;
					data ["star_1"] = 0;
					data ["star_2"] = 0;
					data ["star_3"] = 0;
					data ["level"] = 1;
					data ["status_1"] = 0;
					data ["status_2"] = 0;
					data ["status_3"] = 0;
					data ["level"] = 0;// 1 普通 2精英 3 困难
					if(openday == 0) {
						data ["status_1"] = 1;
					}
					openday++;
					playerMapDb.add(data);
				}
			}
		}

		public void GetTDrop(CCMD30005 cCMD30005) {
			// code is a package id handed to the client as "code" in tdrop or odrop, or returned
			// by MakeLocalDrop. float.Parse throws when price is not numeric.
			string code = cCMD30005.code;
			CheckOpenVip (float.Parse(cCMD30005.price));
			JsonData where = new JsonData ();
			where["id"] = code;
			List<int> itemId = new List<int> ();
			JsonData jsDropData = M("player_fuben2").where(where).find();
			// An unknown code grants nothing and sets no reply fields.
			if(! empty(jsDropData)) {
				int drop_id = intval(jsDropData["drop_id"]);
				string[] itemsId = explode("|",(object)jsDropData["items_id"].ToString());
				int tempGold = 0;
				int tempCash = 0;
				List<string> tempGoods = new List <string> ();
				JsonData gotGoods = new JsonData();
				DropVO dropvo = DropManager.Instance.GetDropVOById(drop_id);
				// The package items are matched against its own drop_id. In gotGoods, gold is
				// listed as goods id 1 and cash as 2, and type 6 items are queued as
				// "goods_id|star|num".
				foreach(string it in itemsId) {
					ItemVO itemvo = dropvo.GetItemById(intval(it));
					if(itemvo == null) {
						continue;
					}
					int type = itemvo.type;
					if(type == 1) {
						tempGold = tempGold + itemvo.num;
						JsonData userGold1 = new JsonData();
						userGold1["goods_id"] = 1;
						userGold1["num"] = itemvo.num;
						gotGoods.Add(userGold1);
					}else if(type == 7) {
						tempCash = tempCash + itemvo.num;
						JsonData userCash = new JsonData();
						userCash["goods_id"] = 2;
						userCash["num"] = itemvo.num;
						gotGoods.Add(userCash);
					}else if(type == 6) {//掉落的装备放到背包里
						array_push(tempGoods, itemvo.goods_id+"|"+itemvo.star+"|"+itemvo.num);
						JsonData itemGood = new JsonData();
						itemGood["goods_id"] = itemvo.goods_id;
						itemGood["num"] = itemvo.num;
						gotGoods.Add(itemGood);
					}
				}
				List<int> goods = new List <int > ();
				MData items = new MData ();
				foreach(string item in tempGoods) {
					string []goodsArr = explode("|", (object)item);
					int goodsId = intval(goodsArr[0]);
					int goodsStar = intval(goodsArr[1]);
					int goodsNum = intval(goodsArr[2]);
					GoodsBasic gb = GoodsListManage.Instance.getBasicGood(goodsId);
					if (!empty(gb)) {
						int item_type = gb.type;
						int item_subtype = gb.subtype;
						// Materials are collected and given after the loop. For non-material
						// goods, backpack space is checked per entry, and an entry that does not
						// fit goes to mail as a single mail with its full count.
						if(CheckIsMaterial(item_type, item_subtype)) {
							JsonData itemStr = new JsonData ();
							itemStr["goods_id"] = goodsId;
							itemStr["num"] = goodsNum;
							items.Add(itemStr);
						}else {
							if (!CheckPlayerBackPack (intval(goodsNum))) {
								int mailId = PushGoodsInMail (intval(C("MAIL_TYPE_SYS")), L("SYS_MAIL_TITLE_1"), L("SYS_MAIL_CONTENT_1"), goodsId+"|"+goodsStar, goodsNum, string.Empty, string.Empty);
								array_push (itemId, mailId);
								RETURN_DATA ["info"] = L ("BACKPACK_IS_FULL_PUT_IN_MAIL");
							}else {
								int itId = give_goods (goodsId+"|"+goodsStar, C("IN_BACKPACK"), goodsNum);
								array_push (goods, itId);
							}
						}
					}
				}
				for(int i=0; i<items.Count; i++) {
					JsonData itemGoodsBasic = items[i];
					int itId = give_goods(itemGoodsBasic["goods_id"].ToString(), C("IN_BACKPACK"), intval(itemGoodsBasic["num"]));
					array_push(goods, itId);
				}
				// Gold and cash from the package are added and saved together with the goods.
				PLAYER_INFO["gold"] = intval(PLAYER_INFO["gold"]) + tempGold;
				PLAYER_INFO["cash"] = intval(PLAYER_INFO["cash"]) + tempCash;
				M("player").save();
				RETURN_DATA["goods"] = getPlayerGoodsList(goods);
				RETURN_DATA["gotGoods"] = gotGoods;
				if(itemId.Count > 0){
					RETURN_DATA["mail"] = getListByIds("mail", "id", itemId);
				}
				SendPlayerInfo();
			}
		}

		/**
		 * 玩家复活
		 */
		public void OnPlayerReLife() {
			MData gotGoodData = new MData();
			JsonData item = null;
			
			// Relive rewards come from fixed drop 10010. Three distinct entries are drawn without
			// replacement, in the same way as GetDropItem.
			int reliveCosh = 10010;
			DropVO dropVO = DropManager.Instance.GetDropVOById (reliveCosh);
			int dropNum = 3;
			List<int> dropIndex = new List<int>();
			List<int> randomList = new List<int>();
			foreach(ItemVO jo in dropVO.items) {
				array_push(randomList, jo.probability);
				array_push(dropIndex, jo.id);
			}
			
			List<int> renderIndex = new List<int> ();
			for(int i=0; i<dropNum; i++) {
				renderIndex.Add(0);
			}
			int index;
			for(int i=0; i<dropNum; i++) {
				index = get_rand(randomList);
				renderIndex.Add(dropIndex[index]);
				dropIndex.RemoveAt(index);
				randomList.RemoveAt(index);
			}
			
			int tempGold = 0;
			int tempCash = 0;
			List<string> tempGoods = new List <string> ();
			foreach(int it in renderIndex) {
				ItemVO itemvo = dropVO.GetItemById(it);
				if(itemvo == null) {
					continue;
				}
				int type = itemvo.type;
				if(type == 1) {
					tempGold = tempGold + itemvo.num;
					item = new JsonData();
					item["goods_id"] = C("GOODS_GOLD");
					item["num"] = itemvo.num;
					gotGoodData.Add(item);
				}else if(type == 7) {
					tempCash = tempCash + itemvo.num;
					item = new JsonData();
					item["goods_id"] = C("GOODS_CASH");
					item["num"] = itemvo.num;
					gotGoodData.Add(item);
				}else if(type == 6) {//掉落的装备放到背包里
					array_push(tempGoods, itemvo.goods_id+"|"+itemvo.num);
				}
			}
			
			// Gold and cash are added before any goods are handled.
			PLAYER_INFO["gold"] = tempGold+intval(PLAYER_INFO["gold"]);
			PLAYER_INFO["cash"] = tempCash+intval(PLAYER_INFO["cash"]);
			
			//先计算该给玩家放武器的数量
			int tempBackpackItemNum = 0;
			List<int> goods = new List<int> ();
			List<int> skills = new List<int>();
			List<JsonData> tempBackpackItems = new List<JsonData>();
			List<JsonData> tempOtherItems = new List<JsonData>();
			foreach(string goodsKey in tempGoods) {
				string []goodsArr = explode("|", (object)goodsKey);
				int goodsId = intval(goodsArr[0]);
				int goodsNum = intval(goodsArr[1]);
				//第二步：判读是否可以放背包
				GoodsBasic goodVo = GoodsListManage.Instance.getBasicGood(goodsId);
				// Goods ids unknown to the goods list are skipped.
				if(goodVo == null) {
					continue;
				}
				int goodType = goodVo.type;
				int goodSubType = goodVo.subtype;
				if(!CheckIsMaterial(goodType, goodSubType)) {
					tempBackpackItemNum += intval(goodsNum);
					DropVO dd = DropManager.Instance.GetDropVOById (reliveCosh);
					List<ItemVO> gg = new List<ItemVO> ();
					foreach(ItemVO jo in dd.items) {
						if (jo.type == 6 && jo.goods_id == goodsId) {
							gg.Add (jo);
						}
					}
					// gg is indexed directly here, so drop 10010 must contain a type 6 entry for
					// every non-material goods id it can yield.
					for (int i=0; i<goodsNum; i++) {
						int idx = GetDropIndex (gg);
						ItemVO jo = gg [idx];
						int itemAddStar = jo.star;
						string[] skillStr = explode (",", (object)(jo.skillpro));
						string[] skillArr = explode (",", (object)(jo.skill));
						idx = get_rand (skillStr);
						int skillId = 0;
						if (idx < skillArr.Length) {
							skillId = intval (skillArr [idx]);
						}
						JsonData tempGood = new JsonData ();
						tempGood ["goods_id"] = goodsId;
						tempGood ["star"] = itemAddStar;
						tempGood ["skillid"] = skillId;
						array_push (tempBackpackItems, tempGood);
					}
				}else {
					JsonData tempGood = new JsonData();
					tempGood["goods_id"] = goodsId;
					tempGood["num"] = goodsNum;
					array_push(tempOtherItems, tempGood);
				}
			}
			//当前玩家武器数量+刚刚掉落的武器数量>玩家背包的武器数量，会导致装备放不下大背包容量，给玩家发邮件
			List<int> tempItemId = new List<int> ();//发往邮箱的物品集
			// CheckPlayerBackPack 这里是校验装备不是校验资源！
			if (!CheckPlayerBackPack (tempBackpackItemNum)) {
				foreach(JsonData tempBackpackItem in tempBackpackItems) {
					int mailId = PushGoodsInMail (intval(C("MAIL_TYPE_SYS")), L("SYS_MAIL_TITLE_1"), L("SYS_MAIL_CONTENT_1"), tempBackpackItem["goods_id"]+"|"+tempBackpackItem["star"], 1, tempBackpackItem["skillid"].ToString(), string.Empty);
					array_push (tempItemId,mailId);
					RETURN_DATA ["info"] = L ("BACKPACK_IS_FULL_PUT_IN_MAIL");
				}
			}else {
				string paramSkillIds = string.Empty;
				foreach(JsonData tempBackpackItem in tempBackpackItems) {
					int tempSkillId = intval(tempBackpackItem["skillid"]);
					int skillId = 0;
					if(tempSkillId > 0) {	//职业技能
						skillId = addPlayerSkill(PLAYER_ID, tempSkillId, 1, 0);
						array_push(skills, skillId);
					}
					paramSkillIds += "," + tempSkillId;
					int itId = give_goods(tempBackpackItem["goods_id"]+"|"+tempBackpackItem["star"], C("IN_BACKPACK"), 1, skillId);
					array_push(goods, itId);
					item = new JsonData();
					item["goods_id"] = tempBackpackItem["goods_id"];
					item["num"] = 1;
					gotGoodData.Add(item);
				}
			}
			foreach(JsonData tempOtherItem in tempOtherItems) {
				int itId = give_goods(tempOtherItem["goods_id"].ToString(), C("IN_BACKPACK"), intval(tempOtherItem["num"]));
				array_push(goods, itId);
				item = new JsonData();
				item["goods_id"] = tempOtherItem["goods_id"];
				item["num"] = intval(tempOtherItem["num"]);
				gotGoodData.Add(item);
			}
			if(skills.Count > 0) {
				M ("skill").save();
			}
			RETURN_DATA["goods"] = getPlayerGoodsList(goods);
			RETURN_DATA["gotGoods"] = gotGoodData;
			if(tempItemId.Count > 0){
				RETURN_DATA["mail"] = getListByIds("mail", "id", tempItemId);
			}
			if(skills.Count > 0) {
				RETURN_DATA["skills"] = getPlayerSkillList(skills);
			}
			// revivecost is returned as an int here, while EnterScene passes the config value
			// through unchanged.
			RETURN_DATA["revivecost"] = intval(C("RELIVE_TIMES_BASE_COST"));
			
			M ("player").save();
			SendPlayerInfo();
		}

		/**
		 * 领取图鉴物品
		 */
		public void GetTuJIanAward(CCMD30004 data) {
			// Stars 1 to 5 are checked. Each row with status 1 adds the cash from the TuJianVO
			// keyed "goodsId_star" and is set to status 2. Claimable stars 2 and 4 worth 10 and 20
			// give 30 cash.
			int goodsId = data.goods_id;
			MData gotGood = new MData();
			int ADD_CASH = 0;
			JsonData where = new JsonData();
			for(int i=1;i<6;i++) {
				where["goods_id"] = goodsId;
				where["star"] = i;
				where["status"] = 1;
				JsonData ggd = M ("player_tujian").where(where).find();
				if (ggd != null) {
					TuJianVO tuJian = GoodsListManage.Instance.GetTuJianVO(goodsId+"_"+i);
					ADD_CASH += tuJian.cash;
					ggd["status"] = 2;
				}
			}
			// gotGoods gets a cash entry only when something was claimed. Both tables are still
			// saved and the step check still runs.
			if(ADD_CASH > 0) {
				PLAYER_INFO["cash"] = intval(PLAYER_INFO["cash"]) + ADD_CASH;
				JsonData item = new JsonData();
				item["goods_id"] = C("GOODS_CASH");
				item["num"] = ADD_CASH;
				gotGood.Add(item);
			}
			M ("player").save();
			M ("player_tujian").save();
			// The tutorial step check for NEW_STEP_END runs on every claim.
			CheckNewStep(C("NEW_STEP_END"));
			where.Clear();
			where["goods_id"] = goodsId;
			RETURN_DATA["tujian"] = M("player_tujian").where(where).select();
			RETURN_DATA["gotGoods"] = gotGood;
			SendPlayerInfo();
			SaveLog("ATCION_TUJIAN_AWARD", gotGood);
		}

		/**
		 * 封魔生成掉落
		 */
		public void MakeChallengeDrop() {
			// The challenge uses fixed city 0 and map 602, and uses the map's base dropid with no
			// energy charge. Like entering a map, GetDropPool replaces the pending drop and may
			// replace the stored packages.
			int city_id = 0; //封魔的城市Id
			int map_id = 602; //封魔场景的地图Id
			MapVO mapvo = MapManager.Instance.GeMapVOById(city_id, map_id);
			JsonData dropData = GetDropPool(city_id, map_id, mapvo.GetMonsterNum(), mapvo.dropid);
			RETURN_DATA["drop"] = dropData["drop"];
			RETURN_DATA["tdrop"] = dropData["tdrop"];
			RETURN_DATA["odrop"] = dropData["odrop"];
		}

		/**
		 * 提交封魔掉落
		 */
		public void SubmitChallengeDrop(string goods_str) {
			// Submitted ids are filtered against the stored drop string, as in
			// OnSubmitFligthResult.
			List<int> dropArr = new List<int> ();
			string []dropItems = explode("|",(object)goods_str);
			foreach(string item in dropItems) {
				dropArr.Add(intval(item));
			}
			MData mdbPlayerFuben = M ("player_fuben");
			if(empty(mdbPlayerFuben)) {
				return;
			}
			List<int> playerdrop = new List<int> ();
			string[] drop = explode("|", (object) mdbPlayerFuben["drop"]);
			foreach(int item in dropArr) {
				if(in_array(item, drop)) {
					array_push(playerdrop, item);
				}
			}
			int dropid = intval(mdbPlayerFuben["drop_id"]);
			DropVO dropvo = DropManager.Instance.GetDropVOById(dropid);
			int tempGold = 0;
			// Only type 1 items count here, adding gold. Every other type is ignored.
			foreach(int it in playerdrop) {
				ItemVO itemvo = dropvo.GetItemById(it);
				if(itemvo == null) {
					continue;
				}
				int type = itemvo.type;
				if(type == 1) {
					tempGold = tempGold + itemvo.num;
				}
			}
			// The pending record is cleared before gold is saved, so the same drop cannot be
			// submitted twice.
			mdbPlayerFuben.Clear();
			mdbPlayerFuben.save();
			PLAYER_INFO["gold"] = intval(PLAYER_INFO["gold"]) + tempGold;
			M ("player").save();
			SendPlayerInfo();
			RETURN_DATA["gold"] = tempGold;
		}
	}
}
