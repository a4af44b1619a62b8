// Stand-in of the Unity engine: Component (what sits on a GameObject) and Behaviour (a component that can be enabled).
using System;

namespace UnityEngine
{
	/// <summary>
	/// Accessors skip Unity's check for destroyed objects: gameObject on a destroyed component
	/// still gives its object, where Unity throws a MissingReferenceException.
	/// </summary>
	public class Component : Object
	{
		[NonSerialized] internal GameObject m_go;
		[NonSerialized] internal bool dying;

		public GameObject gameObject { get { return m_go; } }
		public Transform transform { get { return m_go.m_transform; } }
		public override string name { get { return m_go.name; } set { m_go.name = value; } }
		public string tag { get { return m_go.tag; } set { m_go.tag = value; } }
		public bool CompareTag(string tag) { return m_go.CompareTag(tag); }

		public T GetComponent<T>() where T : Component { return m_go.GetComponent<T>(); }
		public T[] GetComponents<T>() where T : Component { return m_go.GetComponents<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return m_go.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() where T : Component { return m_go.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component { return m_go.GetComponentsInChildren<T>(includeInactive); }

		public Rigidbody rigidbody { get { return m_go.rigidbody; } }
		public Renderer renderer { get { return m_go.renderer; } }
		public Collider collider { get { return m_go.collider; } }
		public Camera camera { get { return m_go.camera; } }
		public Animation animation { get { return m_go.animation; } }

		public void SendMessage(string methodName) { m_go.SendMessage(methodName); }
	}

	public class Behaviour : Component
	{
		internal bool m_enabled = true;

		public bool enabled
		{
			get { return m_enabled; }
			set { if (m_enabled == value) return; m_enabled = value; PlayerLoop.Refresh(this); }
		}
	}
}
