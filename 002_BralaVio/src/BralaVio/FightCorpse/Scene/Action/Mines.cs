/*
 * Trap that goes off when any collider not tagged ownerTag or Terrain enters its trigger. It plays
 * the effect and sound if they are set, shakes the camera, damages each Character in the skill's
 * attarea sphere (a player only once), and then disposes itself.
 */
using UnityEngine;
using BralaVio.FightCorpse.Audio;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.Scene.Flight;
using BrateLix.Scene.Characters;
using BrateLix.Scene.VO.Fight;

namespace BralaVio.FightCorpse.Scene.Action
{
	public class Mines : BaseActItem
	{
		/// <summary>
		/// 默认构造
		/// </summary>
		public Mines()
		{

		}

		private void OnTriggerEnter(Collider other)
		{
			if (other.tag != ownerTag && other.tag != "Terrain")
			{
				if (effectName != "0")
				{
					GameObject go = EffectManager.Instance.ShowEffect(base.transform.position, effectName);

					if (soundId != 0)
					{
						AudioManager.Instance.PlaySound(SoundsManager.Instance.GetAudioVoById(soundId), go);
					}
				}
				
				// CheckHiter runs even when no effect is configured.
				CheckHiter();
			}
		}

		private void CheckHiter()
		{
			Shake();

			float radius = this._skillVO.attarea;
			Collider[] hits = Physics.OverlapSphere(base.transform.position, radius, layerMask.value);
			Character hiter = null;
			isPlayer = false;
			// Every collider found in the masked sphere must carry a Character, so layerMask
			// should hold only such layers.
			foreach (Collider col in hits)
			{
			
				hiter = GetTargetCharacter(col.gameObject);

				if (hiter.CharacterType == CharacterType.PLAYER)
				{
					if (isPlayer) continue;
					// Only the first player collider in the sphere takes damage.
					isPlayer = true;
				}

				if (islook == 1)
				{
					hiter.LookTo(base.transform.position);
				}

				HitedVo result = FightCalculate.GetFlightResult(attacker, hiter.DataVo, _skillVO);
				hiter.OnBeHiter(_skillVO, result);
			}
			Dispose();
		}
	}
}
