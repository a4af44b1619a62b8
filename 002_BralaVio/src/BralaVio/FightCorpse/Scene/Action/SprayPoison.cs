/*
 * A SimpleBullet whose enter handler reacts once: it ignores later enters after isEnter is set,
 * shows its configured effect unless effectName is "0", applies damage to any character found and
 * disposes.
 */
using UnityEngine;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.Scene.Flight;
using BrateLix.Scene.Characters;

namespace BralaVio.FightCorpse.Scene.Action
{
	public class SprayPoison : SimpleBullet
	{
		public SprayPoison ()
		{
		}
		#region SimpleBullet
		protected override void OnTriggerEnter (UnityEngine.Collider other)
		{
			if (other.tag != ownerTag && other.tag != "Bullet" && other.tag != "Death") {
				// This override never sets isTouch, so the inherited OnTriggerExit still runs the
				// base OnTrigger.
				if(isEnter)return;
				isEnter = true;

				if (effectName != "0") {
					EffectManager.Instance.ShowEffect (transform.position, effectName, transform.forward);
				}
				
				character = GetTargetCharacter (other.gameObject);
				if (character != null) {
					BrateLix.Scene.VO.Fight.HitedVo effectVo = FightCalculate.GetFlightResult (attacker, character.DataVo, _skillVO);
					character.OnBeHiter (_skillVO, effectVo);
				}
				Dispose ();
			}
		}
		#endregion
	}
}
