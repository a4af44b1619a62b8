/*
 * Each fixed step, the monster controller re-samples the owner's movement at most once per 0.1 s
 * of game time. It divides the position change since the last sample by Time.deltaTime, turns the
 * result into the transform's local space and drops the vertical part.
 */
using UnityEngine;
using BralaVio.FightCorpse.Scene.Animations;

namespace BralaVio.FightCorpse.Scene.Animations.Monster
{
	public class MonsterAnimationCtrl : BrateLix.Scene.Animations.BaseAnimationCtrl
	{
		private float lastMoveTime;
		private Vector3 lastPosition = Vector3.zero;
		private Vector3 velocity = Vector3.zero;
		private Vector3 localVelocity = Vector3.zero;

		public MonsterAnimationCtrl()
		{
		}

		#region implemented abstract members of BaseAnimationCtrl

		public override void Initialize (BrateLix.Scene.Characters.Character owner)
		{
			base.Initialize (owner);
		}


		public override void OnFixedUpdate ()
		{
			base.OnFixedUpdate ();
			if (Time.time > lastMoveTime + .1f) {
				velocity = (tr.position - lastPosition) / Time.deltaTime;
				localVelocity = tr.InverseTransformDirection (velocity);
				localVelocity.y = 0f;
				lastPosition = tr.position;
				lastMoveTime = Time.time;
			}
		}
		#endregion
	}
}
