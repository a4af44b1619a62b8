// Replacement of the NGUI plug-in: UITweener and TweenPosition, TweenScale, TweenAlpha, TweenColor (value moves to the target over the duration).
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	float mFactor;

	// Linear, once: each frame moves the factor by deltaTime / duration; at 1 the tween samples its end and disables itself.
	void Update()
	{
		// Scaled Time.deltaTime drives the tween. NGUI's UITweener ignores the time scale by
		// default and also offers a delay, looping, ping-pong and animation curves.
		mFactor += duration > 0f ? Time.deltaTime / duration : 1f;
		if (mFactor >= 1f)
		{
			mFactor = 1f;
			OnUpdate(1f);
			enabled = false;
		}
		else
		{
			OnUpdate(mFactor);
		}
	}

	protected abstract void OnUpdate(float factor);

	protected static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		comp.duration = duration;
		comp.mFactor = 0f;
		comp.enabled = true;
		return comp;
	}

	protected void SampleIfInstant()
	{
		if (duration > 0f) return;
		OnUpdate(1f);
		enabled = false;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float f) { transform.localPosition = from * (1f - f) + to * f; }

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition comp = Begin<TweenPosition>(go, duration);
		comp.from = go.transform.localPosition;
		comp.to = pos;
		comp.SampleIfInstant();
		return comp;
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float f) { transform.localScale = from * (1f - f) + to * f; }

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale comp = Begin<TweenScale>(go, duration);
		comp.from = go.transform.localScale;
		comp.to = scale;
		comp.SampleIfInstant();
		return comp;
	}
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;
	float mAlpha = 1f;

	UIRect Target()
	{
		UIRect r = GetComponent<UIRect>();
		return r != null ? r : GetComponentInChildren<UIRect>();
	}

	public float value
	{
		get { UIRect r = Target(); return r != null ? r.alpha : mAlpha; }
		set { UIRect r = Target(); if (r != null) r.alpha = value; else mAlpha = value; }
	}

	protected override void OnUpdate(float f) { value = Mathf.Lerp(from, to, f); }

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha comp = Begin<TweenAlpha>(go, duration);
		comp.from = comp.value;
		comp.to = alpha;
		comp.SampleIfInstant();
		return comp;
	}
}

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;
	Color mColor = Color.white;

	// A widget on the object, else its renderer's material, else a widget below it.
	public Color value
	{
		get
		{
			UIWidget w = GetComponent<UIWidget>();
			if (w != null) return w.color;
			Renderer ren = GetComponent<Renderer>();
			if (ren != null && ren.material != null) return ren.material.color;
			w = GetComponentInChildren<UIWidget>();
			return w != null ? w.color : mColor;
		}
		set
		{
			UIWidget w = GetComponent<UIWidget>();
			Renderer ren = w == null ? GetComponent<Renderer>() : null;
			if (w != null) w.color = value;
			else if (ren != null && ren.material != null) ren.material.color = value;
			else if ((w = GetComponentInChildren<UIWidget>()) != null) w.color = value;
			else mColor = value;
		}
	}

	protected override void OnUpdate(float f) { value = Color.Lerp(from, to, f); }

	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		TweenColor comp = Begin<TweenColor>(go, duration);
		comp.from = comp.value;
		comp.to = color;
		comp.SampleIfInstant();
		return comp;
	}
}
