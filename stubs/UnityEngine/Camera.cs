// Stand-in of the Unity engine: Camera; it draws nothing, and converts between screen and world plainly (pinhole or orthographic).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Screen conversions take the whole screen as viewport, where Unity uses the camera's pixel
	/// rect.
	/// </summary>
	public sealed class Camera : Behaviour
	{
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float depth { get; set; }
		public int cullingMask { get; set; } = -1;
		public float aspect { get { return Screen.height == 0 ? 1f : (float)Screen.width / Screen.height; } }

		static List<Camera> Live()
		{
			List<Camera> list = new List<Camera>();
			foreach (GameObject go in PlayerLoop.all)
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.components) if (c is Camera && !c.destroyed && ((Camera)c).m_enabled) list.Add((Camera)c);
			}
			return list;
		}

		public static Camera main
		{
			get
			{
				foreach (Camera c in Live()) if (c.m_go.CompareTag("MainCamera")) return c;
				// Unity's main gives null in this case; the camera made next stays in the scene,
				// so later reads find it.
				if (!PlayerLoop.sceneContentMissing) return null;
				// The level's content is not loaded (its objects are placeholders): its main camera is a placeholder too.
				GameObject blank = new GameObject("Main Camera");
				blank.placeholder = true;
				blank.tag = "MainCamera";
				return blank.AddComponent<Camera>();
			}
		}

		public static Camera[] allCameras { get { return Live().ToArray(); } }

		// Camera space point (x right, y up, z forward) seen at screen point p.
		Vector3 CameraSpace(float sx, float sy, float z)
		{
			float w = Math.Max(1, Screen.width), h = Math.Max(1, Screen.height);
			float nx = sx / w * 2f - 1f, ny = sy / h * 2f - 1f;
			if (orthographic) return new Vector3(nx * orthographicSize * aspect, ny * orthographicSize, z);
			float t = (float)Math.Tan(fieldOfView * 0.5f * Math.PI / 180.0);
			return new Vector3(nx * t * aspect * z, ny * t * z, z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Transform tr = transform;
			Vector3 near = tr.position + tr.rotation * CameraSpace(position.x, position.y, nearClipPlane);
			Vector3 dir = orthographic ? tr.forward : near - tr.position;
			Ray ray = new Ray(near, dir);
			// Keeps the ray and camera in Physics, a side effect Unity's ScreenPointToRay lacks.
			Physics.lastScreenRay = ray;
			Physics.lastScreenCamera = this;
			return ray;
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Transform tr = transform;
			return tr.position + tr.rotation * CameraSpace(position.x, position.y, position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Transform tr = transform;
			Vector3 c = Quaternion.Inverse(tr.rotation) * (position - tr.position);
			float w = Screen.width, h = Screen.height, nx, ny;
			if (orthographic)
			{
				nx = c.x / (orthographicSize * aspect);
				ny = c.y / orthographicSize;
			}
			else
			{
				float t = (float)Math.Tan(fieldOfView * 0.5f * Math.PI / 180.0), z = c.z == 0f ? 1e-6f : c.z;
				nx = c.x / (t * aspect * z);
				ny = c.y / (t * z);
			}
			return new Vector3((nx + 1f) * 0.5f * w, (ny + 1f) * 0.5f * h, c.z);
		}
	}
}
