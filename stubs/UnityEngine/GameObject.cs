// Stand-in of the Unity engine: GameObject (active state, layer, tag, components, Find) and SendMessageOptions.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Find and a placeholder object's lookups make up what was asked for instead of giving null as
	/// Unity does.
	/// </summary>
	public enum SendMessageOptions
	{
		RequireReceiver = 0, DontRequireReceiver = 1
	}

	public sealed class GameObject : Object
	{
		[NonSerialized] internal readonly List<Component> components = new List<Component>();
		[NonSerialized] internal Transform m_transform;
		[NonSerialized] internal bool m_active = true, inScene, placeholder, dontDestroy, dying;
		[NonSerialized] int m_layer;
		[NonSerialized] string m_tag = "Untagged";

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, true) { }

		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			m_transform = new Transform();
			m_transform.m_go = this;
			components.Add(m_transform);
			this.inScene = inScene;
			if (inScene) PlayerLoop.all.Add(this);
		}

		public Transform transform { get { return m_transform; } }
		public GameObject gameObject { get { return this; } }
		public int layer { get { return m_layer; } set { m_layer = value; } }
		public string tag { get { return m_tag; } set { m_tag = value; } }
		public bool CompareTag(string tag) { return m_tag == tag; }

		public bool activeSelf { get { return m_active; } }
		public bool activeInHierarchy
		{
			get { return m_active && !dying && (m_transform.m_parent == null || m_transform.m_parent.m_go.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (m_active == value) return;
			m_active = value;
			PlayerLoop.Refresh(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(string className)
		{
			Type t = TypeFinder.Find(className);
			if (t == null) { Console.Error.WriteLine("AddComponent: no component type named " + className); return null; }
			return AddComponent(t);
		}

		public Component AddComponent(Type componentType)
		{
			if (componentType == typeof(Transform)) return null;
			Component c = Attach(componentType);
			PlayerLoop.Refresh(c);
			return c;
		}

		internal Component Attach(Type componentType)
		{
			Component c = (Component)Activator.CreateInstance(componentType, true);
			c.m_go = this;
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			// Only a concrete component type from the UnityEngine or Plugins assembly is made up
			// and added; other types give null, as in Unity.
			if (placeholder && Invented(type)) return AddComponent(type);
			return null;
		}

		static bool Invented(Type t)
		{
			string a = t.Assembly.GetName().Name;
			return (a == "UnityEngine" || a == "Plugins") && !t.IsAbstract && typeof(Component).IsAssignableFrom(t);
		}

		public T[] GetComponents<T>() where T : Component
		{
			List<T> list = new List<T>();
			foreach (Component c in components) if (c is T && !c.destroyed) list.Add((T)c);
			return list.ToArray();
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			T[] all = GetComponentsInChildren<T>();
			if (all.Length > 0) return all[0];
			// An active placeholder with no match falls back to GetComponent, which may make the
			// component up.
			return placeholder && activeInHierarchy ? GetComponent<T>() : null;
		}

		public T[] GetComponentsInChildren<T>() where T : Component { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
		{
			List<T> list = new List<T>();
			Collect(this, includeInactive, list);
			return list.ToArray();
		}

		static void Collect<T>(GameObject go, bool includeInactive, List<T> list) where T : Component
		{
			if (!includeInactive && !go.activeInHierarchy) return;
			foreach (Component c in go.components) if (c is T && !c.destroyed) list.Add((T)c);
			foreach (Transform child in go.m_transform.children) Collect(child.m_go, includeInactive, list);
		}

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }

		public void SendMessage(string methodName) { PlayerLoop.SendMessage(this, methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { PlayerLoop.SendMessage(this, methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { PlayerLoop.SendMessage(this, methodName, value, options); }

		public static GameObject Find(string name)
		{
			string path = name.TrimStart('/');
			int slash = path.IndexOf('/');
			string first = slash < 0 ? path : path.Substring(0, slash);
			foreach (GameObject go in PlayerLoop.all.ToArray())
			{
				if (go.name != first || !go.activeInHierarchy) continue;
				if (slash < 0) return go;
				if (go.m_transform.m_parent != null) continue;
				Transform t = go.m_transform.Find(path.Substring(slash + 1));
				if (t != null && t.m_go.activeInHierarchy) return t.m_go;
			}
			// Nothing active matched: a placeholder named after the first path part is made and
			// sceneContentMissing set, where Unity's Find gives null.
			GameObject blank = new GameObject(first);
			blank.placeholder = true;
			PlayerLoop.sceneContentMissing = true;
			return slash < 0 ? blank : blank.m_transform.Find(path.Substring(slash + 1)).m_go;
		}
	}
}
