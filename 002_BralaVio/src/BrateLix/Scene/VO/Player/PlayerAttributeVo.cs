/*
 * Plain set of player attribute numbers: hp and combat stats such as defence, hit, dodge, crit and
 * toughness, speed and attack, weapon and reload values, gain rates, skill modifiers, six named
 * resistances, and intimacy. PlayerBaseVo keeps one of these in attributeVo and adds its attack to
 * the player's own in allAttack.
 */
namespace BrateLix.Scene.VO.Player
{
	public class PlayerAttributeVo
	{
		public int hp;                 //血量
		public int tried;               //体魄
		public int def;               //防御
		public int hit;              //命中
		public int dodge;                 //闪避
		public int crit;                  //暴击
		public int ten;               //坚韧
		public int speed;                 //速度
		public int attack;                //战力
		public int weapon_speed;              //攻速
		public int att_distan;            //攻击距离
		public float penetration;         //穿透
		public float ant_penetration;     //反穿透
		public int bullet_num;              //弹夹数量
		public int reload_speed;          //换弹速度
		public float crit_hurt;           //暴击伤害
		public float exp_get;                 //经验获取
		public float euip_drop;               //装备掉落
		public float glod_get;                //金币获取
		public int skill_cd;                  //技能cd
		public float skill_effct_delay;       //技能效果延时
		public float skill_tigger;            //技能触发
		public float skill_effect_anti;       //技能效果抗
		public float tjbq_anti;               //铁甲掊克
		public float wxcfq_anti;              //鞭笑嗔符咒
		public float sdq_anti;                //盛怒衡
		public float jjbq_anti;               //飞机埋
		public float cfq_anti;                //巢粉衣
		public float qjq_anti;                //欺骄气
		public int love;  // 亲密度
	}
}
