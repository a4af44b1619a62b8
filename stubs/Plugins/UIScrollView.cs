// Replacement of the NGUI plug-in: UIScrollView, UIDragScrollView, SpringPanel, UICenterOnChild, UITable, UIDragCamera, UIDraggableCamera, UIDragDropItem.
using System.Collections.Generic;
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public delegate void OnDragNotification();

	public OnDragNotification onDragFinished;
	Vector3 mStartPos;
	Vector2 mStartOffset;

	public UIPanel panel { get { return GetComponent<UIPanel>(); } }

	// The content starts where the view was made; ResetPosition brings it back there.
	void Awake()
	{
		UIPanel p = panel;
		if (p == null) p = gameObject.AddComponent<UIPanel>();
		mStartPos = transform.localPosition;
		mStartOffset = p.clipOffset;
	}

	public void ResetPosition()
	{
		SpringPanel sp = GetComponent<SpringPanel>();
		if (sp != null) sp.enabled = false;
		transform.localPosition = mStartPos;
		UIPanel p = panel;
		if (p != null) p.clipOffset = mStartOffset;
	}

	public void MoveRelative(Vector3 relative)
	{
		transform.localPosition = transform.localPosition + relative;
		UIPanel p = panel;
		if (p != null) p.clipOffset = new Vector2(p.clipOffset.x - relative.x, p.clipOffset.y - relative.y);
	}
}

public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;
}

public class SpringPanel : MonoBehaviour
{
	public Vector3 target = Vector3.zero;
	public float strength = 10f;

	// Moves the panel's content toward the target by 1 - e^(-strength * dt) of the way each frame, the clip offset the other way.
	void Update()
	{
		Vector3 before = transform.localPosition;
		Vector3 after = Vector3.Lerp(before, target, 1f - (float)System.Math.Exp(-strength * Time.deltaTime));
		if ((after - target).sqrMagnitude < 0.0001f)
		{
			after = target;
			enabled = false;
		}
		transform.localPosition = after;
		UIPanel p = GetComponent<UIPanel>();
		if (p != null) p.clipOffset = new Vector2(p.clipOffset.x - (after.x - before.x), p.clipOffset.y - (after.y - before.y));
	}

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.enabled = true;
		return sp;
	}
}

public class UICenterOnChild : MonoBehaviour
{
	public float springStrength = 8f;

	// Springs the panel so that the active child nearest to the centre of its clip region sits in the centre.
	public void Recenter()
	{
		UIPanel panel = NGUITools.FindInParents<UIPanel>(gameObject);
		if (panel == null) return;
		Transform pt = panel.transform;
		Vector4 cr = panel.baseClipRegion;
		Vector3 center = new Vector3(cr.x + panel.clipOffset.x, cr.y + panel.clipOffset.y, 0f);
		Vector3 best = Vector3.zero;
		float min = float.MaxValue;
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform t = transform.GetChild(i);
			if (!t.gameObject.activeInHierarchy) continue;
			Vector3 p = pt.InverseTransformPoint(t.position);
			float d = (p.x - center.x) * (p.x - center.x) + (p.y - center.y) * (p.y - center.y);
			if (d < min)
			{
				min = d;
				best = p;
			}
		}
		if (min == float.MaxValue) return;
		SpringPanel.Begin(panel.gameObject, pt.localPosition - new Vector3(best.x - center.x, best.y - center.y, 0f), springStrength);
	}
}

public class UITable : UIWidgetContainer
{
	public int columns;
	public Vector2 padding = Vector2.zero;
	public bool sorted;
	public bool hideInactive = true;
	public bool keepWithinPanel;
	bool mReposition;

	public bool repositionNow
	{
		set
		{
			if (!value) return;
			mReposition = true;
			enabled = true;
		}
	}

	void Start()
	{
		Reposition();
		enabled = false;
	}

	void LateUpdate()
	{
		if (mReposition) Reposition();
		enabled = false;
	}

	// Lays the children out left to right in rows of `columns` (one row when 0), each cell as wide as its column's widest
	// child and as high as its row's highest, padded on every side; rows go down. Sorted by name when `sorted` is set.
	public void Reposition()
	{
		mReposition = false;
		List<Transform> children = new List<Transform>();
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform t = transform.GetChild(i);
			if (!hideInactive || t.gameObject.activeSelf) children.Add(t);
		}
		if (sorted) children.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		int n = children.Count, cols = columns > 0 ? Mathf.Min(columns, n) : n;
		if (n == 0) return;
		int rows = (n + cols - 1) / cols;
		Box[] r = new Box[n];
		float[] colMin = new float[cols], colW = new float[cols], rowH = new float[rows];
		for (int i = 0; i < cols; i++) colMin[i] = float.MaxValue;
		for (int i = 0; i < n; i++)
		{
			r[i] = Bounds(children[i], !hideInactive);
			int x = i % cols, y = i / cols;
			colMin[x] = Mathf.Min(colMin[x], r[i].xMin);
			colW[x] = Mathf.Max(colW[x], r[i].width);
			rowH[y] = Mathf.Max(rowH[y], r[i].height);
		}
		float xOffset = 0f, yOffset = 0f;
		for (int i = 0; i < n; i++)
		{
			int x = i % cols, y = i / cols;
			Vector3 pos = children[i].localPosition;
			pos.x = xOffset + padding.x - colMin[x];
			pos.y = -yOffset - padding.y - r[i].yMax - (rowH[y] - r[i].height) * 0.5f;
			children[i].localPosition = pos;
			xOffset += colW[x] + padding.x * 2f;
			if (x == cols - 1)
			{
				xOffset = 0f;
				yOffset += rowH[y] + padding.y * 2f;
			}
		}
	}

	// The rectangle the widgets below t cover, in t's parent's units (t's scale applied); a centred pivot is assumed.
	static Box Bounds(Transform t, bool considerInactive)
	{
		float xMin = float.MaxValue, yMin = float.MaxValue, xMax = float.MinValue, yMax = float.MinValue;
		foreach (UIWidget w in t.GetComponentsInChildren<UIWidget>(considerInactive))
		{
			if (!considerInactive && !w.enabled) continue;
			for (int c = 0; c < 4; c++)
			{
				Vector3 p = new Vector3((c % 2 == 0 ? -0.5f : 0.5f) * w.width, (c < 2 ? -0.5f : 0.5f) * w.height, 0f);
				for (Transform k = w.transform; k != t; k = k.parent) p = k.localPosition + k.localRotation * Scale(k.localScale, p);
				p = Scale(t.localScale, p);
				xMin = Mathf.Min(xMin, p.x); xMax = Mathf.Max(xMax, p.x);
				yMin = Mathf.Min(yMin, p.y); yMax = Mathf.Max(yMax, p.y);
			}
		}
		return xMin > xMax ? new Box() : new Box { xMin = xMin, yMin = yMin, xMax = xMax, yMax = yMax };
	}

	struct Box
	{
		public float xMin, yMin, xMax, yMax;
		public float width { get { return xMax - xMin; } }
		public float height { get { return yMax - yMin; } }
	}

	static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
}

public class UIDraggableCamera : MonoBehaviour
{
}

public class UIDragCamera : MonoBehaviour
{
	public UIDraggableCamera draggableCamera;
}

public class UIDragDropItem : MonoBehaviour
{
	Transform mParent;

	protected virtual void Start() { mParent = transform.parent; }

	// Dropped on nothing that takes it: the item goes back under the parent it came from.
	protected virtual void OnDragDropRelease(GameObject surface)
	{
		if (mParent != null) transform.parent = mParent;
	}
}
