/*
 * An attack buff pickup of drop type 2 that spins 5 degrees each frame. Its rising particle starts
 * after the drop delay. When touched, it shows a burst effect and plays sound 1121, and the base
 * class removes it.
 */
namespace BralaVio.FightCorpse.Scene.Drop{
	using UnityEngine;
	
	using BrateLix.Resources;
	using BrateLix.Scene.Characters;

	using BralaVio.FightCorpse.Common;
	using BralaVio.FightCorpse.VO.drop;
	using BralaVio.FightCorpse.HUD.Windows;
	using BralaVio.FightCorpse.Audio;

	
	public class ActItem : DropItem {
		private GameObject buff;
		public ActItem() : base() {}
		
		void Update () {
			transform.Rotate(0,5,0);
		}

		void Awake() {
			// Registers this object in DropItemType if absent, as DropItem does.
			if(GetComponent<DropItemType>()==null){
				gameObject.AddComponent<DropItemType>().classType=this;
			}
			SetParticle("GJbuff/shangsheng");
		}
		
		public override int type { get { return 2; }}

		public override int count {
			get {
				if(vo!=null){
					// vo.num is a percentage of the player's attack, truncated. For example, num
					// 10 and attack 350 give 35.
					return (int)(vo.num*RoleManager.Instance.roleBaseInfo.attack*0.01f);
				}
				return 0;
			}
		}
		public override void OnTouch (Vector3 vet3)
		{
			buff = EffectManager.Instance.ShowEffect(vet3,"GJbuffbz");
            AudioManager.Instance.PlaySound(SoundsManager.Instance.GetAudioVoById(1121), buff);

            base.OnTouch(vet3);
		}
	}
}
