/*
 * Flat holder for one owned goods row. Its int fields default to 0 and its strings to empty, so an
 * unset field reads as 0 or "" rather than null.
 */
namespace BrateLix.Scene.VO.BackPack
{
	// a goods row of the player (save table goods, read by BaseCommand.PaseGoodsInfo)
	public class GoodsInfo
	{
		public int id, location, type, subtype, goods_id, num, level, hp, mp, attack;
		public int def, hit, dodge, crit, ten, speed, weapon_speed, att_distan, penetration, ant_penetration;
		public int bullet_num, reload_speed, crit_hurt, exp_get, euip_drop, glod_get, skill_cd, skill_effct_delay, skill_tigger, skill_effect_anti;
		public int tjbq_anti, wxcfq_anti, sdq_anti, jjbq_anti, cfq_anti, qjq_anti, star, isUpStar, quality, energy;
		public int stren_num, stren_level, polish_num, exp, max_exp, motility, tired, skillId, ordertype;
		public string name = string.Empty, parts = string.Empty, holes = string.Empty;
		public string polishPro = string.Empty, newPolishPro = string.Empty, randPro = string.Empty;
	}
}
