/*
 * Keeps the player's task records in the "player_task" table. InitTask seeds records from
 * TaskManager's definitions. ResetTask drops expired daily records, re-creates type-1 tasks and
 * unlocks tasks whose beforetask is done, and CheckTaskBefore marks records finished by inspecting
 * the goods, skill and map tables. HandleCMD sends command 15608 to GetTaskAward and 15609 to
 * ReadTask, and accepts 15607 without doing anything. Handlers report results and errors only by
 * writing into RETURN_DATA, which HandleCMD serializes afterwards. GetAllTaskInfo runs ResetTask
 * first, so every read of the task list also refreshes it and can save it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using UnityEngine;
using BrateLix.Local.DB;
using BrateLix.Net.Command;
using BrateLix.Scene.Task;

namespace BrateLix.Local
{
    public class TaskModel : BaseModle
    {
        public TaskModel()
            : base()
        {
            
        }
        /// <summary>
        /// The command object is cast to the type matching cmd, so an id paired with a different
        /// command object throws InvalidCastException. RETURN_DATA is serialized after the switch
        /// for every id, including 15607 and unknown ids, which leave it untouched.
        /// </summary>
        public override string HandleCMD(int cmd, BrateLix.Net.Command.BaseCommand data)
        {
            switch (cmd)
            {
                case (int)CMDConst.CCMD15607:

                    break;
                case (int)CMDConst.CCMD15608:
                    GetTaskAward((CCMD15608)data);
                    break;
                case (int)CMDConst.CCMD15609:
                    ReadTask((CCMD15609)data);
                    break;
                default:
                    break;
            }
            return HashtableToString(RETURN_DATA);
        }

        /// <summary>
        /// Adds one new record for each definition with beforetask 0 and saves once at the end.
        /// Tasks with a prerequisite are added later by ResetTask, once that prerequisite is done.
        /// Nothing here checks for existing records, so each call adds another record for each root
        /// task.
        /// </summary>
        public void InitTask()
        {
            Dictionary<int, TaskVO> list = TaskManager.Instance.TaskDic;
            List<TaskVO> active_task = new List<TaskVO>();
            foreach (TaskVO task in list.Values)
            {

                //只有无前置任务的可以初始化
                if (task.beforetask == 0)
                {
                    active_task.Add(task);
                }
            }
            // Formats today's date with a fixed 00:00:01 time and parses it back, so any run time
            // on a given day yields that same day's 00:00:01. That value becomes the deadline for
            // type-1 records.
            string today_time = String.Format("{0:yyyy-MM-dd 00:00:01}", System.DateTime.Now);
            DateTime date_time = DateTime.ParseExact(today_time, "yyyy-MM-dd HH:mm:ss",
            System.Globalization.DateTimeFormatInfo.CurrentInfo,
            System.Globalization.DateTimeStyles.AllowInnerWhite);
            long end_time = time(date_time);
            foreach (TaskVO task in active_task)
            {
                JsonData new_task = MakeNewTask(task);
                // Only type-1 tasks, which ResetTask re-creates daily, get a deadline. The others
                // keep MakeNewTask's end_time of 0, which ResetTask never expires.
                if (task.type == 1)
                {
                    new_task["end_time"] = end_time;
                    new_task["state"] = intval(C("TASK_READ"));
                }
                else
                {
                    new_task["state"] = C("TASK_NEW");
                }
                new_task["num"] = 0;
                M("player_task").add(new_task);
            }
            M("player_task").save();


        }
        /// <summary>
        /// Returns the overload's MData, typed as JsonData, with no extra record in front.
        /// </summary>
        public JsonData GetAllTaskInfo()
        {
            return GetAllTaskInfo(null);
        }
        /// <summary>
        /// Calls ResetTask before reading, then returns every record whose state is not TASK_AWARD.
        /// When taskInfo is given it is placed first, even if its state is TASK_AWARD. GetTaskAward
        /// passes the record it just claimed, so that record appears once, at the front, while the
        /// loop skips it.
        /// </summary>
        public BrateLix.Local.DB.MData GetAllTaskInfo(JsonData taskInfo)
        {
            ResetTask();
            MData res = new MData();
            if (taskInfo != null)
            {
                res.add(taskInfo);
            }
            MData list = M("player_task");
            for (int i = 0; i < list.Count; i++)
            {
                JsonData task = list[i];
                if (intval(task["state"]) != intval(C("TASK_AWARD")))
                {
                    res.add(list[i]);
                }
            }

            return res;
        }
        /// <summary>
        /// 生成一条任务数据
        /// </summary>
        /// <returns></returns>
        private JsonData MakeNewTask(BrateLix.Scene.Task.TaskVO task)
        {
            JsonData new_player_task = new JsonData();
            new_player_task["id"] = GetAutoId("player_task");
            new_player_task["player_id"] = PLAYER_ID;
            new_player_task["task_id"] = task.task_id;
            new_player_task["end_time"] = 0;
            new_player_task["state"] = intval(C("TASK_READ"));
            new_player_task["num"] = 0;
            new_player_task["num"] = 0;
            // The condition is split on '|'. Its first field becomes op, and the target count
            // total_num is taken from a field that depends on op.
            string[] ts = explode("|", task.condition);
            new_player_task["op"] = ts[0];
            // Most ops copy ts[1] as a string. 'kill' reads ts[2], and 'goods' reads ts[5], the
            // field CheckTaskBefore compares the matching goods count against. 'wanchengquyu' and
            // 'damopinzhi' store the string "1", and 'paiming' stores the integer 1. An op not
            // listed leaves total_num unset. A condition with fewer fields than the index read
            // throws IndexOutOfRangeException. Example: 'kill|a|5' gives op 'kill' and total_num
            // "5".
            switch (ts[0])
            {
                case "guanka":
                    new_player_task["total_num"] = ts[1];
                    break;
                case "qianghua":
                    new_player_task["total_num"] = ts[1];
                    break;
                case "jineng":
                    new_player_task["total_num"] = ts[1];
                    break;
                case "chouka":
                    new_player_task["total_num"] = ts[1];
                    break;
                case "youqingzhi":
                    new_player_task["total_num"] = ts[1];
                    break;
                case "jingjichang":
                    new_player_task["total_num"] = ts[1];
                    break;
                case "wuxiantiaozhan":
                    new_player_task["total_num"] = ts[1];
                    break;
                case "damo":
                    new_player_task["total_num"] = ts[1];
                    break;
                case "nenglitisheng":
                    new_player_task["total_num"] = ts[1];
                    break;
                case "haoyouzhandou":
                    new_player_task["total_num"] = ts[1];
                    break;
                case "jingjichangliansheng":
                    new_player_task["total_num"] = ts[1];
                    break;
                case "hecheng":
                    new_player_task["total_num"] = ts[1];
                    break;
                case "shangchenggoumai":
                    new_player_task["total_num"] = ts[1];
                    break;
                case "rongyuduihuan":
                    new_player_task["total_num"] = ts[1];
                    break;
                case "jinengdengji":
                    new_player_task["total_num"] = ts[1];
                    break;
                case "wanchengquyu":
                    new_player_task["total_num"] = "1";
                    break;
                case "wanmeitongguan":
                    new_player_task["total_num"] = ts[1];
                    break;
                case "damopinzhi":
                    new_player_task["total_num"] = "1";
                    break;
                case "goods":
                    new_player_task["total_num"] = ts[5];
                    break;
                case "shilianchou":
                    new_player_task["total_num"] = ts[1];
                    break;
                case "haoyourenshu":
                    new_player_task["total_num"] = ts[1];
                    break;
                case "qianghuadengji":
                    new_player_task["total_num"] = ts[1];
                    break;
                case "kill":
                    new_player_task["total_num"] = ts[2];
                    break;
                case "zhuangbeifenjie":
                    new_player_task["total_num"] = ts[1];
                    break;
                case "paiming":
                    new_player_task["total_num"] = 1;
                    break;
            }

            // award is stored on the record because GetTaskAward parses rewards from the record,
            // not from the task definition.
            new_player_task["award"] = task.award;
            new_player_task["condition"] = task.condition;
            return new_player_task;
        }
        /// <summary>
        /// 重置任务（删除过时的每日任务，初始化每日任务）
        /// </summary>
        public void ResetTask()
        {
            // today_time is today's midnight from unix_time. A record with a positive end_time
            // below it was stamped on an earlier day.
            long today_time = unix_time("{0:yyyy-MM-dd 00:00:00}", System.DateTime.Now);

            bool is_change = false;
            bool refresh_daily = false;
            MData list = M("player_task");
            for (int i = 0; i < list.Count; i++)
            {
                JsonData info = list[i];
                long end_time = intval(info["end_time"]);
                // end_time 0 means no deadline. Example: a daily record stamped yesterday at
                // 00:00:01 is below today's 00:00:00 and is removed, while one stamped today at
                // 00:00:01 stays. RemoveAt shifts later items down, so i is stepped back to
                // re-check the same slot.
                if (end_time > 0 && end_time < today_time)
                {
                    list.RemoveAt(i);
                    i--;
                    refresh_daily = true;
                    is_change = true;
                }
            }

            Dictionary<int, TaskVO> list_task = TaskManager.Instance.TaskDic;
                // Once any expired record is removed, every type-1 definition gets a fresh record
                // with today's 00:00:01 deadline. Unlike InitTask, this includes type-1 tasks that
                // have a beforetask.
                if (refresh_daily)
                {
                    List<TaskVO> active_task = new List<TaskVO>();
                    foreach (TaskVO task in list_task.Values)
                    {

                        //筛选是否是每日任务
                        if (task.type == 1)
                        {
                            active_task.Add(task);
                        }
                    }

                    // Uses the same unix_time helper as today_time, so the deadline stays one
                    // second past the midnight that the next day's comparison uses.
                    long end_time = unix_time("{0:yyyy-MM-dd 00:00:01}", System.DateTime.Now);
                    foreach (TaskVO task in active_task)
                    {
                        JsonData new_task = MakeNewTask(task);
                        new_task["end_time"] = end_time;
                        new_task["state"] = intval(C("TASK_READ"));
                        M("player_task").add(new_task);
                        is_change = true;
                    }

                }
            // task_records collects the task_id of each record in list. The unlock step below uses
            // it to skip tasks that already have a record, in any state.
            List<int> task_records = new List<int>();
            for (int i = 0; i < list.Count; i++)
            {
                JsonData info = list[i];
                array_push(task_records, intval(info["task_id"]));
            }

            // Only records whose state is strictly above TASK_FINISH count here. A record at
            // exactly TASK_FINISH does not unlock tasks that depend on it.
            List<int> finished_task = new List<int>();
            for (int i = 0; i < list.Count; i++)
            {
                JsonData info = list[i];
                if (intval(info["state"]) > intval(C("TASK_FINISH")))
                {
                    array_push(finished_task, intval(info["task_id"]));
                }
            }

            List<TaskVO> its = new List<TaskVO>();

                foreach (TaskVO task in list_task.Values)
                {

                    // A definition is unlocked when it has no record yet and its beforetask
                    // appears among those counted task_ids.
                    if (!task_records.Contains(task.task_id) && finished_task.Contains(task.beforetask))
                    {
                        its.Add(task);
                    }
                }

            // Unlocked tasks start as TASK_NEW and keep MakeNewTask's end_time of 0, so they never
            // expire.
            foreach (TaskVO task in its)
            {
                JsonData new_task = MakeNewTask(task);
                new_task["state"] = intval(C("TASK_NEW"));
                M("player_task").add(new_task);
                is_change = true;
            }
            // CheckTaskBefore runs only when records were removed or added, and it saves only if
            // it finishes a task. ResetTask itself calls no save.
            if (is_change)
            {
                CheckTaskBefore();
            }
        }
        /// <summary>
        /// For each record with state below TASK_FINISH, fetches its definition's condition and
        /// tests current game data for the ops handled below. A met condition sets state to
        /// TASK_FINISH. Every op except 'goods' also sets num to 1. The table is saved once at the
        /// end if anything changed. Ops not listed, and 'haoyourenshu', leave their records as they
        /// are.
        /// </summary>
        private void CheckTaskBefore()
        {

            MData list = M("player_task");
            List<JsonData> unfinished_task = new List<JsonData>();
            for (int i = 0; i < list.Count; i++)
            {
                JsonData info = list[i];
                if (intval(info["state"]) < intval(C("TASK_FINISH")))
                {
                    unfinished_task.Add(info);
                }
            }

            bool is_update = false;
            MData records = null;
            // it is the same JsonData object taken from list, so setting num and state on it
            // changes that record.
            foreach (JsonData it in unfinished_task)
            {
                BrateLix.Scene.Task.TaskVO task = TaskManager.Instance.GetTaskVO(intval(it["task_id"]));
                string[] ts = explode("|", task.condition);
                JsonData task_data = new JsonData();
                task_data["state"] = it["state"];
                switch (ts[0])
                {
                    // Finishes on the first goods row whose quality is at least ts[1]. For
                    // example, ts[1] = 4 is met by a row of quality 5.
                    case "damopinzhi":
                        records = M("goods");
                        for (int i = 0; i < records.Count; i++)
                        {
                            JsonData r = records[i];
                            if (intval(r["quality"]) >= intval(ts[1]))
                            {
                                it["num"] = 1;
                                it["state"] = C("TASK_FINISH");
                                is_update = true;
                                break;
                            }
                        }
                        break;
                    // Needs a skill row whose acttype equals ts[1] and whose level is at least
                    // ts[2].
                    case "jinengdengji":
                        records = M("palyer_skill");
                        for (int i = 0; i < records.Count; i++)
                        {
                            JsonData r = records[i];
                            if (intval(r["acttype"]) == intval(ts[1]) && intval(r["level"]) >= intval(ts[2]))
                            {
                                it["num"] = 1;
                                it["state"] = C("TASK_FINISH");
                                is_update = true;
                                break;
                            }
                        }
                        break;
                    // perfect starts true and is cleared by the first row for city ts[1] with any
                    // of star_1 to star_3 below 3. If no row has that city_id, the task still
                    // counts as finished.
                    case "wanmeitongguan":
                        records = M("player_map");
                        bool perfect = true;
                        for (int i = 0; i < records.Count; i++)
                        {
                            JsonData r = records[i];
                            if (intval(r["city_id"]) == intval(ts[1]))
                            {
                                if (intval(r["star_1"]) < 3 || intval(r["star_2"]) < 3 || intval(r["star_3"]) < 3)
                                {
                                    perfect = false;
                                    break;
                                }
                            }
                        }
                        if (perfect)
                        {
                            it["num"] = 1;
                            it["state"] = C("TASK_FINISH");
                            is_update = true;
                        }
                        break;
                    case "goods":
                        // Builds a where filter for goods. With ts[1] and ts[2] both positive it
                        // matches type and subtype. With only ts[1] positive it matches type.
                        // Otherwise it matches goods_id ts[3]. ts[4] is the star value.
                        JsonData JsonData = new JsonData();
                        if (intval(ts[1]) > 0 && intval(ts[2]) > 0)
                        {
                            JsonData["type"] = ts[1];
                            JsonData["subtype"] = ts[2];
                            JsonData["star"] = ts[4];
                        }
                        else if (intval(ts[1]) > 0 && intval(ts[2]) == 0)
                        {
                            JsonData["type"] = ts[1];
                            JsonData["star"] = ts[4];
                        }
                        else
                        {
                            JsonData["goods_id"] = ts[3];
                            JsonData["star"] = ts[4];
                        }

                        // A star field of 0 is replaced by null in the filter.
                        if (intval(ts[4]) == 0)
                        {
                            JsonData["star"] = null;
                        }
                        MData zbs = M("goods").where(JsonData).select();
                        // num always becomes the matching row count, even below target. The task
                        // finishes when the count reaches ts[5]. Example: 2 matches with ts[5] = 3
                        // stores num 2 and keeps the state.
                        it["num"] = zbs.Count;
                        if (zbs.Count >= intval(ts[5]))
                        {
                            it["state"] = C("TASK_FINISH");
                            is_update = true;
                        }
                        break;
                    // Needs a goods row with type ts[2], subtype ts[3] and level at least ts[1].
                    // The level field comes first in the condition.
                    case "qianghuadengji":
                        records = M("goods");
                        for (int i = 0; i < records.Count; i++)
                        {
                            JsonData r = records[i];
                            if (intval(r["type"]) == intval(ts[2]) && intval(r["subtype"]) == intval(ts[3]) && intval(r["level"]) >= intval(ts[1]))
                            {
                                it["num"] = 1;
                                it["state"] = C("TASK_FINISH");
                                is_update = true;
                                break;
                            }
                        }
                        break;
                    case "haoyourenshu":
                        break;
                }
            }
            if (is_update)
            {
                M("player_task").save();
            }
        }
        /// <summary>
        /// Sets TASK_READ on each record whose id, the GetAutoId record id rather than task_id, is
        /// in data.task_ids. This happens whatever the record's current state, and the table is
        /// then saved. Ids with no record are ignored.
        /// </summary>
        public  void ReadTask(BrateLix.Net.Command.CCMD15609 data)
        {
            List<int> arr = data.task_ids;

            MData list = M("player_task");
            for (int i = 0; i < list.Count; i++)
            {
                JsonData t = list[i];
                if (arr.Contains(intval(t["id"])))
                {
                    t["state"] = C("TASK_READ");
                }
            }
            M("player_task").save();
        }
        /// <summary>
        /// Finds the record by id with state TASK_FINISH. A task not yet finished or already
        /// claimed matches nothing, and the method returns with RETURN_DATA unchanged. award holds
        /// comma-separated entries that start with their kind, for example "gold|100,goods|7|2".
        /// </summary>
        public void GetTaskAward(BrateLix.Net.Command.CCMD15608 data)
        {
            try
            {
                int task_id = data.task_id;
                MData gotGoods = new MData();
                JsonData gotGood = null;
                JsonData conditions = new JsonData();
                conditions["id"] = task_id;
                conditions["state"] = C("TASK_FINISH");
                JsonData info = M("player_task").where(conditions).find();
                if (info != null)
                {
                    string[] awards = explode(",", info["award"]);
                    // The first pass only counts backpack slots. For each goods entry whose basic
                    // type and subtype are not a material, the last field, its count, is added.
                    // For example, "goods|7|2" and "goods|7|3|2" each add 2. Nothing is granted
                    // until this check passes.
                    int needBackPackNum = 0;
                    foreach (string award in awards)
                    {
                        string[] a = explode("|", award);
                        if (a[0] == "goods")
                        {
                            BrateLix.Scene.VO.BackPack.GoodsBasic basic = BrateLix.Scene.BackPack.GoodsListManage.Instance.getBasicGood(intval(a[1]));
                            if (!CheckIsMaterial(basic.type, basic.subtype))
                            {
                                needBackPackNum += intval(a[a.Length - 1]);
                            }
                        }
                    }
                    // On failure the error text from L is the only output: no reward, no state
                    // change and no save.
                    if (needBackPackNum > 0 && !CheckPlayerBackPack(needBackPackNum))
                    {
                        RETURN_DATA["error"] = L("BACKPACK_IS_FULL");
                        return;
                    }
                    foreach (string award in awards)
                    {
                        string[] a = explode("|", award);
                        // cash, exp and gold add a[1] to the matching PLAYER_INFO field and append
                        // a gotGoods entry under the configured goods id constant.
                        if (a[0] == "cash")
                        {
                            PLAYER_INFO["cash"] = intval(PLAYER_INFO["cash"]) + intval(a[1]);
                            gotGood = new JsonData();
                            gotGood["goods_id"] = C("GOODS_CASH");
                            gotGood["num"] = a[1];
                            gotGoods.Add(gotGood);
                        }
                        else if (a[0] == "exp")
                        {
                            int gotExp = intval(a[1]);
                           
                            // old_* is captured before exp is added and new_* after
                            // CheckPlayerLevelUp. With several exp entries, old_* reflects the
                            // state just before the last one.
                            RETURN_DATA["old_level"] = PLAYER_INFO["level"];
                            RETURN_DATA["old_energy"] = PLAYER_INFO["energy"];
                            PLAYER_INFO["exp"] = intval(PLAYER_INFO["exp"]) + gotExp;
                            
                            gotGood = new JsonData();
                            gotGood["goods_id"] = C("GOODS_EXP");
                            gotGood["num"] = a[1];
                            gotGoods.Add(gotGood);
                            this.CheckPlayerLevelUp(PLAYER_INFO);
                            RETURN_DATA["new_level"] = PLAYER_INFO["level"];
                            RETURN_DATA["new_energy"] = PLAYER_INFO["energy"];
                        }
                        else if (a[0] == "gold")
                        {
                            PLAYER_INFO["gold"] = intval(PLAYER_INFO["gold"]) + intval(a[1]);
                            gotGood = new JsonData();
                            gotGood["goods_id"] = C("GOODS_GOLD");
                            gotGood["num"] = a[1];
                            gotGoods.Add(gotGood);
                        }
                        else if (a[0] == "goods")
                        {
                            string goodsId, star, num;
                            // Four fields mean goods|id|star|count. Any other length is read as
                            // goods|id|count with star "0". give_goods receives "id|star" joined
                            // back together.
                            if (a.Length == 4)
                            {
                                goodsId = a[1];
                                star = a[2];
                                num = a[3];
                            }
                            else
                            {
                                goodsId = a[1];
                                star = "0";
                                num = a[2];
                            }
                            gotGood = new JsonData();
                            gotGood["goods_id"] = goodsId;
                            gotGood["num"] = num;
                            gotGoods.Add(gotGood);
                            int incId = give_goods(goodsId + "|" + star, C("IN_BACKPACK"), intval(num), 0);
                            List<int> array_res = new List<int>();
                            array_push(array_res, incId);
                            // RETURN_DATA["goods"] is overwritten for each goods entry, so only
                            // the last entry's list is returned, while gotGoods lists them all.
                            RETURN_DATA["goods"] = getPlayerGoodsList(array_res);
                            
                        }
                        // The record is marked claimed inside the loop, once per award entry,
                        // whatever the entry's kind.
                        info["state"] = C("TASK_AWARD");
                    }

                    // Calls CheckNewStep for the first of the two steps the player's newstep is
                    // still below. At most one step is passed per claim.
                    if (intval(PLAYER_INFO["newstep"]) < intval(C("NEW_STEP_FIRST_BET")))
                    {
                        CheckNewStep(C("NEW_STEP_FIRST_BET"));
                    }
                    else if (intval(PLAYER_INFO["newstep"]) < intval(C("NEWSTEP_DECOMPOSE_EQUIP")))
                    {
                        CheckNewStep(C("NEWSTEP_DECOMPOSE_EQUIP"));
                    }
                    RETURN_DATA["gotGoods"] = gotGoods;
                    // GetAllTaskInfo(info) runs ResetTask and puts the claimed record first in the
                    // returned list. Both saves follow after the response fields are filled.
                    RETURN_DATA["task"] = GetAllTaskInfo(info);
                    SendPlayerInfo();
                    M("player").save();
                    M("player_task").save();

					// The log lookup happens after the saves, so an exception here, caught below,
					// does not roll back the reward.
					BrateLix.Scene.Task.TaskVO task_info = TaskManager.Instance.GetTaskVO(intval(info["task_id"]));
					SaveLog("ACTION_TASK_GET_AWARD", "任务：" + task_info.title, gotGoods);
                }
            }
            catch (Exception err)
            {
                // Any exception, such as from a short award entry or a missing goods definition,
                // is only logged. RETURN_DATA keeps whatever was written before it.
                Debug.Log(err.Message);
            }
        }
    }
}
