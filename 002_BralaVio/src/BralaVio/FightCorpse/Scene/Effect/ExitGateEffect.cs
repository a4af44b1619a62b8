namespace BralaVio.FightCorpse.Scene.Effect{

	using UnityEngine;

	/// <summary>
	/// Makes sure the object has a trigger BoxCollider, and calls OnHitExitGateDelegateEvent when a
	/// collider tagged "Player" enters it. When no handler is set, nothing happens.
	/// </summary>
	public class ExitGateEffect : MonoBehaviour{
		public OnHitExitGateDelegateEvent OnHitExitGateDelegateEvent;
		public ExitGateEffect () : base () {}
		void Awake () {
			//添加碰撞触发器
			BoxCollider box=GetComponent<BoxCollider>();
			if(box==null){
				box=this.gameObject.AddComponent<BoxCollider>();
			}
			box.isTrigger=true;
		}
		public void OnTriggerEnter(Collider other){
			if(other.tag=="Player"){
				if(OnHitExitGateDelegateEvent != null)
					this.OnHitExitGateDelegateEvent.Invoke();
			}
		}
	}
}
