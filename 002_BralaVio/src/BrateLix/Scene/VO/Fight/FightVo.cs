/*
 * Plain record of one attack: who attacked and from where, their hp and mp, which skill and level
 * was used, the clicked target point and facing, and a HitedVo result for each unit hit.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace BrateLix.Scene.VO.Fight
{
	public class FightVo//攻击信息
	{
		public int type; //释放类型
		public int attackId; //攻击者id
		public int x;//攻击者x位置
		public int y;//攻击者y位置
		public int attackhp;//攻击者hp
		public int attackmp;//攻击者mp
		public int skill;//使用哪个技能
		public int skill_level;//使用哪个技能等级
		public int target_x;//点击目标x
		public int target_y;//点击目标y
		public int target_direct;//点击目标朝向
		public int targetId;//被攻击目标id
		public bool isClient;//是否是本机客户端
		public List<HitedVo> hitedList;//被攻击列表
	}
}
