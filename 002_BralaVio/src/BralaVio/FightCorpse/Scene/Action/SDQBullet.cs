/*
 * A pooled projectile that flies straight along its own forward axis from where it started. It is
 * disposed once it has travelled its range, or when it touches a collider that is not tagged as
 * its owner, another bullet or a dead object. On such a hit it asks FightCalculate for a result
 * against the character found on that collider, and hands the result to that character.
 */
using UnityEngine;
using BralaVio.FightCorpse.Common;
using BrateLix.Scene.Characters;
using BralaVio.FightCorpse.Scene.Flight;
using BralaVio.FightCorpse.Audio;
using BrateLix.Scene;
using BrateLix.Scene.VO.Fight;
using BrateLix.Net.Command;
namespace BralaVio.FightCorpse.Scene.Action
{
	public class SDQBullet : BaseActItem
	{
		protected Character character;
		private Vector3 startPos;
		private GameObject effect;
		
		public SDQBullet ()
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
			// Kinematic and without gravity, the body is never moved by physics; Translate in
			// FixedUpdate moves it, while the body still lets trigger events reach OnTriggerEnter.
			rigidbody.isKinematic = true;
			base.OnStart ();
		}
		#endregion
		
		#region implemented abstract members of BaseActItem
		private void FixedUpdate ()
		{
			transform.Translate (Vector3.forward * speed * Time.deltaTime);
			if (Vector3.Distance (startPos, transform.position) >= range) {
				Dispose ();
			}
		}
		#endregion
		
		protected virtual void OnTriggerEnter (Collider other)
		{
			if (other.tag != ownerTag && other.tag != "Bullet" && other.tag != "Death") {
				if (other.tag != "Props") {
					if (other.tag == enmenyTag) {
						EffectManager.Instance.ShowEffect (transform.position, "guaiwuzhongdan", transform.forward);
					}
				}				
				character = GetTargetCharacter (other.gameObject);
				if (character != null) {
					HitedVo effectVo = FightCalculate.GetFlightResult (attacker, character.DataVo, _skillVO);
					character.OnBeHiter (_skillVO, effectVo);
				}
				Dispose();
			}
		}
		
		protected override void Dispose ()
		{
			if (effect != null) {
				EffectManager.Instance.PushEffect (effect);
			}		
			base.Dispose ();
		}
	}
}
