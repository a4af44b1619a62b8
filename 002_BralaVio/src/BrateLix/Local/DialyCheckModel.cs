/*
 * Handles daily check-in, command 61000, against a preset calendar that gives one reward per day.
 * GetDialyCheckInfo builds the current month's list from the preset table and marks each entry
 * claimed, claimable or locked using the player's stored check-ins. DoCheckIn matches the
 * requested id to a preset of the current month and refuses it if the player already checked in
 * today or the entry is not the next unclaimed one. It then grants the reward, doubled for VIP
 * level 1, stores the check-in row and returns the refreshed calendar. Ids are the year, month and
 * day digits joined with no separator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrateLix.Net.Command;
using BrateLix.Common;
using BrateLix.Scene.BackPack;
using BrateLix.Local.DB;
using TorlaNix.Core;
using BrateLix.Scene.VO.BackPack;
using BrateLix.Net;
using LitJson;
using BralaVio.FightCorpse.Common;

namespace BrateLix.Local
{
    public class DialyCheckModel : BaseModle
    {
        public DialyCheckModel()
            : base()
        {

        }

        /// <summary>
        /// Only command 61000 reaches DoCheckIn; the reply is always the serialized RETURN_DATA,
        /// including any error set there.
        /// </summary>
        public override string HandleCMD(int cmd, BaseCommand data)
        {
            switch (cmd)
            {
                case 61000:
                    DoCheckIn(data as CCMD61000);
                    break;
            }
            return HashtableToString(RETURN_DATA);
        }

        /// <summary>
        /// Returns totalday, which is the number of check-ins stored this month, along with the
        /// month and this month's presets, each given a status.
        /// </summary>
        public JsonData GetDialyCheckInfo()
        {
            int year = DateTime.Now.Year;
            int month = DateTime.Now.Month;
            int day = DateTime.Now.Day;
            //获取签到表预设数据
            MData checkList = new MData();
            foreach (BralaVio.FightCorpse.VO.DialyCheck.BasicDialyCheckVO checkvo in BralaVio.FightCorpse.Common.DialyCheckManager.Instance.DialyCheckDic.Values)
            {
                if (checkvo.year == year && checkvo.month == month)
                {
                    JsonData jd = new JsonData();
                    jd["year"] = year;
                    jd["month"] = month;
                    jd["day"] = checkvo.day;
                    // Preset goods are stored as "goods|num": the first part is a goods id or a
                    // currency code, the second the amount.
                    string[] str = explode("|", checkvo.goods);
                    jd["goods"] = str[0];
                    jd["num"] = str[1];
                    jd["id"] = string.Empty + jd["year"] + jd["month"] + jd["day"];
                    checkList.Add(jd);
                }
            }
            //获取玩家签到数据
            JsonData where = new JsonData();
            where["year"] = year;
            where["month"] = month;
            
            MData db_checkList = this.M("player_dialycheck").where(where).select();
            List<string> checkArray = new List<string>();

            // check_time holds the day of the month a check-in was made, so a row whose check_time
            // equals today means the player already checked in today.
            int playerCheckTotal = db_checkList.Count;
            bool checkFlag = false;//今天是否已经签到了
            for (int i = 0; i < db_checkList.Count; i++)
            {
                JsonData jd = db_checkList[i];
                array_push(checkArray, string.Empty + jd["year"] + jd["month"] + jd["day"]);
                if (intval(jd["check_time"]) == day)
                {
                    checkFlag = true;
                }
            }

            // Status 2 marks a claimed entry. Status 1 goes only to the entry whose position in
            // the month's preset order equals the number of stored check-ins, and only if it is
            // unclaimed and the player has not checked in today; all others get 0. With 3
            // check-ins stored, the fourth preset entry becomes claimable.
            for (int i = 0, j = 0; i < checkList.Count; i++)
            {
                JsonData jd = checkList[i];
                string dd = string.Empty + jd["year"] + jd["month"] + jd["day"];
                if (checkArray.Contains(dd))
                {
                    jd["status"] = 2;
                }
                else
                {
                    if (checkFlag == false && j == playerCheckTotal)
                    {
                        jd["status"] = 1;
                    }
                    else
                    {
                        jd["status"] = 0;
                    }
                }

                j++;
            }

            JsonData returnjd = new JsonData();
            returnjd["totalday"] = playerCheckTotal;
            returnjd["month"] = month;
            returnjd["list"] = checkList;
            return returnjd;
        }

        /// <summary>
        /// Every error return happens before PLAYER_INFO or the check-in table is changed.
        /// </summary>
        public void DoCheckIn(CCMD61000 data)
        {
            string id = data.id.ToString();
            JsonData checkVo = null;
            // Picks the preset whose joined id equals the request and that lies in the current
            // year and month; checkVo stays null when none matches.
            foreach (BralaVio.FightCorpse.VO.DialyCheck.BasicDialyCheckVO vo in BralaVio.FightCorpse.Common.DialyCheckManager.Instance.DialyCheckDic.Values)
            {
                string newid = vo.year.ToString() + vo.month.ToString() + vo.day.ToString();
                if (newid == id && vo.year == DateTime.Now.Year && vo.month == DateTime.Now.Month)
                {
                    checkVo = new JsonData();
                    checkVo["year"] = vo.year;
                    checkVo["month"] = vo.month;
                    checkVo["day"] = vo.day;
                    string[] str = explode("|", vo.goods);
                    checkVo["goods"] = str[0];
                    checkVo["num"] = str[1];
                    checkVo["id"] = newid;
                }
            }

            int year = DateTime.Now.Year;
            int month = DateTime.Now.Month;
            int day = DateTime.Now.Day;

            MData db_checkList = this.M("player_dialycheck");
            //hasn't checked day

            for (int i = 0; i < db_checkList.Count; i++)
            {
                // Scans stored check-ins for one made today in the current year and month.
                JsonData jd = db_checkList[i];
                if (intval(jd["year"]) == year && intval(jd["month"]) == month && intval(jd["check_time"]) == day)
                {
                    RETURN_DATA["error"] = L("DIALY_CHECK_ERROR1");
                    return;
                }
            }

            //only the next unclaimed day of the current month can be checked
            if (checkVo == null || !IsNextCheckDay(id, year, month))
            {
                // Reached when the id matched no current preset or IsNextCheckDay rejects it, so
                // days cannot be skipped or claimed twice.
                RETURN_DATA["error"] = L("DIALY_CHECK_ERROR1");
                return;
            }
           
            //give goods
            int times = 1;
            // VIP level 1 doubles the amount, so a preset of 5 gives 10.
            if (intval(PLAYER_INFO["vip"]) == 1)
            {
                times = 2;
            }
            int goods = intval(checkVo["goods"]);
            int num = intval(checkVo["num"]) * times;
            List<int> goodsArray = new List<int>();
            MData returngoods = new MData();
            JsonData returngood = null;
            // Codes above 10 are goods ids, and codes 1 to 4 add gold, cash, energy or love to the
            // player's totals; any other code adds nothing, while the day is still recorded below.
            if (goods > 10)
            {
                GoodsBasic gb = GoodsListManage.Instance.getBasicGood(intval(goods));
                // Materials skip the space check; other goods need room for num items.
                if (!CheckIsMaterial(gb.type, gb.subtype))
                {
                    //check backpack
                    if (!CheckPlayerBackPack(num))
                    {
                        RETURN_DATA["error"] = L("BACKPACK_IS_FULL");
                        return;
                    }
                }

                int id1 = give_goods(goods + string.Empty, C("IN_BACKPACK"), num);
                array_push(goodsArray, id1);
                returngood = new JsonData();
                returngood["goods_id"] = goods;
                returngood["num"] = num;
                returngoods.Add(returngood);
            }
            //gold
            else if (goods == 1)
            {
                PLAYER_INFO["gold"] = intval(PLAYER_INFO["gold"]) + num;
                returngood = new JsonData();
                returngood["goods_id"] = C("GOODS_GOLD");
                returngood["num"] = num;
                returngoods.Add(returngood);
            }
            //cash
            else if (goods == 2)
            {
                PLAYER_INFO["cash"] = intval(PLAYER_INFO["cash"]) + num;
                returngood = new JsonData();
                returngood["goods_id"] = C("GOODS_CASH");
                returngood["num"] = num;
                returngoods.Add(returngood);
            }
            //energy
            else if (goods == 3)
            {
                // Energy and love are added to the totals but, unlike gold and cash, get no
                // gotGoods entry.
                PLAYER_INFO["energy"] = intval(PLAYER_INFO["energy"]) + num;
            }
            //love
            else if (goods == 4)
            {
                PLAYER_INFO["love"] = intval(PLAYER_INFO["love"]) + num;
            }

            JsonData check = new JsonData();
            check["player_id"] = PLAYER_ID;
            check["year"] = checkVo["year"];
            check["month"] = checkVo["month"];
            check["day"] = checkVo["day"];
            // The claimed preset's own year, month and day are stored, and check_time records
            // today's day, which both the today check and the status pass read.
            check["check_time"] = day;

            M("player_dialycheck").add(check);
            M("player_dialycheck").save();
            RETURN_DATA["gotGoods"] = returngoods;
            // Built after the save so the refreshed calendar counts the new check-in.
            RETURN_DATA["dialycheck"] = GetDialyCheckInfo();
            // Task progress is checked only when an item went into the backpack.
            if (goodsArray.Count > 0)
            {
                RETURN_DATA["goods"] = getPlayerGoodsList(goodsArray);
                String[] actions = { "goods" };
                RETURN_DATA["task"] = this.CheckTask(actions);
            }

            SendPlayerInfo();

            M("player").save();
            SaveLog("ACTION_DIALY_CHECK", returngoods);

        }

        /// <summary>
        /// Accepts id only if it names the preset at the position equal to the number of check-ins
        /// stored this month, in the preset table's iteration order, and that day is not yet
        /// claimed. With 2 stored check-ins, only the third preset of the month passes; once every
        /// preset is claimed the loop ends and false is returned.
        /// </summary>
        private bool IsNextCheckDay(string id, int year, int month)
        {
            JsonData where = new JsonData();
            where["year"] = year;
            where["month"] = month;
            MData checkedList = this.M("player_dialycheck").where(where).select();
            List<string> checkedIds = new List<string>();
            for (int i = 0; i < checkedList.Count; i++)
            {
                JsonData jd = checkedList[i];
                checkedIds.Add(string.Empty + jd["year"] + jd["month"] + jd["day"]);
            }

            int j = 0;
            foreach (BralaVio.FightCorpse.VO.DialyCheck.BasicDialyCheckVO vo in BralaVio.FightCorpse.Common.DialyCheckManager.Instance.DialyCheckDic.Values)
            {
                if (vo.year == year && vo.month == month)
                {
                    string dd = vo.year.ToString() + vo.month.ToString() + vo.day.ToString();
                    if (j == checkedList.Count)
                    {
                        return dd == id && !checkedIds.Contains(dd);
                    }
                    j++;
                }
            }
            return false;
        }
    }
}
