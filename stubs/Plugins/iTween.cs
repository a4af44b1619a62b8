// Replacement of the iTween plug-in: move, scale, shake, colour and camera-fade tweens driven by Hashtable arguments.
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Each tween is its own iTween component, timed by scaled Time.deltaTime. The ignoretimescale,
/// islocal, looptype and speed keys that iTween reads are ignored here.
/// </summary>
public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		linear
	}

	public static class Defaults
	{
		public static int cameraFadeDepth = 999999;
	}

	static GameObject cameraFade;

	string kind;
	Hashtable args;
	float time, delay, elapsed, waited;
	bool started, linear;
	Vector3 from, to, amount;
	Vector3[] path;
	Color cFrom, cTo;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable h = new Hashtable();
		if (args.Length % 2 != 0)
		{
			Debug.Log("Tween Error: Hash requires an even number of arguments!");
			return null;
		}
		for (int i = 0; i < args.Length; i += 2) h.Add(args[i], args[i + 1]);
		return h;
	}

	public static void MoveTo(GameObject target, Vector3 position, float time) { MoveTo(target, Hash("position", position, "time", time)); }

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, "move", args); }

	// Jumps to the given place at once, then moves back to where it was.
	public static void MoveFrom(GameObject target, Hashtable args) { Launch(target, "movefrom", args); }

	public static void MoveUpdate(GameObject target, Vector3 position, float time)
	{
		Transform t = target.transform;
		// This lerps by deltaTime / time on each call. iTween's MoveUpdate uses SmoothDamp with
		// time as the smoothing time.
		t.position = Vector3.Lerp(t.position, position, time > 0f ? Time.deltaTime / time : 1f);
	}

	public static void ScaleTo(GameObject target, Vector3 scale, float time) { Launch(target, "scale", Hash("scale", scale, "time", time)); }

	public static void ShakePosition(GameObject target, Vector3 amount, float time) { Launch(target, "shake", Hash("amount", amount, "time", time)); }

	public static void ColorTo(GameObject target, Color color, float time) { Launch(target, "color", Hash("color", color, "time", time)); }

	public static void Stop(GameObject target)
	{
		foreach (iTween t in target.GetComponents<iTween>()) t.Dispose();
	}

	// The fade's texture; the stand-in engine draws none, so no pixels are made.
	public static Texture2D CameraTexture(Color color) { return new Texture2D(1, 1); }

	// The full-screen fade, a GUITexture in front of everything, clear until faded.
	public static GameObject CameraFadeAdd()
	{
		if (cameraFade != null) return cameraFade;
		cameraFade = new GameObject("iTween Camera Fade");
		cameraFade.transform.position = new Vector3(0.5f, 0.5f, Defaults.cameraFadeDepth);
		GUITexture gt = cameraFade.AddComponent<GUITexture>();
		gt.texture = CameraTexture(Color.black);
		gt.color = new Color(0.5f, 0.5f, 0.5f, 0f);
		return cameraFade;
	}

	public static void CameraFadeTo(float amount, float time)
	{
		if (cameraFade == null) return;
		Color c = GetColor(cameraFade);
		c.a = amount;
		ColorTo(cameraFade, c, time);
	}

	public static void CameraFadeFrom(float amount, float time)
	{
		if (cameraFade == null) return;
		Color c = GetColor(cameraFade), start = c;
		start.a = amount;
		SetColor(cameraFade, start);
		ColorTo(cameraFade, c, time);
	}

	/// <summary>
	/// These are empty here, while iTween draws the lines as gizmos.
	/// </summary>
	public static void DrawLine(Vector3[] line, Color color) { }

	public static void DrawPath(Vector3[] path, Color color) { }

	// A new tween replaces a running one of the same kind on the object.
	static void Launch(GameObject target, string kind, Hashtable args)
	{
		if (target == null || args == null) return;
		foreach (iTween old in target.GetComponents<iTween>()) if (old.kind == kind || old.kind + "from" == kind || old.kind == kind + "from") old.Dispose();
		iTween tw = target.AddComponent<iTween>();
		tw.kind = kind;
		tw.args = args;
		tw.time = Number(args, "time", 1f);
		tw.delay = Number(args, "delay", 0f);
		object ease = args["easetype"];
		// A tween is linear only when asked; otherwise it uses an exponential ease-out, which is
		// iTween's default. No other ease types are offered.
		tw.linear = (ease is EaseType && (EaseType)ease == EaseType.linear) || (ease is string && (string)ease == "linear");
	}

	static float Number(Hashtable args, string key, float def) { return args.Contains(key) ? Convert.ToSingle(args[key]) : def; }

	void Dispose()
	{
		kind = null;
		enabled = false;
		Destroy(this);
	}

	// Start values are taken when the tween starts, after its delay.
	void Begin()
	{
		Transform t = transform;
		switch (kind)
		{
		case "move":
		case "movefrom":
			from = t.position;
			to = from;
			if (args["position"] is Vector3) to = (Vector3)args["position"];
			else if (args["position"] is Transform) to = ((Transform)args["position"]).position;
			if (args.Contains("x")) to.x = Number(args, "x", 0f);
			if (args.Contains("y")) to.y = Number(args, "y", 0f);
			if (args.Contains("z")) to.z = Number(args, "z", 0f);
			Vector3[] p = args["path"] as Vector3[];
			if (p != null && p.Length > 0)
			{
				bool toPath = !args.Contains("movetopath") || (bool)args["movetopath"];
				path = new Vector3[p.Length + (toPath ? 3 : 2)];
				if (toPath) path[1] = from;
				Array.Copy(p, 0, path, toPath ? 2 : 1, p.Length);
				path[0] = path[1] + (path[1] - path[2]);
				path[path.Length - 1] = path[path.Length - 2] + (path[path.Length - 2] - path[path.Length - 3]);
				to = p[p.Length - 1];
				if (path.Length < 4) path = null;
			}
			if (kind == "movefrom")
			{
				Vector3 x = from;
				from = to;
				to = x;
				t.position = from;
			}
			break;
		case "scale":
			from = t.localScale;
			to = (Vector3)args["scale"];
			break;
		case "shake":
			from = t.position;
			amount = (Vector3)args["amount"];
			break;
		case "color":
			cFrom = GetColor(gameObject);
			cTo = (Color)args["color"];
			break;
		}
	}

	void Update()
	{
		if (kind == null) return;
		if (!started)
		{
			waited += Time.deltaTime;
			if (waited < delay) return;
			started = true;
			Begin();
		}
		elapsed += Time.deltaTime;
		float p = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
		Apply(p, p >= 1f ? 1f : linear ? p : 1f - (float)Math.Pow(2.0, -10.0 * p));
		if (p >= 1f) Complete();
	}

	void Apply(float p, float e)
	{
		Transform t = transform;
		switch (kind)
		{
		case "move":
		case "movefrom":
			if (path == null)
			{
				t.position = from + (to - from) * e;
			}
			else
			{
				t.position = PathPoint(e);
				if (args["orienttopath"] is bool && (bool)args["orienttopath"] && e < 1f) t.LookAt(PathPoint(Mathf.Min(e + 0.05f, 1f)));
			}
			break;
		case "scale":
			t.localScale = from + (to - from) * e;
			break;
		case "shake":
			float d = 1f - p;
			t.position = p >= 1f ? from : from + new Vector3(UnityEngine.Random.Range(-amount.x, amount.x) * d, UnityEngine.Random.Range(-amount.y, amount.y) * d, UnityEngine.Random.Range(-amount.z, amount.z) * d);
			break;
		case "color":
			SetColor(gameObject, Color.Lerp(cFrom, cTo, e));
			break;
		}
	}

	// A Catmull-Rom spline through the path points (ends extended by mirroring).
	Vector3 PathPoint(float u)
	{
		int sections = path.Length - 3;
		int i = Mathf.Min((int)(u * sections), sections - 1);
		float s = u * sections - i;
		Vector3 a = path[i], b = path[i + 1], c = path[i + 2], d = path[i + 3];
		return 0.5f * ((-a + 3f * b - 3f * c + d) * (s * s * s) + (2f * a - 5f * b + 4f * c - d) * (s * s) + (-a + c) * s + 2f * b);
	}

	void Complete()
	{
		// Only the oncomplete callback is sent. iTween's onstart and onupdate keys are ignored.
		string oncomplete = args["oncomplete"] as string;
		GameObject target = args["oncompletetarget"] as GameObject;
		if (target == null) target = gameObject;
		object param = args["oncompleteparams"];
		Dispose();
		if (!string.IsNullOrEmpty(oncomplete)) target.SendMessage(oncomplete, param, SendMessageOptions.DontRequireReceiver);
	}

	static Color GetColor(GameObject go)
	{
		GUITexture gt = go.GetComponent<GUITexture>();
		if (gt != null) return gt.color;
		Renderer ren = go.GetComponent<Renderer>();
		return ren != null && ren.material != null ? ren.material.color : Color.white;
	}

	static void SetColor(GameObject go, Color c)
	{
		GUITexture gt = go.GetComponent<GUITexture>();
		Renderer ren = go.GetComponent<Renderer>();
		if (gt != null) gt.color = c;
		else if (ren != null && ren.material != null) ren.material.color = c;
	}
}
