/*
 * Projectile that flies forward and disposes itself after range units. The first Player-tagged
 * trigger shows the effect, damages that Character and disposes the projectile, while other tags
 * pass through.
 */
using UnityEngine;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.Scene.Flight;
using BrateLix.Scene.Characters;
using BrateLix.Scene.VO.Fight;
using BrateLix.Scene.VO.Skill;

namespace BralaVio.FightCorpse.Scene.Action
{
	/// <summary>
	/// 绑定在“Rugby”资源上的组件，行为类
	/// </summary>
	public class Rugby : BaseActItem
	{
		private Vector3 startPos;

		Character character;

		public Rugby()
		{

		}

		/// <summary>
		/// Rugby declares its own Start: it records the start point, adds a Rigidbody if needed and
		/// then calls base.OnStart itself.
		/// </summary>
		private void Start()
		{
			startPos = base.transform.position;
			if (base.rigidbody == null)
			{
				base.gameObject.AddComponent<Rigidbody>();
			}

			base.rigidbody.useGravity = false;
			base.rigidbody.isKinematic = true;
			base.OnStart();
		}

		private void FixedUpdate()
		{
			base.transform.Translate(Vector3.forward * speed * Time.deltaTime);

			if (Vector3.Distance(startPos, base.transform.position) >= range)
			{
				Dispose();
			}
		}

		private void OnTriggerEnter(Collider other)
		{
			// Only Player-tagged colliders count; ownerTag is not checked here.
			if (other.tag == "Player")
			{
				// isEnter blocks a second hit in the same frame, before the deferred Destroy
				// removes the object.
				if (isEnter) return;

				isEnter = true;

				if (effectName != "0")
				{
					EffectManager.Instance.ShowEffect(base.transform.position, effectName);
				}

				character = GetTargetCharacter(other.gameObject);
				if (character != null)
				{
					HitedVo hitVo = FightCalculate.GetFlightResult(attacker, character.DataVo, _skillVO);
					character.OnBeHiter(_skillVO, hitVo);
				}

				Dispose();
			}
		}
	}
}
