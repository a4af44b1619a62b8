/*
 * Handles the local account commands: logging in, creating a role, and fetching or creating the
 * device account row. HandleCMD sends each command code to a private handler. Every handler writes
 * its answer into the inherited RETURN_DATA, and HandleCMD then turns that into the string the
 * caller receives. Login first corrects stored goods attributes, then gathers goods, skills, shop,
 * map, task, mail and check-in data from other models, and attaches an equipment summary to the
 * player record. Role creation saves a new player row built from the career entry and the level-1
 * table, grants the starting goods, and seeds map and task data before recalculating the player.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrateLix.Local.DB;

namespace BrateLix.Local
{
    /// <summary>
    /// 用户模块
    /// </summary>
    public class AccountModel : BaseModle
    {
        public AccountModel()
            : base()
        {

        }


        /// <summary>
        /// Codes other than the three below reach the return with RETURN_DATA as this class found
        /// it. Each cast throws InvalidCastException when the command object is not of the expected
        /// type.
        /// </summary>
        public override string HandleCMD(int cmd, BrateLix.Net.Command.BaseCommand data)
        {
            switch (cmd)
            {
                //登陆命令
                case 10000:
                    //构建返回数据
                    OnLogin((BrateLix.Net.Command.CCMD10000)(object)data);
                    break;
                //创建角色
                case 10003:
                    // The value CreateRole returns is dropped here; its result reaches the caller
                    // only because CreateRole also fills RETURN_DATA.
                    CreateRole((BrateLix.Net.Command.CCMD10003)(object)data);
                    break;
                case 9000:
                    GetUserAccount((BrateLix.Net.Command.CCMD90000)(object)data);
                    break;
            }

            return HashtableToString(RETURN_DATA);
        }
        /// <summary>
        /// 获取用户账号
        /// </summary>
        private void GetUserAccount(BrateLix.Net.Command.CCMD90000 data)
        {
			// 本地获取账户
			MData user = M("zb_user");
		// The first request on a device finds no zb_user row and creates one keyed by the
		// command's idfa, with accid and sn at 0. Later requests get the saved row back unchanged.
		if(user.IsNull)
			{
				user["accid"] = 0;
				user["sn"]=0;
				user["accname"] = data.idfa;
                user["accountkey"] = data.idfa;
				user.save();
		}
		// The user row itself replaces RETURN_DATA, so the response is that row rather than fields
		// added to the existing answer.
		RETURN_DATA = user;
		
        }
        /// <summary>
        /// 用户登陆
        /// </summary>
        private void OnLogin(BrateLix.Net.Command.CCMD10000 data)
        {
            //检测数据库
            PLAYER_INFO = M("player");

			// session_id stays 0 on every path here, and the mail model below is given this same 0
			// as its PLAYER_ID.
			int session_id=0;
            // Without a stored player record, the only field returned is session_id 0 and none of
            // the data below is gathered.
            if (!PLAYER_INFO.IsNull)
            {
				// Runs before any goods are read, so the goods lists and equipment summary built
				// below already reflect the one-time attack correction.
				LocalManager.Instance.RevisedGoodsAttribute();
				// Records saved without a vip field get 0 here; an existing value is kept.
				if(!((System.Collections.IDictionary)PLAYER_INFO).Contains("vip"))
				{
					PLAYER_INFO["vip"] =0;
				}
				RETURN_DATA["session_id"] = session_id;

				ClearNewStep(intval(PLAYER_INFO["newstep"]));
		
                RETURN_DATA["hbt"] = C("HEART_BEAT_INTERVAL");
                RETURN_DATA["lot"] = C("OFFLINE_INTERVAL");
                RETURN_DATA["nil"] = C("NOTICE_INTERVAL");

                #region 统计所有数据
				
				// 角色装备
				GoodsModel goodsModel = new GoodsModel();
				// The goods model recalculates the player before its goods list is read into the
				// response.
				goodsModel.CalculatePlayer();
                RETURN_DATA["goods"] = goodsModel.GetPlayerGoods();
				// 角色技能
                SkillModel skillModel = new SkillModel();
                RETURN_DATA["skills"] = skillModel.GetPlayerAllSkill();
                //商店信息
                ShopModel shopModel = new ShopModel();
                RETURN_DATA["shop"] = shopModel.ShopGoods();
                RETURN_DATA["cashshop"] = shopModel.CashShopGoods();
                // 副本数据
                FlightModel flightModel = new FlightModel();
                RETURN_DATA["player_map"] = flightModel.GetPlayerMap();
                RETURN_DATA["fubenaward"] = flightModel.GetAllFuBenAward();
                RETURN_DATA["tujian"] = flightModel.GetAllTuJianAward();
                //更新玩家的体力
                LitJson.JsonData energy = flightModel.RestorePlayerEnergy();
                // The restored energy and its timestamp go into PLAYER_INFO, which is attached to
                // the response at the end, so the returned player info carries the restored
                // values.
                PLAYER_INFO["energy"] = energy["energy"];
                PLAYER_INFO["energy_time"] = energy["energy_time"];
                //角色任务
                TaskModel taskModel = new TaskModel();
                RETURN_DATA["task"] = taskModel.GetAllTaskInfo();
                // 增加 用户邮件
                MailModel mailModel = new MailModel();
                mailModel.PLAYER_ID = session_id;
                RETURN_DATA["mail"] = mailModel.GetAllMail();
                // 每日签到数据
                DialyCheckModel dialycheckModel = new DialyCheckModel();
                RETURN_DATA["dialycheck"] = dialycheckModel.GetDialyCheckInfo();
				//游戏装备信息
				LitJson.JsonData where = new LitJson.JsonData();
				where["location"] = C("ON_EQUIP");
				// Only goods whose location equals the ON_EQUIP code are scanned to build the
				// summary of what the player is wearing.
				MData goods = M("goods").where(where).select();
				MData equip = new MData();
				MData weapon = new MData();
				// Every weapon slot starts as the text "0" and parts starts as empty. Only gunbody
				// and parts are overwritten below, so the other slots are always reported as "0".
				weapon["gunbody"] = "0";
				weapon["buttstock"] = "0";
				weapon["finderadapter"] = "0";
				weapon["sagging"] = "0";
				weapon["cartridge"] = "0";
				weapon["muffler"] = "0";
				weapon["guardtimber"] = "0";
				weapon["parts"] = string.Empty;
				// Stays "0" when no item of type 5 and subtype 6 is worn.
				string cloth = "0";
				for(int i=0;i<goods.Count;i++)
				{
					LitJson.JsonData good = goods[i];
					// The gun test parses numbers: type 1 with a subtype from 100 to 105 is a gun
					// body, so subtype 102 matches and 106 does not. The later branches compare
					// raw text, so "5" and "6" must match exactly. If several guns qualify, the
					// last one scanned wins, together with its parts.
					if(intval(good["type"])==1 && intval(good["subtype"])>99 && intval(good["subtype"])<106)
					{
						weapon["gunbody"] = good["goods_id"];
						weapon["parts"] = good["parts"];
					}else if(good["type"].ToString()=="5" && good["subtype"].ToString()=="6"){
						cloth = good["goods_id"].ToString();
					}else if(good["type"].ToString()=="2" && good["subtype"].ToString()=="0"){
						// The hat, cloth, pants and shoes keys are added to equip only when such
						// an item is worn. A slot with no item is missing rather than "0".
						equip["hat"] = good["goods_id"];
					}else if(good["type"].ToString()=="6"){
						equip["cloth"] = good["goods_id"];
					}else if(good["type"].ToString()=="7"){
						equip["pants"] = good["goods_id"];
					}else if(good["type"].ToString()=="8"){
						equip["shoes"] = good["goods_id"];
					}
				}
				// The weapon, cloth and addtion_attribute keys written here are the ones
				// LocalManager.MachPlayerData reads back from the player record.
				PLAYER_INFO["weapon"] = weapon;
				PLAYER_INFO["cloth"] = cloth;
				PLAYER_INFO["equip"] = equip;
				PLAYER_INFO["addtion_attribute"] = M("player_attribute");
	
				RETURN_DATA["playerinfo"] = PLAYER_INFO;
                #endregion

                //记录日志：登录
                SaveLog("ATCION_LOGIN");

            }
            else
            {
                RETURN_DATA["session_id"] = 0;
            }


        }

        /// <summary>
        /// Starting values come from two places: gold, cash, love, cell count and starting goods
        /// from the career entry, and energy and combat stats from the level-1 row.
        /// </summary>
        private LitJson.JsonData CreateRole(BrateLix.Net.Command.CCMD10003 data)
        {
            BralaVio.FightCorpse.VO.Player.CareerVO career = BrateLix.Scene.Map.MapManager.Instance.GetCareerInfo(data.career);

            BrateLix.Local.DB.MPlayerLevelAndExp mPlayerLevelAndExp = BralaVio.FightCorpse.Common.EquipManager.Instance.GetMPlayerLevelAndExp(1);

            int level = 0;
            // An empty nickname sets only an info message and returns before anything is saved. A
            // null nickname is not equal to string.Empty, so it carries on.
            if (data.nickName == string.Empty)
            {
                RETURN_DATA["info"] = L("CREATE_RLOE_FAILED");
                return RETURN_DATA;
            }
            // These placeholders are overwritten at the end, where id changes from 0 to PLAYER_ID
            // and career and sex are added.
            RETURN_DATA["id"] = 0;
            RETURN_DATA["status"] = 0;
            RETURN_DATA["realm"] = 0;
            RETURN_DATA["level"] = 1;
            RETURN_DATA["nickname"] = data.nickName;
            level = 1;
            int exp_lim = mPlayerLevelAndExp.exp; //升级经验
            int gold = career.gold; //金币
            int cash = career.cash; //元宝
            int love = career.love; //爱心
            int cell_num = career.cell_num; //总格子数
            int tried = 100; //疲劳
            int exp = 0; //经验
            int energy = mPlayerLevelAndExp.energy; //体力
            int hp = mPlayerLevelAndExp.hp; //生命值
            // hp and hp_lim both take the same table value, so a new role starts at full health.
            int hp_lim = mPlayerLevelAndExp.hp; //总生命值
            int def = mPlayerLevelAndExp.def; //防御
            int hit = mPlayerLevelAndExp.hit; //命中
            int dodge = mPlayerLevelAndExp.dodge; //闪避
            int crit = mPlayerLevelAndExp.crit; //暴击
            int ten = mPlayerLevelAndExp.ten; //坚韧
            int speed = mPlayerLevelAndExp.speed; //移动速度
            int attack = mPlayerLevelAndExp.attack; //攻击
            int weapon_speed = mPlayerLevelAndExp.weapon_speed; //攻击速度
            int att_distan = mPlayerLevelAndExp.att_distan; //攻击距离
            int penetration = mPlayerLevelAndExp.penetration; //穿透率
            int bullet_num = mPlayerLevelAndExp.bullet_num; //子弹数
            int reload_speed = mPlayerLevelAndExp.reload_speed; //换弹速度
            int crit_hurt = mPlayerLevelAndExp.crit_hurt; //暴击伤害
            int exp_get = mPlayerLevelAndExp.exp_get; //经验获取
            int euip_drop = mPlayerLevelAndExp.euip_drop; //装备掉率
            int glod_get = mPlayerLevelAndExp.glod_get; //金币获得
            int skill_cd = mPlayerLevelAndExp.skill_cd; //技能CD
            int skill_effct_delay = mPlayerLevelAndExp.skill_effct_delay; //技能生效延迟
            int skill_tigger = mPlayerLevelAndExp.skill_tigger; //技能触发
            int skill_effect_anti = mPlayerLevelAndExp.skill_effect_anti; //技能效果抗性
            int tjbq_anti = mPlayerLevelAndExp.tjbq_anti;
            int wxcfq_anti = mPlayerLevelAndExp.wxcfq_anti;
            int sdq_anti = mPlayerLevelAndExp.sdq_anti;
            int jjbq_anti = mPlayerLevelAndExp.jjbq_anti;
            int cfq_anti = mPlayerLevelAndExp.cfq_anti;
            int qjq_anti = mPlayerLevelAndExp.qjq_anti;
            int challeng_open = 0; //是否开启挑战
            int arena_open = 0; //竞技场是否开启


            MData loginData = M("player");
            loginData["id"] = 0;
            loginData["accid"] = data.accid;
            loginData["accname"] = data.accname;
            loginData["sn"] =100;
            loginData["level"] = level;
            loginData["career"] = data.career;
            loginData["sex"] = data.sex;
            loginData["nickname"] = data.nickName;

            loginData["reg_time"] = 0; //注册时间
            loginData["last_login_time"] = 0; //最后登录时间
            loginData["tried"] = 0; //疲劳
            loginData["tried_time"] = 0; //疲劳时间
            loginData["energy"] = energy; //总体力
            loginData["max_energy"] = energy; //最大体力
            loginData["energy_time"] = 0; //体力恢复时间
            loginData["status"] = 0;
            loginData["gold"] = gold;
            loginData["cash"] = cash;
            // tried was first set to 0 above; this later write wins, so the saved record holds
            // 100.
            loginData["tried"] = tried;
            loginData["tried_time"] = 0;
            loginData["exp"] = exp;
            loginData["exp_lim"] = exp_lim;
            loginData["hp"] = hp;
            loginData["mp"] = 0;
            loginData["hp_lim"] = hp_lim;
            loginData["mp_lim"] = 0;
            loginData["def"] = def;
            loginData["hit"] = hit;
            loginData["dodge"] = dodge;
            loginData["crit"] = crit;
            loginData["ten"] = ten;
            loginData["speed"] = speed;
            loginData["attack"] = attack;
            loginData["weapon_speed"] = weapon_speed;
            loginData["att_distan"] = att_distan;
            loginData["penetration"] = penetration;
            loginData["ant_penetration"] = 0;
            loginData["bullet_num"] = bullet_num;
            loginData["reload_speed"] = reload_speed;
            loginData["crit_hurt"] = crit_hurt;
            loginData["exp_get"] = exp_get;
            loginData["euip_drop"] = euip_drop;
            loginData["glod_get"] = glod_get;
            loginData["skill_cd"] = skill_cd;
            loginData["skill_effct_delay"] = skill_effct_delay;
            loginData["skill_tigger"] = skill_tigger;
            loginData["skill_effect_anti"] = skill_effect_anti;
            loginData["tjbq_anti"] = tjbq_anti;
            loginData["wxcfq_anti"] = wxcfq_anti;
            loginData["sdq_anti"] = sdq_anti;
            loginData["jjbq_anti"] = jjbq_anti;
            loginData["cfq_anti"] = cfq_anti;
            loginData["qjq_anti"] = qjq_anti;
            loginData["love"] = love;
            loginData["cell_num"] = cell_num;
            loginData["arena_score"] = 0; //用户积分
            loginData["arena_rank"] = 0; //用户排名
            loginData["challeng_open"] = challeng_open; //是否开启挑战
            loginData["arena_open"] = arena_open; //竞技场是否开启
            loginData["arena_max_num"] = 10; //开启场数
            loginData["prev_login_time"] = 0; //上一次登录时间
            loginData["last_action_time"] = 0; //最后活动时间
            loginData["last_login_ip"] = 0; //上次登录ip
            loginData["honour"] = 0;
            loginData["cloth"] = 0;
            loginData["vip"] = 0;
            loginData["newstep"] = 0;
            // The player row is saved before any goods are granted and before the map and task
            // models are initialised.
            loginData.save();

			BralaVio.FightCorpse.VO.Role.RoleVO roleBasic = BralaVio.FightCorpse.Configs.RoleBasicConfig.Instance.GetBasicRoleById(data.career,data.sex);
			BralaVio.FightCorpse.VO.Equip.EquipVO equip = roleBasic.weapon;
			// The weapon from the role-basic config entry for this career and sex is granted
			// straight into the ON_EQUIP location with a count of 1.
			give_goods(equip.basicId.ToString(),C("ON_EQUIP"),1,0);
			


            // career.goods is a comma list of id|count entries. For example, "1001|3,1002" grants
            // three of 1001 and one of 1002, all into the backpack location. A count that intval
            // reads as 0 becomes 1.
            string[] goodList = explode(",", career.goods);
            foreach (string item in goodList)
            {
                string[] itemsArr = explode("|", item);
                if (itemsArr.Length > 1)
                {
                    give_goods(itemsArr[0], C("IN_BACKPACK"), intval(itemsArr[1]) != 0 ? intval(itemsArr[1]) : 1);
                }
                else
                {
                    this.give_goods(itemsArr[0], C("IN_BACKPACK"), 1);
                }
            }

            //初始化副本数据
            FlightModel flightModel = new FlightModel();
            // Each sub-model gets this model's PLAYER_ID before its init call, so the rows it
            // seeds carry the new player's id.
            flightModel.PLAYER_ID = PLAYER_ID;
            flightModel.InitPlayerMap();


            //初始化角色任务
            TaskModel taskModel = new TaskModel();
            taskModel.PLAYER_ID = PLAYER_ID;
            taskModel.InitTask();

            // Recalculated last, so the totals include the equipped weapon and the starting goods
            // granted above.
            CalculatePlayer();

            RETURN_DATA["id"] = PLAYER_ID;
            RETURN_DATA["status"] = 0;
            RETURN_DATA["realm"] = 0;
            RETURN_DATA["career"] = data.career;
            RETURN_DATA["sex"] = data.sex;
            RETURN_DATA["level"] = level;
            RETURN_DATA["nickname"] = data.nickName;
            RETURN_DATA["error"] = string.Empty;

            return RETURN_DATA;
        }

        public void ClearNewStep(int step)
        {
        }
    }
}
