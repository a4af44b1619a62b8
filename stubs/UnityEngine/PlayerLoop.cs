// Stand-in of the Unity engine: PlayerLoop, the host's driver of frames (lifecycle messages, coroutines, Invoke, deferred Destroy, level loads).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class PlayerLoop
	{
		public const float fixedStep = 1f / 30f;
		// Exceptions thrown by game code inside messages, coroutines and invokes: logged and kept here, as Unity logs them and goes on.
		public static readonly List<Exception> exceptions = new List<Exception>();

		internal static readonly List<GameObject> all = new List<GameObject>();
		static readonly List<Object> pendingDestroy = new List<Object>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
		static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();
		internal static AsyncOperation levelLoad;
		// Set when the game looked up a scene object that the blank level lacks; a new level clears it.
		internal static bool sceneContentMissing;

		class InvokeEntry
		{
			public MonoBehaviour owner; public string method; public float time, repeat;
		}

		// The scene's root GameObjects (parent null), in creation order.
		public static GameObject[] GetRootGameObjects()
		{
			List<GameObject> roots = new List<GameObject>();
			foreach (GameObject go in all) if (go.m_transform.m_parent == null) roots.Add(go);
			return roots.ToArray();
		}

		// One frame: FixedUpdate and the physics step, Update, agents, Invoke, coroutines, LateUpdate, then Destroy. Start is
		// due for every live script before each of these passes, so a script made during one (or enabled) gets its Start
		// before its first FixedUpdate, physics step (trigger messages) or Update, and before the end of the frame.
		public static void RunFrame()
		{
			Time.Advance();
			if (levelLoad != null) CompleteLevelLoad();
			// FixedUpdate and the physics step run once per frame while timeScale is above zero,
			// with physics advanced by fixedStep times timeScale; Unity runs them zero or more
			// times per frame to keep pace with scaled time.
			if (Time.timeScale > 0f)
			{
				StartDue();
				foreach (MonoBehaviour b in LiveBehaviours()) if (b.live && b.started) Call(b, "FixedUpdate");
				StartDue();
				Physics.Step(PlayerLoop.fixedStep * Time.timeScale);
			}
			StartDue();
			foreach (MonoBehaviour b in LiveBehaviours()) if (b.live && b.started) Call(b, "Update");
			NavMeshAgent.Step(Time.deltaTime);
			RunInvokes();
			RunCoroutines();
			StartDue();
			foreach (MonoBehaviour b in LiveBehaviours()) if (b.live && b.started) Call(b, "LateUpdate");
			ProcessDestroys();
		}

		static List<MonoBehaviour> LiveBehaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in all)
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.components) if (c is MonoBehaviour && ((MonoBehaviour)c).live) list.Add((MonoBehaviour)c);
			}
			return list;
		}

		// Start on every live script that has had none, those made by a Start included.
		static void StartDue()
		{
			for (List<MonoBehaviour> due; (due = LiveBehaviours().FindAll(b => !b.started)).Count > 0; )
				foreach (MonoBehaviour b in due)
					if (b.live && !b.started)
					{
						b.started = true;
						Call(b, "Start");
					}
		}

		internal static List<GameObject> Subtree(GameObject go)
		{
			List<GameObject> list = new List<GameObject>();
			AddSubtree(go, list);
			return list;
		}

		static void AddSubtree(GameObject go, List<GameObject> list)
		{
			list.Add(go);
			foreach (Transform t in go.m_transform.children.ToArray()) AddSubtree(t.m_go, list);
		}

		// Brings the lifecycle of every script under go in line with its state: Awake on first activation, OnEnable/OnDisable.
		internal static void Refresh(GameObject go)
		{
			if (!go.inScene || go.destroyed) return;
			foreach (GameObject g in Subtree(go))
				foreach (Component c in g.components.ToArray()) Refresh(c);
		}

		internal static void Refresh(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null || b.destroyed || !b.m_go.inScene) return;
			GameObject go = b.m_go;
			bool active = go.activeInHierarchy && !b.dying;
			if (active && !b.awoken)
			{
				b.awoken = true;
				Call(b, "Awake");
				if (b.destroyed) return;
				active = go.activeInHierarchy && !b.dying;
			}
			bool should = active && b.m_enabled;
			if (should && !b.live) { b.live = true; Call(b, "OnEnable"); }
			else if (!should && b.live) { b.live = false; Call(b, "OnDisable"); }
			if (!go.activeInHierarchy) StopCoroutines(b, null);
		}

		internal static void Destroy(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.destroyed) return;
			GameObject go = obj is GameObject ? (GameObject)obj : obj is Component ? ((Component)obj).m_go : null;
			// Errors here and elsewhere in this class go to standard error instead of Unity's
			// console log.
			if (go != null && !go.inScene) { Console.Error.WriteLine("Destroying assets is not permitted: " + obj.name); return; }
			if (!pendingDestroy.Contains(obj)) pendingDestroy.Add(obj);
		}

		static void ProcessDestroys()
		{
			while (pendingDestroy.Count > 0)
			{
				Object[] list = pendingDestroy.ToArray();
				pendingDestroy.Clear();
				foreach (Object o in list) DestroyNow(o);
			}
		}

		internal static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			if (o is GameObject) DestroyGameObject((GameObject)o);
			else if (o is Transform) Console.Error.WriteLine("Can't destroy Transform component of " + o.name);
			else if (o is Component)
			{
				Component c = (Component)o;
				c.dying = true;
				Retire(c);
				c.m_go.components.Remove(c);
			}
			else o.destroyed = true;
		}

		static void DestroyGameObject(GameObject go)
		{
			go.dying = true;
			List<GameObject> tree = Subtree(go);
			foreach (GameObject g in tree)
				foreach (Component c in g.components.ToArray())
				{
					MonoBehaviour b = c as MonoBehaviour;
					if (b != null && b.live) { b.live = false; Call(b, "OnDisable"); }
				}
			foreach (GameObject g in tree) foreach (Component c in g.components.ToArray()) Retire(c);
			if (go.m_transform.m_parent != null) go.m_transform.m_parent.children.Remove(go.m_transform);
			foreach (GameObject g in tree)
			{
				all.Remove(g);
				g.destroyed = true;
			}
		}

		static void Retire(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null && !b.destroyed)
			{
				if (b.live) { b.live = false; Call(b, "OnDisable"); }
				if (b.awoken) Call(b, "OnDestroy");
				StopCoroutines(b, null);
				CancelInvoke(b, null);
			}
			c.destroyed = true;
		}

		internal static AsyncOperation LoadLevelAsync(string levelName)
		{
			// The level name is ignored and no scene content is loaded: on the next frame every
			// root not marked DontDestroyOnLoad is destroyed and the operation reports done with
			// progress 1, whereas Unity loads the named scene.
			levelLoad = new AsyncOperation();
			return levelLoad;
		}

		static void CompleteLevelLoad()
		{
			AsyncOperation op = levelLoad;
			levelLoad = null;
			foreach (GameObject root in GetRootGameObjects()) if (!root.dontDestroy) DestroyNow(root);
			sceneContentMissing = false;
			op.progress = 1f;
			op.isDone = true;
		}

		// ---- messages by reflection (private, protected or public, inherited; 0 or 1 argument)

		static MethodInfo[] Methods(Type type, string name)
		{
			MethodInfo[] found;
			if (methods.TryGetValue((type, name), out found)) return found;
			List<MethodInfo> list = new List<MethodInfo>();
			for (Type k = type; k != null && k != typeof(MonoBehaviour); k = k.BaseType)
				foreach (MethodInfo m in k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name || m.IsGenericMethodDefinition || m.GetParameters().Length > 1) continue;
					bool hidden = false;
					foreach (MethodInfo e in list) if (SameParameters(e, m)) hidden = true;
					if (!hidden) list.Add(m);
				}
			found = list.ToArray();
			methods[(type, name)] = found;
			return found;
		}

		static bool SameParameters(MethodInfo a, MethodInfo b)
		{
			ParameterInfo[] pa = a.GetParameters(), pb = b.GetParameters();
			return pa.Length == pb.Length && (pa.Length == 0 || pa[0].ParameterType == pb[0].ParameterType);
		}

		static MethodInfo Pick(MethodInfo[] ms, object value)
		{
			if (value != null)
				foreach (MethodInfo m in ms) if (m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType.IsInstanceOfType(value)) return m;
			foreach (MethodInfo m in ms) if (m.GetParameters().Length == 0) return m;
			if (value == null)
				foreach (MethodInfo m in ms) if (m.GetParameters().Length == 1 && !m.GetParameters()[0].ParameterType.IsValueType) return m;
			return null;
		}

		internal static bool Call(MonoBehaviour b, string name) { return Call(b, name, null); }

		static bool Call(MonoBehaviour b, string name, object value)
		{
			MethodInfo m = Pick(Methods(b.GetType(), name), value);
			if (m == null) return false;
			try
			{
				object r = m.Invoke(b, m.GetParameters().Length == 1 ? new object[] { value } : null);
				if (r is IEnumerator) StartCoroutine(b, (IEnumerator)r);
			}
			catch (TargetInvocationException e)
			{
				Report(e.InnerException ?? e);
			}
			catch (ArgumentException e)
			{
				Report(e);
			}
			return true;
		}

		internal static void Report(Exception e)
		{
			exceptions.Add(e);
			Console.Error.WriteLine(e.ToString());
		}

		internal static void SendMessage(GameObject go, string name, object value, SendMessageOptions options)
		{
			if (go.destroyed || !go.activeInHierarchy) return;
			bool received = false;
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && !b.destroyed && Call(b, name, value)) received = true;
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Console.Error.WriteLine("SendMessage " + name + " has no receiver! (" + go.name + ")");
		}

		// ---- coroutines

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) return null;
			if (owner.destroyed || !owner.m_go.inScene || !owner.m_go.activeInHierarchy)
			{
				Console.Error.WriteLine("Coroutine couldn't be started because the the game object '" + owner.m_go.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine();
			co.owner = owner;
			co.routine = routine;
			coroutines.Add(co);
			Step(co);
			return co;
		}

		static void Step(Coroutine co)
		{
			bool more;
			try
			{
				more = co.routine.MoveNext();
			}
			catch (Exception e)
			{
				Report(e);
				more = false;
			}
			if (!more || co.done) { Finish(co); return; }
			object y = co.routine.Current;
			co.waitFor = y;
			co.yieldFrame = Time.frameCount;
			if (y is WaitForSeconds) co.resumeAt = Time.time + ((WaitForSeconds)y).seconds;
			else if (y is IEnumerator) co.waitFor = StartCoroutine(co.owner, (IEnumerator)y);
		}

		static void Finish(Coroutine co)
		{
			co.done = true;
			coroutines.Remove(co);
		}

		static bool Ready(Coroutine co)
		{
			object y = co.waitFor;
			if (y is Coroutine) return ((Coroutine)y).done;
			if (y is WaitForSeconds) return Time.time >= co.resumeAt && Time.frameCount > co.yieldFrame;
			if (y is AsyncOperation) return ((AsyncOperation)y).isDone;
			// Any other yielded object with a public bool isDone is waited on until it is true;
			// Unity resumes after one frame for yield values it does not recognise.
			if (y != null)
			{
				PropertyInfo p = y.GetType().GetProperty("isDone", BindingFlags.Public | BindingFlags.Instance);
				if (p != null && p.PropertyType == typeof(bool)) return (bool)p.GetValue(y);
			}
			return Time.frameCount > co.yieldFrame;
		}

		static void RunCoroutines()
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done) continue;
				MonoBehaviour b = co.owner;
				if (b.destroyed || b.dying || !b.m_go.activeInHierarchy) { Finish(co); continue; }
				if (Ready(co)) Step(co);
			}
		}

		internal static void StopCoroutines(MonoBehaviour owner, IEnumerator routine)
		{
			foreach (Coroutine co in coroutines.ToArray())
				if (co.owner == (object)owner && (routine == null || co.routine == routine)) Finish(co);
		}

		// ---- Invoke

		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
		{
			InvokeEntry e = new InvokeEntry();
			e.owner = owner;
			e.method = method;
			e.time = Time.time + time;
			e.repeat = repeat;
			invokes.Add(e);
		}

		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			invokes.RemoveAll(e => e.owner == (object)owner && (method == null || e.method == method));
		}

		static void RunInvokes()
		{
			foreach (InvokeEntry e in invokes.ToArray())
			{
				if (!invokes.Contains(e)) continue;
				if (e.owner.destroyed) { invokes.Remove(e); continue; }
				if (Time.time < e.time) continue;
				if (e.repeat >= 0f) e.time += e.repeat; else invokes.Remove(e);
				MethodInfo m = null;
				foreach (MethodInfo c in Methods(e.owner.GetType(), e.method)) if (c.GetParameters().Length == 0) { m = c; break; }
				if (m == null) { Console.Error.WriteLine("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.method + " couldn't be called."); continue; }
				try
				{
					m.Invoke(e.owner, null);
				}
				catch (TargetInvocationException x)
				{
					Report(x.InnerException ?? x);
				}
			}
		}
	}
}
