/*
 * Picks which of four directional walk animations best matches the player's measured local motion
 * while moving and firing, and writes its walkType into the animator's moveType value. Initialize
 * builds the four references, each at speed 6 along a local axis. OnFixedUpdate measures local
 * velocity, heading and footsteps while isMove holds, OnUpdate picks the best reference, and
 * Attack sets the isMoveAndFire flag that gates the choice.
 */
using UnityEngine;
using BralaVio.FightCorpse.Audio;
using BrateLix.Net.Command;

namespace BralaVio.FightCorpse.Scene.Animations.Player
{
	public class WalkAnimation
	{
		public int walkType;
		public Vector3 velocity;
		[HideInInspector]
		public float weight;
		[HideInInspector]
		public bool currentBest;
		[HideInInspector]
		public float speed;
		[HideInInspector]
		public float angle;
		
		public WalkAnimation ()
		{
		}
		public void Init ()
		{
			velocity.y = 0;
			speed = velocity.magnitude;
			angle = PlayerAnimationCtrl.HorizontalAngle (velocity);
		}
	}
	public class PlayerAnimationCtrl : BrateLix.Scene.Animations.BaseAnimationCtrl
	{
		private Transform upperBodyBone ;
		private Transform rootBone ;
		int lastDir;
		WalkAnimation bestAnimation;
		WalkAnimation[] moveAnimations;
		private float speed ;
		private float angle;
		Transform shoeTr;
		float lastFootStep;

		private Vector3 lastPosition = Vector3.zero;
		private Vector3 velocity = Vector3.zero;
		private Vector3 localVelocity = Vector3.zero;

		public PlayerAnimationCtrl()
		{
		}

		#region implemented abstract members of BaseAnimationCtrl

		public override void Initialize (BrateLix.Scene.Characters.Character owner)
		{
			base.Initialize (owner);
			// Array order matters for ties: OnUpdate replaces the best only on a strictly lower
			// score, so an earlier entry wins an exact tie when neither entry is the current best.
			this.moveAnimations = new WalkAnimation[4];

			WalkAnimation tmpForwardAnimation = new WalkAnimation();
			tmpForwardAnimation.walkType = 3;
			tmpForwardAnimation.velocity = new Vector3(0f,0f,6f);
			this.moveAnimations[0] = tmpForwardAnimation;
			
			WalkAnimation tmpBackwardAnimation = new WalkAnimation();
			tmpBackwardAnimation.walkType = 5;
			tmpBackwardAnimation.velocity = new Vector3(0f,0f,-6f);
			this.moveAnimations[1] = tmpBackwardAnimation;  
			
			WalkAnimation tmpRightAnimation = new WalkAnimation();
			tmpRightAnimation.walkType = 4;
			tmpRightAnimation.velocity = new Vector3(6f,0f,0f);
			this.moveAnimations[2] = tmpRightAnimation;
			
			WalkAnimation tmpLeftAnimation = new WalkAnimation();
			tmpLeftAnimation.walkType = 6;
			tmpLeftAnimation.velocity = new Vector3(-6f,0f,0f);
			this.moveAnimations[3] = tmpLeftAnimation;
			// Seeding lastPosition keeps the first measured velocity from spanning the distance
			// from the world origin.
			lastPosition = tr.position;
			foreach ( WalkAnimation animation2 in this.moveAnimations)
			{
				animation2.Init();
			}
			// The foot child is the object that CheckMoveType plays footstep sounds on.
			shoeTr = tr.FindChild("foot") ;
		}

		public override void OnFixedUpdate ()
		{
			base.OnFixedUpdate ();
			if (isMove) {
				CheckMoveType();
			}
			// Outside move-and-fire the speed is zeroed, so OnUpdate stops choosing and stops
			// setting moveType.
			if (!isMoveAndFire) {
				speed = 0;
			}
		}
		public override void OnUpdate ()
		{
			base.OnUpdate ();
			if (isMoveAndFire && speed >0) {
				float num2 = float.PositiveInfinity;
				foreach (WalkAnimation animation2 in this.moveAnimations) {
					float f = Mathf.Abs (Mathf.DeltaAngle (this.angle, animation2.angle));
					float num4 = Mathf.Abs ((float)(this.speed - animation2.speed));
					float num5 = f + num4;
					// The current best gets a 10% lower score, so near-ties keep it. For a local
					// velocity of (4,0,4), speed is 5.66 and angle is 45. Forward and right both
					// score 45 + 0.34 = 45.34, and backward and left score 135.34, so whichever of
					// forward or right is current stays, at 40.8.
					if (animation2 == this.bestAnimation) {
						num5 *= 0.9f;
					}
					if (num5 < num2) {
						this.bestAnimation = animation2;
						num2 = num5;
					}
				}
				this.setValue ("moveType", bestAnimation.walkType);
			}  
		}
		
		private void CheckMoveType ()
		{
			velocity = (tr.position - lastPosition) / Time.deltaTime;
			localVelocity = tr.InverseTransformDirection (velocity);
			localVelocity.y = 0f;
			speed = localVelocity.magnitude;
			angle = HorizontalAngle (localVelocity);
			lastPosition = tr.position;
			// A footstep sound plays at most every 0.35 s of game time while any motion is
			// measured.
			if(speed > 0 && Time.time > lastFootStep+0.35){
				lastFootStep = Time.time;
				AudioManager.Instance.PlaySound(SoundsManager.Instance.GetAudioVoById(1106),shoeTr.gameObject);
			}
		}
		public override bool moving {
			get {
				return isMove;
			}
		}
		#endregion
		#region implemented abstract members of BaseAnimationCtrl

		public static float HorizontalAngle (Vector3 direction)
		{
			return Mathf.Atan2 (direction.x, direction.z) * Mathf.Rad2Deg;
		}
		
		#endregion
		#region implemented abstract members of BaseAnimationCtrl
		public override void Attack (int type)
		{
			// A type 1 attack while standing sends 10 instead. Any non-zero type while the
			// animator's move flag is set turns on move-and-fire; type 0, or no move flag, clears
			// it.
			if (type == 1 && !isMove) {
				setValue ("attack", 10);
			} else {
				setValue ("attack", type);
			}			
			
			if (type != 0 && getBoolValue ("move")) {
				isMoveAndFire = true;
				isAttack = true;
			} else {
				isMoveAndFire = false;
				isAttack = false;
			}
		}
		#endregion
		
	}
	[System.Serializable]
	public class MoveAnimation
	{
		public AnimationClip clip;
		public Vector3 velocity;
		[HideInInspector]
		public float weight;
		[HideInInspector]
		public bool currentBest;
		[HideInInspector]
		public float speed;
		[HideInInspector]
		public float angle;
		
		public MoveAnimation ()
		{
		}
		public void Init ()
		{
			velocity.y = 0;
			speed = velocity.magnitude;
			angle = PlayerAnimationCtrl.HorizontalAngle (velocity);
		}
	}
}
