// Replacement of the HUDText plug-in: HUDText (floating texts that expire), HUDRoot, UIFollowTarget.
using System.Collections.Generic;
using UnityEngine;

public class HUDText : MonoBehaviour
{
	class Entry
	{
		public float time;
		public float stay;
		public float dir;
		public UILabel label;
	}

	// Seconds an entry rises and fades after its stay.
	const float Life = 3f;
	readonly List<Entry> mList = new List<Entry>();

	// The game's form: text, colour, seconds to stay, sideways drift and font size. Each entry is a label below this object.
	public void Add(object obj, Color c, float stayDuration, float dir, int fontSize)
	{
		if (!enabled) return;
		Entry e = new Entry();
		e.time = Time.time;
		e.stay = Mathf.Max(0f, stayDuration);
		e.dir = dir;
		e.label = NGUITools.AddWidget<UILabel>(gameObject);
		e.label.text = obj == null ? "" : obj.ToString();
		e.label.color = c;
		e.label.fontSize = fontSize;
		mList.Add(e);
	}

	void OnDisable()
	{
		foreach (Entry e in mList) if (e.label != null) Object.Destroy(e.label.gameObject);
		mList.Clear();
	}

	void Update()
	{
		for (int i = mList.Count - 1; i >= 0; i--)
		{
			Entry e = mList[i];
			float t = Time.time - e.time - e.stay;
			if (e.label == null || t > Life)
			{
				if (e.label != null) Object.Destroy(e.label.gameObject);
				mList.RemoveAt(i);
				continue;
			}
			float f = Mathf.Clamp01(t / Life);
			e.label.transform.localPosition = new Vector3(e.dir * 40f * f, 40f * f, 0f);
			e.label.alpha = 1f - f;
		}
	}
}

public class HUDRoot : MonoBehaviour
{
	public static GameObject go;

	void Awake() { go = gameObject; }
}

public class UIFollowTarget : MonoBehaviour
{
	public Transform target;
	public bool mIsVisible;

	// Visible while the target is in the active scene; nothing is projected on a screen here.
	void Update()
	{
		mIsVisible = target != null && target.gameObject.activeInHierarchy;
	}
}
