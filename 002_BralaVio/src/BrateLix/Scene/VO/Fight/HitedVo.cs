/*
 * Plain record of what happened to one unit hit by an attack: the result type, its position, hp
 * and mp after the hit, the amounts lost, the knockback point, its facing, and the pause and crit
 * flags.
 */
namespace BrateLix.Scene.VO.Fight
{
	public class HitedVo//被攻击信息
	{
		public int type; //攻击结果0正常，1闪避，2免疫，3反伤
		public int hitedId;	//被攻击者id
		public int x;//被攻击者x位置
		public int y;//被攻击者y位置
		public int hitedhp;//被攻击者hp
		public int hitedmp;//被攻击者mp
		public int damage;//损失的hp
		public int mpDamage;//损失的mp
		public int hited_x;//被击飞x坐标
		public int hited_y;//被击飞y坐标
		public bool hurtStop;//受击是否停顿
		public int hitState;//受击方当前动作（被打趴下动作）
		public int hitDir;//受击方朝向
		public bool isBaoji;//是否暴击
	}
}
