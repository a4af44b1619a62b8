/*
 * A kinematic bullet that flies straight and disposes itself either at its range, showing a
 * ground-hit effect, or on touching a collider other than its owner, bullets or dead objects. Both
 * enter and exit trigger events lead to OnTrigger. OnTrigger picks an effect by the other
 * collider's tag, applies the FightCalculate result to any character found, and disposes.
 */
using UnityEngine;
using BralaVio.FightCorpse.Scene.Flight;
using BrateLix.Scene.Characters;
using BrateLix.Net.Command;
using BrateLix.Scene.VO.Fight;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.Scene.Characters;
using BralaVio.FightCorpse.Audio;
using BrateLix.Scene;
using BralaVio.FightCorpse;

namespace BralaVio.FightCorpse.Scene.Action
{
	public class SimpleBullet : BaseActItem
	{
		protected Character character;
		private Vector3 startPos;
		bool isTouch;
		public SimpleBullet ()
		{
		}
		#region implemented abstract members of PoolItem
		
		protected override void OnStart ()
		{
			startPos = transform.position;
			//子弹挂载在玩家身上，设置本地坐标和法向量后
			//rigid使用world坐标系而导致子弹位置错误
			if (rigidbody == null) {
				gameObject.AddComponent<Rigidbody> ();
			}
			rigidbody.useGravity = false;
			rigidbody.isKinematic = true;
			
			
			base.OnStart ();
			
		}
		
		#endregion
		
		#region implemented abstract members of Action
		
		private void FixedUpdate ()
		{
			transform.Translate (Vector3.forward * speed * Time.deltaTime);
			// Inside FixedUpdate, Time.deltaTime is the fixed step. At speed 20 and a 0.02 s step
			// the bullet moves 0.4 per call, so a range of 10 is reached after 25 calls.
			if (Vector3.Distance (startPos, transform.position) >= range) {
				EffectManager.Instance.ShowEffect (transform.position, "dimianzhongdan", transform.forward);
				Dispose ();
			}	

		}
		
		protected virtual void OnTriggerEnter (Collider other)
		{
			isTouch = true;
			OnTrigger(other);
		}
		protected virtual void OnTriggerExit (Collider other)
		{	
			// Exits are handled only while no enter has been seen, so a collider that was already
			// entered is not processed a second time through its exit.
			if(isTouch)return;
			OnTrigger(other);
		}
		/// <summary>
		/// 触发
		/// </summary>
		/// <param name="other">Other.</param>
		protected virtual void OnTrigger(Collider other){
			if (other.tag != ownerTag && other.tag != "Bullet" && other.tag != "Death") {
				if (other.tag != "Props") {
					if (other.tag == enmenyTag) {
						EffectManager.Instance.ShowEffect (transform.position, "guaiwuzhongdan", transform.forward);
					} else {
						EffectManager.Instance.ShowEffect (transform.position, "fangwuzhongdan", transform.forward);
					}
				}
				character = GetTargetCharacter (other.gameObject);
				if (character != null) {
					HitedVo effectVo = FightCalculate.GetFlightResult (attacker, character.DataVo, _skillVO);
					character.OnBeHiter (_skillVO, effectVo);
				}
				Dispose ();
			}
			
			
		}
		#endregion
		
		#region Dispose
		
		protected override void Dispose ()
		{
			base.Dispose ();
		}
		
		#endregion
	}
}
