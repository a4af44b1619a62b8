// Replacement of the NGUI plug-in: UICamera (event state and the host's tap entry) and UIEventListener (click/press/drag handlers).
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public class MouseOrTouch
	{
		public Vector2 pos;
		public Vector2 delta;
		public GameObject current;
		public GameObject pressed;
	}

	public static Camera currentCamera;
	public static int currentTouchID = -1;
	public static MouseOrTouch currentTouch;

	static readonly Dictionary<int, MouseOrTouch> touches = new Dictionary<int, MouseOrTouch>();
	static readonly List<UICamera> list = new List<UICamera>();

	void Awake() { list.Add(this); }

	void OnDestroy() { list.Remove(this); }

	public static MouseOrTouch GetTouch(int id)
	{
		MouseOrTouch t;
		if (!touches.TryGetValue(id, out t)) touches[id] = t = new MouseOrTouch();
		return t;
	}

	// The host's touch stand-in: one finger taps go as NGUI sends it, OnPress(true), OnPress(false), then OnClick.
	// UIEventListener and the object's own scripts receive them. False when go is not active.
	public static bool Tap(GameObject go)
	{
		if (!NGUITools.GetActive(go)) return false;
		currentCamera = FindCameraForLayer(go.layer);
		currentTouchID = 0;
		currentTouch = GetTouch(0);
		currentTouch.pos = currentCamera != null ? (Vector2)currentCamera.WorldToScreenPoint(go.transform.position) : Vector2.zero;
		currentTouch.delta = Vector2.zero;
		currentTouch.current = go;
		currentTouch.pressed = go;
		Notify(go, "OnPress", true);
		Notify(go, "OnPress", false);
		Notify(go, "OnClick", null);
		currentTouch.pressed = null;
		currentTouch = null;
		return true;
	}

	static void Notify(GameObject go, string funcName, object obj)
	{
		if (NGUITools.GetActive(go)) go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// This falls back to the first enabled UI camera, then currentCamera, then Camera.main. NGUI's
	/// FindCameraForLayer gives null when no UI camera renders the layer.
	/// </summary>
	static Camera FindCameraForLayer(int layer)
	{
		Camera first = null;
		foreach (UICamera uc in list)
		{
			Camera cam = uc.GetComponent<Camera>();
			if (cam == null || !uc.enabled || !uc.gameObject.activeInHierarchy) continue;
			if ((cam.cullingMask & (1 << layer)) != 0) return cam;
			if (first == null) first = cam;
		}
		return first != null ? first : (currentCamera != null ? currentCamera : Camera.main);
	}
}

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);
	public delegate void VectorDelegate(GameObject go, Vector2 delta);

	public VoidDelegate onClick;
	public BoolDelegate onPress;
	/// <summary>
	/// Nothing here calls onDrag, because this stub has no OnDrag handler. NGUI's OnDrag passes the
	/// drag delta to it.
	/// </summary>
	public VectorDelegate onDrag;

	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		if (listener == null) listener = go.AddComponent<UIEventListener>();
		return listener;
	}

	void OnClick() { if (onClick != null) onClick(gameObject); }

	void OnPress(bool isPressed) { if (onPress != null) onPress(gameObject, isPressed); }
}
