// Stand-in of the Unity host (the Android player): the display (prints the open windows, their labels and buttons) and the touch screen (taps an object by path).
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using BrateLix.HUD;
using BrateLix.HUD.Windows;
using UnityEngine;

namespace BralaVio.Player
{
	public static class Screen
	{
		// Each open window with its full path, then its active labels' text and its buttons, by path relative to the window.
		public static string Show()
		{
			StringBuilder sb = new StringBuilder();
			foreach (GameObject w in Windows())
			{
				sb.Append("[").Append(w.name).Append("] ").Append(PathOf(w, null)).Append('\n');
				List<GameObject> items = new List<GameObject>();
				foreach (Transform c in w.transform) Collect(c.gameObject, items);
				foreach (GameObject go in items)
				{
					foreach (UILabel l in go.GetComponents<UILabel>())
						if (l.enabled) sb.Append("  label  ").Append(PathOf(go, w)).Append(" = \"").Append((l.text ?? "").Replace("\n", "\\n")).Append("\"\n");
					if (IsButton(go)) sb.Append("  button ").Append(PathOf(go, w)).Append('\n');
				}
			}
			return sb.ToString();
		}

		// Clicks the active object at the path (from a root, or WindowName/child/path). False when nothing active is there.
		public static bool Tap(string path)
		{
			GameObject go = Find(path);
			if (go == null) return false;
			if (InHUD(go)) return UICamera.Tap(go);
			Camera cam = Camera.main;
			Vector3 p = cam != null ? cam.WorldToScreenPoint(go.transform.position) : new Vector3(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 2f, 0f);
			Vector2 pos = new Vector2(p.x, p.y);
			Physics.touchHit = go;
			FingerGestures.RaiseFingerDown(0, pos);
			FingerGestures.RaiseFingerUp(0, pos, 0.1f);
			Physics.touchHit = go;
			Input.PressMouseButton(0, new Vector3(p.x, p.y, 0f));
			Input.ReleaseMouseButton(0, new Vector3(p.x, p.y, 0f));
			return true;
		}

		// A finger held down on (true) or lifted from (false) the NGUI object at the path, as NGUI sends it (OnPress). False when nothing active is there.
		public static bool Press(string path, bool down)
		{
			GameObject go = Find(path);
			if (go == null) return false;
			UICamera.currentTouchID = 0;
			go.SendMessage("OnPress", down, SendMessageOptions.DontRequireReceiver);
			return true;
		}

		// The keyboard: sets the text of the input field at the path. False when no active input is there.
		public static bool Type(string path, string text)
		{
			GameObject go = Find(path);
			UIInput input = go != null ? go.GetComponent<UIInput>() : null;
			if (input == null) return false;
			input.value = text;
			return true;
		}

		// The active object at the path: first from a root, then from an open window named by its first part (with or without "(Clone)").
		public static GameObject Find(string path)
		{
			string[] parts = path.Trim().Trim('/').Split('/');
			foreach (GameObject root in PlayerLoop.GetRootGameObjects())
			{
				GameObject go = Walk(root, parts, 0);
				if (go != null) return go;
			}
			foreach (GameObject w in Windows())
			{
				GameObject go = Walk(w, parts, 0);
				if (go != null) return go;
			}
			return null;
		}

		static GameObject Walk(GameObject go, string[] parts, int i)
		{
			if (!go.activeInHierarchy || (go.name != parts[i] && go.name != parts[i] + "(Clone)")) return null;
			if (i == parts.Length - 1) return go;
			foreach (Transform c in go.transform)
			{
				GameObject found = Walk(c.gameObject, parts, i + 1);
				if (found != null) return found;
			}
			return null;
		}

		static List<GameObject> Windows()
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject root in PlayerLoop.GetRootGameObjects()) AddWindows(root, list);
			return list;
		}

		static void AddWindows(GameObject go, List<GameObject> list)
		{
			if (!go.activeInHierarchy) return;
			if (IsWindow(go)) list.Add(go);
			foreach (Transform c in go.transform) AddWindows(c.gameObject, list);
		}

		static bool IsWindow(GameObject go)
		{
			GameObject anchor = HUDManager.windowsPanel;
			return go.GetComponents<BaseWindow>().Length > 0 || (anchor != null && go.transform.parent != null && go.transform.parent.gameObject == anchor);
		}

		// The window's active objects, leaving out the windows inside it (they are listed on their own).
		static void Collect(GameObject go, List<GameObject> list)
		{
			if (!go.activeInHierarchy || IsWindow(go)) return;
			list.Add(go);
			foreach (Transform c in go.transform) Collect(c.gameObject, list);
		}

		static bool IsButton(GameObject go)
		{
			bool clickable = go.GetComponents<UIEventListener>().Length > 0 || go.GetComponents<UIButton>().Length > 0 || go.GetComponents<BoxCollider>().Length > 0;
			if (!clickable) return false;
			foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>())
			{
				if (!b.enabled) continue;
				UIEventListener l = b as UIEventListener;
				if (l != null) { if (l.onClick != null || l.onPress != null) return true; continue; }
				if (HasOnClick(b.GetType())) return true;
			}
			return false;
		}

		static bool HasOnClick(Type type)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == "OnClick") return true;
			return false;
		}

		static bool InHUD(GameObject go)
		{
			GameObject anchor = HUDManager.windowsPanel;
			if (anchor != null && go.transform.root == anchor.transform.root) return true;
			for (Transform t = go.transform; t != null; t = t.parent)
				if (t.GetComponents<UIRoot>().Length > 0 || t.GetComponents<UIPanel>().Length > 0) return true;
			return false;
		}

		static string PathOf(GameObject go, GameObject from)
		{
			string path = go.name;
			for (Transform t = go.transform.parent; t != null && (from == null || t.gameObject != from); t = t.parent) path = t.name + "/" + path;
			return path;
		}
	}
}
