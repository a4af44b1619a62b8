/*
 * Runs a paid draw for command 15300. HandleCMD passes the command to BetGoods, which writes its
 * results into RETURN_DATA, and HandleCMD then serializes that table. While the player is still in
 * the new-step phase, BetGoods grants fixed configured rewards at no cost. Otherwise it first
 * checks backpack space and the gold, cash, love or material balance, and returns with only an
 * error set if any check fails. Only after that does it deduct the cost and roll each item, its
 * optional skill and its star from the config's weighted lists. It then saves, posts notices,
 * updates tasks and logs.
 */
using System;
using System.Collections.Generic;
using BrateLix.Scene.VO;
using BrateLix.Scene.VO.Skill;
using BrateLix.Common;
using BrateLix.Scene;
using BrateLix.Net;
using BrateLix.Net.Command;
using BrateLix.Local.DB;
using LitJson;
using TorlaNix.Core;
using BralaVio.FightCorpse.Configs;
using BralaVio.FightCorpse.VO;
using BrateLix.Scene.Skill;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.Chat;
using BralaVio.FightCorpse.Common;

namespace BrateLix.Local
{
    public class BetModel:BaseModle
    {
        public BetModel() : base()
        {

        }

        /// <summary>
        /// Only command 15300 is handled; for any other command this method adds nothing, yet
        /// RETURN_DATA is still serialized and returned.
        /// </summary>
        public override string HandleCMD(int cmd, BaseCommand data)
        {
            switch (cmd)
            {
                case 15300:
                    BetGoods(data as CCMD15300);
                    break;
            }
            return HashtableToString(RETURN_DATA);

        }

        //投注商品
        public void BetGoods(CCMD15300 data)
        {
            // Item count: num 1 gives a single draw, and every other num gives ten items, so num 5
            // still yields total 10.
            int total = 0;
            int c_type = (int)data.type;
            int times = (int)data.num;
            int costType = (int)data.costtype;
            if (times == 1)
            {
                total = 1;
            }
            else
            {
                total = 10;
            }
            // When no config exists for the type, this method writes nothing, so the reply holds
            // whatever RETURN_DATA already had.
            BetGoodsConfigVo configVo = BetGoodsConfig.Instance.GetBetGoodsConfig(c_type);
            if (configVo != null)
            {
                List<int> goods = new List<int>();
                List<int> skills = new List<int>();
                // Reset to empty so the empty() check after the cost checks only sees errors
                // raised by this call.
                RETURN_DATA["error"] = string.Empty;
                string action = string.Empty;
                // While the player's newstep is below NEW_STEP_END, the draw is free, skips the
                // backpack check and gives configured items; types other than 0 and 1 grant
                // nothing here but still reach the save and task steps below.
                if (intval(PLAYER_INFO["newstep"]) < intval(C("NEW_STEP_END")))
                {
                    //新手引导
                    if (c_type == 1)
                    {
                        //新手引导抽卡，单抽
                        int playerSkillid_1 = intval(C("NEW_STEP_SKILL"));
                        // The skill is created first so its id can be attached to the goods given
                        // next, and both ids are logged as new-step rewards.
                        int player_skillId_11 = addPlayerSkill(PLAYER_ID, playerSkillid_1, 1);
                        array_push(skills, player_skillId_11);
                        String giveGoods = C("NEW_STEP_GOODS2") + "|" + C("NEW_STEP_GOODS2_START");
                        int goodId22 = give_goods(giveGoods, C("IN_BACKPACK"), 1, player_skillId_11);
                        array_push(goods, goodId22);
                        AddNewStepLog(intval(C("NEW_STEP_GOLD_BET")), 1, player_skillId_11.ToString());
                        AddNewStepLog(intval(C("NEW_STEP_GOLD_BET")), 0, goodId22.ToString());
                    }
                    else if (c_type == 0)
                    {
                        //新手引导抽卡
                        String giveGoods = C("NEW_STEP_GOODS1") + "|" + C("NEW_STEP_GOODS1_START");
                        int goodId = give_goods(giveGoods, C("IN_BACKPACK"), 1);
                        array_push(goods, goodId);
                        AddNewStepLog(intval(C("NEW_STEP_GOLD_BET")), 0, goodId.ToString());
                        // Type 0 in this phase also moves the new-step flow to its first-equip
                        // step.
                        this.CheckNewStep(C("NEW_STEP_FIRST_EQUIP"));
                    }
                }
                else
                {
                    // Single draws charge cost1 and any other count charges cost2; the action text
                    // gathered here and below becomes the log entry.
                    int cost;
                    if (times == 1)
                    {
                        cost = configVo.cost1;
                        action += "单次抽;";
                    }
                    else
                    {
                        cost = configVo.cost2;
                        action += "十连抽;";
                    }
                    //检查背包剩余空间
                    if (!CheckPlayerBackPack(total))
                    {
                        // Space for total items, 1 or 10, is checked before any balance, and a
                        // full backpack stops the draw with nothing deducted.
                        RETURN_DATA["error"] = L("BACKPACK_IS_FULL");
                    }
                    else
                    {
                        //检查扣除金钱
                        if (c_type == 0)
                        {
                            //金币抽卡
                            if (costType == 0)
                            {
                                // Each branch here only checks; nothing is deducted until every
                                // check has passed.
                                if (!CheckPlayerGold(cost))
                                {
                                    RETURN_DATA["error"] = L("GOLD_NOT_ENOUGH");
                                }
                            }
                            else
                            {
                                // CheckMaterial returns 0 when the player lacks one unit of the
                                // configured material; otherwise its id is added to goods, so the
                                // material's record appears in the returned goods list and the
                                // log.
                                int materialId = CheckMaterial(intval(C("BET_MATERIAL1")), 1);
                                if (materialId == 0)
                                {
                                    RETURN_DATA["error"] = L("MATERAIL_NOT_ENOUGH");
                                }
                                else
                                {
                                    array_push(goods, materialId);
                                }
                            }
                        }
                        else if (c_type == 1)
                        {
                            //钻石抽卡
                            if (costType == 0)
                            {
                                if (!CheckPlayerCash(cost))
                                {
                                    RETURN_DATA["error"] = L("CASH_NOT_ENOUGH");
                                }
                            }
                            else
                            {
                                // Diamond draws use the second material key, while gold and
                                // friendship draws share the first one.
                                int materialId = CheckMaterial(intval(C("BET_MATERIAL2")), 1);
                                if (materialId == 0)
                                {
                                    RETURN_DATA["error"] = L("MATERAIL_NOT_ENOUGH");
                                }
                                else
                                {
                                    array_push(goods, materialId);
                                }
                            }
                        }
                        else if (c_type == 2)
                        {
                            //友情抽卡
                            if (costType == 0)
                            {
                                if (!CheckPlayerLove(cost))
                                {
                                    RETURN_DATA["error"] = L("LOVE_NOT_ENOUGH");
                                }
                            }
                            else
                            {
                                int materialId = CheckMaterial(intval(C("BET_MATERIAL1")), 1);
                                if (materialId == 0)
                                {
                                    RETURN_DATA["error"] = L("MATERAIL_NOT_ENOUGH");
                                }
                                else
                                {
                                    array_push(goods, materialId);
                                }
                            }
                        }
                    }

                    // Any error from the space or balance checks ends the call here, before costs
                    // are taken, skills saved or goods written to RETURN_DATA.
                    if (!empty(RETURN_DATA["error"]))
                    {
                        return;
                    }
                    // star and starpro are parallel comma lists: the index drawn from the weights
                    // in starpro picks the star value at the same position.
                    string[] star = explode(',', configVo.star);
                    string[] starpro = explode(',', configVo.starpro);
                    // Deduction mirrors the checks above with the same type and cost-type pairs,
                    // so each charge made here was verified first.
                    if (c_type == 0)
                    {
                        if (costType == 0)
                        {
                            //金币抽卡
                            CostPlayerGold(cost);
                            action += "金币抽卡;";
                        }
                        else
                        {
                            CostPlayerMaterial(intval(C("BET_MATERIAL1")), 1);
                            action += "金币材料抽卡;";
                        }
                    }
                    else if (c_type == 1)
                    {
                        if (costType == 0)
                        {
                            //钻石抽卡
                            CostPlayerCash(cost);
                            action += "钻石抽卡;";
                        }
                        else
                        {
                            CostPlayerMaterial(intval(C("BET_MATERIAL2")), 1);
                            action += "钻石材料抽卡;";
                        }
                    }
                    else if (c_type == 2)
                    {
                        if (costType == 0)
                        {
                            CostPlayerLove(cost);
                            action += "友情值抽卡;";
                        }
                        else
                        {
                            CostPlayerMaterial(intval(C("BET_MATERIAL1")), 1);
                            action += "友情值材料抽卡;";
                        }
                    }

                    // The config's goods are flattened into four parallel lists so one drawn index
                    // selects the goods id, its draw weight, its skill list and its skill weights
                    // together.
                    Dictionary<int, BetGoodsVo> goodsList = configVo.goodsList;
                    List<int> goodsArr = new List<int>();
                    List<int> goodProList = new List<int>();
                    List<string> skillProArr = new List<string>();
                    List<string> skillProList = new List<string>();
                    foreach (BetGoodsVo vo in goodsList.Values)
                    {
                        goodsArr.Add(vo.goods_id);
                        goodProList.Add(intval(vo.probability));
                        skillProArr.Add(vo.skill);
                        skillProList.Add(vo.skillpro);
                    }

                    for (int i = 0; i < total; i++)
                    {
                        // get_rand picks an index from the weight list, and that index is used for
                        // every parallel list.
                        int index = get_rand(goodProList);

                        int goodId = goodsArr[index];

                        int player_skillId = 0;

                        action += "获得技能：";
                        // A skill value of "0" means the drawn goods carry no skill and
                        // player_skillId stays 0; otherwise skill lists candidate skill types and
                        // skillpro their weights in the same order.
                        if (skillProArr[index] != "0")
                        {
                            string[] sktypePro = explode(',', skillProList[index]);
                            string[] sktypeArr = explode(',', skillProArr[index]);
                            int skillTypeIndex = get_rand(sktypePro);
                            int skillType = intval(sktypeArr[skillTypeIndex]);
                            // The skill config is read only for its name in the action log; the
                            // skill itself is created by addPlayerSkill below.
                            SkillVo skillvo = SkillManager.Instance.GetSkillVOByTypeId(skillType);
                            action += skillvo.name + ";";
                            //增加玩家技能
                            player_skillId = addPlayerSkill(PLAYER_ID, skillType, 1);
                            array_push(skills, player_skillId);
                        }

                        // The star is drawn separately from the goods, so any goods may receive
                        // any configured star.
                        index = get_rand(starpro);

                        string goodsStar = star[index];

                        // Goods are given as "goodsId|star" with the skill id attached, so goods
                        // rolled with a skill are bound to the skill just created.
                        int good_id = give_goods(goodId + "|" + goodsStar, C("IN_BACKPACK"), 1, player_skillId);

                        array_push(goods, good_id);
                    }
                }

                // The skill model is saved only when this call added at least one skill.
                if (skills.Count > 0)
                {
                    //保存技能信息
                    M("skill").save();
                }

                // Full records are loaded for every id gathered, including a consumed material, so
                // the client gets current data for each.
                MData goodList = this.getPlayerGoodsList(goods);

                for (int i = 0; i < goodList.Count; i++)
                {
                    JsonData jd = goodList[i];
                    // A notice goes out only when the star is strictly above NOTICE_MIN_STAR; with
                    // a threshold of 4, a 5-star item is announced and a 4-star item is not.
                    if (intval(jd["star"]) > intval(C("NOTICE_MIN_STAR")))
                    {
                        //发送通知
                        string chat = L("NOTICE_BET_GOODS");
                        // Placeholders #1, #2 and #3 take the nickname, star and goods name, and
                        // the item's full JSON is sent with the notice.
                        chat = chat.Replace("#1", PLAYER_INFO["nickname"].ToString());
                        chat = chat.Replace("#2", jd["star"].ToString());
                        chat = chat.Replace("#3", jd["goods_name"].ToString());

                        string replace = jd.ToJson();

                        ChatManager.Instance.SendBetNotice(chat, replace);
                    }
                }

                RETURN_DATA["goods"] = goodList;
                RETURN_DATA["skills"] = this.getPlayerSkillList(skills);

                // Ten-item draws report an extra ten-draw action; both branches pass the item
                // count as "chouka|total".
                if (total == 10)
                {
                    string[] actions = { "goods", "shilianchou", "chouka|" + total };
                    RETURN_DATA["task"] = this.CheckTask(actions);
                }
                else
                {
                    string[] actions = { "goods", "chouka|" + total };
                    RETURN_DATA["task"] = this.CheckTask(actions);
                }

                // Player info is pushed to the client before the player model is saved; the log
                // records the action text and all goods ids.
                SendPlayerInfo();

                M("player").save();
                this.SaveLog("ATCION_BET_GOODS", action, goods);
            }
        }
    }
}
