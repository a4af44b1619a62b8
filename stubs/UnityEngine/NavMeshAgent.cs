// Stand-in of the Unity engine: NavMeshAgent, walking straight to its destination at its speed (no navigation mesh).
using System;

namespace UnityEngine
{
	public sealed class NavMeshAgent : Behaviour
	{
		[NonSerialized] bool hasPath, stopped;
		[NonSerialized] Vector3 m_destination;

		public float speed { get; set; } = 3.5f;
		public float acceleration { get; set; } = 8f;
		public float angularSpeed { get; set; } = 120f;
		public float stoppingDistance { get; set; }

		public bool SetDestination(Vector3 target)
		{
			m_destination = target;
			hasPath = true;
			stopped = false;
			return true;
		}

		public void Stop() { stopped = true; }

		internal static void Step(float dt)
		{
			foreach (GameObject go in PlayerLoop.all.ToArray())
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.components.ToArray())
				{
					NavMeshAgent a = c as NavMeshAgent;
					if (a == null || a.destroyed || !a.m_enabled || !a.hasPath || a.stopped) continue;
					Transform t = a.transform;
					Vector3 d = a.m_destination - t.position;
					float left = d.magnitude - a.stoppingDistance;
					if (left <= 0f) { a.hasPath = false; continue; }
					Vector3 flat = new Vector3(d.x, 0f, d.z);
					if (flat.sqrMagnitude > 0f) t.rotation = Quaternion.LookRotation(flat);
					// Moves straight at full speed, height included, and turns at once;
					// acceleration and angularSpeed have no effect, unlike Unity's agent.
					t.position = t.position + d.normalized * Math.Min(a.speed * dt, left);
				}
			}
		}
	}
}
