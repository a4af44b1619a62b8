/*
 * Names of Animator parameters that BaseAnimationCtrl passes to SetBool, SetInteger and SetFloat.
 * Each string must equal a parameter name in the character's animator controller, or setting it
 * drives nothing.
 */
namespace BrateLix.Scene.Animations
{
	/// <summary>
	/// 动作名称 有依赖
	/// </summary>
	public class AnimationName
	{
		/// <summary>
		/// 移动和站立
		/// </summary>
		public const string MOVE = "move";

		/// <summary>
		/// 移动速度
		/// </summary>
		public const string MOVE_SPEED = "movespeed";

		/// <summary>
		/// 移动方式：值参考AnimationValue类
		/// </summary>
		public const string MOVE_TYPE = "moveType";

		/// <summary>
		/// 转身 叠加动作
		/// </summary>
		public const string MOVE_DIR = "attackDir";

		/// <summary>
		/// 进攻动作
		/// </summary>
		public const string ATTACK = "attack";

		/// <summary>
		/// 切换武器
		/// </summary>
		public const string SWITCH_WEAPON = "switchWeapon";

		/// <summary>
		/// 播放进攻动画的类型:数据值
		/// </summary>
		public const string ATTACK_TYPE = "attackType";

		/// <summary>
		/// 受伤.
		/// </summary>
		public const string HURT = "hurt";

		/// <summary>
		/// adce_guard,adce_guard2,bosman_guard,bosman_guard2
		/// run,walk,fall 
		/// die,die2,
		/// showAction,showAction2,showAction3,showAction9
		/// up,down
		/// idle1,idle2
		/// hurt1,hurt2,hurt3,hurt5 hurt7
		/// get1,get2,
		/// bird1,bird2,
		/// attack1,attack2,attack3,attack4.
		/// </summary>
		public const string CHANGECLIP = "changeClip";
		/// <summary>
		/// 出生.
		/// </summary>
		public const string BIRTH = "bird";
		
		/// <summary>
		/// 死亡
		/// </summary>
		public const string DEATH = "die";
		
		/// <summary>
		/// BaseAnimationCtrl never sets SPAWN; its birth methods set BIRTH, whose value is "bird".
		/// </summary>
		public const string SPAWN = "spawn";

		/// <summary>
		/// 模型演示动作，如出生，拾取等.
		/// </summary>
		public const string SHOW_ACTION = "showAction";
	}
}
