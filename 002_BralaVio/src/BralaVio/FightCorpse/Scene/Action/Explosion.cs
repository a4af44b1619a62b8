/*
 * Projectile that flies in an arc to a point on the ground range units ahead, then explodes.
 * OnStart fixes the target and starts the Shoot coroutine, which each frame turns toward the
 * target, tilts the nose up by an amount that shrinks as the target nears, and moves forward.
 * Within 0.5 units CheckHiter plays the effect, sound and shake, damages each Character in the
 * skill's attarea sphere (a player only once), and disposes the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using BralaVio.FightCorpse.Audio;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.Scene.Flight;
using BrateLix.Scene.Characters;
using BrateLix.Scene.VO.Fight;

namespace BralaVio.FightCorpse.Scene.Action
{
	/// <summary>
	/// 爆炸动作执行脚本
	/// </summary>
	public class Explosion : BaseActItem
	{
		private bool move;

		/// <summary>
		/// 默认构造
		/// </summary>
		public Explosion()
		{ 
		
		}

		/// <summary>
		/// 执行OnStart
		/// </summary>
		protected override void OnStart()
		{
			base.OnStart();
			move = true;
			// The target sits range units along the current facing, flattened to y 0.
			targetPos = base.transform.position + base.transform.forward * range;
			targetPos.y = 0f;
			base.StartCoroutine(Shoot());
		}

		/// <summary>
		/// 路径和轨迹的排定
		/// </summary>
		/// <returns></returns>
		private IEnumerator Shoot()
		{
			while (move)
			{
				base.transform.LookAt(targetPos);
				// Pitch follows the share of range still left, capped at 45 degrees, so range 10
				// with 5 units left gives 22.5. The clamp then limits it to 42, and the negative X
				// angle tilts the nose up.
				float angle = Mathf.Min(1f, Vector3.Distance(base.transform.position, targetPos) / range) * 45f;
				base.transform.rotation = base.transform.rotation * Quaternion.Euler(Mathf.Clamp(-angle, -42f, 42f), 0f, 0f);
				float currentDist = Vector3.Distance(base.transform.position, targetPos);
				// Below 0.5 units the flight ends and the hit check runs in this same frame.
				if (currentDist < 0.5f)
				{
					move = false;
					CheckHiter();
				}
				// The step is capped at the remaining distance, so the object never passes the
				// target.
				base.transform.Translate(Vector3.forward * Mathf.Min(base.speed * Time.deltaTime, currentDist));
				yield return null;
			}
		}

		/// <summary>
		/// 层级检查
		/// </summary>
		private void CheckHiter()
		{
			GameObject go;

			if (effectName != "0")
			{
				go = EffectManager.Instance.ShowEffect(base.transform.position, effectName);
	
				if (soundId != 0)
				{
					AudioManager.Instance.PlaySound(SoundsManager.Instance.GetAudioVoById(soundId), go);
				}
			}
			
			Shake();

			// The radius comes from the skill's attarea, and layerMask limits which colliders
			// count.
			float radius = this._skillVO.attarea;
			Collider[] hits = Physics.OverlapSphere(base.transform.position, radius, layerMask.value);
			Character hiter = null;
			isPlayer = false;
			foreach (Collider col in hits)
			{
		
				hiter = GetTargetCharacter(col.gameObject);

				// Player hits count once per blast, so a player with several colliders is damaged
				// once; other characters take one hit per collider.
				if (hiter.CharacterType == CharacterType.PLAYER)
				{
					if (isPlayer) continue;
					isPlayer = true;
				}

				if (islook == 1)
				{
					hiter.LookTo(base.transform.position);
				}

				HitedVo result = FightCalculate.GetFlightResult(attacker, hiter.DataVo, _skillVO);
				hiter.OnBeHiter(_skillVO, result);
			}
			// The object is destroyed after damage is dealt, even if nothing was hit.
			Dispose();
		}
	}
}
