/*
 * Handles the player's equipment and inventory commands: equipping and unequipping, strengthening,
 * polishing, fitting and removing weapon parts, selling, decomposing, composing and raising an
 * item's star. HandleCMD sends each command code to one handler. Each handler reads and edits
 * goods rows held by M("goods") and M("goods_attribute"), checks and spends gold, cash or
 * materials, and writes its results and errors into the shared RETURN_DATA table. When a change
 * touches worn gear, it calls CalculatePlayer before saving. Handlers save through M(...).save(),
 * usually call SendPlayerInfo and SaveLog, and HandleCMD then serializes RETURN_DATA as the reply.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using UnityEngine;
using BrateLix.Local.DB;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.Skill;
using BrateLix.Scene.VO.BackPack;
using BrateLix.Scene.VO.Skill;
using BrateLix.Net.Command;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.VO;
using BralaVio.FightCorpse.VO.Equip;
using BralaVio.FightCorpse.VO.Material;



namespace BrateLix.Local
{
    /// <summary>
    /// Model for goods commands; it relies on BaseModle for M, C, L, intval, the player data and
    /// the shared RETURN_DATA output table.
    /// </summary>
    public class GoodsModel : BaseModle{
        public GoodsModel()
        {
            
        }

        /// <summary>
        /// Dispatches on the command code, choosing between paired handlers by a flag in the
        /// packet: type 1 fits a part and anything else removes it; equip 1 equips and anything
        /// else unequips; type 2 decomposes and anything else sells. Unknown codes, and 15300,
        /// change nothing, so only whatever is already in RETURN_DATA gets returned.
        /// </summary>
        public override string HandleCMD(int cmd, BaseCommand data)
        {
            switch (cmd)
            {
            // Accepted but handled as a no-op.
            case 15300:
                break;
            case 15301: //镶嵌或摘除武器配件
                    if (((CCMD15301)data).type == 1)
                {
                    this.OnPartWeapon((CCMD15301)data);
                }
                else
                {
                    this.OnUnloadWeaponPart((CCMD15301)data);
                }
                    break;
            case 15030: //装备或卸下装备
                    if (((CCMD15030)data).equip == 1)
                {
                    this.EquipGoods((CCMD15030)data);
                }
                else
                {
                    this.UnEquipGoods((CCMD15030)data);
                }
                    break;
            case 15130: //抛光装备
                    PolishGoods((CCMD15130)data);
                    break;
            case 15306: //分解或出售
                    if (((CCMD15306)data).type == 2)
                {
                    this.OnDecomGoods((CCMD15306)data);
                }
                else
                {
                    this.OnSaleGoods((CCMD15306)data);
                }
                    break;
            case 15307: //合成物品
                    this.OnComposeGoods((CCMD15307)data);
                    break;
            case 15062: //强化
                StrengthGoods((CCMD15062)data);
                break;
            case 15020: //装备升星
                this.OnUpEquipStar((CCMD15020)data);
                break;
            default:
                  break;
            }
            // Whatever the handler wrote into RETURN_DATA (error, goods, task, and so on) is
            // serialized here as the reply string.
            return HashtableToString ( RETURN_DATA ) ;
        }

        #region 获得玩家背包物品
        /// <summary>
        /// Builds a JsonData list of the player's live goods rows taken from the goods table.
        /// </summary>
        public JsonData GetPlayerGoods()
        {
            MData goodsModel = this.M("goods");
            JsonData goodslist = new JsonData();
            for (int i = 0; i < goodsModel.Count; i++)
            {
                JsonData g = goodsModel[i];
                // Keeps only rows whose location is numerically above the DELETE constant and
                // whose count is positive, so deleted or used-up rows are left out.
                if (g is JsonData && this.intval(g["location"]) > this.intval(this.C("DELETE")) && this.intval(g["num"]) > 0)
                {
                    goodslist.Add(g);
                }
            }
            return goodslist;
        }
        #endregion

        #region 装备物品
        /// <summary>
        /// Moves an item into its equipped slot and sends back any item it pushes out, together
        /// with the refreshed skill list and task progress.
        /// </summary>
        public void EquipGoods(CCMD15030 data)
        {
            int goodsId = data.gid;
            JsonData goodsInfo = this.getPlayerGoodsInfo(goodsId);
            // The filter picks the item already equipped in the same slot. Weapons (type 1) match
            // on type alone, and other gear also has to match subtype, so each subtype has its own
            // slot.
            JsonData where;
            where = new JsonData();
            where["location"] = C("ON_EQUIP");
            where["type"] = goodsInfo["type"];
            if (this.intval(goodsInfo["type"]) == 1)
            {
                //武器
            }
            else
            {
                where["subtype"] = goodsInfo["subtype"];
            }
            // find returns the first matching row; if nothing matches, the is-JsonData check below
            // fails and oldId stays 0.
            JsonData oldGoods = M("goods").where(where).find();
            int oldId = 0;
            if (oldGoods is JsonData)
            {
                oldId = this.intval(oldGoods["id"]);
                if (oldId != 0)
                {
                    oldGoods["location"] = C("IN_BACKPACK");
                }
            }
            // Locations must be changed before CalculatePlayer so that the recalculated stats see
            // the new item and not the old one.
            goodsInfo["location"] = C("ON_EQUIP");
            CalculatePlayer();
            SkillModel sdata = new SkillModel();
            RETURN_DATA["skills"] = sdata.GetPlayerAllSkill();  //获得技能能                

            RETURN_DATA["type"] = 1;
            RETURN_DATA["id"] = goodsId;
            RETURN_DATA["oldId"] = oldId;
            CheckNewStep(C("NEW_STEP_FIRST_PARTS"));
            // Only items that carry a skill report skill-level task progress, as
            // "jinengdengji|<acttype>|<level>" taken from the player's skill row and the skill
            // config.
            if (intval(goodsInfo["skillId"]) > 0)
            {
                JsonData skillInfo = sdata.GetPlayerSkill(this.intval(goodsInfo["skillId"]));
                SkillVo skillVo = SkillManager.Instance.GetSkillVOByTypeId(this.intval(skillInfo["skill_id"]));
                string skillStr = skillVo.acttype + "|" + skillInfo["level"];
                string[] types = { "jinengdengji|" + skillStr };
                RETURN_DATA["task"] = CheckTask(types);
            }
            // One save keeps both location changes, the old item's and the new one's.
            M("goods").save();
            SendPlayerInfo();
            // The log records a swap as "old(id)->new(id)" when an item was displaced, or just the
            // new item otherwise.
            if (oldGoods is JsonData)
            {
                SaveLog("ATCION_LOAD_EQUIP", oldGoods["goods_name"] + "(" + oldId + ")" + "->" + goodsInfo["goods_name"] + "(" + goodsId + ")");
            }
            else
            {
                SaveLog("ATCION_LOAD_EQUIP", goodsInfo["goods_name"] + "(" + goodsId + ")");
            }
        }
        #endregion

        #region 卸下装备
        /// <summary>
        /// Sends an equipped item back to the backpack and reports it with type 2 and oldId 0.
        /// </summary>
        public void UnEquipGoods(CCMD15030 data)
        {
            int goodsId = data.gid;
            JsonData goodsInfo = this.getPlayerGoodsInfo(goodsId);
            // An unknown id or an id of 0 changes nothing and leaves RETURN_DATA empty.
            if (goodsInfo is JsonData && goodsId != 0)
            {
                goodsInfo["location"] = C("IN_BACKPACK");
                this.CalculatePlayer();
                RETURN_DATA["type"] = 2;
                RETURN_DATA["id"] = goodsId;
                RETURN_DATA["oldId"] = 0;
                this.M("goods").save();
                this.SendPlayerInfo();
                SaveLog("ATCION_UNLOAD_EQUIP", goodsInfo["goods_name"] + "(" + goodsId + ")");
            }
        }
        #endregion

        #region 装备强化
        /// <summary>
        /// Raises an item's strengthen level by one. data.type 0 pays in materials and gold and can
        /// fail on a random roll; any other type pays cash and always succeeds. On success it
        /// scales the fixed stats and the random properties and reports the touched goods.
        /// </summary>
        public void StrengthGoods(CCMD15062 data)
        {
            int gid = data.gid;
            int type = data.type;

            JsonData goodsInfo = getPlayerGoodsInfo(gid);
            if (goodsInfo is JsonData)
            {
                // Rejects when stren_num has reached the item's max_stren cap, before anything is
                // spent.
                if (intval(goodsInfo["stren_num"]) >= this.intval(goodsInfo["max_stren"]))
                {
                    this.RETURN_DATA["error"] = L("GOODS_STREN_ERROR4");
                    SaveLog("ATCION_STREN_GOODS", goodsInfo["goods_name"] + "，失败：" + L("GOODS_STREN_ERROR4"));
                    return;
                }
                //强化等级要小于玩家等级
                if (this.intval(goodsInfo["level"]) >= this.intval(this.PLAYER_INFO["level"]))
                {
                    // The item's level has to stay below the player's level. Later on, level is
                    // set equal to stren_num, so this also caps strengthening at the player's
                    // level.
                    this.RETURN_DATA["error"] = L("GOODS_STREN_ERROR2");
                    SaveLog("ATCION_STREN_GOODS", goodsInfo["goods_name"] + "，失败：" + L("GOODS_STREN_ERROR2"));
                    return;
                }
                // The config for the next level is looked up by "type_subtype_nextLevel". For
                // example, type 2, subtype 3 at stren_num 4 reads key "2_3_5".
                int streNum = intval(goodsInfo["stren_num"]) + 1;
                EquipManager.Instance.ResetStrengthConfig();
                StrengthVO STreVO = EquipManager.Instance.GetStrengthVO(goodsInfo["type"] + "_" + goodsInfo["subtype"] + "_" + streNum);
                List<int> mids = STreVO.goodsList;
                List<int> mnums = STreVO.goodsNumList;
                // j walks mids and mnums in step, so the two config lists must be the same length.
                int j = 0;
                List<int> ids = new List<int>();

                // Material path. Every required material is checked before anything is spent, so a
                // shortage of any one of them leaves the player untouched.
                if (type == 0)
                {
                    //材料强化
                    string cids = string.Empty;
                    foreach (int mid in mids)
                    {
                        // CheckMaterial returns 0 on a shortage, and otherwise a goods row id that
                        // goes into ids so the client gets its updated count.
                        int mrInfo = CheckMaterial(mid, mnums[j]);
                        if (mrInfo == 0)
                        {
                            this.RETURN_DATA["error"] = L("GOODS_STREN_ERROR3");
                            SaveLog("ATCION_STREN_GOODS", goodsInfo["goods_name"] + "，失败：" + L("GOODS_STREN_ERROR3"));
                            return;
                        }
                        else
                        {
                            this.array_push<int>(ids, mrInfo);//删除后的物品
                            cids += mid + ",";
                        }
                        j++;
                    }

                    // Gold is checked only after all materials pass, and it is spent before the
                    // materials so that both deductions happen together.
                    if (!this.CheckPlayerGold(STreVO.gold))
                    {
                        this.RETURN_DATA["error"] = L("GOLD_NOT_ENOUGH");
                        SaveLog("ATCION_STREN_GOODS", goodsInfo["goods_name"] + "，失败：" + L("GOLD_NOT_ENOUGH"));
                        return;
                    }
                    // Costs are taken before the success roll, so a failed roll still consumes
                    // gold and materials.
                    this.CostPlayerGold(this.intval(STreVO.gold));
                    j = 0;
                    foreach (int mid in mids)
                    {
                        CostPlayerMaterial(mid, mnums[j]);
                        j++;
                    }
                    //判断是否成功
                    if (UnityEngine.Random.Range(0, intval(C("PERCENT_BASE"))) > STreVO.prob)
                    {
                        // The roll is an integer from 0 to PERCENT_BASE minus 1, and any roll
                        // above prob fails. With prob p the success chance is (p+1)/PERCENT_BASE.
                        // A failure saves the player's spending and returns the changed goods
                        // without altering the item.
                        this.RETURN_DATA["result"] = "0";//失败了
                        this.array_push<int>(ids, gid);
                        this.RETURN_DATA["goods"] = getPlayerGoodsList(ids);
                        CheckNewStep(C("NEWSTEP_TUJIAN"));
                        M("player").save();
                        SendPlayerInfo();
                        return;
                    }
                }
                else
                {
                    // Cash path: there is no roll, and the upgrade goes ahead once cash is paid.
                    if (!CheckPlayerCash(STreVO.cash))
                    {
                        RETURN_DATA["error"] = L("CASH_NOT_ENOUGH");
                        SaveLog("ATCION_STREN_GOODS", goodsInfo["goods_name"] + "，失败：" + L("CASH_NOT_ENOUGH"));
                        return;
                    }
                    CostPlayerCash(intval(STreVO.cash));
                }
                // properties and values are parallel lists from the same config row. Each named
                // field is scaled by its percentage value.
                List<string> properties = STreVO.properties;
                List<int> values = STreVO.values;
                j = 0;
                foreach (string property in properties)
                {
                    // New value = floor(old × (1 + bonus / PERCENT_BASE) + 1). For example, with a
                    // base of 10000, old 100 and bonus 500 give floor(105 + 1) = 106, so each
                    // strengthening adds at least 1.
                    float providevalue = this.intval(goodsInfo[property]) * (1 + (float)this.intval(values[j]) / (float)intval(C("PERCENT_BASE"))) + 1;
                    goodsInfo[property] = Mathf.FloorToInt(providevalue);
                    j++;
                }
                int playerLevel = this.intval(PLAYER_INFO["level"]);
                MaxAttributeVO maxTeVo = EquipManager.Instance.GetMaxAttributeVO(playerLevel);

                // randpro holds the random properties as "name|value" pairs joined by commas, for
                // example "attack|200,hit|30".
                string properReplace = goodsInfo["randpro"].ToString();
                string newReplace = string.Empty;
                // Random properties are rescaled only when the config lists both names and values
                // and the item has some; otherwise randpro is written back unchanged.
                if (STreVO.rand_properties.Count > 0 && STreVO.rand_values.Count > 0 && properReplace.Trim() != string.Empty)
                {
                    JsonData sProperty = new JsonData();
                    // Entries without a "|" are dropped here, so they disappear from the rebuilt
                    // string.
                    string[] properStr = explode(",", properReplace);
                    foreach (string pros in properStr)
                    {
                        string[] updatePro = explode("|", pros);
                        if (updatePro.Length > 1)
                        {
                            JsonData updatePros = new JsonData();
                            updatePros["fieldname"] = updatePro[0];
                            updatePros["fieldvalue"] = updatePro[1];
                            sProperty.Add(updatePros);
                        }
                    }
                    // Each pair is rebuilt in its original order; only names found in
                    // rand_properties with a matching value are scaled.
                    for (int pi = 0; pi < sProperty.Count; pi++)
                    {
                        JsonData pp = sProperty[pi];
                        string proname = pp["fieldname"].ToString();
                        int proval = this.intval(pp["fieldvalue"]);
                        // The index must also be in range of rand_values, since the two lists are
                        // read as pairs.
                        int strenIndex = STreVO.rand_properties.FindIndex(delegate(string s) { return s == proname; });
                        if (strenIndex >= 0 && strenIndex < STreVO.rand_values.Count)
                        {
                            // Scaled with a fixed 10000 divisor and rounded up. For example, 200
                            // with a value of 1500 gives ceil(200 × 1.15) = 230.
                            proval = Mathf.CeilToInt(proval * (1 + STreVO.rand_values[strenIndex] / 10000f));
                            // Attack is capped by the player-level config: if the scaled attack
                            // would exceed maxTeVo.attack, the old value is kept and the attribute
                            // row is not touched.
                            if (proname == "attack")
                            {
                                if (maxTeVo.attack < proval)
                                {
                                    newReplace += proname + "|" + pp["fieldvalue"] + ",";
                                    continue;
                                }
                            }
                            // Keeps the matching drop-type goods_attribute row for this item in
                            // step with the new value, when such a row exists.
                            JsonData where = new JsonData();
                            where["type"] = C("GOODS_ATT_DROP");
                            where["gid"] = gid;
                            where["fieldname"] = proname;
                            JsonData dropInfo = M("goods_attribute").where(where).find();
                            if (dropInfo is JsonData)
                            {
                                dropInfo["fieldvalue"] = proval;
                            }
                            // Each kept pair adds a trailing comma, which the Substring below cuts
                            // off.
                            newReplace += proname + "|" + proval + ",";
                        }
                        else
                        {
                            newReplace += proname + "|" + proval + ",";
                        }
                    }
                    // Drops the final comma. If nothing was rebuilt, the original string stays.
                    if (!this.empty(newReplace))
                    {
                        properReplace = newReplace.Substring(0, newReplace.Length - 1);
                    }
                }
                // stren_num and level are raised together, so level always mirrors the strengthen
                // count after a success.
                goodsInfo["stren_num"] = intval(goodsInfo["stren_num"]) + 1;
                goodsInfo["level"] = goodsInfo["stren_num"];
                goodsInfo["randpro"] = properReplace;
                M("goods").save();
                M("goods_attribute").save();
                // Stats are recalculated only when the item is worn, or is a part fitted to gear.
                if (intval(goodsInfo["location"]) == intval(C("ON_EQUIP")))
                {
                    CalculatePlayer();
                }
                else if (intval(goodsInfo["location"]) == intval(C("PART_ON_EQUIP")))
                {
                    CalculatePlayer();
                }
                RETURN_DATA["result"] = "1";//成功了
                // Reports both a generic "qianghua" task and a level task tagged
                // "type|subtype|level".
                string skillStr = goodsInfo["type"] + "|" + goodsInfo["subtype"] + "|" + goodsInfo["level"];
                string[] types = { "qianghua", "qianghuadengji|" + skillStr };
                RETURN_DATA["task"] = CheckTask(types);
                // Adds every player goods row whose goods_id is one of the consumed materials, so
                // the client refreshes their counts. This runs for cash upgrades too whenever the
                // config lists materials.
                if (mids.Count > 0) {
                    JsonData goodsModel = M("goods");
                    for (int i = 0; i < goodsModel.Count; i++)
                    {
                        JsonData g = goodsModel[i];
                        int goodsid = this.intval(g["goods_id"]);
                        if (mids.Contains(goodsid))
                        {
                            this.array_push<int>(ids, this.intval(g["id"]));
                        }
                    }
                }
                // The strengthened item itself always goes last in the refresh list.
                this.array_push<int>(ids, gid);
                this.RETURN_DATA["goods"] = getPlayerGoodsList(ids);
                CheckNewStep(C("NEWSTEP_TUJIAN"));
                M("player").save();
                SendPlayerInfo();
                SaveLog("ATCION_STREN_GOODS", goodsInfo["goods_name"] + "，成功！");
            }
            else
            {
                this.RETURN_DATA["error"] = L("GOODS_STREN_ERROR1");
            }
        }
        #endregion

        #region 装备洗练
        /// <summary>
        /// 装备洗练
        /// </summary>
        /// <param name="data"></param>
        public void PolishGoods(CCMD15130 data)
        {
            // Types 1 (materials) and 2 (cash) roll a fresh set of candidate properties into
            // new_polish_pro. Type 3 commits those candidates into polish_pro and the attribute
            // table.
            int gid = data.gid;
            int type = data.type;
            JsonData goodsInfo = getPlayerGoodsInfo(gid);
            if (goodsInfo is JsonData)
            {
                List<int> ids = new List<int>();
                this.array_push<int>(ids, gid);
                // Candidates are stored separately from polish_pro, so rolling again never changes
                // live stats until type 3 is sent.
                if (type == 1 || type == 2)
                {
                    // A quality below 1 is treated as 1, so the config key always has a valid
                    // quality.
                    int quality = intval(goodsInfo["quality"]);
                    if (quality < 1)
                    {
                        quality = 1;
                    }
                    // Star config is keyed by "type_star", and polish config by "type_quality".
                    EquipManager.Instance.ResetEquipPolishConfig();
                    EquipPolishStarVO equipStar = EquipManager.Instance.GetEquipPolishStar(goodsInfo["type"] + "_" + goodsInfo["star"]);
                    EquipPolishVO equipPolish = EquipManager.Instance.GetEquipPolish(goodsInfo["type"] + "_" + quality);
                    // polishNum defaults to the current count plus one; the block below can
                    // override it once the count has reached this quality's maximum.
                    int maxPolishNum = equipPolish.polishCount;
                    int polishNum = intval(goodsInfo["polish_num"]) + 1;
                    //次数满了，调整为下个品质
                    if (maxPolishNum <= intval(goodsInfo["polish_num"]))
                    {
                        // Already at MAX_QUALITY: quality is clamped to the maximum and the count
                        // stops increasing.
                        if (quality > intval(C("MAX_QUALITY")) - 1)
                        {
                            quality = intval(C("MAX_QUALITY"));
                            polishNum = intval(goodsInfo["polish_num"]);
                        }
                        else
                        {
                            // The quality's equiplevel is higher than the item's level: quality
                            // stays and the count is held.
                            if (equipPolish.equiplevel > intval(goodsInfo["level"]))
                            {
                                polishNum = intval(goodsInfo["polish_num"]);
                            }
                            else 
                            {
                                // Otherwise the item moves to the next quality and the count
                                // restarts. For example, with polishCount 5, polish_num 5 and
                                // quality 2, the result is quality 3 and polish_num 0.
                                quality++;
                                polishNum = 0;
                            }
                        }
                       
                        // Reloaded so that costs and property tables below use the quality just
                        // chosen.
                        equipPolish = EquipManager.Instance.GetEquipPolish(goodsInfo["type"] + "_" + quality);
                    }
                    if (type == 1)
                    {
                        // Material need = star multiplier × quality amount. A shortage aborts
                        // before anything is spent.
                        int needNum = intval(equipStar.material_num * equipPolish.material_num);

                        int mid = CheckMaterial(equipPolish.material, needNum);
                        if (mid == 0)
                        {
                            this.RETURN_DATA["error"] = L("POLISH_GOODS_ERROR2");
                            SaveLog("ATCION_POLISH_EQUIP_MATERIAL", "物品：" + goodsInfo["goods_name"] + "，失败：" + L("POLISH_GOODS_ERROR2"));
                            return;
                        }
                        this.array_push<int>(ids, mid);
                        CostPlayerMaterial(equipPolish.material, needNum);//删除材料
                    }
                    else
                    {
                        // Cash need is built the same way from the star and quality cash factors.
                        int needCash = intval(equipStar.cash * equipPolish.cash);
                        if (!this.CheckPlayerCash(needCash))
                        {
                            this.RETURN_DATA["error"] = L("CASH_NOT_ENOUGH");
                            SaveLog("ATCION_POLISH_EQUIP_MATERIAL", "物品：" + goodsInfo["goods_name"] + "，失败：" + L("CASH_NOT_ENOUGH"));
                            return;
                        }
                        CostPlayerCash(needCash);
                    }
                    // propety_num sets how many property rolls are made. provalue multiplies the
                    // rolled value of properties listed in the star config's property field.
                    int providenum = equipStar.propety_num;            //开发属性条
                    float proMultiple = equipStar.provalue;         //属性倍数
                    string[] polishProper = explode(",", equipStar.property);
                    List<string> useProper = new List<string>();
                    foreach (string ss in polishProper)
                    {
                        useProper.Add(ss);
                    }
                    // propeties and propeties_pro are parallel comma lists: names and their pick
                    // weights.
                    string[] propetiesInfo = explode(",", equipPolish.propeties);
                    string[] propetiesPro = explode(",", equipPolish.propeties_pro);
                    //从装备表中获得的属性概率随机取出n个值
                    List<string> giveProper = new List<string>();
                    // Each pick blanks the chosen weight string before the next pick. An empty
                    // name at the chosen index adds nothing, so fewer than providenum properties
                    // can come out.
                    for (int i = 0; i < providenum; i++)
                    {
                        int j = intval(get_rand(propetiesPro));
                        propetiesPro[j] = string.Empty;

                        if (!this.empty(propetiesInfo[j]))
                        {
                            this.array_push<string>(giveProper, propetiesInfo[j]);
                        }
                    }
                    List<string> proList = new List<string>();
                    // The value table is keyed by "type_quality_property", using the quality still
                    // stored on the record; the new quality is written only further down.
                    foreach (string proper in giveProper)
                    {
                        EquipPolishPropertiesVO ppVo = EquipManager.Instance.GetEquipPolishPropertiesVO(goodsInfo["type"] + "_" + goodsInfo["quality"] + "_" + proper);
                        string[] ppInfo = explode(",", ppVo.propeties_value);
                        string[] ppValue = explode(",", ppVo.propeties_value_pro);
                        int ppr = get_rand(ppValue);
                        // Favoured properties get their rolled value multiplied by provalue and
                        // rounded up; the rest keep the raw rolled value.
                        if (useProper.Contains(proper))//指定属性提升
                        {
                            this.array_push<string>(proList, Mathf.Ceil(intval(ppInfo[ppr]) * proMultiple).ToString()); ;
                        }
                        else
                        {
                            this.array_push<string>(proList, ppInfo[ppr]);
                        }
                    }
                    // Cleared first, so a roll that yields no properties leaves an empty candidate
                    // string.
                    goodsInfo["new_polish_pro"] = string.Empty;
                    string newStr = string.Empty;
                    // giveProper and proList were filled in step, one value per property, so index
                    // j pairs each name with its value.
                    for (int j = 0; j < giveProper.Count; j++)
                    {
                        if (!this.empty(giveProper[j]))
                        {
                            newStr += giveProper[j] + "|" + proList[j] + ",";
                        }
                    }
                    if (!this.empty(newStr))
                    {
                        goodsInfo["new_polish_pro"] = newStr.Substring(0, newStr.Length - 1);
                    }
                    // The count and quality take effect even before the candidates are accepted.
                    goodsInfo["polish_num"] = polishNum;
                    goodsInfo["quality"] = quality;
                    M("goods").save();
                    RETURN_DATA["goods"] = getPlayerGoodsList(ids);
                    string qStr = "damopinzhi|" + quality;
                    string[] types = { "damo", qStr };
                    RETURN_DATA["task"] = CheckTask(types);
                    if (type == 1)
                    {
                        SaveLog("ATCION_POLISH_EQUIP_MATERIAL", goodsInfo["goods_name"] + ":" + goodsInfo["new_polish_pro"]);
                    }
                    else
                    {
                        SaveLog("ATCION_POLISH_EQUIP_CASH", goodsInfo["goods_name"] + ":" + goodsInfo["new_polish_pro"]);
                    }
                }
                else if (type == 3)
                {
                    // Commit: each "name|value" entry in new_polish_pro becomes a polish-type
                    // goods_attribute row.
                    string[] npptemp = explode(",", goodsInfo["new_polish_pro"]);
                    JsonData where = new JsonData();
                    where["gid"] = gid;
                    where["type"] = this.intval(C("GOODS_ATT_POLISH"));
                    // Every existing polish row for this item is removed first, so the committed
                    // set replaces the old one rather than adding to it.
                    MData goodsAttribute = M("goods_attribute");
                    MData oldPros = goodsAttribute.where(where).select();
                    for (int i = 0; i < oldPros.Count; i++)
                    {
                        ((IList)goodsAttribute).Remove(oldPros[i]);
                    }
                    // Each entry needs a "|"; npitem[1] is read without a length check.
                    foreach (string np in npptemp)
                    {
                        string[] npitem = explode("|", np);
                        JsonData nededit = new JsonData();
                        nededit["player_id"] = PLAYER_ID;
                        nededit["gid"] = gid;
                        nededit["type"] = C("GOODS_ATT_POLISH");
                        nededit["fieldname"] = npitem[0];
                        nededit["fieldvalue"] = npitem[1];
                        M("goods_attribute").add(nededit);
                    }
                    SaveLog("ATCION_REPLACE_EQUIP_PROP", goodsInfo["goods_name"] + ":" + goodsInfo["polish_pro"] + " TO " + goodsInfo["new_polish_pro"]);
                    // After the log records old TO new, the candidates become the live polish_pro
                    // and the candidate slot is cleared.
                    goodsInfo["polish_pro"] = goodsInfo["new_polish_pro"];
                    goodsInfo["new_polish_pro"] = String.Empty;
                    M("goods").save();
                    M("goods_attribute").save();
                    if (intval(goodsInfo["location"]) == intval(C("ON_EQUIP")))
                    {
                        CalculatePlayer();
                    }
                    RETURN_DATA["goods"] = getPlayerGoodsList(ids);
                }
                SendPlayerInfo();
            }
            else {
                RETURN_DATA["goods"] = new JsonData();
            }
        }
        #endregion

        #region 武器镶嵌配件
        /// <summary>
        /// Fits part pid into hole hole_num (counted from 0) of weapon gid. It updates the weapon's
        /// holes and parts strings and sends back the parts and the weapon.
        /// </summary>
        public void OnPartWeapon(CCMD15301 data)
        {
            int gid = data.gid;
            int pid = data.pid;
            int hole_num = data.hole_num;
            JsonData ginfo = getPlayerGoodsInfo(gid);
            JsonData pinfo = getPlayerGoodsInfo(pid);
            JsonData pinfoList = new JsonData();
            JsonData goods = new JsonData();
            // Both ids must resolve to goods rows with a non-empty id; otherwise nothing changes
            // and no goods are returned.
            if (!this.empty(ginfo["id"]) && !this.empty(pinfo["id"]))
            {
                // Hole config is counted from 1, hence the +1. The hole's hole_num field is the
                // weapon level it needs.
                EquipHoleVO hole = EquipManager.Instance.GetEquipHoleVO(hole_num + 1);
                if (hole.hole_num > intval(ginfo["level"]))
                {
                    this.RETURN_DATA["error"] = L("WEAPON_PART_LEVEL_LOW");
                    return;
                }
                JsonData gMod = ginfo;
                // A weapon with no holes yet gets four empty slots, each "0".
                if (this.empty(ginfo["holes"]))
                {
                    ginfo["holes"] = "0|0|0|0";
                }
                // parts lists the goods_id of each fitted part joined by "|", while holes lists
                // goods row ids by position.
                string parts = ginfo["parts"].ToString();
                string[] hs = this.explode("|", ginfo["holes"]);
                int i = 0;
                string newHolesStr = string.Empty;
                // Rebuilds holes with pid in the chosen slot. For example, holes "0|55|0|0" with
                // hole_num 1 and pid 77 become "0|77|0|0".
                foreach (string h in hs)
                {
                    if (i == hole_num)
                    {
                        if (this.intval(h) != 0)
                        {
                            // A part already in the slot is looked up, passed to delete_goods, and
                            // sent back with PART_ON_EQUIP. Its goods_id is then removed from
                            // parts and any doubled "|" is collapsed.
                            goods.Clear();
                            goods["id"] = h;
                            JsonData delpart = M("goods").where(goods).find();
                            delete_goods(this.intval(h));
                            delpart["location"] = C("PART_ON_EQUIP");
                            pinfoList.Add(delpart);
                            parts = parts.Replace(delpart["goods_id"].ToString(), String.Empty);
                            parts = parts.Replace("||", "|");
                        }
                        newHolesStr += pid + "|";
                    }
                    else
                    {
                        newHolesStr += h + "|";
                    }
                    i++;
                }
                // The new part's goods_id is appended to parts, or becomes the whole string when
                // parts is empty.
                if (!this.empty(parts))
                {
                    parts = parts + "|" + pinfo["goods_id"];
                    parts = parts.Replace("||", "|");
                }
                else
                {
                    parts = pinfo["goods_id"].ToString();
                }
                gMod["parts"] = parts;
                // Cuts the trailing "|" added after the last slot.
                gMod["holes"] = newHolesStr.Substring(0, newHolesStr.Length - 1);
                pinfo["location"] = C("PART_ON_EQUIP");
                pinfoList.Add(pinfo);
                pinfoList.Add(ginfo);
                // Stats and skills are refreshed only when the weapon is currently worn.
                if (intval(ginfo["location"]) == intval(this.C("ON_EQUIP")))
                {
                    CalculatePlayer();
                    SkillModel sdata = new SkillModel();
                    RETURN_DATA["skills"] = sdata.GetPlayerAllSkill();  //获得技能能   
                }
                this.CheckNewStep(this.C("NEW_STEP_SECOND_FUBEN"));
                M("goods").save();
                RETURN_DATA["goods"] = pinfoList;
                this.SendPlayerInfo();
                SaveLog("ATCION_PART_WEAPON", ginfo["goods_name"] + ":" + pinfo["goods_name"]);
            }
        }

        /// <summary>
        /// Removes the part in hole hole_num of weapon gid for a gold fee that depends on the
        /// part's star, returns the part to the backpack and resets that slot to "0".
        /// </summary>
        public void OnUnloadWeaponPart(CCMD15301 data)
        {
            int gid = data.gid;
            int pid = data.pid;
            int hole_num = data.hole_num;
            JsonData ginfo = getPlayerGoodsInfo(gid);

            // The part is looked up by row id directly rather than through getPlayerGoodsInfo.
            JsonData where = new JsonData();
            where["id"] = pid;
            JsonData pinfo = M("goods").where(where).find();
            JsonData goods = new JsonData();
            if (!this.empty(ginfo["id"]) && !this.empty(pinfo["id"]))
            {

                // Gold is checked and spent before the hole strings are touched, so a shortage
                // changes nothing.
                int needGold = EquipManager.Instance.GetWeaponUnloadCost(this.intval(pinfo["star"]));
                if (!this.CheckPlayerGold(needGold))
                {
                    RETURN_DATA["error"] = L("GOLD_NOT_ENOUGH");
                    return;
                }
                else
                {
                    CostPlayerGold(needGold);
                }
                // gMod is the same object as ginfo, so the edits below land on the stored goods
                // row.
                JsonData gMod = ginfo;
                string parts = ginfo["parts"].ToString();
                string[] hs = this.explode("|", ginfo["holes"]);
                int i = 0;
                string newHolesStr = string.Empty;
                foreach (string h in hs)
                {
                    // Only the chosen slot is rewritten: its part goes back to the backpack and
                    // the part's goods_id is removed from parts.
                    if (i == hole_num)
                    {
                        if (this.intval(h) != 0)
                        {
                            pinfo["location"] = this.intval(C("IN_BACKPACK"));

                            JsonData delpart = getPlayerGoodsInfo(this.intval(h));
                            parts = parts.Replace(delpart["goods_id"].ToString(), String.Empty);
                            parts = parts.Replace("||", "|");
                            newHolesStr += "0|";
                        }
                    }
                    else
                    {
                        newHolesStr += h + "|";
                    }
                    i++;
                }
                // Collapses any doubled separator left by the removal.
                parts = parts.Replace("||", "|");
                gMod["parts"] = parts;
                gMod["holes"] = newHolesStr.Substring(0, newHolesStr.Length - 1);
                // Both rows are read again so the reply carries their current saved state.
                ginfo = getPlayerGoodsInfo(gid);
                pinfo = getPlayerGoodsInfo(pid);

                goods.Add(pinfo);
                goods.Add(ginfo);
                M("goods").save();
                if (ginfo["location"].ToString() == C("ON_EQUIP"))
                {
                    CalculatePlayer();
                    SkillModel sdata = new SkillModel();
                    RETURN_DATA["skills"] = sdata.GetPlayerAllSkill();  //获得技能能   
                }
                M("player").save();
                this.SendPlayerInfo();
            }

            RETURN_DATA["goods"] = goods;
            SaveLog("ATCION_UNPART_WEAPON", ginfo["goods_name"] + ":" + pinfo["goods_name"]);
        }
        #endregion

        #region 出售物品
        /// <summary>
        /// Sells the given quantity of each listed goods id and credits the player's gold.
        /// goodsNumList is read by the same index as goodsIdList.
        /// </summary>
        public void OnSaleGoods(CCMD15306 data)
        {
            List<int> ids = new List<int>();
            int goldGive = 0;
            string goodsStr = string.Empty;
            for (int i = 0; i < data.goodsIdList.Count; i++)
            {
                JsonData goodsInfo = getPlayerGoodsInfo(data.goodsIdList[i]);
                if (!this.empty(goodsInfo))
                {
                    // The remaining count is clamped at 0; a row at zero is then left out by
                    // GetPlayerGoods.
                    int goodsNum = this.intval(goodsInfo["num"]) - this.intval(data.goodsNumList[i]);
                    if (goodsNum < 0)
                    {
                        goodsNum = 0;
                    }
                    goodsInfo["num"] = goodsNum;
                    // Gold earned = sell_price × requested count. For example, 3 items at 50 gold
                    // each add 150.
                    goldGive += this.intval(goodsInfo["sell_price"]) * this.intval(data.goodsNumList[i]);
                    this.array_push<int>(ids, data.goodsIdList[i]);
                    goodsStr += goodsInfo["goods_name"] + ";";
                }
            }
            // Gold is credited once, after the loop, and then the player and goods tables are
            // saved.
            PLAYER_INFO["gold"] = (this.intval(PLAYER_INFO["gold"]) + goldGive);
            this.M("player").save();
            this.M("goods").save();
            RETURN_DATA["info"] = L("SALE_GOODS_SUCCESS");
            RETURN_DATA["goods"] = getPlayerGoodsList(ids);
            this.SendPlayerInfo();
            SaveLog("ATCION_SALE_GOODS", "物品：" + goodsStr + ",<br>获得金币：" + goldGive);
        }
        #endregion

        #region 物品分解

        /// <summary>
        /// Decomposes one unit of each listed item into materials chosen at random from the
        /// decomposition config, sometimes doubled. Rows whose count reaches zero are removed from
        /// the goods table.
        /// </summary>
        public void OnDecomGoods(CCMD15306 data)
        {
            List<int> ids = new List<int>();
            MData material = new MData();
            List<JsonData> dels = new List<JsonData>();
            string goodsStr = string.Empty;
            string metrarialStr = string.Empty;
            for (int i = 0; i < data.goodsIdList.Count; i++)
            {
                JsonData goodsInfo = getPlayerGoodsInfo(data.goodsIdList[i]);
                // Ids that don't resolve to a non-empty goods row are skipped with no error.
                if (goodsInfo is JsonData && goodsInfo.Count > 0)
                {
                    // A star below 1 is read as 1 so the "type_subtype_star" key always exists.
                    int star = intval(goodsInfo["star"]);
                    if (star < 1)
                    {
                        star = 1;
                    }
                    EquipManager.Instance.ResetDeComposeEquipConfig();
                    DeComposeEquipVO decEq = EquipManager.Instance.GetDeComposeEquipVO(goodsInfo["type"] + "_" + goodsInfo["subtype"] + "_" + star);
                    if (!this.empty(decEq))
                    {
                        string[] pl = explode(",", decEq.pro);
                        // pro holds the pick weights, and the index returned by get_rand picks the
                        // matching "materialId|count" entry in goods_id.
                        int pr = get_rand(pl);
                        int doub = 1;
                        // A roll from 0 to PERCENT_BASE minus 1 doubles the material count when it
                        // is at or below duoble_pro.
                        if (UnityEngine.Random.Range(0, intval(C("PERCENT_BASE"))) <= intval(decEq.duoble_pro))
                        {
                            doub++;
                        }
                        string[] goodslist = explode(",", decEq.goods_id);
                        string[] mater = explode("|", goodslist[pr]);
                        int mid = intval(mater[0]);
                        int num = intval(mater[1]) * doub;
                        // Each call decomposes exactly one unit of each listed item. A row that
                        // would drop below 1 is set to 0 and queued for removal.
                        int gnum = intval(goodsInfo["num"]) - 1;
                        if (gnum < 1)
                        {
                            gnum = 0;
                            dels.Add(goodsInfo);
                        }
                        goodsInfo["num"] = gnum;
                        this.array_push<int>(ids, data.goodsIdList[i]);
                        goodsStr += goodsInfo["goods_name"] + ";";
                        // The material goes straight to the backpack; its new or updated row id is
                        // added to ids so the client refreshes it.
                        int genid = give_goods(mid.ToString(), C("IN_BACKPACK"), num);
                        JsonData mats = new JsonData();
                        mats["id"] = mid;
                        mats["num"] = num;
                        material.Add(mats);
                        this.array_push<int>(ids, genid);
                        GoodsBasic mats_bass = GoodsListManage.Instance.getBasicGood(mid);
                        metrarialStr += mats_bass.goods_name + ";";
                        CheckNewStep(C("NEWSTEP_STREN_EQUIP"));
                    }
                    else
                    {
                        RETURN_DATA["error"] = L("DECOMP_MATERIAL_ERROR0");
                    }
                }
            }
            // Rows are removed only after getPlayerGoodsList has read them, so the reply still
            // includes the items used up.
            if (ids.Count > 0)
            {
                RETURN_DATA["info"] = L("DECOM_GOODS_SUCCESS");
                RETURN_DATA["material"] = material;
                RETURN_DATA["goods"] = getPlayerGoodsList(ids);
                MData goodsList = M("goods");
                foreach (JsonData delG in dels)
                {
                    ((IList)goodsList).Remove(delG);
                }
                M("goods").save();
            }            
            // Task progress and the log are written even when nothing was decomposed.
            string[] types = { "goods", "zhuangbeifenjie" };
            RETURN_DATA["task"] = CheckTask(types);
            SaveLog("ATCION_DECOMPOSE_GOODS", "<br>分解：" + goodsStr + ",<br>获得材料：" + metrarialStr);
        }
        #endregion


        #region 物品合成
        /// <summary>
        /// Combines cInfo.num units of a material into one unit of compose_goods, num times over,
        /// for cInfo.gold gold each time.
        /// </summary>
        public void OnComposeGoods(CCMD15307 data)
        {
            int gid = data.id;
            int num = data.num;
            JsonData goodsInfo = getPlayerGoodsInfo(gid);
            EquipManager.Instance.ResetMaterialComposeConfig();
            // The compose recipe is keyed by the material's goods_id; an empty recipe does nothing
            // and sets no error.
            MaterialComposeVO cInfo = EquipManager.Instance.GetMaterialComposeVO(intval(goodsInfo["goods_id"]));
            List<int> ids = new List<int>();
            if (!empty(cInfo))
            {
                this.array_push<int>(ids, gid);
                // Needs cInfo.num × num units. For example, a recipe of 3 and a request for 4 need
                // 12 in stock.
                if (cInfo.num * num > intval(goodsInfo["num"]))
                {
                    RETURN_DATA["error"] = L("MATERIAL_NOT_ENOUGH");
                    SaveLog("ATCION_COMPOSE_GOODS", "<br>失败：" + L("MATERIAL_NOT_ENOUGH"));
                    return;
                }
                int goldCost = cInfo.gold * num;
                if (!this.CheckPlayerGold(goldCost))
                {
                    RETURN_DATA["error"] = L("GOLD_NOT_ENOUGH");
                    SaveLog("ATCION_COMPOSE_GOODS", "<br>失败：" + L("GOLD_NOT_ENOUGH"));
                    return;
                }
                CostPlayerGold(goldCost);
                // The stock is reduced by the units used, clamped at 0, before the product is
                // granted.
                int nn = intval(goodsInfo["num"]) - intval(cInfo.num * num);
                if (nn < 0)
                {
                    nn = 0;
                }
                goodsInfo["num"] = nn;
                // Gives num units of the product to the backpack and adds its row id to the
                // refresh list.
                int genid = give_goods(cInfo.compose_goods.ToString(), C("IN_BACKPACK"), num);
                string[] types = { "goods" };
                RETURN_DATA["task"] = CheckTask(types);
                this.array_push<int>(ids, genid);
                RETURN_DATA["info"] = L("COMPOSE_GOODS_SUCCESS");
                RETURN_DATA["goods"] = getPlayerGoodsList(ids);
                string[] ctype = { "hecheng" };
                RETURN_DATA["task"] = CheckTask(ctype);
                M("goods").save();
                SendPlayerInfo();
                SaveLog("ATCION_COMPOSE_GOODS", "物品：" + goodsInfo["goods_name"] + "(-" + intval(cInfo.num * num) + ")-->" + goodsInfo["goods_name"] + "(" + num + ")");
            }
        }
        #endregion

        #region 装备升星
        /// <summary>
        /// Raises an item's star by one in exchange for materials and multiplies attack, hit and
        /// crit by the star config's factors.
        /// </summary>
        public void OnUpEquipStar(CCMD15020 data)
        {
            int gid = data.gid;
            JsonData goodsInfo = getPlayerGoodsInfo(gid);
            if (!this.empty(goodsInfo))
            {
                // Stars above 4 are refused, so 5 is the highest star this can reach.
                if (this.intval(goodsInfo["star"]) > 4)
                {
                    this.RETURN_DATA["error"] = L("IS_TOP_STAR");
                    SaveLog("ATCION_UPSTAR_GOODS", "物品：" + goodsInfo["goods_name"] + "，失败：" + L("IS_TOP_STAR"));
                    return;
                }
                int star = intval(goodsInfo["star"]) + 1;
                EquipManager.Instance.ResetEquiStarConfig();
                // The config is keyed by "goods_id_currentStar", so it describes the step from the
                // current star to the next one.
                EquiStarVO EquipVO = EquipManager.Instance.GetEquiStarVO(goodsInfo["goods_id"] + "_" + goodsInfo["star"]);
                if (!this.empty(EquipVO))
                {
                    List<int> ids = new List<int>();
                    int material = EquipVO.material;
                    int material_num = EquipVO.material_num;
                    // CheckMaterial returns 0 on a shortage; any other result is a row id that
                    // joins the refresh list.
                    int nmid = CheckMaterial(material, material_num);
                    if (nmid == 0)
                    {
                        this.RETURN_DATA["error"] = L("GOODS_UPSTAR_NOT_ENOUGH");
                        SaveLog("ATCION_UPSTAR_GOODS", "物品：" + goodsInfo["goods_name"] + "，失败：" + L("GOODS_UPSTAR_NOT_ENOUGH"));
                        return;
                    }
                    CostPlayerMaterial(material, material_num);
                    this.array_push<int>(ids, nmid);
                    SaveLog("ATCION_UPSTAR_GOODS", "物品：" + goodsInfo["goods_name"] + "，星级：" + goodsInfo["star"] + "->" + star);
                    goodsInfo["star"] = star;
                    // Each stat is multiplied by its factor and rounded up. For example, attack
                    // 120 with factor 1.1 becomes 132.
                    goodsInfo["attack"] = Math.Ceiling(intval(goodsInfo["attack"]) * EquipVO.attack);
                    goodsInfo["hit"] = Math.Ceiling(intval(goodsInfo["hit"]) * EquipVO.hit);
                    goodsInfo["crit"] = Math.Ceiling(intval(goodsInfo["crit"]) * EquipVO.crit);
                    goodsInfo["isUpStar"] = 1;
                    M("goods").save();

                    this.array_push<int>(ids, gid);
                    RETURN_DATA["info"] = L("GOODS_UPSTAR_SUCCESS");
                    RETURN_DATA["goods"] = getPlayerGoodsList(ids);
                    this.AddTuJian(intval(goodsInfo["goods_id"]), intval(goodsInfo["star"]));
                }
            }
        }
        #endregion
    }
}
