// Replacement of the FingerGestures plug-in (v2 style): FingerGestures finger events, GestureRecognizer, DragGestureRecognizer, SwipeGestureRecognizer.
using System.Collections.Generic;
using UnityEngine;

public class FingerGestures : MonoBehaviour {
	public delegate void FingerDownEventHandler(int fingerIndex, Vector2 fingerPos);
	public delegate void FingerUpEventHandler(int fingerIndex, Vector2 fingerPos, float timeHeldDown);
	public delegate void FingerMoveEventHandler(int fingerIndex, Vector2 fingerPos);

	public static event FingerDownEventHandler OnFingerDown;
	public static event FingerUpEventHandler OnFingerUp;
	public static event FingerMoveEventHandler OnFingerMoveBegin;

	// The host's touch stand-in raises these.
	public static void RaiseFingerDown(int finger, Vector2 pos) {
		if (OnFingerDown != null) OnFingerDown(finger, pos);
	}

	public static void RaiseFingerUp(int finger, Vector2 pos, float timeHeldDown) {
		if (OnFingerUp != null) OnFingerUp(finger, pos, timeHeldDown);
	}

	public static void RaiseFingerMoveBegin(int finger, Vector2 pos) {
		if (OnFingerMoveBegin != null) OnFingerMoveBegin(finger, pos);
	}

	// One finger drags from one point to another: down, move begin, the drag recognizers' begin/move/end, up.
	public static void RaiseDrag(int finger, Vector2 from, Vector2 to) {
		RaiseFingerDown(finger, from);
		RaiseFingerMoveBegin(finger, from);
		foreach (DragGestureRecognizer r in DragGestureRecognizer.live.ToArray()) r.Drag(from, to);
		RaiseFingerUp(finger, to, Time.deltaTime);
	}
}

public class GestureRecognizer : MonoBehaviour { }

public class DragGestureRecognizer : GestureRecognizer {
	public delegate void DragEventHandler(DragGestureRecognizer source);

	internal static readonly List<DragGestureRecognizer> live = new List<DragGestureRecognizer>();

	public event DragEventHandler OnDragBegin;
	public event DragEventHandler OnDragMove;
	public event DragEventHandler OnDragEnd;

	public Vector2 MoveDelta { get; private set; }

	void Awake() { live.Add(this); }

	void OnDestroy() { live.Remove(this); }

	internal void Drag(Vector2 from, Vector2 to) {
		if (!enabled || !gameObject.activeInHierarchy) return;
		MoveDelta = Vector2.zero;
		if (OnDragBegin != null) OnDragBegin(this);
		MoveDelta = new Vector2(to.x - from.x, to.y - from.y);
		if (OnDragMove != null) OnDragMove(this);
		MoveDelta = Vector2.zero;
		if (OnDragEnd != null) OnDragEnd(this);
	}
}

public class SwipeGestureRecognizer : GestureRecognizer { }
