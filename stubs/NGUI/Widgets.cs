// Stand-in for NGUI 2.x widgets (UIWidget, UILabel, UISprite, UISlicedSprite, UITexture): keep colour, alpha, depth, pivot, text and sprite; draw nothing.
using System;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected Pivot mPivot = Pivot.Center;
	[SerializeField] protected int mDepth;
	protected Transform mTrans;
	protected bool mChanged = true;

	public Color color { get { return mColor; } set { if (mColor != value) { mColor = value; mChanged = true; } } }
	public float alpha { get { return mColor.a; } set { Color c = mColor; c.a = value; color = c; } }
	public Pivot pivot { get { return mPivot; } set { if (mPivot != value) { mPivot = value; mChanged = true; } } }
	public int depth { get { return mDepth; } set { if (mDepth != value) { mDepth = value; mChanged = true; } } }
	public Transform cachedTransform { get { if (mTrans == null) mTrans = transform; return mTrans; } }

	/// Size in the widget's local units; the transform's scale turns it into pixels.
	public virtual Vector2 relativeSize { get { return Vector2.one; } }

	/// Offset of the widget's area from its origin as a fraction of its size: x 0..-1 left to right, y 0..1 top to bottom.
	public Vector2 pivotOffset
	{
		get
		{
			int p = (int)mPivot;
			return new Vector2(-(p % 3) * 0.5f, (p / 3) * 0.5f);
		}
	}

	protected virtual void Awake() { mTrans = transform; }
	public virtual void MakePixelPerfect() { }
	public virtual void MarkAsChanged() { mChanged = true; }
	public void ParentHasChanged() { mChanged = true; }
	public void ForceUpdate() { mChanged = true; }
}

public class UILabel : UIWidget
{
	public enum Effect { None, Shadow, Outline }

	[SerializeField] string mText = "";
	public Effect effectStyle = Effect.None;
	public Color effectColor = Color.black;
	public int lineWidth;
	public int maxFontSize;
	public bool shrinkToFit;

	public string text { get { return mText; } set { string v = value ?? ""; if (mText != v) { mText = v; mChanged = true; } } }

	/// Printed size in font units: x the longest line at half an em a character, y the number of lines.
	public override Vector2 relativeSize
	{
		get
		{
			string[] lines = mText.Split('\n');
			int longest = 0;
			foreach (string l in lines) longest = Math.Max(longest, l.Length);
			return new Vector2(Math.Max(1, longest) * 0.5f, lines.Length);
		}
	}
}

public class UISprite : UIWidget
{
	[SerializeField] UIAtlas mAtlas;
	[SerializeField] string mSpriteName = "";
	public bool invert;

	public UIAtlas atlas { get { return mAtlas; } set { if (mAtlas != value) { mAtlas = value; mChanged = true; } } }
	public string spriteName { get { return mSpriteName; } set { if (mSpriteName != value) { mSpriteName = value; mChanged = true; } } }
	public UIAtlas.Sprite GetAtlasSprite() { return mAtlas != null ? mAtlas.GetSprite(mSpriteName) : null; }
}

public class UISlicedSprite : UISprite { }

public class UITexture : UIWidget
{
	[SerializeField] Texture mTexture;
	[SerializeField] Material mMat;
	[SerializeField] Rect mRect = new Rect(0f, 0f, 1f, 1f);

	public Texture mainTexture { get { return mTexture != null ? mTexture : mMat != null ? mMat.mainTexture : null; } set { mTexture = value; mChanged = true; } }
	public Material material { get { return mMat; } set { mMat = value; mChanged = true; } }
	public Rect uvRect { get { return mRect; } set { mRect = value; mChanged = true; } }
}
