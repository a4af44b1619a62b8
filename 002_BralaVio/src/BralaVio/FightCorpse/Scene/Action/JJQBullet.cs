/*
 * Bullet that flies straight and, after range units, shows an impact effect and disposes itself.
 * Triggers are filtered by tag. Owner, Bullet and Death colliders are ignored. Enemies get a hit
 * effect while the bullet keeps flying, and Props get no effect and do not stop it. Any other tag
 * shows an impact effect and disposes the bullet. Any Character on a collider that passes the
 * filter takes damage from FightCalculate. OnTriggerExit handles a collider only while no enter
 * has been seen, and subclasses can override each trigger step.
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
    /// 绑定在“jjqdd”资源上的组件，行为类
    /// </summary>
    public class JJQBullet : BaseActItem
    {
        protected Character character;

        Vector3 startPos;

        /// <summary>
        /// Set on the first OnTriggerEnter and never cleared; after that, exit events are ignored.
        /// </summary>
        bool isTouch;

        /// <summary>
        /// 构造
        /// </summary>
        public JJQBullet()
        {

        }

        /// <summary>
        /// 执行上层的OnStart
        /// </summary>
        protected override void OnStart()
        {
            startPos = base.transform.position;
            // Adds a kinematic, gravity-free Rigidbody if one is missing, so Unity delivers the
            // trigger messages below.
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
                // At the end of its range the bullet shows the impact effect at its current point
                // before being destroyed.
                EffectManager.Instance.ShowEffect(base.transform.position, "fangwuzhongdan", base.transform.forward);
                Dispose();
            }
        }

        /// <summary>
        /// 进入目标身上的效果逻辑
        /// </summary>
        /// <param name="other"></param>
        protected virtual void OnTriggerEnter(Collider other)
        {
            isTouch = true;
            OnTrigger(other);
        }

        /// <summary>
        /// 穿过目标的效果逻辑
        /// </summary>
        /// <param name="other"></param>
        protected virtual void OnTriggerExit(Collider other)
        {
            if (isTouch) return;
            OnTrigger(other);
        }

        /// <summary>
        /// 逻辑
        /// </summary>
        /// <param name="other"></param>
        protected virtual void OnTrigger(Collider other)
        {
            // Owner, Bullet and Death tags are ignored completely: no effect and no damage.
            if (other.tag != ownerTag && other.tag != "Bullet" && other.tag != "Death")
            {
				if (other.tag != "Props")
				{
					// Enemies get the hit effect without Dispose, so the bullet passes through and
					// can hit several enemies along its path.
					if (other.tag == enmenyTag)
					{
						EffectManager.Instance.ShowEffect(base.transform.position, "guaiwuzhongdan", base.transform.forward);
					}
					else
					{
						EffectManager.Instance.ShowEffect(base.transform.position, "fangwuzhongdan", base.transform.forward);
						// Destroy is deferred, so the damage below is still applied in the same
						// call.
						Dispose();
					}
				}
                
                // Damage runs for every tag that passed the first filter, Props included, whenever
                // a Character is present.
                character = GetTargetCharacter(other.gameObject);
                if (character != null)
                {
                    HitedVo hitVo = FightCalculate.GetFlightResult(attacker, character.DataVo, _skillVO);
                    character.OnBeHiter(_skillVO, hitVo);
                }
            }
        }
    }
}
