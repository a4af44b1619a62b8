/*
 * Straight-flying projectile. OnStart records the start point and makes sure a kinematic,
 * gravity-free Rigidbody exists, and FixedUpdate moves the object forward at speed and disposes it
 * after range units. The first trigger with a collider not tagged ownerTag destroys it and shows
 * the effect and sound at ground level. It then applies shake and area damage to the Characters
 * within the skill's attarea, hitting only the first player collider.
 */
using UnityEngine;
using BralaVio.FightCorpse.Audio;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.Scene.Flight;
using BrateLix.Scene.Characters;
using BrateLix.Scene.VO.Fight;
using BrateLix.Scene.VO.Skill;

namespace BralaVio.FightCorpse.Scene.Action
{
	/// <summary>
	/// 绑定在hjt_mc(飞刀)资源上的组件，行为类
	/// </summary>
	public class HJT : BaseActItem
	{
		Character character;

		Vector3 startPos;

        GameObject HJTbz;

		/// <summary>
		/// 构造
		/// </summary>
		public HJT()
		{

		}

		/// <summary>
		/// 执行上层的OnStart
		/// </summary>
		protected override void OnStart()
		{
			startPos = base.transform.position;
			// Unity sends trigger messages only when a Rigidbody is involved. A kinematic one
			// without gravity lets the script move the object by its transform alone.
			if (base.rigidbody == null)
			{
				base.gameObject.AddComponent<Rigidbody>();
			}

			base.rigidbody.useGravity = false;
			base.rigidbody.isKinematic = true;
			base.OnStart();
		}

        /// <summary>
        /// 具体的行为
        /// </summary>
		private void FixedUpdate()
		{
			// Inside FixedUpdate, Time.deltaTime returns the fixed timestep, so each step covers
			// speed times that timestep.
			base.transform.Translate(Vector3.forward * speed * Time.deltaTime);
            // Distance is measured in a straight line from startPos; reaching range removes the
            // object with no effect.
            if (Vector3.Distance(startPos, base.transform.position) >= range)
			{
				Dispose();
			}
		}

        /// <summary>
        /// 进入目标身的效果逻辑
        /// </summary>
        /// <param name="other"></param>
		private void OnTriggerEnter(Collider other)
		{
			if (other.tag != ownerTag)
			{
				// Dispose comes first, but Destroy is deferred, so the position and fields used
				// below are still valid.
				Dispose();

                Vector3 temp = base.transform.position;
                // The effect spawns at ground level below the impact point, facing the
                // projectile's direction.
                temp.y = 0;

				if (effectName != "0")
				{
                    HJTbz = EffectManager.Instance.ShowEffect(temp, effectName, base.transform.forward);

					if (soundId != 0)
					{
						AudioManager.Instance.PlaySound(SoundsManager.Instance.GetAudioVoById(soundId), HJTbz);
					}
				}
				
				Hit();
			}
		}

        /// <summary>
        /// 进入目标身的范围伤害逻辑
        /// </summary>
		private void Hit()
		{
			Shake();

			float radius = _skillVO.attarea;
			Collider[] hits = Physics.OverlapSphere(base.transform.position, radius, (int)layerMask);
			isPlayer = false;
			foreach (Collider col in hits)
			{
				character = GetTargetCharacter(col.gameObject);
				// Colliders without a Character component are skipped.
				if (character != null)
				{	
					if (character.CharacterType == CharacterType.PLAYER)
					{
						// Only the first player collider in the sphere takes damage.
						if (isPlayer) continue;
						isPlayer = true;
					}

					if (islook == 1)
					{
						character.LookTo(base.transform.position);
					}

					HitedVo hitVo = FightCalculate.GetFlightResult(attacker, character.DataVo, _skillVO);
					character.OnBeHiter(_skillVO, hitVo);
				}
			}
		}
	}
}
