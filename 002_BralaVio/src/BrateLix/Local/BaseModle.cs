/*
 * Keeps the game's local data as JSON tables stored in text files and holds the shared game rules
 * that act on them: player currencies, backpack space, creating goods, stat totals, task progress,
 * tutorial steps, mail and action logs. Each table loads once through StaticM into the static
 * dbCacheDic, so every caller edits one shared MData per name, and PLAYER_INFO is simply the
 * cached "player" table. A table is decrypted on load only when its name is a key in table_sys,
 * and SaveData adds that key before it writes encrypted text, so table_sys must be readable before
 * any other table loads. Most helpers change rows in place and then call save() on the table;
 * CalculatePlayer rebuilds the player's stats and bonuses from equipped goods, and getPlayerInfo
 * hangs the equipment summary onto the cached player row.
 */
using UnityEngine;
using System.Collections;
using System.Security.Cryptography;
using System.IO;
using System.Text;
using System;
using LitJson;
using BrateLix.Scene.VO.BackPack;
using BrateLix.Scene.BackPack;
using BrateLix.Local.DB;
using System.Collections.Generic;
using BrateLix.Net;
using TorlaNix.Core;
using BrateLix.Net.Command;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.VO;
using BralaVio.FightCorpse.VO.Equip;

namespace BrateLix.Local
{
    /// <summary>
    /// Base for the data models: subclasses inherit the cached tables, the config constants read
    /// through C(), and the helpers below.
    /// </summary>
    public class BaseModle
    {
        /// <summary>
        /// Reply payload for the current command: SendPlayerInfo fills "playerinfo" and
        /// CheckOpenVip fills "info".
        /// </summary>
        protected MData RETURN_DATA = new MData();
        /// <summary>
        /// Root folder for every table file; LoadFileToStream and SaveData both join it with
        /// "&lt;name&gt;.txt".
        /// </summary>
        private static string dataPath = ApplicationPath.dataPath;
        /// <summary>
        /// SaveData joins this with the already combined table path; Path.Combine returns its
        /// second argument unchanged when that argument is rooted, so this folder only applies
        /// while dataPath is relative.
        /// </summary>
        private static string persistentDataPath = UnityEngine.Application.persistentDataPath;
        /// <summary>
        /// Named constants read through C(), which returns ToString(), so entries stored as int and
        /// as string both compare as text, e.g. C("ON_EQUIP") gives "1".
        /// </summary>
        protected MData CONFIG_DATA = new MData();
        protected MData LAN = new MData();
        /// <summary>
        /// The seven stats that initgoodsInfo re-rolls between the template base value and the
        /// template maximum.
        /// </summary>
        private string[] RAND_VALE_FIELD = new string[] { "hp", "def", "hit", "dodge", "crit", "ten", "attack" };
        /// <summary>
        /// Stat columns summed across equipped goods in CalculatePlayer and reset to 0 in
        /// player_attribute before its bonus pass.
        /// </summary>
        private string[] BASE_FIELD = new string[] {"hp", "def", "hit", "dodge", "crit", "ten" ,"speed",
            "attack","weapon_speed","att_distan","penetration","ant_penetration","bullet_num",
            "reload_speed","crit_hurt","exp_get","euip_drop","glod_get","skill_cd","skill_effct_delay",
            "skill_tigger","skill_effect_anti","tjbq_anti","wxcfq_anti","sdq_anti","jjbq_anti","cfq_anti","qjq_anti"};

        /// <summary>
        /// Maps each percentage key ("t_hp") to the flat stat it scales ("hp"); CalculatePlayer
        /// divides the percentage by PERCENT_BASE and applies it to that stat.
        /// </summary>
        private MData PERCENT_FIELD = new MData();

        /// <summary>
        /// Written into the player_id column of goods, parts, attributes, mail and codex rows made
        /// by this class; it stays 0 unless set from outside.
        /// </summary>
        public int PLAYER_ID = 0;
        /// <summary>
        /// Same object as the cached "player" table, so writes here show up for every M("player")
        /// caller and are stored when that table is saved.
        /// </summary>
        public MData PLAYER_INFO;

        /// <summary>
        /// 数据缓存机制
        /// </summary>
        public static Dictionary<string, MData> dbCacheDic = new Dictionary<string, MData>();
        /// <summary>
        /// 脏数据检查
        /// </summary>
        public static Dictionary<string, MData> saveDataList = new Dictionary<string, MData>();

        /// <summary>
        /// intval turns a missing or empty level into 0 rather than throwing.
        /// </summary>
        public int PLAYER_LEVEL
        {
            get
            {
                return intval(PLAYER_INFO["level"]);
            }
        }

        /// <summary>
        /// Builds the config maps, then binds PLAYER_INFO to the cached player table; the vip
        /// default and arena_max_num are written into that shared table on every construction but
        /// are not saved here.
        /// </summary>
        public BaseModle()
        {
            PERCENT_FIELD["t_hp"] = "hp";
            PERCENT_FIELD["t_def"] = "def";
            PERCENT_FIELD["t_hit"] = "hit";
            PERCENT_FIELD["t_dodge"] = "dodge";
            PERCENT_FIELD["t_crit"] = "crit";
            PERCENT_FIELD["t_ten"] = "ten";
            PERCENT_FIELD["t_attack"] = "attack";
            PERCENT_FIELD["t_weapon_speed"] = "weapon_speed";
            PERCENT_FIELD["t_reload_speed"] = "reload_speed";
            PERCENT_FIELD["t_bullet_num"] = "bullet_num";

            CONFIG_DATA["HOME_URL"] = string.Empty;
            CONFIG_DATA["NOTICE_INTERVAL"] = 10;
            CONFIG_DATA["HEART_BEAT_INTERVAL"] = "300"; // 心跳包间隔时间
            CONFIG_DATA["OFFLINE_INTERVAL"] = 300; // 离线间隔

            // Location codes compared against the goods "location" column: backpack, equipped,
            // part mounted on a weapon, and soft-deleted.
            CONFIG_DATA["IN_BACKPACK"] = "4";
            CONFIG_DATA["ON_EQUIP"] = "1";
            CONFIG_DATA["PART_ON_EQUIP"] = "0";
            CONFIG_DATA["DELETE"] = "-1"; // 已删除

            // Percentages are stored in parts per 10000, so a value of 1500 means 15%.
            CONFIG_DATA["PERCENT_BASE"] = 10000;  //附加属性的百分率计算

            CONFIG_DATA["GOODS_ATT_UPPOWER"] = 1;    // 强化属性类型
            CONFIG_DATA["GOODS_ATT_POLISH"] = 2;     // 研磨属性类型
            CONFIG_DATA["GOODS_ATT_DROP"] = 3;     // 掉落属性类型

            CONFIG_DATA["TASK_NEW"] = 0;            // 刚添加的任务
            CONFIG_DATA["TASK_READ"] = 1;           // 读的任务
            CONFIG_DATA["TASK_FINISH"] = 2;         //完成的任务
            CONFIG_DATA["TASK_AWARD"] = 3;          //领取过奖励的任务
            CONFIG_DATA["TASK_EXPIRED"] = 4;        //过期的任务  

            CONFIG_DATA["RELIVE_TIMES_BASE_COST"] = 6; // 七星副本的复活价格
            CONFIG_DATA["NOTICE_MIN_STAR"] = 4; // 跑马灯公告，过滤系数

            CONFIG_DATA["MAX_QUALITY"] = 7; // 橙色装备为7

            CONFIG_DATA["MAIL_NEW"] = 1; //新邮件
            CONFIG_DATA["MAIL_AWAR"] = 2; //取出奖励

            CONFIG_DATA["MAIL_TYPE_SYS"] = 2; //系统邮件
            CONFIG_DATA["MAIL_TYPE_FRIEND"] = 2; //好友邮件

            CONFIG_DATA["GOODS_GOLD"] = 1; //铜钱
            CONFIG_DATA["GOODS_CASH"] = 2; //元宝
            CONFIG_DATA["GOODS_POWER"] = 3; //体力
            CONFIG_DATA["GOODS_LOVE"] = 4; //感情
            CONFIG_DATA["GOODS_EXP"] = 5; //经验
            CONFIG_DATA["PAY_MD5"] = "PAY_SECRET_PLACEHOLDER";//密钥

            CONFIG_DATA["NEW_STEP_GOODS1"] = "40000"; //第一条技能
            CONFIG_DATA["NEW_STEP_GOODS1_START"] = "2";
            CONFIG_DATA["NEW_STEP_GOODS2"] = "43100"; //第二条技能
            CONFIG_DATA["NEW_STEP_GOODS2_START"] = "3";
            CONFIG_DATA["NEW_STEP_SKILL"] = "20001"; //狙击枪技能

            CONFIG_DATA["ARENA_RESET_INTVAL"] = 720; //竞技场重置时间 刷新循环
            CONFIG_DATA["ARENA_SETTLE_INTVAL"] = 24; //竞技场结算奖励时间 间隔
            CONFIG_DATA["CHALLENG_RESET_INTVAL"] = 168; // 无限挑战重置时间  间隔
            CONFIG_DATA["DEFUALT_RANK"] = 100000;

            CONFIG_DATA["LIMIT_FUBEN_CITYID"] = 9999;

            CONFIG_DATA["FRIEND_NORMAL"] = 0;//正常
            CONFIG_DATA["FRIEND_DELETE"] = 1;//删除

            CONFIG_DATA["ENERGY_GOODS_ID"] = 10000;//能量物品id

            CONFIG_DATA["AP_GOODS_ID"] = 10005;//行动力id

            CONFIG_DATA["BET_MATERIAL1"] = 10006;//下注材料1
            CONFIG_DATA["BET_MATERIAL2"] = 10007;//下注材料2

            CONFIG_DATA["NEW_STEP_START"] = 0;//初始状态
            CONFIG_DATA["NEW_STEP_FIRST_TASK"] = 8;//第一次任务
            CONFIG_DATA["NEW_STEP_FIRST_BET"] = 13;//第一遍下注
            CONFIG_DATA["NEW_STEP_SCEOND_BET"] = 16;//第二次下注 
            CONFIG_DATA["NEW_STEP_FIRST_EQUIP"] = 19;//第一遍掉落武器
            CONFIG_DATA["NEW_STEP_FIRST_PARTS"] = 23;//第一次零件
            CONFIG_DATA["NEW_STEP_SECOND_FUBEN"] = 28;//第一次副本
            CONFIG_DATA["NEW_STEP_SECOND_TASK"] = 32;//第二次任务
            CONFIG_DATA["NEWSTEP_DECOMPOSE_EQUIP"] = 36;//分解武器
            CONFIG_DATA["NEWSTEP_STREN_EQUIP"] = 43;//强化武器
            CONFIG_DATA["NEWSTEP_TUJIAN"] = 48;//开启图鉴
            CONFIG_DATA["NEW_STEP_END"] = 9999; //结束

            CONFIG_DATA["NEW_STEP_GOLD_BET"] = 1;//金币下注

            //---------------------------------------------------------
            PLAYER_INFO = M("player");
            // Defaults are only written when the loaded player table reports that it holds data.
            if (!PLAYER_INFO.IsNull)
            {
                //保存vip启用
                if (!((IDictionary)PLAYER_INFO).Contains("vip"))
                {
                    PLAYER_INFO["vip"] = 0;
                }
                // Overwritten with 10 whenever a model is built, whatever the stored value was.
                PLAYER_INFO["arena_max_num"] = 10;
            }
        }
        
        /// <summary>
        /// Returns null unless a derived model overrides it to handle a command id and its payload.
        /// </summary>
        public virtual string HandleCMD(int cmd, BaseCommand data)
        {
            return null;
        }

        #region 数据包操作

        /// <summary>
        /// Instance shortcut to StaticM, so subclasses share the same cached tables.
        /// </summary>
        public MData M(string name)
        {
            return StaticM(name);
        }

        /// <summary>
        /// Loads a table on first request and caches it under its name; later calls return that
        /// same object, so callers edit shared state rather than copies.
        /// </summary>
        public static MData StaticM(string name)
        {
            if (!dbCacheDic.ContainsKey(name))
            {
                // table_sys itself is always decrypted; any other table only when table_sys
                // already has its name as a key.
                bool isEncrypt = true;
                if (name != TABLE_SYS)
                {
                    // Recursing here loads and caches table_sys before the first other table,
                    // which is why the registry must exist before anything else loads.
                    MData table_sys = StaticM(TABLE_SYS);
                    if (!((IDictionary)table_sys).Contains(name))
                    {
                        isEncrypt = false;
                    }
                }
                MData hashtable = LoadData(name, isEncrypt);
                // Add throws on a duplicate key, which can't happen here because the ContainsKey
                // check above ran first.
                dbCacheDic.Add(name, hashtable);
            }
            return dbCacheDic[name];

        }

        //不走缓存 以免修改数据
        public static MData M_DB(string name)
        {
            // Same encryption rule as StaticM, but the result is never cached, so edits to it
            // don't reach the shared table and cached edits that haven't been saved aren't visible
            // in it.
            bool isEncrypt = true;
            if (name != TABLE_SYS)
            {
                MData table_sys = StaticM(TABLE_SYS);
                if (!((IDictionary)table_sys).Contains(name))
                {
                    isEncrypt = false;
                }
            }
            MData hashtable = LoadData(name, isEncrypt);

            return hashtable;

        }
      
        /// <summary>
        /// Registry table whose keys name every table written through SaveData; the values aren't
        /// read, only key presence matters.
        /// </summary>
        private static string TABLE_SYS = "table_sys";
        /// <summary>
        /// Its ASCII bytes become both the DES key and the IV in Encrypt and Decrypt; DES accepts
        /// only an 8-byte key, so the string must encode to exactly eight bytes.
        /// </summary>
        private static string encryptKey = "CHANGEME";

        /// <summary>
        /// Null gives an empty string; objects are first rebuilt by ReSetData to drop empty
        /// entries, while arrays are serialized as they are.
        /// </summary>
        public static string HashtableToString(MData hashtable)
        {
            if (hashtable == null)
            {
                return string.Empty;
            }

            if (!hashtable.IsArray)
            {
                JsonData data = ReSetData(hashtable);
                return data.ToJson();
            }

            return hashtable.ToJson();
        }

        /// <summary>
        /// Rebuilds an object keeping string and number entries as they are, recursing into nested
        /// values and dropping null entries, entries of type None, and nested values that serialize
        /// to "{}" or to nothing. Example: {"a":1,"b":{},"c":{"d":"x"}} becomes
        /// {"a":1,"c":{"d":"x"}}. An array passed in is returned as the same object, not a copy.
        /// </summary>
        public static JsonData ReSetData(JsonData hashtable)
        {
            JsonData data = new JsonData();
            JsonData v = null;
            if (!hashtable.IsArray)
            {
                foreach (DictionaryEntry entry in (IDictionary)hashtable)
                {
                    if (entry.Value != null)
                    {
                        v = (JsonData)entry.Value;
                        if (v.GetJsonType() != JsonType.None)
                        {
                            if (v.IsString || v.IsInt || v.IsLong || v.IsDouble)
                            {
                                data[entry.Key.ToString()] = v;
                            }
                            else
                            {
                                // Empty nested objects are left out, so a key holding {} vanishes
                                // from the saved file.
                                if (v.ToJson() != "{}" && v.ToJson() != string.Empty)
                                {
                                    data[entry.Key.ToString()] = ReSetData(v);
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                data = hashtable;
            }
            return data;
        }

        /// <summary>
        /// Reads "&lt;name&gt;.txt", turns a missing, unreadable or blank file into "{}", decrypts
        /// the text when isEncrypt is set, and maps the JSON into MData tagged with the table name.
        /// A file that isn't valid hex DES text makes Decrypt throw, and nothing in this method
        /// catches it.
        /// </summary>
        public static MData LoadData(string name, bool isEncrypt)
        {
            MData htb = new MData();
            using (Stream stream = LoadFileToStream(name + ".txt"))
            {
                string text = string.Empty;

                if (stream != null)
                {
                    stream.Position = 0;
                    StreamReader sr = new StreamReader(stream);
                    text = sr.ReadToEnd();
                    stream.Close();
                }

                // A null stream leaves text empty, so a missing file loads as an empty table
                // rather than failing.
                if (text.Trim() == string.Empty)
                {
                    text = "{}";
                }
                else if (isEncrypt)
                {
                    text = Decrypt(text);
                    // A ciphertext that decrypts to blank text is also treated as an empty table.
                    if (text.Trim() == string.Empty)
                    {
                        text = "{}";
                    }
                }

                JsonReader reader = new JsonReader(text);
                htb = LitJson.JsonMapper.ToObject<MData>(reader);
            }
            // The name is set after parsing, so even the empty "{}" table knows which file it
            // belongs to.
            htb.name = name;

            return htb;
        }

        /// <summary>
        /// Writes a table as encrypted hex text to "&lt;name&gt;.txt", registering the name in
        /// table_sys first so later loads decrypt it. Exceptions are caught and only their message
        /// is logged, so a failed write leaves callers unaware.
        /// </summary>
        public static void SaveData(MData hashtable, string name)
        {
            string path = Path.Combine(dataPath, name + ".txt");

            Stream fs = null;

            FileInfo fileInfo = new FileInfo(Path.Combine(persistentDataPath, path));

            try
            {
                // Serialized before table_sys is touched; the recursive save below doesn't change
                // this table's text unless the table being saved is table_sys itself.
                string test = HashtableToString(hashtable);

                MData table_sys = StaticM(TABLE_SYS);

                // First save of a new table: the name is added with value 0 and table_sys is
                // saved. When the table being saved is table_sys, the first pass adds the key
                // "table_sys" and saves again; the second pass finds the key and stops, so the
                // registry ends up listing itself.
                if (!((IDictionary)table_sys).Contains(name))
                {
                    ((IDictionary)table_sys).Add(name, 0);
                    SaveData(table_sys, TABLE_SYS);
                }
                // Every table written here is encrypted, table_sys included, which matches StaticM
                // always decrypting table_sys.
                test = Encrypt(test);
                byte[] bytes = Encoding.UTF8.GetBytes(test);

                if (fileInfo.Exists)
                {
                    fileInfo.Delete();
                }

                fs = fileInfo.Create();
                fs.Write(bytes, 0, bytes.Length);
                fs.Close();
                fs.Dispose();
            }
            catch (Exception err)
            {
                Debug.Log(err.Message);
            }
        }



        /// <summary>
        /// 加载文件到流
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public static Stream LoadFileToStream(string filename)
        {
            // Names containing "://" are fetched through WWW and copied into a MemoryStream; other
            // names are opened with File.OpenRead. Any exception returns null, which LoadData
            // reads as an empty table.
            try
            {

                filename = System.IO.Path.Combine(dataPath, filename);

                if (filename.Contains("://"))
                {
                    WWW www = new WWW(filename);
                    // Spins on the calling thread until the request reports done, so the read is
                    // synchronous.
                    while (true)
                        if (www.isDone) break;
                    return new MemoryStream(www.bytes);
                }
                else
                    return File.OpenRead(filename);
            }
            catch
            {
                return null;
            }

        }

        #endregion

        #region 基础方法

        /// <summary>
        /// Returns 10 for "RELIVE_TIMES_BASE_COST" and 0 for every other key.
        /// </summary>
        protected int GetIntConfigValue(string key)
        {
            int val = 0;
            switch (key)
            {
                case "RELIVE_TIMES_BASE_COST":
                    val = 0;
                    if (val == 0) val = 10;
                    break;
            }
            return val;
        }

        /// <summary>
        /// Seconds since the Unix epoch, cut to int. startTime is the epoch shifted to local time,
        /// so the input should be a local DateTime for the result to match a Unix timestamp.
        /// </summary>
        protected int ConvertDateTimeInt(System.DateTime time)
        {
            int intResult = 0;
            System.DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
            intResult = (int)(time - startTime).TotalSeconds;
            return intResult;
        }

        /// <summary>
        /// Localized text for a key from the shared LanguageManager.
        /// </summary>
        public string L(string key)
        {
            string str = LanguageManager.Instance.GetValueByKey(key);
            return str;
        }

        /// <summary>
        /// Returns the config value as text, or the key itself when it isn't configured;
        /// intval(C(...)) on an unknown key therefore throws a FormatException.
        /// </summary>
        public string C(string key)
        {
            if (((IDictionary)CONFIG_DATA).Contains(key))
            {
                return CONFIG_DATA[key].ToString();
            }
            else
            {
                return key;
            }
        }

        /// <summary>
        /// Formats the date with the caller's format string and then parses it back with the fixed
        /// layout "yyyy-MM-dd HH:mm:ss", so the format must produce exactly that layout. Example:
        /// "{0:yyyy-MM-dd} 00:00:00" yields the Unix time of that day's local midnight; any other
        /// layout throws.
        /// </summary>
        protected long unix_time(string format, DateTime dateTime)
        {
            string date = string.Format(format, dateTime);

            IFormatProvider ifp = System.Globalization.DateTimeFormatInfo.CurrentInfo;
            string[] formats = { "yyyy-MM-dd HH:mm:ss" };
            DateTime dt;
            dt = DateTime.ParseExact(date, formats, ifp, System.Globalization.DateTimeStyles.AllowInnerWhite);

            return time(dt);
        }

        public string[] explode(string key, object data)
        {
            // Only the first character of key is used as the separator; an empty key throws
            // IndexOutOfRangeException.
            return explode(key[0], data);
        }

        /// <summary>
        /// Null data gives null, not an empty array; otherwise the ToString() text is split, so
        /// "3|5" gives ["3","5"] and "" gives one empty element.
        /// </summary>
        public string[] explode(char key, object data)
        {
            if (data == null)
            {
                return null;
            }
            return data.ToString().Split(new char[] { key });
        }

        protected void array_push<T>(List<T> list, T com)
        {
            list.Add(com);
        }

        /// <summary>
        /// Current local time as Unix seconds, used for mail send times and the energy timestamp.
        /// </summary>
        protected long time()
        {
            return time(System.DateTime.Now);
        }

        protected long time(System.DateTime dateTime)
        {
            // The epoch is moved into local time so that subtracting it from a local DateTime
            // yields Unix seconds.
            DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
            return Convert.ToInt64((dateTime - startTime).TotalSeconds);
        }

        // 返回是否空
        protected bool empty(object obj)
        {
            // True for null and for anything whose text is empty; zero, "0" and whitespace count
            // as not empty.
            if (obj == null || obj.ToString() == string.Empty)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Null or empty gives 0; any other text must be a plain integer, so "12.5" or "abc"
        /// throws. A float such as 13f prints as "13" and parses.
        /// </summary>
        public int intval(object data)
        {
            if (empty(data))
            {
                return 0;
            }
            return int.Parse(data.ToString());
        }

        /// <summary>
        /// The Check* wrappers only compare a PLAYER_INFO field against num and change nothing.
        /// </summary>
        public bool CheckPlayerGold(int num)
        {
            return CheckPlayerItem("gold", num);
        }

        public bool CheckPlayerCash(int num)
        {
            return CheckPlayerItem("cash", num);
        }

        public bool CheckPlayerLove(int num)
        {
            return CheckPlayerItem("love", num);
        }

        public bool CheckPlayerHonour(int num)
        {
            return CheckPlayerItem("honour", num);
        }

        public bool CheckPlayerEnergy(int num)
        {
            return CheckPlayerItem("energy", num);
        }

        /// <summary>
        /// These Cost* wrappers subtract from PLAYER_INFO without checking or saving; callers check
        /// first and save the player table afterwards.
        /// </summary>
        public void CostPlayerGold(int num)
        {
            CostPlayerItem("gold", num);
        }

        public void CostPlayerCash(int num)
        {
            CostPlayerItem("cash", num);
        }

        public void CostPlayerLove(int num)
        {
            CostPlayerItem("love", num);
        }

        public void CostPlayerHonour(int num)
        {
            CostPlayerItem("honour", num);
        }

        /// <summary>
        /// The timestamp is refreshed only when energy was at or above max_energy before spending,
        /// so an earlier timestamp is kept while energy is already short. Unlike the other Cost*
        /// methods this one saves the player table.
        /// </summary>
        public void CostPlayerEnergy(int num)
        {
            if (intval(PLAYER_INFO["energy"]) >= intval(PLAYER_INFO["max_energy"]))
            {
                PLAYER_INFO["energy_time"] = time();
            }
            PLAYER_INFO["energy"] = intval(PLAYER_INFO["energy"]) - num;
            M("player").save();
        }

        /// <summary>
        /// A missing field counts as 0, so any positive num fails for it.
        /// </summary>
        public bool CheckPlayerItem(string fieldname, int num)
        {
            if (intval(PLAYER_INFO[fieldname]) < intval(num))
            {
                return false;
            }
            return true;
        }

        public void CostPlayerItem(string fieldname, int num)
        {
            // Nothing stops the field going below zero; callers pair this with CheckPlayerItem.
            PLAYER_INFO[fieldname] = intval(PLAYER_INFO[fieldname]) - num;
        }

        /// <summary>
        /// Returns the row id of the stack found for goods_id when it holds at least num, else 0; 0
        /// doubles as the not-found result.
        /// </summary>
        public int CheckMaterial(int goods_id, int num)
        {
            JsonData data = GetPlayerGoodsByGoodsId(goods_id);
            if (empty(data) || intval(num) > intval(data["num"]))
            {
                return 0;
            }
            return intval(data["id"]);
        }

        /// <summary>
        /// Lowers the stack count, stopping at 0: a stack of 5 minus 3 leaves 2, minus 7 leaves 0.
        /// The goods table isn't saved here.
        /// </summary>
        public void CostPlayerMaterial(int goods_id, int num)
        {
            JsonData hashtable = new JsonData();
            hashtable["goods_id"] = goods_id;
            JsonData playerData = M("goods").where(hashtable).find();
            if (playerData != null)
            {
                int t = intval(playerData["num"]) - num;
                if (t < 1) t = 0;
                playerData["num"] = t;
            }
        }

        /// <summary>
        /// Materials are type 4 with subtype 8 to 13; give_goods stacks these into one row instead
        /// of creating one row per item.
        /// </summary>
        public bool CheckIsMaterial(int type, int subtype)
        {
            if (type == 4)
            {
                if (subtype == 8 || subtype == 9 || subtype == 10 || subtype == 11 || subtype == 12 || subtype == 13)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Counts backpack rows that take a cell, leaving out type 4 and empty stacks, and checks
        /// room for num more. Example: cell_num 30 with 28 used and num 3 gives 31 &gt; 30, so
        /// false.
        /// </summary>
        public bool CheckPlayerBackPack(int num)
        {

            int cell_num = intval(PLAYER_INFO["cell_num"]);

            JsonData hashtable = new JsonData();
            hashtable["location"] = C("IN_BACKPACK");
            MData result = M("goods").where(hashtable).select();
            int hassize = 0;
            for (int i = 0; i < result.Count; i++)
            {
                JsonData goodsInfo = result[i];
                if (intval(goodsInfo["type"]) != 4 && intval(goodsInfo["num"]) > 0)
                {
                    hassize++;
                }
            }

            if (cell_num < hassize + num)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Converts the weights to text and reuses the string overload.
        /// </summary>
        public int get_rand(List<int> proArr)
        {
            string[] proPool = new string[proArr.Count];
            int ii = 0;
            foreach (int item in proArr)
            {
                proPool[ii] = item.ToString();
                ii++;
            }
            return get_rand(proPool);
        }

        /// <summary>
        /// Weighted pick over proArr that returns an index, skipping empty strings. Each step draws
        /// from 1 to the remaining weight sum and takes the entry if the draw is within its weight,
        /// otherwise removes its weight and moves on. Weights [50,30,20]: index 0 with 50/100, else
        /// index 1 with 30/50 of the rest, else index 2. An all-empty or all-zero list returns -1.
        /// </summary>
        public int get_rand(string[] proArr)
        {
            int result = -1;
            int proSum = 0;
            foreach (string s in proArr)
            {
                if (s != string.Empty)
                {
                    proSum += intval(s);
                }
            }
            int randNum = 0;
            for (int i = 0; i < proArr.Length; i++)
            {
                if (proArr[i] != string.Empty)
                {
                    // Random.Range for ints excludes the upper bound, hence the +1 so a draw can
                    // equal proSum.
                    randNum = UnityEngine.Random.Range(1, proSum + 1);
                    if (randNum <= intval(proArr[i]))
                    {
                        result = i;
                        break;
                    }
                    proSum -= intval(proArr[i]);
                }

            }
            return result;
        }

        /// <summary>
        /// Builds a new goods row from a catalogue template with default counters, then re-rolls
        /// the RAND_VALE_FIELD stats. Every call takes a fresh id from GetAutoId("goods") and saves
        /// the counter, even when the caller doesn't keep the row.
        /// </summary>
        protected JsonData initgoodsInfo(GoodsBasic gInfo)
        {
            JsonData goodsInfo = new JsonData();
            goodsInfo["id"] = GetAutoId("goods");
            goodsInfo["goods_id"] = gInfo.goods_id;
            goodsInfo["goods_name"] = gInfo.goods_name;
            goodsInfo["type"] = gInfo.type;
            goodsInfo["subtype"] = gInfo.subtype;
            goodsInfo["num"] = 1;
            goodsInfo["parts"] = gInfo.initParts;
            goodsInfo["def"] = intval(gInfo.baseDef);
            goodsInfo["hp"] = intval(gInfo.baseHP);
            goodsInfo["mp"] = 0;
            goodsInfo["hit"] = intval(gInfo.baseDex);
            goodsInfo["dodge"] = intval(gInfo.baseDodge);
            goodsInfo["crit"] = intval(gInfo.crit);
            goodsInfo["crit_hurt"] = intval(gInfo.crit_hurt);
            goodsInfo["ten"] = intval(gInfo.baseTenacity);
            goodsInfo["speed"] = intval(gInfo.baseSpeed);
            goodsInfo["attack"] = intval(gInfo.baseAttack);
            goodsInfo["weapon_speed"] = intval(gInfo.baseRate);
            // Range is rounded up to a whole number, e.g. 2.1 becomes 3.
            goodsInfo["att_distan"] = Mathf.CeilToInt(gInfo.range);
            goodsInfo["penetration"] = intval(gInfo.penetration);
            goodsInfo["ant_penetration"] = 0;
            goodsInfo["bullet_num"] = intval(gInfo.baseClip);
            goodsInfo["reload_speed"] = intval(gInfo.reloadSpeed);
            goodsInfo["crit_hurt"] = intval(gInfo.crit_hurt);
            goodsInfo["exp_get"] = 0;
            goodsInfo["euip_drop"] = 0;
            goodsInfo["glod_get"] = 0;
            goodsInfo["skill_cd"] = 0;
            goodsInfo["skill_effct_delay"] = 0;
            goodsInfo["skill_tigger"] = 0;
            goodsInfo["skill_effect_anti"] = 0;
            goodsInfo["tjbq_anti"] = 0;
            goodsInfo["wxcfq_anti"] = 0;
            goodsInfo["sdq_anti"] = 0;
            goodsInfo["jjbq_anti"] = 0;
            goodsInfo["cfq_anti"] = 0;
            goodsInfo["qjq_anti"] = 0;
            goodsInfo["level"] = 1;
            goodsInfo["star"] = 1;
            goodsInfo["isUpStar"] = 1; //是否正在升星
            goodsInfo["quality"] = 1;
            goodsInfo["tired"] = intval(gInfo.tired);
            goodsInfo["max_stren"] = intval(gInfo.maxStren);
            goodsInfo["energy"] = intval(gInfo.energy);
            goodsInfo["level"] = 1; //强化武器等级
            goodsInfo["sell_price"] = intval(gInfo.sell_price);
            goodsInfo["stren_num"] = 0;
            goodsInfo["polish_num"] = 0;
            goodsInfo["exp"] = 0;
            goodsInfo["max_exp"] = 0;
            goodsInfo["motility"] = 0;
            goodsInfo["holes"] = string.Empty;
            goodsInfo["polish_pro"] = string.Empty;
            goodsInfo["new_polish_pro"] = string.Empty;
            goodsInfo["randpro"] = string.Empty;
            goodsInfo["tired"] = 0;
            goodsInfo["skillId"] = 0;
            // For each rolled stat, the base value becomes the lower bound and the template
            // maximum the upper bound, both inclusive: base hp 100 with maxHp 120 gives 100 to
            // 120. A base above its maximum is kept as it is.
            foreach (string field in RAND_VALE_FIELD)
            {
                int max = 0;
                switch (field)
                {
                    case "hp":
                        max = gInfo.maxHp;
                        break;
                    case "def":
                        max = gInfo.maxDef;
                        break;
                    case "hit":
                        max = gInfo.maxHit;
                        break;
                    case "dodge":
                        max = gInfo.maxDodge;
                        break;
                    case "crit":
                        max = gInfo.maxCrit;
                        break;
                    case "ten":
                        max = gInfo.maxTen;
                        break;
                    case "attack":
                        max = gInfo.maxAttack;
                        break;
                }
                if (intval(goodsInfo[field]) <= max)
                {
                    goodsInfo[field] = UnityEngine.Random.Range(intval(goodsInfo[field]), max + 1);
                }

            }
            return goodsInfo;
        }

        /// <summary>
        /// Row looked up by catalogue goods_id rather than by row id, as used by the material
        /// stacking logic.
        /// </summary>
        private JsonData GetPlayerGoodsByGoodsId(int goods_id)
        {
            JsonData hashtable = new JsonData();
            hashtable["goods_id"] = goods_id;
            return M("goods").where(hashtable).find();
        }

        /// <summary>
        /// 玩家获得物品
        /// </summary>
        /// <param name="goods"></param>
        /// <param name="location"></param>
        /// <param name="num"></param>
        public int give_goods(string goods, string location, int num)
        {
            return give_goods(goods, location, num, 0);
        }

        public int give_goods(string goods, string location, int num, int skill_id)
        {
            // The location text is turned into a number with intval, so empty means 0.
            return give_goods(goods, intval(location), num, skill_id);
        }

        public int give_goods(string goods, int location, int num, int skill_id)
        {

            // goods is "id" or "id|star": "30012|3" gives id 30012 and star 3, a bare "30012"
            // gives star 1. A leading "|" fails the > 0 test and reaches int.Parse with the whole
            // text, which throws.
            int id;
            int star = 0;
            int result = 0;

            string[] tmpArr;
            if (goods.IndexOf("|") > 0)
            {
                tmpArr = goods.Split('|');
                id = int.Parse(tmpArr[0]);
                star = int.Parse(tmpArr[1]);
            }
            else
            {
                id = int.Parse(goods);
                star = 1;
            }

            GoodsBasic gInfo = GoodsListManage.Instance.getBasicGood(id);
            // Materials stack: num is added to the existing row, or one new row holding num is
            // created. A negative stored count is reset to 0 before adding. Star is ignored on
            // this path, and the id of the stack is returned.
            if (CheckIsMaterial(gInfo.type, gInfo.subtype))
            {
                // Built before the lookup, so an id is used up even when an existing stack absorbs
                // the items.
                JsonData goodsInfo = initgoodsInfo(gInfo);
                JsonData goodsData = GetPlayerGoodsByGoodsId(id);
                if (goodsData != null)
                {
                    if (intval(goodsData["num"]) < 0)
                    {
                        goodsData["num"] = 0;
                    }
                    goodsData["num"] = intval(goodsData["num"]) + num;
                    result = intval(goodsData["id"]);
                }
                else
                {
                    goodsInfo["location"] = location;
                    goodsInfo["num"] = num;
                    result = intval(goodsInfo["id"]);
                    M("goods").Add(goodsInfo);
                }

                M("goods").save();
                return result;
            }
            // "id|0" or a negative star is raised to 1 before the star tables are read.
            if (star < 1)
            {
                star = 1;
            }
            // Star data is keyed "type_star", e.g. "1_3" for a type-1 item at 3 stars; null means
            // no scaling.
            EquipPolishStarVO psVo = EquipManager.Instance.GetEquipPolishStar(gInfo.type.ToString() + "_" + star);

            List<int> resultArr = new List<int>();
            result = 0;
            string pro = string.Empty;
            // Non-materials become num separate rows, each holding one item.
            for (int i = 0; i < num; i++)
            {
                JsonData playerData = initgoodsInfo(gInfo);
                // Above 1 star, every listed property is multiplied by provalue and rounded up:
                // attack 101 with 1.2 gives 121.2, stored as 122.
                if (star > 1 && psVo != null)
                {
                    string[] property = psVo.property.Split(',');
                    float per = psVo.provalue;
                    foreach (string pp in property)
                    {
                        playerData[pp] = intval(Mathf.Ceil(intval(playerData[pp]) * per));
                    }
                }

                //保存配件零件
                string parts = playerData["parts"].ToString();
                // Each non-zero part id in the template's comma list becomes its own goods row at
                // the mounted-part location; the weapon's parts field is then replaced by those
                // goods_ids joined with "|". Example: "501,0,502" creates two rows and stores
                // "501|502".
                string[] ppArr = explode(',', parts);
                string qjIds = string.Empty;
                foreach (string pp in ppArr)
                {
                    if (intval(pp) != 0)
                    {
                        //加载物品

                        GoodsBasic tmpgInfo = GoodsListManage.Instance.getBasicGood(intval(pp));
                        JsonData tmpData = initgoodsInfo(tmpgInfo);
                        tmpData["player_id"] = PLAYER_ID;
                        tmpData["location"] = C("PART_ON_EQUIP");
                        M("goods").add(tmpData);
                        qjIds += tmpData["goods_id"] + "|";
                    }
                }
                if (!empty(qjIds))
                {
                    // Drops the trailing "|" left by the loop.
                    qjIds = qjIds.Substring(0, qjIds.Length - 1);
                }


                //保存随机属性
                switch (gInfo.type)
                {
                    case 2:
                    case 6:
                    case 7:
                    case 8:
                        pro = GetDropRandPro(gInfo.type, star);
                        playerData["randpro"] = pro;
                        break;
                }

                playerData["skillId"] = intval(skill_id);
                playerData["player_id"] = intval(PLAYER_ID);
                playerData["location"] = intval(location);
                playerData["parts"] = qjIds;
                playerData["num"] = 1;
                playerData["star"] = star;
                M("goods").add(playerData);
                result = intval(playerData["id"]);
                resultArr.Add(result);
                string[] propertyArr;
                // Each "field|value" pair in pro becomes a goods_attribute row of the drop type
                // linked to the new row by gid; CalculatePlayer reads these for equipped goods.
                if (!empty(pro))
                {
                    propertyArr = explode(',', pro);
                    foreach (string p in propertyArr)
                    {
                        string[] proArr = explode('|', p);
                        JsonData attrData = new JsonData();
                        attrData["player_id"] = PLAYER_ID;
                        attrData["gid"] = result;
                        attrData["type"] = C("GOODS_ATT_DROP");
                        attrData["fieldname"] = proArr[0];
                        attrData["fieldvalue"] = proArr[1];
                        M("goods_attribute").add(attrData);
                    }
                }

                //图鉴增加
                if (intval(playerData["type"]) == 1)
                {
                    AddTuJian(id, star);
                }
            }
            // The goods table is saved once after all rows are created.
            M("goods").save();
            if (!empty(pro))
            {
                M("goods_attribute").save();
            }
            // Both paths return the id of the last row created; with num 0 the loop never runs and
            // 0 is returned.
            if (num > 1)
            {
                return result;
            }

            return result;
        }

        #endregion

        #region 玩家信息

        /// <summary>
        /// Mail with no skill payload.
        /// </summary>
        public int PushGoodsInMail(int type, string title, string content, string goods, int num)
        {
            return PushGoodsInMail(type, title, content, goods, num, string.Empty, string.Empty);
        }

        /// <summary>
        /// Stores a new unread mail with the award coded as "goods|num", or empty when goods is
        /// empty, saves the mail table and returns the new mail id.
        /// </summary>
        public int PushGoodsInMail(int type, string title, string content, string goods, int num, string skill, string skillpro)
        {
            JsonData mail = new JsonData();
            int id = GetAutoId("mail");
            mail["id"] = id;
            mail["player_id"] = PLAYER_ID;
            mail["type"] = type;
            mail["title"] = title;
            mail["content"] = content;
            if (!empty(goods))
            {
                mail["award"] = goods + "|" + num;
            }
            else
            {
                mail["award"] = string.Empty;
            }
            mail["skill"] = skill;
            mail["skillpro"] = skillpro;
            mail["state"] = C("MAIL_NEW");
            mail["sendtime"] = time();
            mail["gottime"] = 0;
            M("mail").add(mail);
            M("mail").save();
            return id;
        }

        /// <summary>
        /// Looks up a row by its own id (not the catalogue goods_id).
        /// </summary>
        public JsonData getPlayerGoodsInfo(int gid)
        {
            JsonData hashtable = new JsonData();
            hashtable["id"] = gid;
            return M("goods").where(hashtable).find();
        }

        protected MData getPlayerGoodsList(List<int> arr)
        {
            return getListByIds("goods", "id", arr);
        }

        protected MData getPlayerSkillList(List<int> arr)
        {
            return getListByIds("skill", "id", arr);
        }

        /// <summary>
        /// Scans every row of the table and keeps those whose fieldname value is listed in idsArr;
        /// a row with a missing or non-integer value makes int.Parse throw.
        /// </summary>
        protected MData getListByIds(string table, string fieldname, List<int> idsArr)
        {
            MData dataList = new MData();
            MData tableData = M(table);
            for (int i = 0; i < tableData.Count; i++)
            {
                JsonData gData = tableData[i];
                int id = int.Parse(gData[fieldname].ToString());
                if (idsArr.Contains(id))
                {
                    dataList.Add(gData);
                }
            }
            return dataList;
        }

        /// <summary>
        /// Copies each key of data onto the row, replacing existing values; gid must match a row,
        /// since a missing row leaves gData null and the first write fails.
        /// </summary>
        protected void UpdatePlayerGoodsInfo(int gid, JsonData data)
        {
            JsonData gData = getPlayerGoodsInfo(gid);
            foreach (DictionaryEntry entry in (IDictionary)data)
            {
                gData[entry.Key.ToString()] = (JsonData)entry.Value;
            }
            M("goods").save();
        }

        /// <summary>
        /// Soft delete: the row stays in the table with location set to the DELETE code.
        /// </summary>
        protected void delete_goods(int gid)
        {
            JsonData info = getPlayerGoodsInfo(gid);
            info["location"] = C("DELETE");
            M("goods").save();
        }

        protected int addPlayerSkill(int player_id, int skillId, int level)
        {
            return addPlayerSkill(player_id, skillId, level, 0);
        }

        /// <summary>
        /// Adds a skill row with a new id; the skill table isn't saved here, so the caller must
        /// save it.
        /// </summary>
        protected int addPlayerSkill(int player_id, int skillId, int level, int status)
        {
            JsonData hashtable = new JsonData();
            int id = GetAutoId("skill");
            hashtable["id"] = id;
            hashtable["player_id"] = player_id;
            hashtable["skill_id"] = skillId;
            hashtable["level"] = level;
            hashtable["status"] = status;
            M("skill").add(hashtable);
            return id;
        }

        /// <summary>
        /// 计算玩家属性
        /// </summary>
        public void CalculatePlayer()
        {
            // Rebuilds the player's stats in order: level base values, plus the sums over equipped
            // single items, then percentage keys applied; the result is copied into PLAYER_INFO
            // and saved. A second pass then fills player_attribute with bonuses from hole goods
            // and polish or drop attributes, and finally marks which skills are active.
            JsonData playerData = new JsonData();

            MPlayerLevelAndExp levelProperty = EquipManager.Instance.GetMPlayerLevelAndExp(intval(PLAYER_INFO["level"]));

            playerData["max_energy"] = levelProperty.energy;
            playerData["hp"] = levelProperty.hp;
            playerData["hp_lim"] = levelProperty.hp;
            playerData["def"] = levelProperty.def;
            playerData["hit"] = levelProperty.hit;
            playerData["dodge"] = levelProperty.dodge;
            playerData["crit"] = levelProperty.crit;
            playerData["ten"] = levelProperty.ten;
            playerData["speed"] = levelProperty.speed;
            playerData["attack"] = levelProperty.attack;
            playerData["weapon_speed"] = levelProperty.weapon_speed;
            playerData["att_distan"] = levelProperty.att_distan;
            playerData["penetration"] = levelProperty.penetration;
            playerData["bullet_num"] = levelProperty.bullet_num;
            playerData["reload_speed"] = levelProperty.reload_speed;
            playerData["crit_hurt"] = levelProperty.crit_hurt;
            playerData["exp_get"] = levelProperty.exp_get;
            playerData["euip_drop"] = levelProperty.euip_drop;
            playerData["glod_get"] = levelProperty.glod_get;
            playerData["skill_cd"] = levelProperty.skill_cd;
            playerData["skill_effct_delay"] = levelProperty.skill_effct_delay;
            playerData["skill_tigger"] = levelProperty.skill_tigger;
            playerData["skill_effect_anti"] = levelProperty.skill_effect_anti;
            playerData["tjbq_anti"] = levelProperty.tjbq_anti;
            playerData["wxcfq_anti"] = levelProperty.wxcfq_anti;
            playerData["sdq_anti"] = levelProperty.sdq_anti;
            playerData["jjbq_anti"] = levelProperty.jjbq_anti;
            playerData["cfq_anti"] = levelProperty.cfq_anti;
            playerData["qjq_anti"] = levelProperty.qjq_anti;

            JsonData hashtable = new JsonData();
            hashtable["location"] = C("ON_EQUIP");
            hashtable["num"] = 1;
            // Only equipped rows whose num is 1 are summed.
            MData result = M("goods").where(hashtable).select();

            List<int> resultArr = new List<int>();
            List<int> gunIds = new List<int>();
            List<int> skillIds = new List<int>();
            // Seeding 0 means attribute rows with gid 0 also pass the equipped-goods filter below.
            resultArr.Add(0);


            for (int i = 0; i < result.Count; i++)
            {
                JsonData goodsInfo = result[i];
                foreach (string field in BASE_FIELD)
                {
                    if (!((IDictionary)playerData).Contains(field))
                    {
                        ((IDictionary)playerData).Add(field, 0);
                    }

                    // Missing stats on a goods row count as 0 through intval.
                    playerData[field] = intval(playerData[field]) + intval(goodsInfo[field]);
                }
                resultArr.Add(intval(goodsInfo["id"]));
                if (intval(goodsInfo["skillId"]) != 0)
                {
                    skillIds.Add(intval(goodsInfo["skillId"]));
                }
                // holes holds goods row ids separated by "|"; those goods add to player_attribute
                // in the second pass, not to the base totals.
                string[] holes = explode('|', goodsInfo["holes"].ToString());
                foreach (string h in holes)
                {
                    if (intval(h) != 0)
                    {
                        gunIds.Add(intval(h));
                    }
                }
            }

            // Each flat stat is raised by its percentage and rounded up: attack 200 with t_attack
            // 1500 gives 200 + 0.15 × 200 = 230. The percentage key is then blanked, so it reaches
            // PLAYER_INFO as an empty string.
            foreach (DictionaryEntry entry in (IDictionary)PERCENT_FIELD)
            {
                if (!((IDictionary)playerData).Contains(entry.Key.ToString()))
                {
                    ((IDictionary)playerData).Add(entry.Key.ToString(), 0);
                }
                int tmpField = intval(playerData[entry.Value.ToString()]);
                float per = (float)intval(playerData[entry.Key.ToString()]) / (float)intval(C("PERCENT_BASE"));

                playerData[entry.Value.ToString()] = Mathf.CeilToInt(tmpField + per * tmpField);
                playerData[entry.Key.ToString()] = string.Empty;
            }

            // Every computed key overwrites the matching player field; keys that aren't computed
            // here are left alone.
            foreach (DictionaryEntry entry in (IDictionary)playerData)
            {
                PLAYER_INFO[entry.Key.ToString()] = (JsonData)entry.Value;
            }
            M("player").save();

            #region 计算宠物加成属性
            // baseData keeps the finished base totals for the percentage bonuses below, while
            // playerData now points at the cached player_attribute table, so later writes change
            // that table directly.
            JsonData baseData = playerData;
            playerData = M("player_attribute");
            #region 初始化
            // Bonuses are rebuilt from zero on every recalculation rather than accumulated.
            foreach (string field in BASE_FIELD)
            {
                playerData[field] = 0;
            }
            #endregion
            foreach (int g_id in gunIds)
            {
                hashtable = new JsonData();
                hashtable["id"] = g_id;
                // Each hole id must match a goods row, since a missing row gives null and the stat
                // loop then fails.
                JsonData goodsInfo = M("goods").where(hashtable).find();
                foreach (string field in BASE_FIELD)
                {
                    playerData[field] = intval(playerData[field]) + intval(goodsInfo[field]);
                }

                if (intval(goodsInfo["skillId"]) != 0)
                {
                    skillIds.Add(intval(goodsInfo["skillId"]));
                }
            }

            //计算宠物属性，加成   
            hashtable = new JsonData();
            hashtable["type"] = C("GOODS_ATT_POLISH");
            MData attrData = M("goods_attribute");
            MData attrArr = new MData();
            // Keeps polish and drop attributes belonging to equipped goods; strengthen attributes
            // and attributes of goods that aren't equipped are ignored.
            for (int i = 0; i < attrData.Count; i++)
            {
                JsonData attr = attrData[i];
                int gid = intval(attr["gid"]);
                if (attr["type"].ToString() == C("GOODS_ATT_POLISH") || attr["type"].ToString() == C("GOODS_ATT_DROP"))
                {
                    if (resultArr.Contains(gid))
                    {
                        attrArr.Add(attr);
                    }
                }
            }

            for (int i = 0; i < attrArr.Count; i++)
            {
                JsonData attr = attrArr[i];
                string fd = attr["fieldname"].ToString();
                // Percentage attributes add a rounded-up share of the finished base stat: t_hp 500
                // with base hp 2000 adds ceil(0.05 × 2000) = 100. Other fieldnames add their value
                // flat, creating the key if needed.
                if (((IDictionary)PERCENT_FIELD).Contains(fd))
                {
                    string pfd = PERCENT_FIELD[fd].ToString();
                    playerData[pfd] = intval(playerData[pfd]) + Mathf.CeilToInt((float)intval(attr["fieldvalue"]) / intval(C("PERCENT_BASE")) * intval(baseData[pfd]));
                }
                else
                {
                    playerData[fd] = intval(playerData[fd]) + intval(attr["fieldvalue"]);
                }
            }

            // For vip players the bullet bonus becomes half of bonus plus base, rounded up: bonus
            // 4 and base 30 give ceil(17) = 17.
            if (intval(PLAYER_INFO["vip"]) == 1)
            {
                int bullet = intval(playerData["bullet_num"]) + intval(PLAYER_INFO["bullet_num"]);
                playerData["bullet_num"] = Mathf.CeilToInt(bullet * 0.5f);
            }

            M("player_attribute").save();
            //技能属性
            attrData = M("skill");
            // A skill row is active when its id matches a skillId on an equipped or hole item, and
            // inactive otherwise.
            for (int i = 0; i < attrData.Count; i++)
            {
                JsonData skill = attrData[i];
                int id = intval(skill["id"]);
                if (skillIds.Contains(id))
                {
                    skill["status"] = 1;
                }
                else
                {
                    skill["status"] = 0;
                }
            }

            M("skill").save();
            #endregion

        }

        /// <summary>
        /// 获取玩家背包中装备
        /// </summary>
        /// <param name="location"></param>
        /// <returns></returns>
        protected JsonData getGoodsByLocation(int location)
        {

            // Returns every goods row at the given location code.
            JsonData hashtable = new JsonData();
            hashtable["location"] = location;
            JsonData goodsList = M("goods").where(hashtable).select();
            return goodsList;
        }

        /// <summary>
        /// Each entry is "op" or "op|param...": the text before the first "|" is the operation and
        /// the rest is rejoined, so "qianghuadengji|1|101|7" gives op qianghuadengji and param
        /// "1|101|7". Every task for that op that hasn't been rewarded is updated by its rule, and
        /// the updated tasks are returned and saved.
        /// </summary>
        public JsonData CheckTask(string[] op_arr)
        {
            MData data = new MData();
            foreach (string i in op_arr)
            {
                string op = string.Empty;
                string opPara = string.Empty;
                // A "|" at position 0 fails this test, so the whole entry is used as the op.
                if (i.IndexOf("|") > 0)
                {
                    string[] tmp = i.Split('|');
                    op = tmp[0];
                    for (int rr = 1; rr < tmp.Length; rr++)
                    {
                        if (rr == 1)
                        {
                            opPara = tmp[rr];
                        }
                        else
                        {
                            opPara = opPara + "|" + tmp[rr];
                        }
                    }
                }
                else
                {
                    op = i;
                }
                JsonData hashtable = new JsonData();
                hashtable["op"] = op;
                int result = 0;
                MData taskData = M("player_task").where(hashtable).select();
                for (int i2 = 0; i2 < taskData.Count; i2++)
                {
                    JsonData playerTask = taskData[i2];
                    // Rewarded tasks are skipped, but finished ones are not, so a finished counter
                    // task is returned again with num held at total_num.
                    if (intval(playerTask["state"]) == intval(C("TASK_AWARD")))
                    {
                        continue;
                    }
                    // condition is split on "|"; the rules below read fixed positions from it.
                    string[] conditionArr = explode('|', playerTask["condition"]);
                    switch (op)
                    {
                        case "guanka":
                        case "jineng":
                        case "youqingzhi":
                        case "jingjichang":
                        case "wuxiantiaozhan":
                        case "damo":
                        case "nenglitisheng":
                        case "haoyouzhandou":
                        case "jingjichangliansheng":
                        case "hecheng":
                        case "shangchenggoumai":
                        case "rongyuduihuan":
                        case "shilianchou":
                        case "qianghua":
                        case "zhuangbeifenjie":
                            // Counter tasks add one per event and finish at total_num: num 4 with
                            // total 5 becomes 5 and finished.
                            result = intval(playerTask["num"]) + 1;
                            if (result >= intval(playerTask["total_num"]))
                            {
                                result = intval(playerTask["total_num"]);
                                playerTask["state"] = C("TASK_FINISH");
                            }
                            playerTask["num"] = result;
                            data.Add(playerTask);
                            break;
                        case "chouka":
                        case "kill":
                            // Adds the amount in the param; an empty param adds 0.
                            result = intval(playerTask["num"]) + intval(opPara);
                            if (result >= intval(playerTask["total_num"]))
                            {
                                result = intval(playerTask["total_num"]);
                                playerTask["state"] = C("TASK_FINISH");
                            }
                            playerTask["num"] = result;
                            data.Add(playerTask);
                            break;
                        case "qianghuadengji":
                            // Param is "a|b|level"; when a and b match condition positions 2 and
                            // 3, num is set to the reported level, capped at total_num, rather
                            // than added to it.
                            string[] addEquip = explode('|', opPara);
                            if (addEquip[0] == conditionArr[2] && addEquip[1] == conditionArr[3])
                            {
                                result = intval(addEquip[2]);
                                if (result >= intval(playerTask["total_num"]))
                                {
                                    result = intval(playerTask["total_num"]);
                                    playerTask["state"] = C("TASK_FINISH");
                                }
                                playerTask["num"] = result;
                                data.Add(playerTask);
                            }
                            break;
                        case "jinengdengji":
                            string[] addSkill = explode('|', opPara);
                            // Finishes when condition[1] equals the reported skill id and the
                            // reported level is at least condition[2].
                            if (conditionArr[1] == addSkill[0] && intval(conditionArr[2]) <= intval(addSkill[1]))
                            {
                                playerTask["num"] = 1;
                                playerTask["state"] = C("TASK_FINISH");
                                data.Add(playerTask);
                            }
                            break;
                        case "wanchengquyu":
                            string[] challege = explode('|', opPara);
                            // Finishes when condition[1] matches the reported area and the
                            // reported value reaches condition[2].
                            if (conditionArr[1] == challege[0] && intval(conditionArr[2]) <= intval(challege[1]))
                            {
                                playerTask["num"] = 1;
                                playerTask["state"] = C("TASK_FINISH");
                                data.Add(playerTask);
                            }
                            break;
                        case "damopinzhi":
                            // Finishes when the reported quality is at least condition[1].
                            if (intval(opPara) >= intval(conditionArr[1]))
                            {
                                playerTask["num"] = 1;
                                playerTask["state"] = C("TASK_FINISH");
                                data.Add(playerTask);
                            }
                            break;
                        case "wanmeitongguan":
                            // Finishes when no player_map row for city condition[1] has a stage
                            // below 3 stars; a city with no rows at all also counts as finished.
                            MData mPlayerMap = M("player_map");
                            MData tmpData = new MData();
                            for (int j = 0; j < mPlayerMap.Count; j++)
                            {
                                JsonData mInfo = mPlayerMap[j];
                                if (intval(mInfo["city_id"]) == intval(conditionArr[1]))
                                {
                                    if (intval(mInfo["star_1"]) < 3 || intval(mInfo["star_2"]) < 3 || intval(mInfo["star_3"]) < 3)
                                    {
                                        tmpData.Add(mInfo);
                                    }
                                }
                            }
                            if (tmpData.Count < 1)
                            {
                                playerTask["num"] = 1;
                                playerTask["state"] = C("TASK_FINISH");
                                data.Add(playerTask);
                            }
                            break;
                        case "goods":
                            // Query shape from the condition: type with subtype, type alone when
                            // subtype is 0, otherwise goods_id; star comes from position 4 and is
                            // set to null when it is 0.
                            hashtable.Clear();
                            if (intval(conditionArr[1]) > 0 && intval(conditionArr[2]) > 0)
                            {
                                hashtable["type"] = conditionArr[1];
                                hashtable["subtype"] = conditionArr[2];
                                hashtable["star"] = conditionArr[4];
                            }
                            else if (intval(conditionArr[1]) > 0 && intval(conditionArr[2]) == 0)
                            {
                                hashtable["type"] = conditionArr[1];
                                hashtable["star"] = conditionArr[4];
                            }
                            else
                            {
                                hashtable["goods_id"] = conditionArr[3];
                                hashtable["star"] = conditionArr[4];
                            }
                            if (intval(conditionArr[4]) == 0)
                            {
                                hashtable["star"] = null;
                            }
                            MData gData = M("goods").where(hashtable).select();
                            // Finishes once the match count reaches condition[5]; the task is
                            // added to the result even when it isn't finished.
                            if (gData.Count >= intval(conditionArr[5]))
                            {
                                playerTask["num"] = gData.Count;
                                playerTask["state"] = C("TASK_FINISH");
                            }
                            data.Add(playerTask);
                            break;
                        case "wxtzwave":
                        case "wxtzscore":
                            // Finishes when the reported wave or score is at least condition[1].
                            if (intval(conditionArr[1]) <= intval(opPara))
                            {
                                playerTask["num"] = 1;
                                playerTask["state"] = C("TASK_FINISH");
                                data.Add(playerTask);
                            }
                            break;
                    }
                }
            }
            // The task table is saved only when some task was updated.
            if (data.Count > 0)
            {
                M("player_task").save();
            }
            return data;
        }
        #endregion

        /// <summary>
        /// 新手状态记录
        /// </summary>
        /// <param name="step">步骤数</param>
        /// <param name="type">类型：进入（1）和退出（2）步骤</param>
        /// <param name="content">记录内容</param>
        public void AddNewStepLog(int step, int type, string content)
        {
            // The log table isn't saved here; it is cleared and saved when the tutorial reaches
            // its end step.
            JsonData data = new JsonData();
            data["step"] = step;
            data["type"] = type;
            data["content"] = content;
            M("player_newstep_log").add(data);
        }

        public void CheckNewStep(string step)
        {
            CheckNewStep(intval(step));
        }

        /// <summary>
        /// The tutorial step only moves forward and stops at NEW_STEP_END: from step 13, a call
        /// with 8 changes nothing. Reaching the end step also clears the step log. The player table
        /// is saved on every call unless the tutorial had already ended.
        /// </summary>
        public void CheckNewStep(int step)
        {
            if (intval(PLAYER_INFO["newstep"]) == intval(C("NEW_STEP_END")))
            {
                return;
            }
            if (intval(PLAYER_INFO["newstep"]) < step && step != intval(C("NEW_STEP_END")))
            {
                PLAYER_INFO["newstep"] = step;
            }
            else if (step == intval(C("NEW_STEP_END")))
            {
                PLAYER_INFO["newstep"] = step;
                //清空列表
                MData data = M("player_newstep_log");
                data.Clear();
                M("player_newstep_log").save();
            }
            M("player").save();
        }

        public JsonData timediff(int begin_time, int end_time)
        {
            // Each unit is the whole span rounded up on its own, not a breakdown: 90 seconds gives
            // day 1, hour 1, min 2, sec 90.
            int timediff = intval(end_time) - intval(begin_time);

            int day = Mathf.CeilToInt(timediff / (3600f * 24f));
            int hour = Mathf.CeilToInt(timediff / 3600f);
            int min = Mathf.CeilToInt(timediff / 60f);
            int sec = timediff;
            JsonData time = new JsonData();
            time["day"] = day;
            time["hour"] = hour;
            time["min"] = min;
            time["sec"] = sec;

            return time;

        }

        public void SendPlayerInfo()
        {
            // Places the cached player table, extended by getPlayerInfo, into the reply.
            RETURN_DATA["playerinfo"] = getPlayerInfo();
        }

        public JsonData getPlayerInfo()
        {
            // The cached player table itself is changed and returned, so the fields added below
            // stay in memory for later callers.
            MData player = M("player");
            if (!((IDictionary)player).Contains("vip"))
            {
                player["vip"] = 0;
            }
            JsonData hashtable = new JsonData();
            hashtable["location"] = C("ON_EQUIP");
            MData equip = M("goods").where(hashtable).select();

            MData arr1 = new MData();
            MData arr2 = new MData();
            //武器
            arr2["gunbody"] = "0";
            arr2["buttstock"] = "0";
            arr2["finderadapter"] = "0";
            arr2["sagging"] = "0";
            arr2["cartridge"] = "0";
            arr2["muffler"] = "0";
            arr2["guardtimber"] = "0";
            arr2["parts"] = string.Empty;

            string cloth = "0";
            for (int i = 0; i < equip.Count; i++)
            {
                JsonData goods = equip[i];
                // Type 1 with subtype 100 to 105 is the gun body; type 5 subtype 6 fills the
                // top-level cloth; type 2 subtype 0 is the hat; types 6, 7 and 8 fill cloth, pants
                // and shoes. A later row of the same kind overwrites an earlier one.
                if (intval(goods["type"]) == 1 && intval(goods["subtype"]) > 99 && intval(goods["subtype"]) < 106)
                {
                    arr2["gunbody"] = goods["goods_id"];
                    arr2["parts"] = goods["parts"];
                }
                else if (goods["type"].ToString() == "5" && goods["subtype"].ToString() == "6")
                {
                    cloth = goods["goods_id"].ToString();
                }
                else if (goods["type"].ToString() == "2" && goods["subtype"].ToString() == "0")
                {
                    arr1["hat"] = goods["goods_id"];
                }
                else if (goods["type"].ToString() == "6")
                {
                    arr1["cloth"] = goods["goods_id"];
                }
                else if (goods["type"].ToString() == "7")
                {
                    arr1["pants"] = goods["goods_id"];
                }
                else if (goods["type"].ToString() == "8")
                {
                    arr1["shoes"] = goods["goods_id"];
                }
            }

            player["weapon"] = arr2;
            player["cloth"] = cloth;
            player["equip"] = arr1;
            // Attaches the cached player_attribute table itself, as filled by CalculatePlayer.
            player["addtion_attribute"] = M("player_attribute");
            return player;
        }

        #region 通用方法
        /// <summary>
        /// One counter per table name in autoId, starting from 1 and saved on every call: the first
        /// goods id is 1 and the next is 2.
        /// </summary>
        public int GetAutoId(string name)
        {
            MData data = M("autoId");
            if (!((IDictionary)data).Contains(name))
            {
                ((IDictionary)data).Add(name, 0);
            }
            int id = intval(data[name]) + 1;
            data[name] = id;
            data.save();
            return id;
        }

        /// <summary>
        /// Case-insensitive match of the item's text against each entry.
        /// </summary>
        protected bool in_array(int item, string[] arr)
        {
            return in_array(item.ToString(), arr);
        }

        protected bool in_array(string item, string[] arr)
        {
            foreach (string a in arr)
            {
                if (item.ToLower() == a.ToLower())
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 玩家升级
        /// </summary>
        /// <param name="playerData"></param>
        protected void CheckPlayerLevelUp(JsonData playerData)
        {
            // Level 100 is the cap. Leftover exp is carried over and the method calls itself, so
            // one call can raise several levels: level 5, exp 250, limit 100 gives level 6 with
            // 150 exp; if the new limit is 150 this gives level 7 with 0 exp. Energy is refilled
            // to the new maximum. Nothing is saved here.
            if (intval(playerData["level"]) >= 100)
            {
                return;
            }
            if (intval(playerData["exp"]) >= intval(playerData["exp_lim"]))
            {
                playerData["level"] = intval(playerData["level"]) + 1;
                MPlayerLevelAndExp levelProperty = EquipManager.Instance.GetMPlayerLevelAndExp(intval(playerData["level"]));
                playerData["max_energy"] = levelProperty.energy;
                // The level is reread from the level table, so that table's value wins over the
                // incremented number.
                playerData["level"] = levelProperty.level;


                playerData["exp"] = intval(playerData["exp"]) - intval(playerData["exp_lim"]);
                if (intval(playerData["exp"]) < 0)
                {
                    playerData["exp"] = 0;
                }
                playerData["exp_lim"] = levelProperty.exp;

                if (intval(playerData["energy"]) < intval(playerData["max_energy"]))
                {
                    playerData["energy"] = playerData["max_energy"];
                }
                CheckPlayerLevelUp(playerData);
            }

        }

        #endregion

        #region 运营活动
        //图鉴获得增加
        public void AddTuJian(int goods_id, int star)
        {
            // Adds a codex entry the first time a goods_id and star pair is seen; the table is
            // saved either way.
            JsonData hashtable = new JsonData();
            hashtable["goods_id"] = goods_id;
            hashtable["star"] = star;
            JsonData rewardData = M("player_tujian").where(hashtable).find();
            if (rewardData == null)
            {
                JsonData data = new JsonData();
                data["player_id"] = PLAYER_ID;
                data["goods_id"] = goods_id;
                data["star"] = star;
                data["status"] = 1;
                M("player_tujian").add(data);
            }
            M("player_tujian").save();
        }

        private string GetDropRandPro(int type, int star)
        {
            // Builds the rolled bonus string "field|value,field|value", e.g. "hp|120,crit|30",
            // from the drop tables keyed "type_star".
            string propertyStr = string.Empty;

            EquipUpStarProVO propertyData = EquipManager.Instance.GetEquipUpStarProVO(type + "_" + star);
            string[] propertyArr = explode(',', propertyData.property); //升星加成属性
            List<string> propertyL = new List<string>();
            foreach (string ppA in propertyArr)
            {
                propertyL.Add(ppA);
            }


            DropEquipConfigVO reduData = EquipManager.Instance.GetDropEquipConfigVO(type + "_" + star);
            int pNum = reduData.propety_num;
            // propety_num says how many distinct properties to roll; 0 or less gives an empty
            // string.
            if (pNum > 0)
            {
                string[] propertyStr2 = explode(',', reduData.propeties);
                string[] propertyPropStr2 = explode(',', reduData.propeties_pro);

                List<string> keys = new List<string>();
                for (int i = 0; i < pNum; i++)
                {
                    // Blanking the chosen weight stops the same property from being drawn twice,
                    // so propety_num must not exceed the number of non-zero weights, or get_rand
                    // returns -1 and the index fails.
                    int index = intval(get_rand(propertyPropStr2));
                    propertyPropStr2[index] = string.Empty;
                    if (!empty(propertyStr2[index]))
                    {
                        keys.Add(propertyStr2[index]);
                    }
                }

                List<string> vals = new List<string>();
                foreach (string key in keys)
                {
                    //按照类型（1.那种装备2.几星3.那种属性），抽对应的数值生成对应的名值对
                    DropEquipProValueVO valData = EquipManager.Instance.GetDropEquipProValueVO(type + "_" + star + "_" + key);
                    // A missing value table for any key abandons the roll and returns an empty
                    // string.
                    if (valData == null)
                    {
                        return propertyStr;
                    }
                    string[] propertyValArr = explode(',', valData.propeties_value);
                    string[] propertyValPropArr = explode(',', valData.propeties_value_pro);
                    // Weighted pick of a value index from the value weights; the value list and
                    // the weight list are matched by position.
                    int valIndex = get_rand(propertyValPropArr);
                    if (propertyL.Contains(key))
                    {
                        vals.Add(propertyValArr[valIndex]);//暂时用一样的属性数值
                    }
                    else
                    {
                        vals.Add(propertyValArr[valIndex]);
                    }

                }

                string str = string.Empty;
                for (int i = 0; i < pNum; i++)
                {
                    if (!empty(keys[i]))
                    {
                        str = str + keys[i] + '|' + intval(vals[i]) + ",";
                    }
                }
                // Drops the trailing comma.
                propertyStr = str.Substring(0, str.Length - 1);
            }

            return propertyStr;
        }
        #endregion

        #region 聊天喇叭
        /// <summary>
        /// Each SaveLog overload builds param text and ends in SaveLog(action, param), which sends
        /// it to the server.
        /// </summary>
        public void SaveLog(string action)
        {
            SaveLog(action, string.Empty);
        }

        public void SaveLog(string action, string param, List<int> goodsIds)
        {
            // Adds each goods row's name and count, e.g. "gun1;" for a row named gun with num 1.
            string goodsList = "获得物品： ";
            MData goodss = getPlayerGoodsList(goodsIds);
            for (int i = 0; i < goodss.Count; i++)
            {
                JsonData goods = goodss[i];
                goodsList += goods["goods_name"].ToString() + goods["num"].ToString() + ";";
            }
            SaveLog(action, param + goodsList);
        }

        public void SaveLog(string action, MData goodsData)
        {
            SaveLog(action, string.Empty, goodsData);
        }

        public void SaveLog(string action, string param, MData goodsData)
        {
            // Ids above 10 are named from the goods catalogue; ids 1 to 5 map to localized
            // currency labels; other ids up to 10 are left out. The text is prefixed with the
            // localized "got goods" label when anything was added.
            string mGoods = string.Empty;
            for (int i = 0; i < goodsData.Count; i++)
            {
                JsonData goods = goodsData[i];
                int goodsId = intval(goods["goods_id"]);
                if (goodsId > 10)
                {
                    GoodsBasic gInfo = GoodsListManage.Instance.getBasicGood(intval(goodsId));
                    mGoods += gInfo.goods_name + "(" + goods["num"].ToString() + ");";
                }
                else
                {
                    if (goodsId == intval(C("GOODS_GOLD")))
                    {
                        mGoods += LanguageManager.Instance.GetValueByKey("LOG_ITEM_GLOD") + goods["num"].ToString() + ";";
                    }
                    else if (goodsId == intval(C("GOODS_CASH")))
                    {
                        mGoods += LanguageManager.Instance.GetValueByKey("LOG_ITEM_CASH") + goods["num"].ToString() + ";";
                    }
                    else if (goodsId == intval(C("GOODS_POWER")))
                    {
                        mGoods += LanguageManager.Instance.GetValueByKey("LOG_ITEM_ENERGY") + goods["num"].ToString() + ";";
                    }
                    else if (goodsId == intval(C("GOODS_LOVE")))
                    {
                        mGoods += LanguageManager.Instance.GetValueByKey("LOG_ITEM_LOVE") + goods["num"].ToString() + ";";
                    }
                    else if (goodsId == intval(C("GOODS_EXP")))
                    {
                        mGoods += LanguageManager.Instance.GetValueByKey("LOG_ITEM_EXP") + goods["num"].ToString() + ";";
                    }
                }
            }
            if (mGoods != string.Empty)
            {
                mGoods = LanguageManager.Instance.GetValueByKey("LOG_GOT_GOODS") + mGoods;
            }

            SaveLog(action, param + ";" + mGoods);
        }
        #endregion

        #region 支付宝
        /// <summary>
        /// Adds each payment to the running total in pay_total. Once the total reaches 50 a non-vip
        /// player is marked vip, stats are recalculated and a success message is queued: payments
        /// of 30 and then 25 reach 55 and unlock it.
        /// </summary>
        public void CheckOpenVip(float price)
        {
            //累计充值
            if (price > 0)
            {
                MData pt = M("pay_total");
                // An empty pay_total table is seeded with 0 so the parse below has a value.
                if (pt.Count < 1)
                {
                    pt["total"] = 0;
                }
                float total = float.Parse(pt["total"].ToString());
                total += price;
                pt["total"] = (double)total;
                pt.save();
                if (total >= 50 && intval(PLAYER_INFO["vip"]) == 0)
                {
                    // Stored as the text "1"; intval reads it back as 1.
                    PLAYER_INFO["vip"] = "1";
                    CalculatePlayer();
                    RETURN_DATA["info"] = L("VIP_SUCCESS");
                }
            }
        }

        #endregion

        #region 传递数据
        public void SaveLog(string action, string param)
        {
            // Sends the action and param as command 30008 through the shared NetManager.
            CCMD30008 data = new CCMD30008();
            data.action = action;
            data.param = param;
            NetManager.Instance.SendData(30008, data);
        }
        #endregion

        #region 静态方法

        /// <summary>
        /// DES加密字符串
        /// </summary>
        /// <param name="pToEncrypt">待加密的字符串</param>
        /// <returns>加密后的十六进制字符串</returns>
        public static string Encrypt(string pToEncrypt)
        {
            // DES with the provider's default CBC mode and PKCS7 padding over the UTF-8 bytes,
            // written out as uppercase hex, two characters per byte. Output is always whole 8-byte
            // blocks, so 5 input bytes give 16 hex characters.
            DESCryptoServiceProvider des = new DESCryptoServiceProvider();
            byte[] inputByteArray = Encoding.GetEncoding("UTF-8").GetBytes(pToEncrypt);

            des.Key = ASCIIEncoding.ASCII.GetBytes(encryptKey);
            des.IV = ASCIIEncoding.ASCII.GetBytes(encryptKey);
            MemoryStream ms = new MemoryStream();
            CryptoStream cs = new CryptoStream(ms, des.CreateEncryptor(), CryptoStreamMode.Write);
            cs.Write(inputByteArray, 0, inputByteArray.Length);
            cs.FlushFinalBlock();
            StringBuilder ret = new StringBuilder();
            foreach (byte b in ms.ToArray())
            {
                ret.AppendFormat("{0:X2}", b);
            }
            return ret.ToString();
        }

        /// <summary>
        /// DES解密字符串
        /// </summary>
        /// <param name="pToDecrypt">待解密的十六进制字符串</param>
        /// <returns>解密后的字符串</returns>
        public static string Decrypt(string pToDecrypt)
        {
            DESCryptoServiceProvider des = new DESCryptoServiceProvider();

            // Reads two hex characters per byte; an odd trailing character is ignored. Text that
            // isn't hex throws FormatException, and wrong padding makes FlushFinalBlock throw.
            byte[] inputByteArray = new byte[pToDecrypt.Length / 2];
            for (int x = 0; x < pToDecrypt.Length / 2; x++)
            {
                int i = (Convert.ToInt32(pToDecrypt.Substring(x * 2, 2), 16));
                inputByteArray[x] = (byte)i;
            }

            des.Key = ASCIIEncoding.ASCII.GetBytes(encryptKey);
            des.IV = ASCIIEncoding.ASCII.GetBytes(encryptKey);
            MemoryStream ms = new MemoryStream();
            CryptoStream cs = new CryptoStream(ms, des.CreateDecryptor(), CryptoStreamMode.Write);
            cs.Write(inputByteArray, 0, inputByteArray.Length);
            cs.FlushFinalBlock();

            return Encoding.UTF8.GetString(ms.ToArray());
        }

        #endregion
    }
}
