// Stand-in for NGUI: UIPanel, UIDrawCall.Clipping, UIRoot, UIAnchor and NGUIMath (widget bounds).
using System.Collections.Generic;
using UnityEngine;

public class UIDrawCall
{
	public enum Clipping
	{
		None,
		AlphaClip,
		SoftClip,
		ConstrainButDontClip,
	}
}

public class UIPanel : MonoBehaviour
{
	[SerializeField] float mAlpha = 1f;
	[SerializeField] int mDepth = 0;
	[SerializeField] UIDrawCall.Clipping mClipping = UIDrawCall.Clipping.None;
	[SerializeField] Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);
	[SerializeField] Vector2 mClipOffset = Vector2.zero;

	public bool widgetsAreStatic = false;

	public float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}

	public UIDrawCall.Clipping clipping
	{
		get { return mClipping; }
		set { mClipping = value; }
	}

	// Clip rectangle in the panel's space: x, y = centre, z, w = size.
	public Vector4 baseClipRegion
	{
		get { return mClipRange; }
		set { mClipRange = value; }
	}

	public Vector2 clipOffset
	{
		get { return mClipOffset; }
		set { mClipOffset = value; }
	}

	// The clip rectangle with the offset applied (centre x, y and size z, w).
	public Vector4 finalClipRegion
	{
		get
		{
			if (mClipping == UIDrawCall.Clipping.None)
			{
				Vector2 size = GetViewSize();
				return new Vector4(0f, 0f, size.x, size.y);
			}
			return new Vector4(mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y, mClipRange.z, mClipRange.w);
		}
	}

	// Size of the visible area: the clip size when clipping, otherwise the screen in UI units.
	public Vector2 GetViewSize()
	{
		if (mClipping != UIDrawCall.Clipping.None) return new Vector2(mClipRange.z, mClipRange.w);
		float adj = 1f;
		UIRoot root = NGUITools.FindInParents<UIRoot>(gameObject);
		if (root != null) adj = root.pixelSizeAdjustment;
		return new Vector2(Screen.width * adj, Screen.height * adj);
	}

	// Corners of the visible area in world space: bottom-left, top-left, top-right, bottom-right.
	public Vector3[] worldCorners
	{
		get
		{
			Vector4 cr = finalClipRegion;
			float x0 = cr.x - cr.z * 0.5f;
			float y0 = cr.y - cr.w * 0.5f;
			float x1 = x0 + cr.z;
			float y1 = y0 + cr.w;
			Transform t = transform;
			return new Vector3[]
			{
				t.TransformPoint(new Vector3(x0, y0, 0f)),
				t.TransformPoint(new Vector3(x0, y1, 0f)),
				t.TransformPoint(new Vector3(x1, y1, 0f)),
				t.TransformPoint(new Vector3(x1, y0, 0f)),
			};
		}
	}

	// Moves the panel by -offset and its clip region by +offset, so the clip stays put on screen
	// while the content scrolls.
	internal void MoveClip(Vector2 offset)
	{
		transform.localPosition -= new Vector3(offset.x, offset.y, 0f);
		mClipOffset += offset;
	}
}

public class UIRoot : MonoBehaviour
{
	public enum Scaling
	{
		Flexible,
		FixedSize,
		FixedSizeOnMobiles,
	}

	public Scaling scalingStyle = Scaling.Flexible;
	public int manualHeight = 720;
	public int minimumHeight = 320;
	public int maximumHeight = 1536;

	// The height of the UI in virtual pixels.
	public int activeHeight
	{
		get
		{
			int h = Mathf.Max(2, Screen.height);
			// The game runs as on a phone, so FixedSizeOnMobiles is FixedSize.
			if (scalingStyle != Scaling.Flexible) return manualHeight;
			if (h < minimumHeight) return minimumHeight;
			if (h > maximumHeight) return maximumHeight;
			return h;
		}
	}

	// UI units per screen pixel.
	public float pixelSizeAdjustment
	{
		get { return (float)activeHeight / Mathf.Max(1, Screen.height); }
	}
}

public class UIAnchor : MonoBehaviour
{
	public enum Side
	{
		BottomLeft,
		Left,
		TopLeft,
		Top,
		TopRight,
		Right,
		BottomRight,
		Bottom,
		Center,
	}

	public Camera uiCamera = null;
	public GameObject container = null;
	public Side side = Side.Center;
	public bool runOnlyOnce = true;
	public Vector2 relativeOffset = Vector2.zero;
	public Vector2 pixelOffset = Vector2.zero;

	// 0..1 position of a side inside a rectangle (x from the left, y from the bottom).
	static Vector2 SidePoint(Side s)
	{
		switch (s)
		{
			case Side.BottomLeft: return new Vector2(0f, 0f);
			case Side.Left: return new Vector2(0f, 0.5f);
			case Side.TopLeft: return new Vector2(0f, 1f);
			case Side.Top: return new Vector2(0.5f, 1f);
			case Side.TopRight: return new Vector2(1f, 1f);
			case Side.Right: return new Vector2(1f, 0.5f);
			case Side.BottomRight: return new Vector2(1f, 0f);
			case Side.Bottom: return new Vector2(0.5f, 0f);
			default: return new Vector2(0.5f, 0.5f);
		}
	}

	// Places the object at its side of the container's widget (or panel clip area), or of the
	// screen as seen by uiCamera, plus the offsets. With runOnlyOnce it then switches itself off.
	protected virtual void Update()
	{
		Vector2 p = SidePoint(side) + relativeOffset;
		Vector3[] corners = null;
		if (container != null)
		{
			UIWidget w = container.GetComponent<UIWidget>();
			if (w != null) corners = w.worldCorners;
			else
			{
				UIPanel panel = container.GetComponent<UIPanel>();
				if (panel != null) corners = panel.worldCorners;
			}
		}
		if (corners != null)
		{
			Vector3 bl = corners[0];
			Vector3 tr = corners[2];
			Vector3 pos = new Vector3(Mathf.Lerp(bl.x, tr.x, p.x), Mathf.Lerp(bl.y, tr.y, p.y), transform.position.z);
			transform.position = pos;
			if (pixelOffset != Vector2.zero) transform.localPosition += new Vector3(pixelOffset.x, pixelOffset.y, 0f);
		}
		else if (uiCamera != null)
		{
			Rect r = uiCamera.rect;
			float sx = (r.x + r.width * p.x) * Screen.width + pixelOffset.x;
			float sy = (r.y + r.height * p.y) * Screen.height + pixelOffset.y;
			Vector3 sp = new Vector3(sx, sy, 0f);
			Vector3 wp = uiCamera.ScreenToWorldPoint(sp);
			transform.position = new Vector3(wp.x, wp.y, transform.position.z);
		}
		if (runOnlyOnce) enabled = false;
	}
}

public static class NGUIMath
{
	// 0..1 position of a pivot inside a rectangle (x from the left, y from the bottom).
	public static Vector2 GetPivotOffset(UIWidget.Pivot pv)
	{
		Vector2 v = Vector2.zero;
		if (pv == UIWidget.Pivot.Top || pv == UIWidget.Pivot.Center || pv == UIWidget.Pivot.Bottom) v.x = 0.5f;
		else if (pv == UIWidget.Pivot.TopRight || pv == UIWidget.Pivot.Right || pv == UIWidget.Pivot.BottomRight) v.x = 1f;
		if (pv == UIWidget.Pivot.Left || pv == UIWidget.Pivot.Center || pv == UIWidget.Pivot.Right) v.y = 0.5f;
		else if (pv == UIWidget.Pivot.TopLeft || pv == UIWidget.Pivot.Top || pv == UIWidget.Pivot.TopRight) v.y = 1f;
		return v;
	}

	static List<UIWidget> Widgets(Transform trans, bool considerInactive)
	{
		List<UIWidget> list = new List<UIWidget>();
		foreach (UIWidget w in trans.GetComponentsInChildren<UIWidget>(considerInactive))
		{
			if (considerInactive || w.enabled) list.Add(w);
		}
		return list;
	}

	// World-space bounds of every widget under trans (itself included).
	public static Bounds CalculateAbsoluteWidgetBounds(Transform trans)
	{
		if (trans == null) return new Bounds(Vector3.zero, Vector3.zero);
		List<UIWidget> widgets = Widgets(trans, false);
		if (widgets.Count == 0) return new Bounds(trans.position, Vector3.zero);
		bool first = true;
		Bounds b = new Bounds();
		foreach (UIWidget w in widgets)
		{
			foreach (Vector3 c in w.worldCorners)
			{
				if (first)
				{
					b = new Bounds(c, Vector3.zero);
					first = false;
				}
				else b.Encapsulate(c);
			}
		}
		return b;
	}

	// Bounds of every widget under trans, in trans's own space.
	public static Bounds CalculateRelativeWidgetBounds(Transform trans)
	{
		return CalculateRelativeWidgetBounds(trans, trans, false);
	}

	public static Bounds CalculateRelativeWidgetBounds(Transform trans, bool considerInactive)
	{
		return CalculateRelativeWidgetBounds(trans, trans, considerInactive);
	}

	public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content)
	{
		return CalculateRelativeWidgetBounds(relativeTo, content, false);
	}

	public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content, bool considerInactive)
	{
		if (relativeTo == null || content == null) return new Bounds(Vector3.zero, Vector3.zero);
		List<UIWidget> widgets = Widgets(content, considerInactive);
		if (widgets.Count == 0) return new Bounds(Vector3.zero, Vector3.zero);
		bool first = true;
		Bounds b = new Bounds();
		foreach (UIWidget w in widgets)
		{
			foreach (Vector3 c in w.worldCorners)
			{
				Vector3 p = relativeTo.InverseTransformPoint(c);
				if (first)
				{
					b = new Bounds(p, Vector3.zero);
					first = false;
				}
				else b.Encapsulate(p);
			}
		}
		return b;
	}
}
