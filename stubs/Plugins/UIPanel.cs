// Replacement of the NGUI plug-in: UIPanel, UIDrawCall, UIRoot, UIAnchor, UIStretch, UIViewport, UIAtlas, UIFont (state only).
using UnityEngine;

public class UIPanel : UIRect
{
	[SerializeField] float mAlpha = 1f;
	[SerializeField] int mDepth;
	[SerializeField] UIDrawCall.Clipping mClipping = UIDrawCall.Clipping.None;
	[SerializeField] Vector4 mClipRange = Vector4.zero;
	[SerializeField] Vector2 mClipSoftness = new Vector2(4f, 4f);
	[SerializeField] Vector2 mClipOffset = Vector2.zero;

	public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }

	public int depth { get { return mDepth; } set { mDepth = value; } }

	public UIDrawCall.Clipping clipping { get { return mClipping; } set { mClipping = value; } }

	public Vector4 baseClipRegion { get { return mClipRange; } set { mClipRange = value; } }

	public Vector2 clipSoftness { get { return mClipSoftness; } set { mClipSoftness = value; } }

	public Vector2 clipOffset { get { return mClipOffset; } set { mClipOffset = value; } }
}

public class UIDrawCall : MonoBehaviour
{
	/// <summary>
	/// Only two of NGUI's clipping modes exist here, and they keep NGUI's numbers.
	/// </summary>
	public enum Clipping
	{
		None = 0, SoftClip = 3
	}
}

public class UIRoot : MonoBehaviour
{
}

public class UIAnchor : MonoBehaviour
{
	public enum Side
	{
		BottomLeft, TopLeft, Top, TopRight, Right, BottomRight, Bottom, Center
	}

	public Camera uiCamera;
	public Side side = Side.Center;
	public Vector2 pixelOffset = Vector2.zero;
}

public class UIStretch : MonoBehaviour
{
	public Vector2 borderPadding = Vector2.zero;
}

public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;
}

public class UIAtlas : MonoBehaviour
{
}

public class UIFont : MonoBehaviour
{
	[SerializeField] Font mDynamicFont;
	[SerializeField] int mDynamicFontSize = 16;
	[SerializeField] FontStyle mDynamicFontStyle = FontStyle.Normal;

	public bool isDynamic { get { return mDynamicFont != null; } }

	public Font dynamicFont { get { return mDynamicFont; } }

	public FontStyle dynamicFontStyle { get { return mDynamicFontStyle; } }

	/// <summary>
	/// This is always the dynamic size, even when there is no dynamic font. NGUI gives the bitmap
	/// font's size in that case.
	/// </summary>
	public int defaultSize { get { return mDynamicFontSize; } }
}
