/*
 * Wraps a character's Animator so game code drives animation through named calls instead of raw
 * parameters. Initialize binds the owner and caches its transform and Animator; only when an
 * Animator exists does it hook OnUpdate and OnFixedUpdate into the owner's delegates. Every state
 * change funnels into the setValue overloads, which do nothing while the Animator or its
 * controller is missing. The isAttack, isMove and isMoveAndFire flags track movement combined with
 * attacking.
 */
using BrateLix.Scene.Characters;
using UnityEngine;

namespace BrateLix.Scene.Animations
{
	/**
	 * 动作控制类
	 */
	public class BaseAnimationCtrl
	{
		protected Character _owner; //角色
		protected Animator _animator;//动作控制
		protected Transform tr;
		/**上一次动作是否攻击*/
		protected bool isMoveAndFire=false;
		
		/**是否移动中*/
		protected bool isMove = false;
		
		/**是否攻击中*/
		protected bool isAttack = false;
		
		public BaseAnimationCtrl()
		{
		}
		
		public BrateLix.Scene.Characters.Character Owner {
			get {
				return _owner;
			}
			set {
				_owner = value;
			}
		}
		
		public Animator Animator
		{
			get
			{
				return _animator;
			}
		}
		
		/// <summary>
		/// 攻击动作是否启用中.
		/// </summary>
		/// <value>
		/// <c>true</c> if attacking; otherwise, <c>false</c>.
		/// </value>
		public virtual bool Attacking {
			set {
				this.isAttack = value;
			}
		}
		
		/// <summary>
		/// 初始化动作
		/// </summary>
		public virtual void Initialize(Character owner)
		{
			_owner = owner;
			tr = owner.transform;
			_animator = _owner.GetComponent<Animator>();	
			if(_animator != null)
			{
				// Nothing removes these handlers, so calling Initialize again on the same owner
				// adds them a second time.
				_owner.OnUpdateDelegate += OnUpdate;
				_owner.OnFixedUpdateDelegate += OnFixedUpdate;
			}
		}
		
		public virtual void ShowAction(int type)
		{
			setValue(BrateLix.Scene.Animations.AnimationName.SHOW_ACTION ,type);
		}
		
		public virtual void OnFixedUpdate()
		{
			
		}
		
		/// <summary>
		/// The float argument selects the SetFloat overload, so speed lands in the float parameter
		/// before the move flag is raised.
		/// </summary>
		public virtual void Move(MOVE_TYPE type, float speed)
		{
			this.setValue(BrateLix.Scene.Animations.AnimationName.MOVE_SPEED, speed);
			this.Move(type);
		}
		
		/// <summary>
		/// isMove is set just before the test, so isMoveAndFire always ends up equal to isAttack.
		/// While attacking, the move flag is raised but moveType is left as it was, skipping the
		/// walk or run choice. Any type other than WALK runs.
		/// </summary>
		public virtual void Move(MOVE_TYPE type)
		{
			this.setValue(BrateLix.Scene.Animations.AnimationName.MOVE, true);
			this.isMove = true;
			if(this.isAttack && this.isMove)
			{
				this.isMoveAndFire = true;
			}
			else 
			{
				this.isMoveAndFire = false;
			}
			if(this.isAttack)return;
			if(type == MOVE_TYPE.WALK)
			{
				this.Walk();
			}
			else
			{
				this.Run();
			}
		}
		
		public virtual void Walk()
		{
			this.setValue(BrateLix.Scene.Animations.AnimationName.MOVE_TYPE, BrateLix.Scene.Animations.AnimationValue.MOVE_TYPE_WALK);
		}
		
		public virtual void Run()
		{
			this.setValue(BrateLix.Scene.Animations.AnimationName.MOVE_TYPE, BrateLix.Scene.Animations.AnimationValue.MOVE_TYPE_RUN);
		}
		
		/// <summary>
		/// 是否正在移动中.
		/// </summary>
		/// <value>
		/// <c>true</c> if moving; otherwise, <c>false</c>.
		/// </value>
		public virtual bool moving
		{
			// Always false at this level, whatever isMove holds.
			get {
				return false;
			}
		}
		
		/// <summary>
		/// Sets the move flag to false and moveType to 0 and clears isMoveAndFire, but leaves
		/// isAttack unchanged.
		/// </summary>
		public virtual void StopMove()
		{
			setValue(BrateLix.Scene.Animations.AnimationName.MOVE, false);
			setValue(BrateLix.Scene.Animations.AnimationName.MOVE_TYPE, BrateLix.Scene.Animations.AnimationValue.MOVE_TYPE_STOP);
			this.isMoveAndFire = false;
			this.isMove = false;
			
		}
		
		public virtual void Attack()
		{
			Attack(BrateLix.Scene.Animations.AnimationValue.MAIN_ATTACK);
		}
		
		/// <summary>
		/// Writes the integer attack parameter only. It does not raise isAttack, which only the
		/// Attacking setter sets and StopAttack clears.
		/// </summary>
		public virtual void Attack(int type)
		{
			setValue(BrateLix.Scene.Animations.AnimationName.ATTACK, type);
		}
		
		public virtual void StopAttack()
		{
			this.isMoveAndFire = false;
			this.isAttack = false;
			setValue(BrateLix.Scene.Animations.AnimationName.ATTACK, BrateLix.Scene.Animations.AnimationValue.STOP_ATTACK);
		}
		
		public virtual void switchWeapon(int type)
		{
			setValue(BrateLix.Scene.Animations.AnimationName.SWITCH_WEAPON,type);
		}
		
		public void SetBool(string name, bool value)
		{
			this.setValue(name, value);
		}
		
		public void SetInteger(string name, int value)
		{
			this.setValue(name, value);
		}

		
		public virtual void OnLateUpdate()
		{
		}
		
		public virtual void OnUpdate()
		{
		}
		
		public virtual void Idle()
		{
		}
		
		
		public virtual void BeginBirth()
		{
			this.setValue(BrateLix.Scene.Animations.AnimationName.BIRTH, true);
		}
		
		public virtual void EndBirth()
		{
			this.setValue(BrateLix.Scene.Animations.AnimationName.BIRTH, false);
		}
		
		public virtual void OnHurt(int type)
		{
			this.setValue(BrateLix.Scene.Animations.AnimationName.HURT, type);
		}
		
		/// <summary>
		/// Resetting to 0 ends the hurt state, the same as OnHurt(0).
		/// </summary>
		public virtual void EndHurt()
		{
			this.setValue(BrateLix.Scene.Animations.AnimationName.HURT, 0);
		}
		
		public virtual void OnDie()
		{
			this.setValue(BrateLix.Scene.Animations.AnimationName.DEATH, true);
		}
		public virtual void OnEndDie()
		{
		}
		
		/// <summary>
		/// C# picks the overload from the argument's static type: float goes to SetFloat, bool to
		/// SetBool, int to SetInteger. The declared type of the value passed must therefore match
		/// the parameter's type in the controller.
		/// </summary>
		protected void setValue(string name, float value)
		{
			if(_animator != null && _animator.runtimeAnimatorController != null)
			{
				_animator.SetFloat(name, value);
			}
		}
		
		protected void setValue(string name, bool value)
		{
			if(_animator != null && _animator.runtimeAnimatorController != null)
			{
				_animator.SetBool(name, value);
			}
		}
		
		protected void setValue(string name, int value)
		{
			if(_animator != null && _animator.runtimeAnimatorController != null)
			{
				_animator.SetInteger(name, value);
			}
		}
		
		/// <summary>
		/// With no controller bound these getters return 0 or false, so a caller cannot tell a
		/// missing Animator from a real zero.
		/// </summary>
		protected float getFloatValue(string name)
		{
			if(_animator == null || _animator.runtimeAnimatorController == null)
			{
				return 0;
			}
			return _animator.GetFloat(name);
		}
		
		protected bool getBoolValue(string name)
		{
			if(_animator == null || _animator.runtimeAnimatorController == null)
			{
				return false;
			}
			return _animator.GetBool(name);
		}
		
		protected int getIntegerValue(string name)
		{
			if(_animator == null || _animator.runtimeAnimatorController == null)
			{
				return 0;
			}
			return _animator.GetInteger(name);
		}
	}
	
	
}
