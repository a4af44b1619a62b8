/*
 * A breakable prop that reacts to damage, drops loot and removes itself. When DataVo is assigned,
 * the prop takes three hit ids from the MonsterVo. Start attaches a PropsHit and a BaseAct
 * component, and OnBleed drives them by the hp the server reports. At zero hp, OnDie disables the
 * collider, spawns one drop, moves the object to the "DH" layer and destroys it two seconds later.
 */
namespace BralaVio.FightCorpse.Scene.Characters.Props{
	using UnityEngine;

	using BrateLix.Scene.Characters;

	using BralaVio.FightCorpse.Common;

	using BralaVio.FightCorpse.Scene.Skill;
	using BralaVio.FightCorpse.Utils;
	using BralaVio.FightCorpse.VO.drop;
	
	using BrateLix.Resources;
	using BrateLix.HUD;
	using BrateLix.Scene;
	using BrateLix.Scene.VO;
	using BrateLix.Scene.VO.Fight;
	public class PropsCharacter : Character {
		/// <summary>
		/// sHitID is used at half health or more, bHitID below half health, and dHitID once at
		/// death.
		/// </summary>
		private int sHitID=0;
		private int bHitID=0;
		private int dHitID=0;
		private bool isDead=false;

		public PropsCharacter():base(){}

		public override void Awake ()
		{
			CreateFire();
		}
		public override void Start()
		{
			_skillHit = gameObject.AddComponent<PropsHit>();
			_skillAct = gameObject.AddComponent<BaseAct>();
		}
		public override LiveThingVo DataVo { 
			get { 
				return _dataVo; 
			}
			set { 
				_dataVo = value;
				if(_dataVo!=null){
					_dataVo.character=this;
					// bHitID is always the id after dieHitId. For example, dieHitId 500 gives
					// sHitID 500 and bHitID 501.
					sHitID=(_dataVo as MonsterVo).dieHitId;
					bHitID=sHitID+1;
					dHitID=(_dataVo as MonsterVo).critHitId;
				}
			}
		}
		
		public override void OnBleed(HitedVo hitedVo, bool isPlayer)
		{
			if(_dataVo==null || hitedVo==null){
				return;
			}
			// The hp shown is replaced by the server's value, not reduced locally.
			_dataVo.hp=hitedVo.hitedhp;
			if(_dataVo.hp<=0){
				// isDead makes the death action, the drop and the scheduled destroy happen once,
				// even if later hits also report zero hp.
				if(!isDead){
					isDead=true;
					_skillHit.Stop();
					//播放死亡动作
					_skillAct.UseSkill(dHitID);
					OnDie();
				}
			}
			else if(_dataVo.hp>=(int)(_dataVo.maxHp*0.5f)){
				_skillHit.JustHit(sHitID);
			}
			else{
				_skillHit.JustHit(bHitID);
			}
		}
		public override void OnDie()
		{
			if(collider!=null){
				collider.enabled=false;
			}
			drop();
			NGUITools.SetLayer(gameObject,LayerMask.NameToLayer("DH"));
			// Invoke calls the overridden Destroy by name after 2 seconds.
			Invoke("Destroy",2f);
		}
		
		public override void Destroy()
		{	
			_skillHit = null;
			_dataVo = null;
			Destroy(this.gameObject);
		}

		
		private void drop(){
			// The drop comes from DropManager's current dropId. When no item is rolled, nothing is
			// shown.
			ItemVO itemVo = DropUtils.DropItem(DropManager.Instance.GetDropVOById(DropManager.Instance.dropId));
			if(itemVo!=null){
				showEffect(itemVo);
			}
		}

		private void showEffect(ItemVO itemVo){
			GameObject act =  ResourcesManager.Instance.InstantiateDrop(itemVo.modelId,transform.position);
			if(act!=null){
				DropManager.Instance.AddDropItem(act, itemVo);
				// The item rises to y=1 and then y=2, and lands at y=0 above the prop's x and z
				// over 0.8 seconds.
				iTween.MoveTo(act,iTween.Hash("path",GetPath(transform.position),"time",.8f,"easetype",iTween.EaseType.linear));
			}
		}
		
		private Vector3[] GetPath(Vector3 vet3){
			Vector3[] path = new Vector3[3];
			path[0] = new Vector3(vet3.x,1f,vet3.z);
			path[1] = new Vector3(vet3.x,2f,vet3.z);
			path[2] = new Vector3(vet3.x,0f,vet3.z);
			return path;
		}
	}
}
