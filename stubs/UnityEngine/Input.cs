// Stand-in of the Unity engine: Input (no touches; keys and mouse buttons pressed by the host for the next frame) and Touch.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Touch
	{
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		// key or button -> the frame (Time.frameCount) during which it is down / up
		private static readonly Dictionary<KeyCode, int> _keysDown = new Dictionary<KeyCode, int>();
		private static readonly Dictionary<int, int> _buttonsDown = new Dictionary<int, int>();
		private static readonly Dictionary<int, int> _buttonsUp = new Dictionary<int, int>();

		public static bool multiTouchEnabled { get; set; }
		public static int touchCount { get { return 0; } }
		public static Vector3 mousePosition { get; set; }

		public static Touch GetTouch(int index)
		{
			throw new ArgumentException("Index out of bounds.");
		}

		public static bool GetKeyDown(KeyCode key) { return ThisFrame(_keysDown, key); }
		public static bool GetMouseButtonDown(int button) { return ThisFrame(_buttonsDown, button); }
		public static bool GetMouseButtonUp(int button) { return ThisFrame(_buttonsUp, button); }

		// Host: the key (e.g. KeyCode.Escape, the Android back key) goes down during the next frame.
		public static void PressKey(KeyCode key) { _keysDown[key] = Time.frameCount + 1; }

		// Host: the mouse button goes down / comes up at the position during the next frame.
		public static void PressMouseButton(int button, Vector3 position) { mousePosition = position; _buttonsDown[button] = Time.frameCount + 1; }
		public static void ReleaseMouseButton(int button, Vector3 position) { mousePosition = position; _buttonsUp[button] = Time.frameCount + 1; }

		private static bool ThisFrame<T>(Dictionary<T, int> events, T key)
		{
			int frame;
			return events.TryGetValue(key, out frame) && frame == Time.frameCount;
		}
	}
}
