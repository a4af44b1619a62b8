// Replacement of the NGUI plug-in: NGUITools (children, layers, activation, widget depth) and RealTime.
using UnityEngine;

public static class NGUITools
{
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab) as GameObject;
		if (go != null && parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	public static T AddWidget<T>(GameObject go) where T : UIWidget
	{
		int depth = CalculateNextDepth(go);
		string name = typeof(T).Name;
		GameObject child = new GameObject(name.StartsWith("UI") ? name.Substring(2) : name);
		if (go != null)
		{
			Transform t = child.transform;
			t.parent = go.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			child.layer = go.layer;
		}
		T widget = child.AddComponent<T>();
		widget.width = 100;
		widget.height = 100;
		widget.depth = depth;
		return widget;
	}

	public static int CalculateNextDepth(GameObject go)
	{
		int depth = -1;
		foreach (UIWidget w in go.GetComponentsInChildren<UIWidget>()) depth = Mathf.Max(depth, w.depth);
		return depth + 1;
	}

	/// <summary>
	/// Depths only shift by 1000 here. NGUI's BringForward and PushBack then renumber every panel
	/// or widget depth, and this stub does not.
	/// </summary>
	public static void BringForward(GameObject go) { AdjustDepth(go, 1000); }

	public static void PushBack(GameObject go) { AdjustDepth(go, -1000); }

	// Panels move as a whole when go holds one; otherwise each widget below go moves.
	static void AdjustDepth(GameObject go, int adjustment)
	{
		if (go == null) return;
		if (go.GetComponent<UIPanel>() != null)
		{
			foreach (UIPanel p in go.GetComponentsInChildren<UIPanel>(true)) p.depth = p.depth + adjustment;
		}
		else
		{
			foreach (UIWidget w in go.GetComponentsInChildren<UIWidget>(true)) w.depth = w.depth + adjustment;
		}
	}

	/// <summary>
	/// This always calls Object.Destroy, even outside play mode, where NGUI's Destroy uses
	/// DestroyImmediate.
	/// </summary>
	public static void Destroy(Object obj)
	{
		if (obj == null) return;
		if (obj is Transform) obj = ((Transform)obj).gameObject;
		if (obj is GameObject) ((GameObject)obj).transform.parent = null;
		Object.Destroy(obj);
	}

	public static bool GetActive(GameObject go) { return go != null && go.activeInHierarchy; }

	// Activating also activates the children when all of them are inactive (the plug-in's compatibility mode).
	public static void SetActive(GameObject go, bool state)
	{
		if (go == null) return;
		if (state) Activate(go.transform);
		else go.SetActive(false);
	}

	static void Activate(Transform t)
	{
		t.gameObject.SetActive(true);
		for (int i = 0; i < t.childCount; i++) if (t.GetChild(i).gameObject.activeSelf) return;
		for (int i = 0; i < t.childCount; i++) Activate(t.GetChild(i));
	}

	public static void SetLayer(GameObject go, int layer)
	{
		go.layer = layer;
		Transform t = go.transform;
		for (int i = 0; i < t.childCount; i++) SetLayer(t.GetChild(i).gameObject, layer);
	}

	public static void SetChildLayer(Transform t, int layer)
	{
		for (int i = 0; i < t.childCount; i++)
		{
			Transform child = t.GetChild(i);
			child.gameObject.layer = layer;
			SetChildLayer(child, layer);
		}
	}

	public static T FindInParents<T>(GameObject go) where T : Component
	{
		for (Transform t = go == null ? null : go.transform; t != null; t = t.parent)
		{
			T comp = t.GetComponent<T>();
			if (comp != null) return comp;
		}
		return null;
	}
}

public class RealTime : MonoBehaviour
{
	public static float time { get { return Time.realtimeSinceStartup; } }
}
