/*
 * Holds the state shared by network commands: a small name/value store plus the fields that a JSON
 * response is parsed into. CommonInfo is the main entry for a response object. It reads ssid, then
 * runs each section parser in a fixed order; these fill playerInfo, append to the list fields or
 * the gotGoodsDic totals, and in two cases write into the DialyCheckManager and ArenaManager
 * singletons. Each section runs only when its top-level key is present, but inside a section every
 * field is read directly through ReadInt, ReadFloat or ReadString. Nothing here clears the lists,
 * so parsing a second response on the same instance appends to the first one's entries.
 * PaseUserInfo, ReadError and ReadInfo are separate entry points that CommonInfo does not call.
 */
using System;
using System.Collections.Generic;
using LitJson;
using BrateLix.Scene.Skill;
using BrateLix.Scene.VO.Skill;
using BrateLix.Scene.VO.Player;
using BrateLix.Scene.Shop.Vo;
using BrateLix.Scene.VO.BackPack;
using BralaVio;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.VO.map;
using BralaVio.FightCorpse.Common;
using BrateLix.Scene.DialyCheck;
using BrateLix.Scene.VO.Friend;
using BrateLix.Scene.Task;
using BrateLix.Scene.VO.TuJian;
using BrateLix.Scene.Arena;

namespace BrateLix.Net.Command
{
    /// <summary>
    /// Each instance carries one command's outgoing values in the private dictionary and the
    /// results parsed from its response in the public fields, which start empty rather than null.
    /// </summary>
    public class BaseCommand
    {
        /// <summary>
        /// Overwritten by CommonInfo only when the response has an "ssid" key, so it keeps its
        /// previous value otherwise.
        /// </summary>
        public string ssid;
        
        /// <summary>
        /// Filled by PasePlayerInfo from the response's "session_id" key and kept as a string.
        /// </summary>
        public string player_id;

        /// <summary>
        /// Replaced on every PasePlayerInfo call: a new object when the response has "playerinfo",
        /// and null when that key is absent.
        /// </summary>
        public PlayerBaseVo playerInfo;

        /// <summary>
        /// Backing store for the SetValue/GetValue overloads. Values are boxed as object, so a name
        /// must be read back with the overload of the type it was stored with.
        /// </summary>
        private Dictionary<String, Object> data;

        /// <summary>
        /// Filled by PaseGoodsList, one entry per element of the "goods" array, in payload order.
        /// </summary>
        public List<GoodsInfo> goodsList = new List<GoodsInfo>();

        /// <summary>
        /// Filled by PaseTrainGoodsList from the "traingoods" array.
        /// </summary>
        public List<TrainGoodsVO> trainGoodsList = new List<TrainGoodsVO>();

		/// <summary>
		/// Filled by PaseSkillList; each entry has an empty levs dictionary.
		/// </summary>
		public List<SkillVo> skillList = new List<SkillVo>();

        /// <summary>
        /// Filled by PaseFriendList from the "friend" array; these are the only friend entries that
        /// get sex and flight_time set.
        /// </summary>
        public List<FriendVO> friendList = new List<FriendVO>();

        /// <summary>
        /// Filled from "friend_recommond"; each entry carries only player_id, nickname, level and
        /// arena_score.
        /// </summary>
        public List<FriendVO> friendRecommondList = new List<FriendVO>();

        //添加好友申请
        public List<FriendVO> friendApplyList = new List<FriendVO>();
	 
        /// <summary>
        /// Filled by PaseShopGoods; each entry also carries the basic goods record looked up by
        /// goods_id, which can be null.
        /// </summary>
        public List<ShopGoodsVo> shopGoodsList  = new List<ShopGoodsVo>();

        /// <summary>
        /// Filled by PaseCashShop from the "cashshop" array; price is the only field parsed as a
        /// float.
        /// </summary>
        public List<CashShopVO> cashShopList = new List<CashShopVO>();

        /// <summary>
        /// Filled by PaseTaskList from the "task" array.
        /// </summary>
        public List<TaskVO> taskList =new List<TaskVO>();

        /// <summary>
        /// Filled from the "list" array inside "dialycheck"; the month and totalday values of the
        /// same section go to DialyCheckManager instead.
        /// </summary>
        public List<DialyCheckVO> dialyCheckList = new List<DialyCheckVO>();

        /// <summary>
        /// Filled by PaseopenMapList from the "player_map" array.
        /// </summary>
        public List<OpenMapVO> openMapList = new List<OpenMapVO>();

        /// <summary>
        /// Maps goods_id to the summed num over all "gotGoods" entries, so repeated ids are merged
        /// rather than listed twice.
        /// </summary>
        public Dictionary<int, int> gotGoodsDic = new Dictionary<int,int>();
        //副本星级奖励
        public List<FuBenAwardVO> fuBenAwardList = new List<FuBenAwardVO>();
        //图鉴
        public List<TuJianVO> tuJianVOList = new List<TuJianVO>();

        /// <summary>
        /// Set by ReadError; empty when the last response read had no "error" key.
        /// </summary>
        public string errorMsg = String.Empty;

        /// <summary>
        /// Set by ReadInfo and left unchanged when a response has no "info" key.
        /// </summary>
        public string infoMsg = String.Empty;

        /// <summary>
        /// Only the value store is created here; the list fields and gotGoodsDic come from their
        /// field initializers.
        /// </summary>
        public BaseCommand()
        {
            data = new Dictionary<string, object>();
        }

        /// <summary>
        /// Adds or overwrites. Setting a name again with a different overload replaces both the
        /// value and its boxed type.
        /// </summary>
        public void SetValue(String name, int value)
        {
            if (!data.ContainsKey(name))
            {
                data.Add(name, value);
            }
            else
            {
                data[name] = value;
            }
        }

        /// <summary>
        /// The second argument only selects this overload and is not used as a default: a missing
        /// name yields 0. The cast is an unboxing, so a name stored through the ushort overload
        /// makes this throw InvalidCastException instead of converting.
        /// </summary>
        public int GetValue(String name, int value)
        {
            if (!data.ContainsKey(name))
            {
                return 0;
            }
            return (int) data[name];
        }

        /// <summary>
        /// Same add-or-overwrite rule as the int overload, storing a boxed ushort.
        /// </summary>
        public void SetValue(String name, ushort value)
        {
            if (!data.ContainsKey(name))
            {
                data.Add(name, value);
            }
            else
            {
                data[name] = value;
            }
        }

        /// <summary>
        /// Returns 0 for a missing name. It unboxes as ushort, so a value stored as int under the
        /// same name throws instead of converting.
        /// </summary>
        public ushort GetValue(String name, ushort value)
        {
            if (!data.ContainsKey(name))
            {
                return 0;
            }
            return (ushort)data[name];
        }


        /// <summary>
        /// Stores the string as given, including null.
        /// </summary>
        public void SetValue(String name, String value)
        {
            if (!data.ContainsKey(name))
            {
                data.Add(name, value);
            }
            else
            {
                data[name] = value;
            }
        }

        /// <summary>
        /// A missing name yields String.Empty, while a name stored as null returns null. The cast
        /// throws if the name holds an int or ushort.
        /// </summary>
        public String GetValue(String name, String value)
        {
            if (!data.ContainsKey(name))
            {
                return String.Empty;
            }
            return (string) data[name];
        }

        /// <summary>
        /// The base command sends no parameters and returns null. It is virtual, so a derived
        /// command can supply its own name/value pairs.
        /// </summary>
        public virtual Dictionary<string, string> paramData()
        {
            return null;
        }

        /// <summary>
        /// Empty hook: the base class parses nothing command-specific and relies on CommonInfo for
        /// the shared sections.
        /// </summary>
        public virtual void PaseData(JsonData data)
        {
        }

        /// <summary>
        /// Runs the shared sections one after another with no error handling between them. An
        /// exception in one section, such as a missing key or non-numeric text reaching ReadInt,
        /// skips every section after it, while the ones before it stay filled.
        /// </summary>
        public void CommonInfo(JsonData data)
        {
            // Guarded because ssid is optional; when the key is absent the field is left as it
            // was.
            if (data.Keys.Contains("ssid"))
            {
                ssid = ReadString(data["ssid"]);
            }

            // Always runs, so playerInfo becomes null for any response that has no "playerinfo"
            // object.
            PasePlayerInfo(data);

            PaseGoodsList(data);

			PaseSkillList(data);

            PaseTrainGoodsList(data);

            PaseFriendList(data);

            PaseShopGoods(data);

            PaseCashShop(data);

            PaseTaskList(data);

            PaseDialyCheckList(data);

            PaseopenMapList(data);

            PaseGotGoods(data);

            PasefuBenAwardList(data);

            PaseTuJianList(data);

            // Last step; it writes straight into the ArenaManager singleton rather than into this
            // command.
            PaseArenaNum(data);
        }

        //装备信息
        public GoodsInfo PaseGoodsInfo(JsonData data)
        {
            // None of the keys below is checked with Keys.Contains, so each goods element must
            // carry all of them. ReadInt guards only against a null value, not an absent key.
            GoodsInfo good = new GoodsInfo();
            good.id = ReadInt(data["id"]);
            good.location = ReadInt(data["location"]);
            good.type = ReadInt(data["type"]);
            good.subtype = ReadInt(data["subtype"]);
            
            good.goods_id = ReadInt(data["goods_id"]);
            
            
            good.num = ReadInt(data["num"]);
            
            // Kept as the raw text; unlike the player's weapon parts, it is not split into ids
            // here.
            good.parts = ReadString(data["parts"]);
            
            good.hp = ReadInt(data["hp"]);
            good.mp = ReadInt(data["mp"]);
            good.level = ReadInt(data["level"]);
            
            good.attack = ReadInt(data["attack"]);
            good.def = ReadInt(data["def"]);
            good.hit = ReadInt(data["hit"]);
            good.dodge = ReadInt(data["dodge"]);
            good.crit = ReadInt(data["crit"]);
            good.ten = ReadInt(data["ten"]);
            good.speed = ReadInt(data["speed"]);
            good.weapon_speed = ReadInt(data["weapon_speed"]);
            good.att_distan = ReadInt(data["att_distan"]);
            good.penetration = ReadInt(data["penetration"]);
            good.ant_penetration = ReadInt(data["ant_penetration"]);
            good.bullet_num = ReadInt(data["bullet_num"]);
            
			good.reload_speed = ReadInt(data["reload_speed"]);
			
            good.crit_hurt = ReadInt(data["crit_hurt"]);
            good.exp_get = ReadInt(data["exp_get"]);
            good.euip_drop = ReadInt(data["euip_drop"]);
            good.glod_get = ReadInt(data["glod_get"]);
            good.skill_cd = ReadInt(data["skill_cd"]);
            good.skill_effct_delay = ReadInt(data["skill_effct_delay"]);
            good.skill_tigger = ReadInt(data["skill_tigger"]);
            good.skill_effect_anti = ReadInt(data["skill_effect_anti"]);
            good.tjbq_anti = ReadInt(data["tjbq_anti"]);
            good.wxcfq_anti = ReadInt(data["wxcfq_anti"]);
            good.sdq_anti = ReadInt(data["sdq_anti"]);
            good.jjbq_anti = ReadInt(data["jjbq_anti"]);
            good.cfq_anti = ReadInt(data["cfq_anti"]);
            good.qjq_anti = ReadInt(data["qjq_anti"]);
            
            good.star = ReadInt(data["star"]);
            good.isUpStar = ReadInt(data["isUpStar"]);
            
            good.quality = ReadInt(data["quality"]);
            
            good.energy = ReadInt(data["energy"]);
            good.stren_num = ReadInt(data["stren_num"]);
            good.polish_num = ReadInt(data["polish_num"]);
            good.exp = ReadInt(data["exp"]);
            good.max_exp = ReadInt(data["max_exp"]);
            good.motility = ReadInt(data["motility"]);
            // These four fields are stored as raw strings for later code to interpret.
            good.holes = ReadString(data["holes"]);
            good.polishPro = ReadString(data["polish_pro"]);
            good.newPolishPro = ReadString(data["new_polish_pro"]);
            good.randPro = ReadString(data["randpro"]);
            
            good.tired = ReadInt(data["tired"]);
            
			good.skillId = ReadInt(data["skillId"]);
            // Values are copied as received, with no scaling; the /10000 conversion is applied
            // only to the player and attribute objects.
            return good;
       }
       //玩家基本信息和玩家装备信息
        public void PasePlayerInfo(JsonData data)
        {
            // The player id comes from "session_id", and only when that key exists.
            if (data.Keys.Contains("session_id"))
            {
                this.player_id = ReadString(data["session_id"]);
            }
            // Everything below depends on this key; without it playerInfo is set to null at the
            // end.
            if (data.Keys.Contains("playerinfo"))
            {
                JsonData player = data["playerinfo"];
                // A new object every call, so no value from an earlier response survives in
                // playerInfo.
                playerInfo = new PlayerBaseVo();
                playerInfo.gold = ReadInt(player["gold"]);
                
                playerInfo.cash = ReadInt(player["cash"]);
                
                playerInfo.sex = ReadInt(player["sex"]);
                playerInfo.name = ReadString( player["nickname"]);
                
                playerInfo.career = ReadInt(player["career"]);
                
                playerInfo.cell_num = ReadInt(player["cell_num"]);
                
                playerInfo.hp = ReadInt(player["hp"]);
                // Starts equal to the base hp. When an "addtion_attribute" block is present, both
                // hp and maxHp are raised later.
                playerInfo.maxHp = playerInfo.hp;
                playerInfo.level = ReadInt(player["level"]);
                playerInfo.exp = ReadInt(player["exp"]);
                playerInfo.maxExp = ReadInt(player["exp_lim"]);
                playerInfo.def = ReadInt(player["def"]);
                playerInfo.hit = ReadInt(player["hit"]);
                
                playerInfo.dodge = ReadInt(player["dodge"]);
                playerInfo.crit = ReadInt(player["crit"]);
                playerInfo.ten = ReadInt(player["ten"]);

                playerInfo.attack = ReadInt(player["attack"]);
                playerInfo.speed = ReadInt(player["speed"]);
                // The received integer is divided into 60 as a float; for example 120 becomes 0.5.
                // A value of 0 gives float infinity, not an exception.
                playerInfo.weapon_speed = 60f / ReadInt(player["weapon_speed"]);
                
                playerInfo.att_distan = ReadInt(player["att_distan"]);
                // The integer is divided by the float 10000f, so it is converted to float first
                // and nothing is truncated; for example 2500 becomes 0.25.
                playerInfo.penetration = ReadInt(player["penetration"]) / 10000f;
                playerInfo.ant_penetration = ReadInt(player["ant_penetration"]) / 10000f;
                
                playerInfo.bullet_num = ReadInt(player["bullet_num"]);
                

                playerInfo.reload_speed = ReadInt(player["reload_speed"]);
                
                // This block applies the same divide-by-10000 rule, so 1500 becomes 0.15.
                playerInfo.crit_hurt = ReadInt(player["crit_hurt"]) / 10000f;
                playerInfo.exp_get = ReadInt(player["exp_get"]) / 10000f;
                playerInfo.euip_drop = ReadInt(player["euip_drop"]) / 10000f;
                playerInfo.glod_get = ReadInt(player["glod_get"]) / 10000f;
                playerInfo.skill_cd = ReadInt(player["skill_cd"]) / 10000f;
                playerInfo.skill_effct_delay = ReadInt(player["skill_effct_delay"]) / 10000f;
                playerInfo.skill_tigger = ReadInt(player["skill_tigger"]) / 10000f;
                playerInfo.skill_effect_anti = ReadInt(player["skill_effect_anti"]) / 10000f;
                playerInfo.tjbq_anti = ReadInt(player["tjbq_anti"]) / 10000f;
                playerInfo.wxcfq_anti = ReadInt(player["wxcfq_anti"]) / 10000f;
                playerInfo.sdq_anti = ReadInt(player["sdq_anti"]) / 10000f;
                playerInfo.jjbq_anti = ReadInt(player["jjbq_anti"]) / 10000f;
                playerInfo.cfq_anti = ReadInt(player["cfq_anti"]) / 10000f;
                playerInfo.qjq_anti = ReadInt(player["qjq_anti"]) / 10000f;
                
                playerInfo.tried = ReadInt(player["tried"]);
                
                //体力
                playerInfo.energy = ReadInt(player["energy"]);
				playerInfo.max_energy = ReadInt(player["max_energy"]);
				// Only values from 0 up to 499 are stored. Anything outside that range leaves
				// energy_time at whatever the new PlayerBaseVo holds.
				int time = ReadInt(player["energy_time"]);
				if(0 <= time && time < 500)
				{
					playerInfo.energy_time = time;
				}
                
                playerInfo.love = ReadInt(player["love"]);
                
                playerInfo.arena_score = ReadInt(player["arena_score"]);
                
                playerInfo.arena_rank = ReadInt(player["arena_rank"]);
				
                playerInfo.arena_max_num = ReadInt(player["arena_max_num"]);
                
                playerInfo.honour = ReadInt(player["honour"]);

                playerInfo.newstep = ReadInt(player["newstep"]);

                // Only an exact 1 counts as VIP; 0, 2 or any other value gives false.
                if (ReadInt(player["vip"]) == 1)
                {
                    playerInfo.isVip = true;
                }
                else
                {
                    playerInfo.isVip = false;
                }
				
				// Optional key: when it is missing the field is forced to 0 instead of being read.
				if(player.Keys.Contains("xslb"))
				{
					playerInfo.xslb = ReadInt(player["xslb"]);
				}
				else
				{
					playerInfo.xslb = 0;
				}
				
                playerInfo.Cloth = ReadInt(player["cloth"]);
                
                // The "weapon" object and its "gunbody" and "parts" keys are required; nothing
                // here checks for them.
                JsonData weapon = player["weapon"];
                
                playerInfo.gunBodyId = ReadInt(weapon["gunbody"]);       //枪支ID
                
                string ids = ReadString(weapon["parts"]);       //配件 （ID和ID之间用'|'分割）
                // The parts string separates ids with '|'; for example "3|17|" splits into "3",
                // "17" and an empty last item.
                string[] idArray = ids.Split('|');
                foreach (string id in idArray)
                {
                    // Skips the empty items that a leading, trailing or doubled '|' produces.
                    if (id != String.Empty)
                    {
                        // int.Parse throws FormatException on any non-numeric item, which stops
                        // the rest of CommonInfo.
                        int part = int.Parse(id);
                        // Ids the goods table does not know (null result) are dropped without
                        // error.
                        GoodsBasic goodsBasic = GoodsListManage.Instance.getBasicGood(part);
                        if (goodsBasic != null)
                        {
                            // The part's subtype decides which slot it fills. Subtypes outside 0
                            // to 5 are ignored, and a later part with the same subtype overwrites
                            // an earlier one.
                            switch (goodsBasic.subtype)
                            {
                                case 0: playerInfo.buttstockId = part; break;
                                case 1: playerInfo.finderAdapterId = part; break;
                                case 2: playerInfo.saggingId = part; break;
                                case 3: playerInfo.cartridgeId = part; break;
                                case 4: playerInfo.mufflerId = part; break;
                                case 5: playerInfo.guardTimberId = part; break;
                            }
                        }
                    }
                }
                
                if (player.Keys.Contains("addtion_attribute"))
                {
                    // Fills in place the attribute object that the new PlayerBaseVo already holds.
                    PlayerAttributeVo vo = playerInfo.attributeVo;

                    JsonData attributedata = player["addtion_attribute"];
                    vo.hp = ReadInt(attributedata["hp"]);
                    vo.def = ReadInt(attributedata["def"]);
                    vo.hit = ReadInt(attributedata["hit"]);
                    vo.attack = ReadInt(attributedata["attack"]);
                    vo.dodge = ReadInt(attributedata["dodge"]);
                    vo.crit = ReadInt(attributedata["crit"]);
                    vo.ten = ReadInt(attributedata["ten"]);
                    vo.speed = ReadInt(attributedata["speed"]);
                    vo.weapon_speed = ReadInt(attributedata["weapon_speed"]);
                    vo.att_distan = ReadInt(attributedata["att_distan"]);
                    // Ratio-like fields use the same divide-by-10000 scaling as the base values.
                    vo.penetration = ReadInt(attributedata["penetration"])/10000f;
                    vo.bullet_num = ReadInt(attributedata["bullet_num"]);
					
					vo.reload_speed = ReadInt(attributedata["reload_speed"]);
					

                    vo.crit_hurt = ReadInt(attributedata["crit_hurt"])/10000f;
                    vo.exp_get = ReadInt(attributedata["exp_get"])/10000f;
                    vo.euip_drop = ReadInt(attributedata["euip_drop"])/10000f;
                    vo.glod_get = ReadInt(attributedata["glod_get"])/10000f;
                    vo.skill_cd = ReadInt(attributedata["skill_cd"]);
                    vo.skill_effct_delay = ReadInt(attributedata["skill_effct_delay"])/10000f;
                    vo.skill_tigger = ReadInt(attributedata["skill_tigger"])/10000f;
                    vo.skill_effect_anti = ReadInt(attributedata["skill_effect_anti"])/10000f;
                    vo.tjbq_anti = ReadInt(attributedata["tjbq_anti"])/10000f;
                    vo.wxcfq_anti = ReadInt(attributedata["wxcfq_anti"]) / 10000f;
                    vo.sdq_anti = ReadInt(attributedata["sdq_anti"]) / 10000f;
                    vo.jjbq_anti = ReadInt(attributedata["jjbq_anti"]) / 10000f;
                    vo.cfq_anti = ReadInt(attributedata["cfq_anti"]) / 10000f;
                    vo.qjq_anti = ReadInt(attributedata["qjq_anti"]) / 10000f;
                    
                    // Assigning the same object back leaves the reference unchanged.
                    playerInfo.attributeVo = vo;
                    
                    // The additional hp is added to the base hp and becomes the maximum too; for
                    // example 1000 plus 200 gives hp and maxHp of 1200.
                    playerInfo.hp = playerInfo.hp + vo.hp;
                    playerInfo.maxHp = playerInfo.hp;
                }
            }
            else
            {
                // Makes the absence of player data visible to callers as null rather than as stale
                // values.
                playerInfo = null;
            }
            
        }
        //背包列表中的装备
        public void PaseGoodsList(JsonData data)
        {
            // Appends without clearing, so entries from a previous parse on this instance remain.
            if (data.Keys.Contains("goods"))
            {
                JsonData goods = data["goods"];
                // A null or non-array "goods" value is skipped without error.
                if (goods != null && goods.IsArray)
                {
                    for (int i = 0; i < goods.Count; i++)
                    {
                        // Every element goes through the same fully required field set as
                        // PaseGoodsInfo.
                        GoodsInfo good = PaseGoodsInfo(goods[i]);
                        goodsList.Add(good);
                    }
                }
            }
        }
		
		//体验掉落
		public void PaseTrainGoodsList(JsonData data)
		{
            // Same pattern as the goods list: runs only when the key is present and the value is
            // an array.
            if(data.Keys.Contains("traingoods"))
            {
                JsonData traingoods = data["traingoods"];
                if(traingoods != null && traingoods.IsArray)
                {
                    for (int i = 0; i < traingoods.Count; i++)
                    {
                        TrainGoodsVO trainGoodsVo = new TrainGoodsVO();
                        // The entry's id comes from the "gid" key.
                        trainGoodsVo.id = ReadInt(traingoods[i]["gid"]);

                        trainGoodsVo.hour = ReadInt(traingoods[i]["hour"]);
                        trainGoodsVo.exp = ReadInt(traingoods[i]["exp"]);
                        trainGoodsVo.begin_time = ReadInt(traingoods[i]["begin_time"]);
                        trainGoodsVo.expire_time = ReadInt(traingoods[i]["expire_time"]);
                        trainGoodsVo.status = ReadInt(traingoods[i]["status"]);
						
						trainGoodsList.Add(trainGoodsVo);
                    }
                }
            }
        }

		//玩家技能
		public void PaseSkillList(JsonData data)
        {
            // Each array element becomes one SkillVo through PaseSkill, appended in payload order.
            if(data.Keys.Contains("skills"))
            {
				JsonData skills = data["skills"];
                if(skills != null && skills.IsArray)
                {
					for (int i = 0; i < skills.Count; i++)
                    {
                        SkillVo skillVo = PaseSkill(skills[i]);
                        skillList.Add(skillVo);
                    }
                }
            }
        }
		
        //技能信息
        public SkillVo PaseSkill(JsonData data)
        {
            // Builds only the per-player part of a skill: id, skill_id, level and status.
            SkillVo vo = new SkillVo();
            vo.id = ReadInt(data["id"]);
            vo.skill_id = ReadInt(data["skill_id"]);
            vo.level =  ReadInt(data["level"]);
            vo.status = ReadInt(data["status"]);
            // Each skill gets a new, empty level table; nothing here fills it.
            vo.levs = new Dictionary<int, LevelVo>();
            
            return vo;
        }
        //好友列表
        public void PaseFriendList(JsonData data)
        {
            // The three friend sections are independent, and each runs only when its own key is
            // present.
            if (data.Keys.Contains("friend"))
            {
                JsonData friends = data["friend"];
                if (friends != null && friends.IsArray)
                {
                    for (int i = 0; i < friends.Count; i++)
                    {
                        FriendVO friend = new FriendVO();
                        // For confirmed friends, the id is read from "friend_id".
                        friend.player_id = ReadInt(friends[i]["friend_id"]);
                        
                        friend.sex = ReadInt(friends[i]["sex"]);
                        
                        friend.nickname = ReadString(friends[i]["nickname"]);
                        
                        friend.level = ReadInt(friends[i]["level"]);
                        
                        friend.arena_score = ReadInt(friends[i]["arena_score"]);
                        
                        // A positive value is taken as seconds from now, measured on the local
                        // clock; for example 3600 gives a time one hour ahead.
                        int flightTime = ReadInt(friends[i]["flight_time"]);
                        if (flightTime > 0)
                        {
                            friend.flight_time = DateTime.Now.AddSeconds(flightTime);
                        }
                        else
                        {
                            // Zero or a negative value becomes a time 25 hours in the past, so it
                            // is always earlier than now.
                            friend.flight_time = DateTime.Now.AddHours(-25);
                        }
                        
                        friend.state = ReadInt(friends[i]["state"]);
                        friendList.Add(friend);
                    }
                }
            }

            //推荐列表
            if (data.Keys.Contains("friend_recommond"))
            {
                JsonData friendrecommonds = data["friend_recommond"];
                if (friendrecommonds != null && friendrecommonds.IsArray)
                {
                    for (int i = 0; i < friendrecommonds.Count; i++)
                    {
                        FriendVO frienrecmd = new FriendVO();
                        // Recommendations take their id from "id", unlike the "friend_id" and
                        // "player_id" keys of the other two sections.
                        frienrecmd.player_id = ReadInt(friendrecommonds[i]["id"]);
                        frienrecmd.nickname = ReadString(friendrecommonds[i]["nickname"]);
                        frienrecmd.level = ReadInt(friendrecommonds[i]["level"]);
                        
                        frienrecmd.arena_score = ReadInt(friendrecommonds[i]["arena_score"]);
                        
                        friendRecommondList.Add(frienrecmd);
                    }
                }
            }

            //申请列表
            if (data.Keys.Contains("friend_apply"))
            {
                // Applications get player_id, nickname, level, arena_score and state; sex and
                // flight_time are not set.
                JsonData firendapplys = data["friend_apply"];
                if (firendapplys != null && firendapplys.IsArray)
                {
                    for (int i = 0; i < firendapplys.Count; i++)
                    {
                        FriendVO frienapp = new FriendVO();
                        frienapp.player_id = ReadInt(firendapplys[i]["player_id"]);
                       
                        frienapp.nickname = ReadString(firendapplys[i]["nickname"]);
                       
                        frienapp.level = ReadInt(firendapplys[i]["level"]);
                       
                        frienapp.arena_score = ReadInt(firendapplys[i]["arena_score"]);
                       
                        frienapp.state = ReadInt(firendapplys[i]["state"]);
                        friendApplyList.Add(frienapp);
                    }
                }
            }
        }

        public void PaseShopGoods(JsonData data)
        {
            if (data.Keys.Contains("shop"))
            {
                JsonData shop = data["shop"];
                if (shop != null && shop.IsArray)
                {
                    for (int i = 0; i < shop.Count; i++)
                    {
                        ShopGoodsVo vo = new ShopGoodsVo();
                        vo.id = ReadInt(shop[i]["id"]);
                       
                        vo.goods_id = ReadInt(shop[i]["goods_id"]);
                       
                        vo.star = ReadInt(shop[i]["star"]);
                       
                        vo.price = ReadInt(shop[i]["price"]);
                       
                        vo.honour = ReadInt(shop[i]["honour"]);
                       
                        vo.xs_price = ReadInt(shop[i]["xs_price"]);
                        // Start and end times are kept as the integers received, with no
                        // conversion to DateTime.
                        vo.xs_start_time = ReadInt(shop[i]["xs_start_time"]);
                        vo.xs_end_time = ReadInt(shop[i]["xs_end_time"]);
                        vo.limit_num = ReadInt(shop[i]["limit_num"]);
                        
                        vo.limit_day = ReadInt(shop[i]["limit_day"]);
                        
                        vo.payid = ReadString( shop[i]["payid"]);
                        
                        // The goods-table lookup can return null for an unknown goods_id; the
                        // entry is still added to the list.
                        vo.basic = GoodsListManage.Instance.getBasicGood(vo.goods_id);
                        shopGoodsList.Add(vo);
                    }
                }
            }
        }

        public void PaseCashShop(JsonData data)
        {
            if (data.Keys.Contains("cashshop"))
            {
                JsonData cashshop = data["cashshop"];
                if (cashshop != null && cashshop.IsArray)
                {
                    for (int i = 0; i < cashshop.Count; i++)
                    {
                        CashShopVO vo = new CashShopVO();
                        vo.id = ReadInt(cashshop[i]["id"]);
                        vo.cash = ReadInt(cashshop[i]["cash"]);
                        vo.first_present = ReadInt(cashshop[i]["first_present"]);
                        vo.present = ReadInt(cashshop[i]["present"]);
                        vo.limitbuy = ReadInt(cashshop[i]["limitbuy"]);
                        // The only field in this class read with ReadFloat, so it can keep a
                        // fractional price.
                        vo.price = ReadFloat(cashshop[i]["price"]);
                        vo.recommond = ReadInt(cashshop[i]["recommond"]);
                        vo.icon = ReadString(cashshop[i]["icon"]);
                        vo.dec = ReadString(cashshop[i]["dec"]);
                        vo.identifier = ReadString(cashshop[i]["identifier"]);
                        cashShopList.Add(vo);
                    }
                }
            }
        }

		/*
		 * 分解场景时的任务 
		 */
		public void PaseTaskList (JsonData data)
		{
            // Same key-then-array pattern as the other list sections.
            if (data.Keys.Contains("task"))
            {
                JsonData taskss = data ["task"];
                if (taskss != null && taskss.IsArray) {
                    for (int i = 0; i < taskss.Count; i++) {
                        TaskVO taskVO = new TaskVO ();
                       	taskVO.id=ReadInt(taskss[i]["id"]);
                        taskVO.task_id=ReadInt(taskss[i]["task_id"]);
                        // The award text is kept as a raw string.
                        taskVO.award=ReadString(taskss[i]["award"]);
                        taskVO.num=ReadInt(taskss[i]["num"]);
                        taskVO.total_num=ReadInt(taskss[i]["total_num"]);
                        taskVO.state=ReadInt(taskss[i]["state"]);
                        taskList.Add (taskVO);
                    }
                }
            }

		}

        //签到信息
        public void PaseDialyCheckList(JsonData data)
        {
            if (data.Keys.Contains("dialycheck"))
            {
                JsonData dialycheck = data["dialycheck"];
                // Once "dialycheck" is present it is used as an object, and its three keys are
                // each optional.
                if (dialycheck.Keys.Contains("list"))
                {
                    JsonData list = dialycheck["list"];
                    if (list != null && list.IsArray)
                    {
                        for (int i = 0; i < list.Count; i++)
                        {
                            DialyCheckVO vo = new DialyCheckVO();
                            vo.id = ReadInt(list[i]["id"]);
                            
                            vo.goods = ReadInt(list[i]["goods"]);
                            
                            vo.num = ReadInt(list[i]["num"]);
                            
                            vo.status = ReadInt(list[i]["status"]);
                            dialyCheckList.Add(vo);
                        }
                    }
                }
                if (dialycheck.Keys.Contains("month"))
                {
                    // Writes into the DialyCheckManager singleton, so it reaches beyond this
                    // command and is only overwritten when the key exists.
                    DialyCheckManager.Instance.month = ReadInt(dialycheck["month"]);
                }
                if (dialycheck.Keys.Contains("totalday"))
                {
                    DialyCheckManager.Instance.totalDay = ReadInt(dialycheck["totalday"]);                
                }
            }
        }

        /// <summary>
        /// Merges received goods by id into gotGoodsDic instead of listing them.
        /// </summary>
        public void PaseGotGoods(JsonData data)
        {
            if (data.Keys.Contains("gotGoods"))
            {
                JsonData gotGoods = data["gotGoods"];
                int goodsId = 0;
                int num = 0;
                if (gotGoods != null && gotGoods.IsArray)
                {
                    for (int i = 0; i < gotGoods.Count; i++)
                    {
                      
                        goodsId = ReadInt(gotGoods[i]["goods_id"]);
                        
                        num = ReadInt(gotGoods[i]["num"]);
                        // A repeated id adds to the existing total; for example entries (goods_id
                        // 5, num 2) and (goods_id 5, num 3) leave 5 mapped to 5.
                        if (!gotGoodsDic.ContainsKey(goodsId))
                        {
                            gotGoodsDic.Add(goodsId, num);
                        }
                        else
                        {
                            gotGoodsDic[goodsId] += num;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns a newly built player rather than touching playerInfo, and returns null when the
        /// response has no "userinfo". It reads mostly the same fields as PasePlayerInfo, plus id,
        /// default cloth, goods and skills.
        /// </summary>
        public PlayerBaseVo PaseUserInfo(JsonData data)
        {
            PlayerBaseVo playerBase = null;
            if (data.Keys.Contains("userinfo"))
            {
                playerBase = new PlayerBaseVo();
                JsonData userinfo = data["userinfo"];
                // This parser reads the player's numeric id, which PasePlayerInfo does not.
                playerBase.id = ReadInt(userinfo["id"]);
                
                playerBase.gold = ReadInt(userinfo["gold"]);
                playerBase.cash = ReadInt(userinfo["cash"]);
                
                playerBase.sex = ReadInt(userinfo["sex"]);
                playerBase.name = ReadString(userinfo["nickname"]);
                
                playerBase.career = ReadInt(userinfo["career"]);
                
                playerBase.hp = ReadInt(userinfo["hp"]);
                playerBase.maxHp = playerBase.hp;
                playerBase.level = ReadInt( userinfo["level"]);
                playerBase.exp = ReadInt(userinfo["exp"]);
                playerBase.maxExp = ReadInt(userinfo["exp_lim"]);
                playerBase.def = ReadInt(userinfo["def"]);
                playerBase.hit = ReadInt(userinfo["hit"]);
                playerBase.dodge = ReadInt(userinfo["dodge"]);
                playerBase.crit = ReadInt(userinfo["crit"]);
                playerBase.ten = ReadInt(userinfo["ten"]);
                playerBase.attack = ReadInt(userinfo["attack"]);
                playerBase.speed = ReadInt(userinfo["speed"]);
                // Same conversion as in PasePlayerInfo: 60 divided by the received value, so 120
                // gives 0.5.
                playerBase.weapon_speed = 60f / ReadInt(userinfo["weapon_speed"]);
                
                playerBase.att_distan = ReadInt(userinfo["att_distan"]);
                playerBase.penetration = ReadInt(userinfo["penetration"]) / 10000f;
                playerBase.bullet_num = ReadInt(userinfo["bullet_num"]);
                playerBase.reload_speed = ReadInt(userinfo["reload_speed"]);
                playerBase.crit_hurt = ReadInt(userinfo["crit_hurt"]) / 10000f;
                playerBase.exp_get = ReadInt(userinfo["exp_get"]) / 10000f;
                playerBase.euip_drop = ReadInt(userinfo["euip_drop"]) / 10000f;
                playerBase.glod_get = ReadInt(userinfo["glod_get"]) / 10000f;
                playerBase.skill_cd = ReadInt(userinfo["skill_cd"]) / 10000f;
                playerBase.skill_effct_delay = ReadInt(userinfo["skill_effct_delay"]) / 10000f;
                playerBase.skill_tigger = ReadInt(userinfo["skill_tigger"]) / 10000f;
                playerBase.skill_effect_anti = ReadInt(userinfo["skill_effect_anti"]) / 10000f;
                playerBase.tjbq_anti = ReadInt(userinfo["tjbq_anti"]) / 10000f;
                playerBase.wxcfq_anti = ReadInt(userinfo["wxcfq_anti"]) / 10000f;
                playerBase.sdq_anti = ReadInt(userinfo["sdq_anti"]) / 10000f;
                playerBase.jjbq_anti = ReadInt(userinfo["jjbq_anti"]) / 10000f;
                playerBase.cfq_anti = ReadInt(userinfo["cfq_anti"]) / 10000f;
                playerBase.qjq_anti = ReadInt(userinfo["qjq_anti"]) / 10000f;

                playerBase.tried = ReadInt(userinfo["tried"]);
                playerBase.love = ReadInt(userinfo["love"]);
                
                playerBase.honour = ReadInt(userinfo["honour"]);
                
                playerBase.arena_score = ReadInt(userinfo["arena_score"]);
                
                playerBase.arena_rank = ReadInt(userinfo["arena_rank"]);

                playerBase.Cloth = ReadInt(userinfo["cloth"]);
                // Must come after career and sex are read, because it looks up the role record by
                // those two values to get the default cloth id.
                playerBase.defCloth = BralaVio.FightCorpse.Configs.RoleBasicConfig.Instance.GetBasicRoleById(playerBase.career, playerBase.sex).bodyUp.basicId;
                
                //vip
                if (ReadInt(userinfo["vip"]) == 1)
                {
                    playerBase.isVip = true;
                }
                else
                {
                    playerBase.isVip = false;
                }


                JsonData weapon = userinfo["weapon"];
                playerBase.gunBodyId = ReadInt(weapon["gunbody"]);       //枪支ID

                string ids = ReadString(weapon["parts"]);       //配件 （ID和ID之间用'|'分割）
                // Same part parsing as PasePlayerInfo: empty items are skipped, unknown ids are
                // dropped, and the subtype picks the slot.
                string[] idArray = ids.Split('|');
                foreach (string id in idArray)
                {
                    if (id != String.Empty)
                    {
                        int part = int.Parse(id);
                        GoodsBasic goodsBasic = GoodsListManage.Instance.getBasicGood(part);
                        if (goodsBasic != null)
                        {
                            switch (goodsBasic.subtype)
                            {
                                case 0: playerBase.buttstockId = part; break;
                                case 1: playerBase.finderAdapterId = part; break;
                                case 2: playerBase.saggingId = part; break;
                                case 3: playerBase.cartridgeId = part; break;
                                case 4: playerBase.mufflerId = part; break;
                                case 5: playerBase.guardTimberId = part; break;
                            }
                        }
                    }
                }
                
                if (userinfo.Keys.Contains("addtion_attribute"))
                {
                    // As in PasePlayerInfo, the attribute object already held by the new player is
                    // filled in place.
                    PlayerAttributeVo vo = playerBase.attributeVo;

                    JsonData attributedata = userinfo["addtion_attribute"];
                    vo.hp = ReadInt(attributedata["hp"]);
                    vo.def = ReadInt(attributedata["def"]);
                    vo.hit = ReadInt(attributedata["hit"]);
                    vo.attack = ReadInt(attributedata["attack"]);
                    vo.dodge = ReadInt(attributedata["dodge"]);
                    vo.crit = ReadInt(attributedata["crit"]);
                    vo.ten = ReadInt(attributedata["ten"]);
                    vo.speed = ReadInt(attributedata["speed"]);
                    vo.weapon_speed = ReadInt(attributedata["weapon_speed"]);
                    vo.att_distan = ReadInt(attributedata["att_distan"]);
                    vo.penetration = ReadInt(attributedata["penetration"])/10000f;
                    vo.bullet_num = ReadInt(attributedata["bullet_num"]);
                    vo.reload_speed = ReadInt(attributedata["reload_speed"]);
                    vo.crit_hurt = ReadInt(attributedata["crit_hurt"])/10000f;
                    vo.exp_get = ReadInt(attributedata["exp_get"])/10000f;
                    vo.euip_drop = ReadInt(attributedata["euip_drop"])/10000f;
                    vo.glod_get = ReadInt(attributedata["glod_get"])/10000f;
                    vo.skill_cd = ReadInt(attributedata["skill_cd"]);
                    vo.skill_effct_delay = ReadInt(attributedata["skill_effct_delay"])/10000f;
                    vo.skill_tigger = ReadInt(attributedata["skill_tigger"])/10000f;
                    vo.skill_effect_anti = ReadInt(attributedata["skill_effect_anti"])/10000f;
                    vo.tjbq_anti = ReadInt(attributedata["tjbq_anti"])/10000f;
                    vo.wxcfq_anti = ReadInt(attributedata["wxcfq_anti"]) / 10000f;
                    vo.sdq_anti = ReadInt(attributedata["sdq_anti"]) / 10000f;
                    vo.jjbq_anti = ReadInt(attributedata["jjbq_anti"]) / 10000f;
                    vo.cfq_anti = ReadInt(attributedata["cfq_anti"]) / 10000f;
                    vo.qjq_anti = ReadInt(attributedata["qjq_anti"]) / 10000f;
                    // The additional hp is added to the base hp and also becomes the maximum; for
                    // example 800 plus 100 gives 900.
                    playerBase.hp = playerBase.hp + vo.hp;
                    playerBase.maxHp = playerBase.hp;
                    playerBase.attributeVo = vo;
                }
                // The user's goods go into the returned player's own goodsList, not into this
                // command's goodsList.
                if (userinfo.Keys.Contains("goods") && userinfo.Keys.Contains("goods"))
                {
                    //用户装备处理
                    JsonData userGoods = userinfo["goods"];
                    if (userGoods != null && userGoods.IsArray)
                    {
                        for (int i = 0; i < userGoods.Count; i++)
                        {
                            // Values from the goods table override the payload's type and subtype
                            // and supply the name. When the id is unknown, the payload's type and
                            // subtype stay and name is not set here.
                            GoodsInfo gd = PaseGoodsInfo(userGoods[i]);
                            GoodsBasic gb = GoodsListManage.Instance.getBasicGood(gd.goods_id);
                            if (gb != null)
                            {
                                gd.type = gb.type;
                                gd.subtype = gb.subtype;
                                gd.name = gb.goods_name;
                            }
                            playerBase.goodsList.Add(gd);
                        }
                    }
                }
                // Only skills that SkillManager's SkillDic knows are kept; others are dropped
                // without error.
                if (userinfo.Keys.Contains("skills"))
                {
                    //用户技能处理
                    JsonData userSkill = userinfo["skills"];
                    if (userSkill != null && userSkill.IsArray)
                    {
                        for (int i = 0; i < userSkill.Count; i++)
                        {
                            SkillVo skillvo = PaseSkill(userSkill[i]);
                            if (SkillManager.Instance.SkillDic.ContainsKey(skillvo.skill_id))
                            {
                                // Starts from what Clone returns for the configured skill, then
                                // writes this player's id, level and status onto that object.
                                SkillVo vo = SkillManager.Instance.SkillDic[skillvo.skill_id].Clone();
                                vo.id = skillvo.id;
                                vo.level = skillvo.level;
                                vo.status = skillvo.status;
                                playerBase.skillList.Add(vo);
                            }
                        }
                    }
                }
            }
            // Null when "userinfo" was absent, so callers must check before use.
            return playerBase;
        }
        //新的地图列表
        public void PaseopenMapList(JsonData data)
        {
			// Same key-then-array pattern; each element becomes one OpenMapVO.
			if (data.Keys.Contains("player_map"))
			{
				JsonData playerMap = data["player_map"];
				if (playerMap != null && playerMap.IsArray)
                {
                    for (int i = 0; i < playerMap.Count; i++)
                    {
                        OpenMapVO mapVo = new OpenMapVO();
                        
                        mapVo.city_id = ReadInt(playerMap[i]["city_id"]);
                        
                        mapVo.map_id = ReadInt(playerMap[i]["map_id"]);
                        
                        mapVo.score = ReadInt(playerMap[i]["score"]);
                        
                        mapVo.star_1 = ReadInt(playerMap[i]["star_1"]);
                        
                        mapVo.star_2 = ReadInt(playerMap[i]["star_2"]);
                        
                        mapVo.star_3 = ReadInt(playerMap[i]["star_3"]);
                        
                        // Only an exact 1 marks a map as shown; any other value gives false.
                        mapVo.isShow = ReadInt(playerMap[i]["isshow"]) == 1;
                        
                        mapVo.status_1 = ReadInt(playerMap[i]["status_1"]);
                        
                        mapVo.status_2 = ReadInt(playerMap[i]["status_2"]);
                        
                        mapVo.status_3 = ReadInt(playerMap[i]["status_3"]);
                        
                        mapVo.level = ReadInt(playerMap[i]["level"]);
                        openMapList.Add(mapVo);
                    }
                }
			}
        }

        public void PasefuBenAwardList(JsonData data)
        {
            // Each element carries only cityid, star and status.
            if (data.Keys.Contains("fubenaward"))
            {
                JsonData fubenaward = data["fubenaward"];
                if (fubenaward != null && fubenaward.IsArray)
                {
                    for (int i = 0; i < fubenaward.Count; i++)
                    {
                        FuBenAwardVO fuBenVo = new FuBenAwardVO();
                        
                        fuBenVo.cityid = ReadInt(fubenaward[i]["cityid"]);

                        fuBenVo.star = ReadInt(fubenaward[i]["star"]);
                        
                        fuBenVo.status = ReadInt(fubenaward[i]["status"]);
                        fuBenAwardList.Add(fuBenVo);
                    }
                }
            }
        }

        public void PaseTuJianList(JsonData data)
        {
            // Each element carries only goods_id, star and status.
            if (data.Keys.Contains("tujian"))
            {
                JsonData tujian = data["tujian"];
                if (tujian != null && tujian.IsArray)
                {
                    for (int i = 0; i < tujian.Count; i++)
                    {
                        TuJianVO tujianvo = new TuJianVO();

                        tujianvo.goods_id = ReadInt(tujian[i]["goods_id"]);

                        tujianvo.star = ReadInt(tujian[i]["star"]);

                        tujianvo.status = ReadInt(tujian[i]["status"]);
                        

                        tuJianVOList.Add(tujianvo);
                    }
                }
            }
        }

        public void PaseArenaNum(JsonData data)
        {
            // Both values go to the ArenaManager singleton and are overwritten only when their key
            // is present.
            if (data.Keys.Contains("challenge_num"))
            {
                ArenaManager.Instance.challenge_num = ReadInt(data["challenge_num"]);
            }
            if (data.Keys.Contains("challenge_time"))
            {
                ArenaManager.Instance.challenge_time = ReadInt(data["challenge_time"]);
            }
        }

        /// <summary>
        /// Parses the value's text form: JSON 42 and JSON "42" both give 42, while 4.5 or
        /// non-numeric text throws FormatException. A null JsonData gives 0.
        /// </summary>
        public int ReadInt(JsonData data)
        {
            if (data != null)
            {
                return int.Parse(data.ToString());
            }
            return 0;
        }

        /// <summary>
        /// float.Parse uses the current culture, so which decimal separator is accepted depends on
        /// the device locale. A null JsonData gives 0.
        /// </summary>
        public float ReadFloat(JsonData data)
        {
            if (data != null)
            {
                return float.Parse(data.ToString());
            }
            return 0;
        }

        /// <summary>
        /// Trims the text, so " abc " is stored as "abc"; a null JsonData gives an empty string,
        /// not null.
        /// </summary>
        public String ReadString(JsonData data)
        {
            if (data != null)
            {
                return data.ToString().Trim();
            }
            return string.Empty;
        }

        /// <summary>
        /// Resets errorMsg to empty when the response has no "error" key. A null response leaves
        /// the previous message in place.
        /// </summary>
        public void ReadError(JsonData data)
        {
            if (data != null)
            {
                if (data.Keys.Contains("error"))
                {
                    errorMsg = ReadString(data["error"]);
                }
                else
                {
                    errorMsg = string.Empty;
                }
            }
        }

        /// <summary>
        /// Returns the current infoMsg even when nothing was read, so a message from an earlier
        /// response can be returned again.
        /// </summary>
        public string ReadInfo(JsonData data)
        {
            if (data != null)
            {
                if (data.Keys.Contains("info"))
                {
                    infoMsg = ReadString(data["info"]);
                }
            }
            return infoMsg;
        }
    }
}
