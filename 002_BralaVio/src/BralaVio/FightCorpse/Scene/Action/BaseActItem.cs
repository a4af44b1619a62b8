/*
 * Base MonoBehaviour for skill projectiles and effects. Tuning values such as range, time, tags,
 * sound, shake and effect name are set as public fields, and assigning skillVO copies the skill's
 * fly speed, setCd and number into the fields subclasses read. Unity's Start calls the virtual
 * OnStart. Stop and the subclasses end the object through Dispose, which destroys its GameObject.
 * Helpers find the Character on a hit object and play camera shake.
 */
using System;
using UnityEngine;
using BralaVio.FightCorpse.Audio;
using BralaVio.FightCorpse.Common;

using BralaVio.FightCorpse.Configs;

using BrateLix.Scene.Characters;
using BralaVio.FightCorpse.Scene.Flight;
using BralaVio.FightCorpse.Scene.Skill;
using BrateLix.Scene;

using BrateLix.Scene.CameraControll;
using BrateLix.Scene.VO;
using BrateLix.Scene.VO.Fight;
using BrateLix.Scene.VO.Skill;

namespace BralaVio.FightCorpse.Scene.Action
{
	/// <summary>
	/// 基础的动作组件（武器脚本的动作执行脚本）
	/// </summary>
	public class BaseActItem : MonoBehaviour
	{
		[HideInInspector]
		public float range;
		
		[HideInInspector]
		public float time;
		
		[HideInInspector]
		public LayerMask layerMask;
		
		/// <summary>
		/// Tag of the side being attacked; JJQBullet and JTLBullet compare collider tags against
		/// it.
		/// </summary>
		[HideInInspector]
		public string enmenyTag = "Monster";
		
		/// <summary>
		/// Tag of the attacker's side; most subclasses skip colliders that carry it.
		/// </summary>
		[HideInInspector]
		public string ownerTag = "Player";
		
		[HideInInspector]
		public int soundId;

		[HideInInspector]
		public int islook;

		[HideInInspector]
		public int shakemod;

		[HideInInspector]
		public int shakecount;
		
		[HideInInspector]
		public float shaketime;

		/// <summary>
		/// "0" means no spawn effect; subclasses call ShowEffect only when the name differs.
		/// </summary>
		[HideInInspector]
		public string effectName = "0";

		[HideInInspector]
		public float amplitude;

		public LiveThingVo attacker;

		protected Vector3 targetPos;
		protected SkillVo _skillVO;
		protected int number;
		protected int setCd;

		protected bool isPlayer;
		protected bool isEnter;

		/// <summary>
		/// Default travel speed, replaced by the skill's flyspeed once skillVO is assigned.
		/// </summary>
		protected float speed = 45f;

		/// <summary>
		/// Write-only, and value must not be null because its fields are read at once. For example,
		/// a skill with flyspeed 20 sets speed to 20.
		/// </summary>
		public SkillVo skillVO
		{
			set
			{
				this._skillVO = value;
				speed = value.flyspeed;
				setCd = value.setCd;
				number = value.number;
			}
		}

		/// <summary>
		/// 默认构造
		/// </summary>
		public BaseActItem()
		{
		}

		protected virtual void OnStart()
		{
		}

		/// <summary>
		/// 常规释放逻辑 跟在OnStart后面释放
		/// </summary>
		protected virtual void Dispose()
		{
			// Unity's Destroy takes effect at the end of the frame, so isEnter is still reset and
			// the caller can keep using the object for the rest of the current call.
			UnityEngine.Object.Destroy(gameObject);
			isEnter = false;
		}

		/// <summary>
		/// 提取碰撞物的人型
		/// </summary>
		/// <param name="go"></param>
		/// <returns></returns>
		protected Character GetTargetCharacter(GameObject go)
		{
			// Returns null when the object has no Character component.
			Character hiter = go.GetComponent<Character>();
			return hiter;
		}

		/// <summary>
		/// 镜头震动
		/// </summary>
		protected void Shake()
		{
			// shakemod 0 disables shaking. The skill id passed is 0 when no skill was assigned.
			if (shakemod != 0)
			{
                CameraShakeManager.Instance.Play(shakecount, shakemod, amplitude, shaketime,_skillVO == null ? 0 : _skillVO.skill_id);
			}
		}

		/// <summary>
		/// 启动时调用，调用OnStart
		/// </summary>
		private void Start()
		{
			// Unity invokes Start once before the object's first update; subclasses hook in by
			// overriding OnStart.
			OnStart();
		}

		/// <summary>
		/// 强行完成操作
		/// </summary>
		public void Stop()
		{
			Dispose();
		}
	}
}
