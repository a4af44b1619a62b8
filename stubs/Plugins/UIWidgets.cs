// Replacement of the NGUI plug-in: UIRect, UIWidget, UIBasicSprite, UISprite, UITexture, UILabel (widgets keep their state).
using UnityEngine;

public class UIRect : MonoBehaviour
{
	float mAlpha = 1f;

	public virtual float alpha { get { return mAlpha; } set { mAlpha = value; } }

	public Transform cachedTransform { get { return transform; } }

	public UIRect parent { get { return transform.parent == null ? null : NGUITools.FindInParents<UIRect>(transform.parent.gameObject); } }
}

public class UIWidget : UIRect
{
	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected int mDepth;
	[SerializeField] protected int mWidth = 100;
	[SerializeField] protected int mHeight = 100;

	public Color color { get { return mColor; } set { mColor = value; } }

	public override float alpha { get { return mColor.a; } set { mColor.a = value; } }

	public int depth { get { return mDepth; } set { mDepth = value; } }

	public int width { get { return mWidth; } set { mWidth = Mathf.Max(value, 2); } }

	public int height { get { return mHeight; } set { mHeight = Mathf.Max(value, 2); } }
}

public class UIBasicSprite : UIWidget
{
	/// <summary>
	/// Only Simple and Sliced exist, with NGUI's numbers. NGUI's Tiled, Filled and Advanced are
	/// absent.
	/// </summary>
	public enum Type
	{
		Simple, Sliced
	}

	[SerializeField] protected Type mType = Type.Simple;
	[SerializeField] protected float mFillAmount = 1f;

	public Type type { get { return mType; } set { mType = value; } }

	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}

public class UISprite : UIBasicSprite
{
	[SerializeField] protected string mSpriteName;

	public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }
}

public class UITexture : UIBasicSprite
{
	[SerializeField] protected Texture mTexture;

	public Texture mainTexture { get { return mTexture; } set { mTexture = value; } }
}

public class UILabel : UIWidget
{
	/// <summary>
	/// Shadow keeps NGUI's number. NGUI's Outline and Outline8 are absent.
	/// </summary>
	public enum Effect
	{
		None, Shadow
	}

	/// <summary>
	/// NGUI's ClampContent and ResizeHeight are absent, so ResizeFreely is 1 here but 2 in NGUI,
	/// and stored numbers do not carry over.
	/// </summary>
	public enum Overflow
	{
		ShrinkContent, ResizeFreely
	}

	[SerializeField] protected string mText = "";
	[SerializeField] protected Object mFont;
	[SerializeField] protected int mFontSize = 16;
	[SerializeField] protected FontStyle mFontStyle = FontStyle.Normal;
	[SerializeField] protected bool mApplyGradient;
	[SerializeField] protected Color mGradientTop = Color.white;
	[SerializeField] protected Color mGradientBottom = new Color(0.7f, 0.7f, 0.7f);
	[SerializeField] protected Effect mEffectStyle = Effect.None;
	[SerializeField] protected Color mEffectColor = Color.black;
	[SerializeField] protected Overflow mOverflow = Overflow.ShrinkContent;

	public string text { get { return mText; } set { mText = value ?? ""; } }

	public Object ambigiousFont { get { return mFont; } set { mFont = value; } }

	public int fontSize { get { return mFontSize; } set { mFontSize = value; } }

	public FontStyle fontStyle { get { return mFontStyle; } set { mFontStyle = value; } }

	public bool applyGradient { get { return mApplyGradient; } set { mApplyGradient = value; } }

	public Color gradientTop { get { return mGradientTop; } set { mGradientTop = value; } }

	public Color gradientBottom { get { return mGradientBottom; } set { mGradientBottom = value; } }

	public Effect effectStyle { get { return mEffectStyle; } set { mEffectStyle = value; } }

	public Color effectColor { get { return mEffectColor; } set { mEffectColor = value; } }

	public Overflow overflowMethod { get { return mOverflow; } set { mOverflow = value; } }
}
