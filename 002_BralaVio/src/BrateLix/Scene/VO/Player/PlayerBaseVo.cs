/*
 * Defines records for weapon part ids and avatar part ids, and the player data object. The player
 * object extends LiveThingVo with currency, career, energy, combat stats, arena standing, nested
 * avatar, weapon and attribute records, goods and skill lists, gun part ids and clothing. Attack
 * is stored shifted by a random offset chosen per instance, clothing falls back to a default id,
 * and allAttack combines the player's attack with the attribute attack.
 */
using System;
using System.Collections.Generic;
using BrateLix.Scene.VO.BackPack;
using BrateLix.Scene.VO.Skill;
using BrateLix.Scene.VO.Figure;
using UnityEngine;


namespace BrateLix.Scene.VO.Player
{
	/// <summary>
	/// 武器
	/// </summary>
	public class PlayerWeaponVo
	{
		public int qiangShen;
		public int qiangTuo;
		public int xiaGua;
		public int danJia;
		public int miaoZhunJing;
		public int xiaoYinQi;
	}

	public class PlayerAvatarVo
	{
		public int hari;
		public int face;
		public int bodyUp;
		public int bodyDown;
		public int shoes;
	}

	public class PlayerBaseVo : LiveThingVo
	{
		public int gold;          //金币
		public int cash;            //元宝
		public int career;          //职业
		public int cell_num;        //格子数量
		public int sex; //性别
		public int tried;
		public int energy;                //当前体力
		public int max_energy;            //最大体力
		public int energy_time;           //恢复一点体力的时间
		public int def;               //防御
		public int hit;              //命中
		public int dodge;                 //闪避
		public int crit;                  //暴击
		public int anti_crit;  //抗暴击
		public int ten;               //坚韧
		public int speed;                 //速度
		/// <summary>
		/// Holds the attack value plus randNum, not the real value, so read and write it through
		/// attack.
		/// </summary>
		public int _attack;                //战力
		public float weapon_speed;              //攻速
		public int att_distan;            //攻击距离
		public float penetration;         //穿透
		public float ant_penetration;     //反穿透
		public int bullet_num;              //弹夹数量
		public int reload_speed;          //换弹速度
		public float crit_hurt;           //暴击伤害
		public float exp_get;                 //经验获取
		public float euip_drop;               //装备掉落
		public float glod_get;                //金币获取
		public float skill_cd;                  //技能cd
		public float skill_effct_delay;       //技能效果延时
		public float skill_tigger;            //技能触发
		public float skill_effect_anti;       //技能效果抗
		public float tjbq_anti;               //铁甲掊克
		public float wxcfq_anti;              //鞭笑嗔符咒
		public float sdq_anti;                //盛怒衡
		public float jjbq_anti;               //飞机埋
		public float cfq_anti;                //巢粉衣
		public float qjq_anti;                //欺骄气
		public int newstep; //新手引导
		public int love;  //亲密度
		public int honour;// 荣誉点
		public int arena_score; // 竞技分数
		public int arena_rank;  // 竞技场排名
		public int arena_max_num;  // 竞技场最大排名
		/// <summary>
		/// Created with each player, so the nested records and lists are never null on a new
		/// instance.
		/// </summary>
		public PlayerAvatarVo avatarVo = new PlayerAvatarVo();
		public PlayerWeaponVo weaponVo = new PlayerWeaponVo();
		public PlayerAttributeVo attributeVo = new PlayerAttributeVo();
		public List<GoodsInfo> goodsList = new List<GoodsInfo>();
		public List<SkillVo> skillList = new List<SkillVo>();//主角技能列表
		public PlayerBaseVo clone()
		{
			PlayerBaseVo tempPlayer = new PlayerBaseVo();
			return tempPlayer;
		}

		public int gunBodyId;                                                //枪身Id
		public int buttstockId;                                             //枪托Id
		public int finderAdapterId;                                         //枪镜
		public int cartridgeId;                                             //弹夹Id
		public int mufflerId;                                               //消音器
		public int guardTimberId;
		public int saggingId;                                               //挂绳
		public int defCloth;//默认时装id
		/// <summary>
		/// Chosen once when the instance is constructed. UnityEngine.Random.Range with int
		/// arguments excludes the upper bound, so the offset is between 1 and 999.
		/// </summary>
		private int randNum = UnityEngine.Random.Range(1, 1000);
		/// <summary>
		/// The setter adds randNum before storing and the getter subtracts it, so reading returns
		/// the value that was set. With randNum 250, setting 100 stores 350 in _attack and reading
		/// gives 100. The addition is unchecked, so values near int.MaxValue wrap.
		/// </summary>
		public int attack
		{
			get
			{
				return _attack - randNum;
			}
			set
			{
				_attack = value + randNum;
			}
		}

		public int _cloth = 0;
		/// <summary>
		/// A _cloth of 0 means no choice was made, so the getter returns defCloth: _cloth 0 with
		/// defCloth 12 gives 12, and _cloth 5 gives 5. Setting 0 restores the default.
		/// </summary>
		public int Cloth
		{
			get
			{
				if (_cloth == 0)
				{
					return defCloth;
				}
				return _cloth;
			}
			set
			{
				_cloth = value;
			}
		}
		public int xslb;           //新手礼包
		public bool isVip;         //是否为月卡会员

		/// <summary>
		/// Adds attributeVo.attack to the decoded attack property, never to the shifted _attack
		/// field: attributeVo.attack 40 with attack 100 gives 140.
		/// </summary>
		public int allAttack
		{

			get { return attributeVo.attack + attack; }
		}
	}
}
