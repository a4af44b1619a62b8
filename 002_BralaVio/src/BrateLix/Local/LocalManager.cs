/*
 * Runs game commands against locally stored tables. HandleCMD picks a model class by command code
 * and lets it build the reply. It then starts a background thread that writes the models' shared
 * pending-save list and clears the network manager's stopSendData flag. The other public methods
 * each create a throwaway BaseModle to reach the same tables. With it they read the player, worn
 * goods or attributes as encrypted strings, add mail, change single player fields, charge cash,
 * make drops, copy the stored player into a PlayerBaseVo, and apply a one-time clamp to goods
 * attack bonuses.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using BrateLix.Local.DB;
namespace BrateLix.Local
{
    /// <summary>
    /// 本地数据管理器
    /// </summary>
    public class LocalManager
    {
        #region singleton
        /// <summary>
        /// Created eagerly when the class is first used and handed out through Instance.
        /// </summary>
        private static readonly LocalManager instance = new LocalManager();
        public static LocalManager Instance
        {
            get
            {
                return instance;
            }
        }
        #endregion

        public LocalManager()
        {

        }

        /// <summary>
        /// Every handled code must appear in this switch. An unlisted code leaves modle null, and
        /// the call below then throws NullReferenceException. Many codes go to a plain BaseModle,
        /// so their handling is whatever the base class does.
        /// </summary>
        public string HandleCMD(int cmd, BrateLix.Net.Command.BaseCommand data)
        {
            BaseModle modle = null;
            switch (cmd)
            {
                case 15301:
                case 30002:
                    modle = new GoodsModel();
                    break;
                case 15302:
                case 15304:
                case 10060:
                case 30001:
                    modle = new BaseModle();
                    break;
                case 15303:
                    modle = new SkillModel();
                    break;
                case 15305:
                case 12005:
                case 30003:
                case 30004:
                case 30005:
                case 30009:
                case 30010:
                    modle = new FlightModel();
                    break;
                case 10000:
                case 10003:
                case 9000:
                    modle = new AccountModel();
                    break;
                case 60002:
                    modle = new BaseModle();
                    break;
                case 15500:
                    modle = new BaseModle();
                    break;
                case 15501:
                    modle = new BaseModle();
                    break;
                case 15018:
                case 15019:
                    modle = new ShopModel();
                    break;
                case 49002:
                case 49003:
                case 49004:
                case 49006:
                case 49007:
                    modle = new BaseModle();
                    break;
                case 61001:
                case 59002:
                    modle = new MailModel();
                    break;
                case 15010:
                case 15020:
                case 15030:
                case 15062:
                case 15069:
                case 15130:
                case 15306:
                case 15307:
                    modle = new GoodsModel();
                    break;
                case 15300:
                    modle = new BetModel();
                    break;
                case 61000:
                    modle = new DialyCheckModel();
                    break;
                case 59001:
                case 59003:
                case 59004:
                    modle = new BaseModle();
                    break;
                case 15600:
                case 15601:
                case 15602:
                case 15603:
                case 15604:
                case 15605:
                case 15606:
                    modle = new BaseModle();
                    break;
                case 15607:
                case 15608:
                case 15609:
                    modle = new TaskModel();
                    break;
                case 20001:
                    modle = new BaseModle();
                    break;
                case 20004:
                    modle = new FlightModel();
                    break;
                case 30007:
                case 30000:
                    modle = new PayMentModel();
                    break;
            }

            string str = modle.HandleCMD(cmd, data);

            // Saving runs on a new thread and the reply string is returned without waiting, so the
            // caller can get its answer before the pending tables are written. A thread is started
            // after every command, even one that queued nothing.
            System.Threading.Thread thread = new System.Threading.Thread(saveData);
            thread.Start();
            return str;
        }

        private void saveData()
        {
            // Keys are collected here and removed only after the loop, since changing the
            // collection while enumerating its Keys would break the foreach.
            List<string> savedKeys = new List<string>();
            try
            {
                foreach (string str in BaseModle.saveDataList.Keys)
                {
                    BaseModle.SaveData(BaseModle.saveDataList[str], str);
                    savedKeys.Add(str);
                }
            }
            catch (Exception e)
            {
                // An exception ends the loop early. Entries saved before it are still removed in
                // finally, while the failing entry and any after it stay queued for the next save.
                Debug.Log(e.Message);
            }
            finally
            {
                foreach (string key in savedKeys)
                {
                    BaseModle.saveDataList.Remove(key);
                }
                // The flag is reset whether or not saving succeeded.
                BrateLix.Net.NetManager.Instance.stopSendData = false;
            }
        }

        /// <summary>
        /// 获取用户数据
        /// </summary>
        /// <returns></returns>
        public string GetPlayerInfo()
        {
            BaseModle modle = new BaseModle();
            // The player table is turned into a string and then passed through BaseModle.Encrypt,
            // so callers get the encrypted form. The two getters below follow the same pattern.
            string str = BaseModle.HashtableToString(modle.M("player"));
            str = BaseModle.Encrypt(str);
            return str;
        }

        /// <summary>
        /// 获取用户身上装备信息
        /// </summary>
        /// <returns></returns>
        public string GetPlayerEquipInfo()
        {
            BaseModle modle = new BaseModle();
            LitJson.JsonData where = new LitJson.JsonData();
            where["location"] = modle.C("ON_EQUIP");
            // Uses the same ON_EQUIP location filter that OnLogin uses for its equipment summary.
            MData data = modle.M("goods").where(where).select();
            string str = BaseModle.HashtableToString(data);
            str = BaseModle.Encrypt(str);
            return str;
        }
        /// <summary>
        /// 获取用户身上属性
        /// </summary>
        /// <returns></returns>
        public string GetPlayerAtt()
        {
            BaseModle modle = new BaseModle();
            string str = BaseModle.HashtableToString(modle.M("player_attribute"));
            str = BaseModle.Encrypt(str);
            return str;
        }

        public void MakeLocalMail(BrateLix.Scene.Mail.MailVO mailVo)
        {
			BaseModle modle = new BaseModle();
		// The id from GetAutoId is written back into the caller's mailVo, so the caller knows the
		// id the stored row got. Every locally made mail is stored with player_id 0 and gottime 0.
		mailVo.id = modle.GetAutoId("mail");
			LitJson.JsonData data = new LitJson.JsonData();
			data["id"] = mailVo.id;
			data["player_id"] = 0;
			data["type"] = mailVo.type;
			data["title"] = mailVo.title;
			data["content"] = mailVo.content;
			data["award"] = mailVo.award;
			data["state"] = mailVo.state;
			data["sendtime"] = mailVo.sendtime;
			data["gottime"] = 0;
			modle.M("mail").add(data);
            modle.M("mail").save();
        }
        /// <summary>
        /// Only a field already present in PLAYER_INFO is changed and saved; an unknown field name
        /// is ignored without error. The value is always stored as a string, whatever its type was
        /// before.
        /// </summary>
        public void UpdatePlayer(string field, string value)
        {
            BaseModle modle = new BaseModle();
            if (((System.Collections.IDictionary)modle.PLAYER_INFO).Contains(field))
            {
                modle.PLAYER_INFO[field] = value;
                modle.M("player").save();
            }
        }
        public void MachPlayerData(BrateLix.Scene.VO.Player.PlayerBaseVo playerInfo)
        {
            // Each ReadInt below parses the value's text, so a non-integer entry throws
            // FormatException, while a null entry becomes 0.
            MData player = BaseModle.M_DB("player");
            playerInfo.gold = this.ReadInt(player["gold"]);
            playerInfo.cash = this.ReadInt(player["cash"]);
            playerInfo.sex = this.ReadInt(player["sex"]);
            playerInfo.name = this.ReadString(player["nickname"]);
            playerInfo.career = this.ReadInt(player["career"]);
            playerInfo.cell_num = ReadInt(player["cell_num"]);
            playerInfo.hp = this.ReadInt(player["hp"]);
            // maxHp starts equal to hp and is raised again below when attribute bonuses exist.
            playerInfo.maxHp = playerInfo.hp;
            playerInfo.level = this.ReadInt(player["level"]);
            playerInfo.exp = this.ReadInt(player["exp"]);
            playerInfo.maxExp = this.ReadInt(player["exp_lim"]);
            playerInfo.def = this.ReadInt(player["def"]);
            playerInfo.hit = this.ReadInt(player["hit"]);
            playerInfo.dodge = this.ReadInt(player["dodge"]);
            playerInfo.crit = this.ReadInt(player["crit"]);
            playerInfo.ten = this.ReadInt(player["ten"]);
            playerInfo.attack = this.ReadInt(player["attack"]);
            playerInfo.speed = this.ReadInt(player["speed"]);
            // The stored value is turned into 60 divided by it; for example, 120 gives 0.5. A
            // stored 0 gives positive infinity, because float division does not throw.
            playerInfo.weapon_speed = 60f / this.ReadInt(player["weapon_speed"]);
            playerInfo.att_distan = this.ReadInt(player["att_distan"]);
            // Rates are stored as whole numbers in ten-thousandths; for example, 2500 becomes
            // 0.25. The same scaling applies to every field below that is divided by 10000f.
            playerInfo.penetration = this.ReadInt(player["penetration"]) / 10000f;
            playerInfo.ant_penetration = this.ReadInt(player["ant_penetration"]) / 10000f;
            playerInfo.bullet_num = this.ReadInt(player["bullet_num"]);
            playerInfo.reload_speed = this.ReadInt(player["reload_speed"]);
            playerInfo.crit_hurt = this.ReadInt(player["crit_hurt"]) / 10000f;
            playerInfo.exp_get = this.ReadInt(player["exp_get"]) / 10000f;
            playerInfo.euip_drop = this.ReadInt(player["euip_drop"]) / 10000f;
            playerInfo.glod_get = this.ReadInt(player["glod_get"]) / 10000f;
            playerInfo.skill_cd = this.ReadInt(player["skill_cd"]) / 10000f;
            playerInfo.skill_effct_delay = this.ReadInt(player["skill_effct_delay"]) / 10000f;
            playerInfo.skill_tigger = this.ReadInt(player["skill_tigger"]) / 10000f;
            playerInfo.skill_effect_anti = this.ReadInt(player["skill_effect_anti"]) / 10000f;
            playerInfo.tjbq_anti = this.ReadInt(player["tjbq_anti"]) / 10000f;
            playerInfo.wxcfq_anti = this.ReadInt(player["wxcfq_anti"]) / 10000f;
            playerInfo.sdq_anti = this.ReadInt(player["sdq_anti"]) / 10000f;
            playerInfo.jjbq_anti = this.ReadInt(player["jjbq_anti"]) / 10000f;
            playerInfo.cfq_anti = this.ReadInt(player["cfq_anti"]) / 10000f;
            playerInfo.qjq_anti = this.ReadInt(player["qjq_anti"]) / 10000f;
            playerInfo.tried = this.ReadInt(player["tried"]);
            playerInfo.energy = this.ReadInt(player["energy"]);
            playerInfo.max_energy = this.ReadInt(player["max_energy"]);
            playerInfo.energy_time = this.ReadInt(player["energy_time"]);
            playerInfo.love = this.ReadInt(player["love"]);
            playerInfo.arena_score = this.ReadInt(player["arena_score"]);
            playerInfo.arena_rank = this.ReadInt(player["arena_rank"]);
            playerInfo.arena_max_num = this.ReadInt(player["arena_max_num"]);
            playerInfo.honour = this.ReadInt(player["honour"]);
            playerInfo.newstep = this.ReadInt(player["newstep"]);

            // xslb may be missing from the record, and then it is set to 0.
            if (((System.Collections.IDictionary)player).Contains("xslb"))
            {
                playerInfo.xslb = this.ReadInt(player["xslb"]);

            }
            else
            {
                playerInfo.xslb = 0;
            }

            playerInfo.Cloth = this.ReadInt(player["cloth"]);
            // The weapon entry is read without a presence check. gunbody and parts are taken from
            // it, matching the keys OnLogin writes.
            LitJson.JsonData item = player["weapon"];
            playerInfo.gunBodyId = this.ReadInt(item["gunbody"]);
            string str2 = this.ReadString(item["parts"]);
            // parts is a |-separated id list: "301|302" gives two ids, and an empty string gives
            // one empty piece, which is skipped. Each id is looked up in the goods catalogue, and
            // its subtype 0 to 5 picks the part slot. Unknown ids and other subtypes are ignored,
            // and a later id with the same subtype replaces an earlier one.
            string[] strArray = str2.Split(new char[] { '|' });
            for (int i = 0; i < strArray.Length; i++)
            {
                string s = strArray[i];
                if (s != string.Empty)
                {
                    // Throws FormatException on a piece that is not an integer.
                    int id = int.Parse(s);
                    BrateLix.Scene.VO.BackPack.GoodsBasic basicGood = BrateLix.Scene.BackPack.GoodsListManage.Instance.getBasicGood(id);
                    if (basicGood != null)
                    {
                        switch (basicGood.subtype)
                        {
                            case 0:
                                playerInfo.buttstockId = id;
                                break;

                            case 1:
                                playerInfo.finderAdapterId = id;
                                break;

                            case 2:
                                playerInfo.saggingId = id;
                                break;

                            case 3:
                                playerInfo.cartridgeId = id;
                                break;

                            case 4:
                                playerInfo.mufflerId = id;
                                break;

                            case 5:
                                playerInfo.guardTimberId = id;
                                break;
                        }
                    }
                }
            }
            // Attribute bonuses are copied only when the record has an addtion_attribute entry.
            if (((System.Collections.IDictionary)player).Contains("addtion_attribute"))
            {
                BrateLix.Scene.VO.Player.PlayerAttributeVo playerData = playerInfo.attributeVo;

                LitJson.JsonData attributeData = player["addtion_attribute"];
                playerData.hp = this.ReadInt(attributeData["hp"]);
                playerData.def = this.ReadInt(attributeData["def"]);
                playerData.hit = this.ReadInt(attributeData["hit"]);
                playerData.attack = this.ReadInt(attributeData["attack"]);
                playerData.dodge = this.ReadInt(attributeData["dodge"]);
                playerData.crit = this.ReadInt(attributeData["crit"]);
                playerData.ten = this.ReadInt(attributeData["ten"]);
                playerData.speed = this.ReadInt(attributeData["speed"]);
                playerData.weapon_speed = this.ReadInt(attributeData["weapon_speed"]);
                playerData.att_distan = this.ReadInt(attributeData["att_distan"]);
                playerData.penetration = this.ReadInt(attributeData["penetration"]) / 10000f;
                playerData.bullet_num = this.ReadInt(attributeData["bullet_num"]);
                playerData.reload_speed = this.ReadInt(attributeData["reload_speed"]);
                playerData.crit_hurt = this.ReadInt(attributeData["crit_hurt"]) / 10000f;
                playerData.exp_get = this.ReadInt(attributeData["exp_get"]) / 10000f;
                playerData.euip_drop = this.ReadInt(attributeData["euip_drop"]) / 10000f;
                playerData.glod_get = this.ReadInt(attributeData["glod_get"]) / 10000f;
                playerData.skill_cd = this.ReadInt(attributeData["skill_cd"]);
                playerData.skill_effct_delay = this.ReadInt(attributeData["skill_effct_delay"]) / 10000f;
                playerData.skill_tigger = this.ReadInt(attributeData["skill_tigger"]) / 10000f;
                playerData.skill_effect_anti = this.ReadInt(attributeData["skill_effect_anti"]) / 10000f;
                playerData.tjbq_anti = this.ReadInt(attributeData["tjbq_anti"]) / 10000f;
                playerData.wxcfq_anti = this.ReadInt(attributeData["wxcfq_anti"]) / 10000f;
                playerData.sdq_anti = this.ReadInt(attributeData["sdq_anti"]) / 10000f;
                playerData.jjbq_anti = this.ReadInt(attributeData["jjbq_anti"]) / 10000f;
                playerData.cfq_anti = this.ReadInt(attributeData["cfq_anti"]) / 10000f;
                playerData.qjq_anti = this.ReadInt(attributeData["qjq_anti"]) / 10000f;

                playerInfo.attributeVo = playerData;

                // The bonus hp is added and maxHp follows; for example, a base of 500 with a bonus
                // of 120 gives hp and maxHp of 620.
                playerInfo.hp = playerInfo.hp + playerData.hp;
                playerInfo.maxHp = playerInfo.hp;
            }

        }

        public int ReadInt(LitJson.JsonData data)
        {
            if (data != null)
            {
                // Parses the value's text as an integer; any text that is not an integer throws.
                // Null gives 0.
                return int.Parse(data.ToString());
            }
            return 0;
        }

        public float ReadFloat(LitJson.JsonData data)
        {
            if (data != null)
            {
                // Same pattern as ReadInt, but parses the text as a float.
                return float.Parse(data.ToString());
            }
            return 0;
        }

        public string ReadString(LitJson.JsonData data)
        {
            if (data != null)
            {
                // Returns the trimmed text, or an empty string for null.
                return data.ToString().Trim();
            }
            return string.Empty;
        }

        /// <summary>
        /// 生成本地掉落
        /// </summary>
        /// <param name="dropId">掉落ID</param>
        public int MakeLocalDrop(int dropId, List<int> itemList)
        {
            // Both the returned int and what goes into itemList come from
            // FlightModel.MakeLocalDrop.
            FlightModel modle = new FlightModel();
            return modle.MakeLocalDrop(dropId, itemList);
        }

        /// <summary>
        /// 本地消耗
        /// </summary>
        /// <param name="cost"></param>
        /// <returns></returns>
        public bool MakeLocalCost(int cost)
        {
            BaseModle modle = new BaseModle();
            // Cash is deducted only after CheckPlayerCash passes. Otherwise nothing is changed or
            // saved, and false is returned.
            if (modle.CheckPlayerCash(cost))
            {
                modle.CostPlayerCash(cost);
                modle.M("player").save();

                // The player record is saved before SendPlayerInfo runs.
                modle.SendPlayerInfo();
                return true;
            }
            return false;
        }
	
		/// <summary>
		/// The correction runs at most once: a non-empty revisedgoods table marks it as done. If
		/// goods_attribute is empty, the method returns before writing that marker, so the check
		/// repeats on the next call.
		/// </summary>
		public void RevisedGoodsAttribute(){
			BaseModle modle = new BaseModle();
			MData data = modle.M("revisedgoods");
			if(data.IsNull)
			{
				MData goodsAttribute = modle.M("goods_attribute");
				if(goodsAttribute.IsNull)
				{
					return;
				}
				MData player = modle.M("player");
				int lv = int.Parse(player["level"].ToString());
				// The player's stored level selects the row of maximum attributes that the bonuses
				// are checked against.
				BralaVio.FightCorpse.VO.MaxAttributeVO vo = BralaVio.FightCorpse.Common.EquipManager.Instance.GetMaxAttributeVO(lv);
				for(int i=0;i<goodsAttribute.Count;i++)
				{
					LitJson.JsonData item = goodsAttribute[i];
					// Only attack entries are checked. Each one is compared with the same stored
					// player attack, so the cap is judged per entry, not on the running sum of all
					// entries.
					if(item["fieldname"].ToString()==("attack"))
					{
						int currentAttack = int.Parse(player["attack"].ToString());
						int newAttack = currentAttack + int.Parse(item["fieldvalue"].ToString());
						// For example, a stored attack of 300, an entry bonus of 150 and a cap of
						// 400 give 450, which is over 400, so the bonus is cut to 400 - 300 = 100.
						if(vo.attack<newAttack)
						{
							item["fieldvalue"] = (vo.attack - currentAttack);
							int gid = modle.intval(item["gid"]);
							LitJson.JsonData goods = modle.getPlayerGoodsInfo(gid);
							string randpro =goods["randpro"].ToString();
							// The goods row's randpro list is rebuilt in the same order, with only
							// the attack value replaced: "attack|150,hit|20" becomes
							// "attack|100,hit|20". Pieces without a | are left out of the rebuilt
							// list, and a blank randpro is written back unchanged.
							if(randpro.Trim()!= string.Empty)
							{
								string[] randpros = modle.explode(",",randpro);
								randpro = string.Empty;
								foreach(string strSingle in randpros)
								{
									string[] props = modle.explode("|",strSingle);
									if(props.Length>1)
									{
										if(props[0]==("attack"))
										{
											props[1] = item["fieldvalue"].ToString(); 
										}
										if(randpro==string.Empty)
										{
											randpro = props[0]+"|"+props[1];
										}else{
											randpro = randpro +","+ props[0] + "|" + props[1];
										}
									}
								}
							}
							goods["randpro"] = randpro;
						}
					}
				}
				// Both tables are saved and the player recalculated before the marker row is
				// written. If anything earlier throws, the marker stays unset and the correction
				// runs again next time.
				modle.M("goods_attribute").save();
				modle.M("goods").save();
				modle.CalculatePlayer();
				data["v"] = "1";
				data.save();
			}
		}
	}
}
