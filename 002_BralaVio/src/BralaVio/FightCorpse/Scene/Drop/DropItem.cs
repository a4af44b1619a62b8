using UnityEngine;
using BrateLix.Resources;
using BrateLix.Scene.Characters;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.VO.drop;
namespace BralaVio.FightCorpse.Scene.Drop {
	/// <summary>
	/// Base for every pickup. It holds the item and drop data plus the id DropManager uses,
	/// registers itself in DropItemType, reports type 1 and a count of vo.num by default, and asks
	/// DropManager to remove it when touched.
	/// </summary>
	public class DropItem : MonoBehaviour {
		/// <summary>
		/// Equals the 0.8-second fall tween in PropsCharacter, so the particle starts as the item
		/// lands.
		/// </summary>
		protected const float DROPTIME=0.8f;
		//掉落物信息
		protected ItemVO vo;
		protected DropVO _dropVo;
		protected ParticleSystem particle;
		public int id;
		public DropItem():base(){}

		private void Awake(){
			if(GetComponent<DropItemType>()==null){
				gameObject.AddComponent<DropItemType>().classType=this;
			}
		}

		protected virtual void SetParticle (string name) {
			// The named child must exist, or FindChild returns null and this line fails. The
			// particle is stopped and cleared so it shows only after DROPTIME.
			particle=(transform.FindChild(name) as Transform).gameObject.particleSystem;
			if(particle){
				particle.Stop();
				particle.Clear();
				Invoke("PlayParticle",DROPTIME);
			}
		}
		
		public virtual int type { get { return 1; }}
		
		public virtual int count{
			get {
				if(vo!=null){
					return vo.num;
				}
				// With no item data the count is 0.
				return 0;
			}
		}
		
		public virtual DropVO dropVo{
			get{ return _dropVo; }
			set{_dropVo=value;}
		}
		
		public virtual ItemVO itemVo{
			get{ return vo; }
			set{vo=value;}
		}
		
		protected virtual void PlayParticle(){
			if(particle)
				particle.Play();
		}
		
		public virtual void OnTouch (Vector3 vet3)
		{
			DropManager.Instance.RemoveDropItem(id);
		}
	}
}
