/*
 * Drives a player character run by an AI controller in the fight scene. Setting its data adds
 * passive skills and copies six resistance values. Start sorts the player's enabled skills into
 * active and passive lists and reads the weapon setup from the gun's goods data. An attack request
 * either casts a random active skill whose cooldown has ended or fires the weapon. Firing is
 * throttled by the weapon speed and starts a reload when the clip is empty. Movement goes through
 * a NavMeshAgent, and death locks the AI controller and reports to the current scene.
 */
using UnityEngine;
using System.Collections.Generic;
using BralaVio.FightCorpse.Common;
using BrateLix.Scene.Skill;
using BrateLix.Scene.VO.Player;
using BrateLix.Scene.VO.Fight;
using BralaVio.FightCorpse.Scene.Animations.Player;
using BrateLix.Scene.Characters;
using BralaVio.FightCorpse.Scene.State;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.VO.BackPack;

namespace BralaVio.FightCorpse.Scene.Characters.OtherPlayer
{
	public class OtherPlayerCharacter:BrateLix.Scene.Characters.Character
	{
		private PlayerBaseVo _playerVo;
		public BaseAIController playerAIController;
		private int weaponSkillId;
		private Vector3 weaponPos;
		private Vector3 firePos;
		private bool isChangeClip = false;
		private int changeActId;
		private float _fireTime = 0;
		private int weaponType;
		private float _bulletSpeed;
		private bool shutting = false;
		private NavMeshAgent navMeshAgent;
		private List<InUseSkill> tempList = new List<InUseSkill>();
		List<InUseSkill> ZDSkillList = new List<InUseSkill> ();
		List<BrateLix.Scene.VO.Skill.SkillVo> BDSkillList = new List<BrateLix.Scene.VO.Skill.SkillVo> ();
		public override BrateLix.Scene.VO.LiveThingVo DataVo {
			get {
				return base._dataVo;
			}
			// The value must be a PlayerBaseVo because it is cast after base assignment; the six
			// specific anti fields are copied into the generic anti_1 to anti_6 slots.
			set {
				base.DataVo=value;
				if(_dataVo!=null){
					PlayerBaseVo data=(PlayerBaseVo)_dataVo;

					_dataVo.AddPassiveSkill(SkillManager.Instance.bdSkills());
	
					_dataVo.anti_1=data.tjbq_anti;
					_dataVo.anti_2=data.wxcfq_anti;
					_dataVo.anti_3=data.sdq_anti;
					_dataVo.anti_4=data.qjq_anti;
					_dataVo.anti_5=data.jjbq_anti;
					_dataVo.anti_6=data.cfq_anti;
				}
			}
		}
		
		public override float moveSpeed {
			get {
				return ((PlayerBaseVo)_dataVo).speed;
			}
		}

		public override void Awake ()
		{
			// The controller is created and initialized before base.Awake runs, so it already
			// exists during base setup.
			_animationContrl = new PlayerAnimationCtrl();
			_animationContrl.Initialize(this);

			base.Awake ();
		}
		

		
		public override void Start ()
		{
			_playerVo =((PlayerBaseVo)_dataVo);
			_dataVo.LType=BrateLix.Scene.VO.LiveThingType.OtherPlayer;
			navMeshAgent = GetComponent<NavMeshAgent>();
			// Speed, acceleration and turning are set only on an agent added here; an agent
			// already on the object keeps its own settings.
			if(navMeshAgent == null)
			{			
				navMeshAgent = gameObject.AddComponent<NavMeshAgent>();
				navMeshAgent.stoppingDistance = 0f;
				navMeshAgent.speed = moveSpeed;
				navMeshAgent.angularSpeed = 360;
				navMeshAgent.acceleration = 80;
			}
			// Clearing first keeps a repeated Start from duplicating entries; only skills with
			// status 1 are kept, acttype 1 as active skills with cooldown tracking and all others
			// as passives.
			ZDSkillList.Clear();
			BDSkillList.Clear();
			foreach (BrateLix.Scene.VO.Skill.SkillVo skillVo in _playerVo.skillList) {
				if(skillVo.status==1){
					if(skillVo.acttype==1){
						InUseSkill inUseSkill=new InUseSkill();
						inUseSkill.skillVo=skillVo;
						ZDSkillList.Add(inUseSkill);
					}else{
						BDSkillList.Add(skillVo);
					}
				}
			}
			
			GoodsBasic gun=(GoodsBasic)GoodsListManage.Instance.getBasicGood(_playerVo.gunBodyId);
			// The gun's subtype selects the weapon skill id and the reload action id.
			this.weaponType=gun.subtype;
			WeaponTypeVO weapon = Type2SkillIdManager.Instance.GetVOByType(weaponType);	
			weaponSkillId = weapon.skillid;
			changeActId = weapon.changeClipId;
			_bulletSpeed = _playerVo.weapon_speed;
			// Muzzle positions come from the gun body part and are replaced by the muffler part
			// when a muffler id is set and found.
			BralaVio.FightCorpse.VO.Goods.PartVO part = gun.GetPartById(_playerVo.gunBodyId);
			if(part != null){
				weaponPos = part.holePos;
				firePos = part.firePos;
			}
			if(_playerVo.mufflerId!=0){
				part = gun.GetPartById(_playerVo.mufflerId);
				if (part != null) {
					weaponPos = part.holePos;
					firePos = part.firePos;
				}
			}
			
			gunTrans = transform.FindChild("B_root/Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 Spine1/Bip001 Neck/Bip001 R Clavicle/Bip001 R UpperArm/Bip001 R Forearm/Bip001 R Hand/B_gun");
			// Clip size is base bullets plus attribute bullets; ResetClip then fills the current
			// clip to that total.
			_currentWeapon.TotalBullet = _playerVo.bullet_num+_playerVo.attributeVo.bullet_num;
			ResetClip();
			base.Start();
			
			// Set after base.Start so physics does not move the body while the nav agent does.
			rigidbody.isKinematic = true;
		}

		public override void DoMove (Vector3 target)
		{
			// Move requests are ignored while a skill is playing.
			if(!_skillAct.playing){
				StopAttack();
				isInFire = false;
				_animationContrl.Move(BrateLix.Scene.Animations.MOVE_TYPE.RUN);		
				navMeshAgent.SetDestination(target);
			}
		}
		
		public override void StopMove ()
		{
			if (navMeshAgent != null && navMeshAgent.enabled){
				navMeshAgent.acceleration = 80.0f;
				navMeshAgent.Stop();
				_animationContrl.StopMove();
			}
		}
		
		public override void DoAttack ()
		{
			if (!_skillAct.playing){
				StopMove();
				_animationContrl.Attacking = true;
				tempList.Clear();
				foreach (InUseSkill skillVo in ZDSkillList) {
					// expriedTime is the time a skill's cooldown ends; only skills past it can be
					// chosen.
					if(Time.time>skillVo.expriedTime){
						tempList.Add(skillVo);
					}
				}
				if(tempList.Count>0){
					// The int Range upper bound is exclusive, so with 3 ready skills i is 0, 1 or
					// 2.
					int i=UnityEngine.Random.Range(0,tempList.Count);
					if(i>=tempList.Count){
						i=tempList.Count-1;
					}
					InUseSkill skillVo=tempList[i];
					StopAttack();	
					// With Time.time 10 and cd 5, this skill is ready again after 15.
					skillVo.expriedTime=Time.time+skillVo.skillVo.levelVo().cd;
					
					isInFire = true;
					_skillAct.playing=true;
					_skillAct.UseSkill(skillVo.skillVo.skill_id);
					return;
				}
			}
		
			// Firing runs when nothing is playing or when the playing skill is the weapon's own
			// shot.
			if(!_skillAct.playing||_skillAct.SkillID==weaponSkillId){
				DoFire();
			}
			
		}

		
		private void DoFire ()
		{
			// While a reload is pending, no shot is fired until ResetClip clears the flag.
			if(isChangeClip){
				return;
			}
			
			if(!_skillAct.playing||isInFire){
				if(_currentWeapon.CurBullet==0){
					_animationContrl.Attacking = true;
					isChangeClip = true;
					
					_skillAct.Stop();
					_skillAct.ChangeClip(changeActId);
				}else{
					// Subtype 101 fires only when no action is playing; other weapons fire
					// regardless.
					if(weaponType==101){
						shutting=!_skillAct.playing;
					}else{
						shutting=true;
					}
					// _bulletSpeed is the minimum gap in seconds: with 0.2 and a last shot at 3.0,
					// the next shot comes at 3.2 or later.
					if (shutting&&_bulletSpeed<=Time.time-_fireTime){
						_fireTime = Time.time;
						_animationContrl.Attacking = true;
						isInFire = true;
						_skillAct.UseAction(weaponSkillId,weaponPos,firePos,_animationContrl.moving);
					}
				}
			}	
		}
		
		public override void ResetClip ()
		{
			base.ResetClip ();
			
			_currentWeapon.CurBullet = _currentWeapon.TotalBullet;
			isChangeClip = false;
			isInFire = false;
			_animationContrl.Attacking = false;
		}

		public override void StopAttack ()
		{
			// Stopping during a reload finishes it at once by refilling the clip.
			if(isChangeClip){
				ResetClip();
			}
			StopFire ();
		}
		
		public override void CurBullet(){
			// Takes one bullet from the current clip.
			_currentWeapon.CurBullet -= 1;
		}
		
		protected override void StopFire ()
		{
			base.StopFire ();
			isInFire = false;
			isChangeClip = false;	
			_animationContrl.StopMove();
			_animationContrl.StopAttack();
		}
		
		/******************* 死亡 *******************/
		public override void OnDie()
		{
			// The collider is turned off before the stop, lock and death steps.
			CapsuleCollider c= GetComponent<CapsuleCollider>();
			if(c!=null){
				c.enabled = false;
			}
			this.StopAttack();
			
			playerAIController.Lock();
			base.OnDie ();
			_animationContrl.OnDie();
			BrateLix.Scene.SceneManager.Instance.CurrentSence.OnPlayerDeath (this.Id);
		}
		
		public override void Destroy()
		{
			// The character is removed from the shared list before base destruction.
			BaseAIController.monsterList.Remove(this);
			base.Destroy();
		}

	}
}
