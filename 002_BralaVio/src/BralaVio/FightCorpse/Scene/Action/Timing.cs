/*
 * A delayed area blast. OnStart schedules MinHit after setCd seconds. MinHit shows the optional
 * effect and sound, then hits each character whose collider lies within the skill's attack radius
 * on layerMask, and then disposes. Dispose cancels the pending call, so a disposed item does not
 * fire later.
 */
using UnityEngine;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.Scene.Flight;
using BralaVio.FightCorpse.Scene.Characters;
using BralaVio.FightCorpse.Audio;
using BrateLix.Scene.Characters;

namespace BralaVio.FightCorpse.Scene.Action
{
	public class Timing : BaseActItem
	{
		public Timing ()
		{
		}
		#region implemented abstract members of PoolItem
		
		protected override void OnStart ()
		{
			base.OnStart ();
			Invoke ("MinHit", (float)setCd);
		}
		protected override void Dispose ()
		{
			CancelInvoke ("MinHit");
			base.Dispose ();
		}
		#endregion
		
		#region MinHit	
		private void MinHit ()
		{
			
			if (effectName != "0") {
				var eff = EffectManager.Instance.ShowEffect (transform.position, effectName);
				
				// The sound plays only when an effect was shown, and it is attached to that effect
				// object.
				if (soundId != 0) {
					AudioManager.Instance.PlaySound (SoundsManager.Instance.GetAudioVoById (soundId), eff);
				}
			}
			
			CheckHiter ();
		}
		#endregion
		
		private void CheckHiter ()
		{
			Shake ();
			float attArea = _skillVO.attarea;
			Collider[] colliders = Physics.OverlapSphere (transform.position, attArea, layerMask.value);
			Character target = null;
			isPlayer = false;
			foreach (var collider in colliders) {
				target = GetTargetCharacter (collider.gameObject);
				if (target.CharacterType == CharacterType.PLAYER) {
					// isPlayer lets only the first player-type collider in this blast be hit;
					// later player-type colliders are skipped, while other characters are all hit.
					if (isPlayer) {
						continue;
					}					
					isPlayer = true;
				}
				
				if (islook == 1) {
					target.LookTo (transform.position);
				}
				BrateLix.Scene.VO.Fight.HitedVo effectVo = FightCalculate.GetFlightResult (attacker, target.DataVo, _skillVO);
				target.OnBeHiter (_skillVO, effectVo);
				

			}
			
			Dispose ();
		}
	}
}
