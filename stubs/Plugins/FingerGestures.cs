// Replacement of the FingerGestures plug-in (v2 style): FingerGestures finger events, GestureRecognizer, DragGestureRecognizer, SwipeGestureRecognizer.
using UnityEngine;

public class FingerGestures : MonoBehaviour
{
	public delegate void FingerDownEventHandler(int fingerIndex, Vector2 fingerPos);
	public delegate void FingerUpEventHandler(int fingerIndex, Vector2 fingerPos, float timeHeldDown);
	public delegate void FingerMoveEventHandler(int fingerIndex, Vector2 fingerPos);

	public static event FingerDownEventHandler OnFingerDown;
	public static event FingerUpEventHandler OnFingerUp;
	// The touch stand-in has no drag: nothing raises a move or a drag.
	public static event FingerMoveEventHandler OnFingerMoveBegin { add { } remove { } }

	// The host's touch stand-in raises these.
	public static void RaiseFingerDown(int finger, Vector2 pos)
	{
		if (OnFingerDown != null) OnFingerDown(finger, pos);
	}

	public static void RaiseFingerUp(int finger, Vector2 pos, float timeHeldDown)
	{
		if (OnFingerUp != null) OnFingerUp(finger, pos, timeHeldDown);
	}
}

public class GestureRecognizer : MonoBehaviour
{
}

public class DragGestureRecognizer : GestureRecognizer
{
	public delegate void DragEventHandler(DragGestureRecognizer source);

	public event DragEventHandler OnDragBegin { add { } remove { } }
	public event DragEventHandler OnDragMove { add { } remove { } }
	public event DragEventHandler OnDragEnd { add { } remove { } }

	public Vector2 MoveDelta { get; private set; }
}

public class SwipeGestureRecognizer : GestureRecognizer
{
}
