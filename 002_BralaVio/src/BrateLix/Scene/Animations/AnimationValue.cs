namespace BrateLix.Scene.Animations
{
	/// <summary>
	/// 动作数据值
	/// </summary>
	public class AnimationValue
	{
		#region 移动属性
		/// <summary>
		/// 移动板尔
		/// </summary>
		public const bool MOVE = true;
		
		/// <summary>
		/// 停止移动
		/// </summary>
		public const bool STOP_MOVE = false;
		/// <summary>
		/// 移动方式:走路
		/// </summary>
		public const int MOVE_TYPE_WALK = 1;
		
		/// <summary>
		/// 移动方式:跑路
		/// </summary>
		public const int MOVE_TYPE_RUN = 2;
		
		/// <summary>
		/// 停止移动（站立）
		/// </summary>
		public const int MOVE_TYPE_STOP = 0;

		/// <summary>
		/// 带有攻击属性的移动
		/// </summary>
		public const float MOVE_TYPE_WALK_AND_FIRE = 2;
		
		#endregion
		
		#region 攻击属性
		/// <summary>
		/// 枪械攻击
		/// </summary>
		public const int MAIN_ATTACK = 1;
		/// <summary>
		/// 停止攻击
		/// </summary>
		public const int STOP_ATTACK = 0;
		
		/// <summary>
		/// 切换主武器
		/// </summary>
		public const int SWITCH_MAIN_WEAPON = 20;
		
		/// <summary>
		/// 切换副手武器
		/// </summary>
		public const int SWITCH_SUB_WEAPON = 21;
		#endregion
		
		#region 攻击属性 1-4
		/// <summary>
		/// 默认攻击动作值.
		/// </summary>
		public const float DEFAULT_ATTACK = 1;
		/// <summary>
		/// 漏扫攻击.
		/// </summary>
		public const float ATTACK_2 = 2;
		/// <summary>
		/// 下划铲攻击.
		/// </summary>
		public const float ATTACK_3 = 3;
		/// <summary>
		/// 纳米拳头攻击.
		/// </summary>
		public const float ATTACK_4 = 4;
		
		/// <summary>
		/// 冰冻宠物攻击.
		/// </summary>
		public const int ATTACK_10 = 10;

		#endregion 
		
		#region 死亡状态
		/// <summary>
		/// 死亡动画
		/// </summary>
		public const bool DEATH = true;
		#endregion
		
		#region 出生状态
		/// <summary>
		/// 出生动画
		/// </summary>
		public const bool BIRTH = true;
		#endregion
	}
}
