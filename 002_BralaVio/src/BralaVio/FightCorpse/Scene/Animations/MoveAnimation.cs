/*
 * Holds one reference movement; Init flattens its velocity and caches its speed and heading.
 */
using UnityEngine;

namespace BralaVio.FightCorpse.Scene.Animations
{
	public class MoveAnimation
	{
		public float walkType;
		public Vector3 velocity;
		[HideInInspector]
		public float weight;
		[HideInInspector]
		public bool currentBest;
		[HideInInspector]
		public float speed;
		[HideInInspector]
		public float angle;
		
		public MoveAnimation ()
		{
		}
		public void Init ()
		{
			velocity.y = 0;
			speed = velocity.magnitude;
			angle = HorizontalAngle (velocity);
		}
		/// <summary>
		/// Heading in degrees, measured from +Z toward +X: (0,0,1) gives 0, (1,0,0) gives 90 and
		/// (-1,0,0) gives -90.
		/// </summary>
		public static float HorizontalAngle (Vector3 direction)
		{
			return Mathf.Atan2 (direction.x, direction.z) * Mathf.Rad2Deg;
		}
	}
}
