// Stand-in for NGUI: widgets (UIWidget, UILabel, UISprite, UI2DSprite), atlases and fonts, NGUIText. Nothing is drawn; they keep their values.
using System;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public enum Pivot
	{
		TopLeft,
		Top,
		TopRight,
		Left,
		Center,
		Right,
		BottomLeft,
		Bottom,
		BottomRight,
	}

	public enum AspectRatioSource
	{
		Free,
		BasedOnWidth,
		BasedOnHeight,
	}

	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected Pivot mPivot = Pivot.Center;
	[SerializeField] protected int mWidth = 100;
	[SerializeField] protected int mHeight = 100;
	[SerializeField] protected int mDepth = 0;

	public AspectRatioSource keepAspectRatio = AspectRatioSource.Free;
	public float aspectRatio = 1f;

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	public virtual float alpha
	{
		get { return mColor.a; }
		set { mColor.a = value; }
	}

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}

	public Pivot pivot
	{
		get { return mPivot; }
		set { mPivot = value; }
	}

	public int width
	{
		get { return mWidth; }
		set
		{
			mWidth = Math.Max(2, value);
			if (keepAspectRatio == AspectRatioSource.BasedOnWidth) mHeight = Math.Max(2, Mathf.RoundToInt(mWidth / aspectRatio));
		}
	}

	public int height
	{
		get { return mHeight; }
		set
		{
			mHeight = Math.Max(2, value);
			if (keepAspectRatio == AspectRatioSource.BasedOnHeight) mWidth = Math.Max(2, Mathf.RoundToInt(mHeight * aspectRatio));
		}
	}

	// 0..1 position of the pivot inside the rectangle (x from the left, y from the bottom).
	public Vector2 pivotOffset
	{
		get { return NGUIMath.GetPivotOffset(mPivot); }
	}

	// Corners in the widget's own space: bottom-left, top-left, top-right, bottom-right.
	public Vector3[] localCorners
	{
		get
		{
			Vector2 po = pivotOffset;
			float x0 = -po.x * mWidth;
			float y0 = -po.y * mHeight;
			float x1 = x0 + mWidth;
			float y1 = y0 + mHeight;
			return new Vector3[] { new Vector3(x0, y0, 0f), new Vector3(x0, y1, 0f), new Vector3(x1, y1, 0f), new Vector3(x1, y0, 0f) };
		}
	}

	public Vector3[] worldCorners
	{
		get
		{
			Vector3[] c = localCorners;
			for (int i = 0; i < 4; ++i) c[i] = transform.TransformPoint(c[i]);
			return c;
		}
	}

	// Places the widget so that its rectangle covers (x, y, width, height) in the parent's space.
	public void SetRect(float x, float y, float width, float height)
	{
		Vector2 po = pivotOffset;
		float fx = Mathf.Lerp(x, x + width, po.x);
		float fy = Mathf.Lerp(y, y + height, po.y);
		int w = Mathf.FloorToInt(width + 0.5f);
		int h = Mathf.FloorToInt(height + 0.5f);
		if (po.x == 0.5f) w = ((w >> 1) << 1);
		if (po.y == 0.5f) h = ((h >> 1) << 1);
		Vector3 pos = transform.localPosition;
		transform.localPosition = new Vector3(Mathf.Floor(fx + 0.5f), Mathf.Floor(fy + 0.5f), pos.z);
		mWidth = Math.Max(2, w);
		mHeight = Math.Max(2, h);
	}

	public virtual void MakePixelPerfect()
	{
		Vector3 pos = transform.localPosition;
		transform.localPosition = new Vector3(Mathf.Round(pos.x), Mathf.Round(pos.y), pos.z);
	}
}

public class UILabel : UIWidget
{
	[SerializeField] string mText = "";
	[SerializeField] int mFontSize = 16;
	[SerializeField] UIFont mFont;
	[SerializeField] Font mTrueTypeFont;

	public NGUIText.Alignment alignment = NGUIText.Alignment.Automatic;
	public bool supportEncoding = true;
	public Color effectColor = Color.black;

	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; }
	}

	public int fontSize
	{
		get { return mFontSize; }
		set { mFontSize = Mathf.Clamp(value, 0, 256); }
	}

	public UIFont bitmapFont
	{
		get { return mFont; }
		set { mFont = value; if (value != null) mTrueTypeFont = null; }
	}

	public Font trueTypeFont
	{
		get { return mTrueTypeFont; }
		set { mTrueTypeFont = value; if (value != null) mFont = null; }
	}

	// The label's font, whichever kind it is (UIFont or Font).
	public UnityEngine.Object ambigiousFont
	{
		get
		{
			if (mFont != null) return mFont;
			if (mTrueTypeFont != null) return mTrueTypeFont;
			return null;
		}
		set
		{
			UIFont bf = value as UIFont;
			if (bf != null)
			{
				bitmapFont = bf;
				return;
			}
			Font tf = value as Font;
			mTrueTypeFont = tf;
			mFont = null;
		}
	}

	// Size of the printed text in font-size units: x is the widest line (a full-width character
	// counts 1, any other 0.5, markup in [brackets] is skipped when supportEncoding), y the line count.
	public Vector2 relativeSize
	{
		get
		{
			if (string.IsNullOrEmpty(mText)) return Vector2.zero;
			string[] lines = mText.Split('\n');
			float widest = 0f;
			foreach (string line in lines)
			{
				string s = supportEncoding ? NGUIText.StripSymbols(line) : line;
				float w = 0f;
				foreach (char c in s) w += (c >= 0x1100) ? 1f : 0.5f;
				if (w > widest) widest = w;
			}
			return new Vector2(widest, lines.Length);
		}
	}
}

public class UISprite : UIWidget
{
	public enum Type
	{
		Simple,
		Sliced,
		Tiled,
		Filled,
	}

	[SerializeField] UIAtlas mAtlas;
	[SerializeField] string mSpriteName = "";
	[SerializeField] float mFillAmount = 1f;

	public Type type = Type.Simple;

	public UIAtlas atlas
	{
		get { return mAtlas; }
		set { mAtlas = value; }
	}

	public string spriteName
	{
		get { return mSpriteName; }
		set { mSpriteName = value ?? ""; }
	}

	public float fillAmount
	{
		get { return mFillAmount; }
		set { mFillAmount = Mathf.Clamp01(value); }
	}
}

public class UI2DSprite : UIWidget
{
	[SerializeField] Sprite mSprite;

	public Sprite sprite2D
	{
		get { return mSprite; }
		set { mSprite = value; }
	}

	// Sizes the widget to the sprite's own pixel size.
	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		if (mSprite == null) return;
		Rect r = mSprite.rect;
		int w = Mathf.RoundToInt(r.width);
		int h = Mathf.RoundToInt(r.height);
		if (w <= 0 || h <= 0) return;
		mWidth = Math.Max(2, w);
		mHeight = Math.Max(2, h);
		aspectRatio = (float)w / h;
	}
}

// A sprite sheet: only its identity is used (sprites refer to it by reference and name).
public class UIAtlas : MonoBehaviour
{
}

// A bitmap font: only its identity is used.
public class UIFont : MonoBehaviour
{
}

public static class NGUIText
{
	public enum Alignment
	{
		Automatic,
		Left,
		Center,
		Right,
		Justified,
	}

	// Removes [..] markup (colors, [b], [-] and the like) from a text.
	public static string StripSymbols(string text)
	{
		if (string.IsNullOrEmpty(text)) return text;
		System.Text.StringBuilder sb = new System.Text.StringBuilder(text.Length);
		for (int i = 0; i < text.Length; ++i)
		{
			char c = text[i];
			if (c == '[')
			{
				int end = text.IndexOf(']', i + 1);
				if (end > i && end - i <= 12 && text.IndexOf('[', i + 1, end - i - 1) < 0)
				{
					i = end;
					continue;
				}
			}
			sb.Append(c);
		}
		return sb.ToString();
	}
}
