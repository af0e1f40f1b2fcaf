// Stand-in for NGUI: layout and scrolling (UIGrid, UITable, UIScrollView, UICenterOnChild, UIDraggableCamera, UIDragCamera, SpringPosition).
using System.Collections.Generic;
using UnityEngine;

// Lays out its children in cells of cellWidth x cellHeight, maxPerLine to a line (0: one line).
public class UIGrid : UIWidgetContainer
{
	public delegate void OnReposition();

	public enum Arrangement
	{
		Horizontal,
		Vertical,
	}

	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool animateSmoothly = false;
	public bool sorted = false;
	public bool hideInactive = true;
	public bool keepWithinPanel = false;
	[System.NonSerialized] public OnReposition onReposition;

	// Set to lay the children out again in the next Update.
	public bool repositionNow = false;

	static public int SortByName(Transform a, Transform b)
	{
		return string.Compare(a.name, b.name);
	}

	protected virtual void Start()
	{
		Reposition();
	}

	protected virtual void Update()
	{
		if (repositionNow) Reposition();
	}

	// The children to lay out, in hierarchy order (inactive ones left out when hideInactive).
	protected List<Transform> GetChildList()
	{
		List<Transform> list = new List<Transform>();
		Transform t = transform;
		for (int i = 0; i < t.childCount; ++i)
		{
			Transform child = t.GetChild(i);
			if (!hideInactive || child.gameObject.activeSelf) list.Add(child);
		}
		return list;
	}

	protected virtual void Sort(List<Transform> list)
	{
		list.Sort(SortByName);
	}

	// Orders the children (by name when sorted) and puts each in its cell, then runs onReposition.
	public virtual void Reposition()
	{
		repositionNow = false;
		List<Transform> list = GetChildList();
		if (sorted) Sort(list);
		int x = 0;
		int y = 0;
		foreach (Transform t in list)
		{
			float z = t.localPosition.z;
			t.localPosition = (arrangement == Arrangement.Horizontal)
				? new Vector3(cellWidth * x, -cellHeight * y, z)
				: new Vector3(cellWidth * y, -cellHeight * x, z);
			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				++y;
			}
		}
		if (onReposition != null) onReposition();
	}
}

// Lays out its children in columns (0: one row), each cell as large as the widgets it holds.
public class UITable : UIWidgetContainer
{
	public delegate void OnReposition();

	public enum Direction
	{
		Down,
		Up,
	}

	public int columns = 0;
	public Direction direction = Direction.Down;
	public Vector2 padding = Vector2.zero;
	public bool sorted = false;
	public bool hideInactive = true;
	public bool keepWithinPanel = false;
	[System.NonSerialized] public OnReposition onReposition;

	// Set to lay the children out again in the next Update.
	public bool repositionNow = false;

	protected virtual void Start()
	{
		Reposition();
	}

	protected virtual void Update()
	{
		if (repositionNow) Reposition();
	}

	public virtual void Reposition()
	{
		repositionNow = false;
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < transform.childCount; ++i)
		{
			Transform child = transform.GetChild(i);
			if (!hideInactive || child.gameObject.activeSelf) list.Add(child);
		}
		if (sorted) list.Sort(UIGrid.SortByName);

		int count = list.Count;
		Bounds[] bounds = new Bounds[count];
		Dictionary<int, float> colWidth = new Dictionary<int, float>();
		Dictionary<int, float> rowHeight = new Dictionary<int, float>();
		for (int i = 0; i < count; ++i)
		{
			Transform t = list[i];
			Bounds b = NGUIMath.CalculateRelativeWidgetBounds(t, !hideInactive);
			Vector3 s = t.localScale;
			b = new Bounds(Vector3.Scale(b.center, s), Vector3.Scale(b.size, s));
			bounds[i] = b;
			int col = columns > 0 ? i % columns : i;
			int row = columns > 0 ? i / columns : 0;
			float w;
			float h;
			colWidth.TryGetValue(col, out w);
			rowHeight.TryGetValue(row, out h);
			colWidth[col] = Mathf.Max(w, b.size.x);
			rowHeight[row] = Mathf.Max(h, b.size.y);
		}

		for (int i = 0; i < count; ++i)
		{
			int col = columns > 0 ? i % columns : i;
			int row = columns > 0 ? i / columns : 0;
			float cx = padding.x;
			for (int c = 0; c < col; ++c) cx += colWidth[c] + padding.x * 2f;
			float cy = padding.y;
			for (int r = 0; r < row; ++r) cy += rowHeight[r] + padding.y * 2f;
			Bounds b = bounds[i];
			Transform t = list[i];
			float z = t.localPosition.z;
			t.localPosition = (direction == Direction.Down)
				? new Vector3(cx - b.min.x, -cy - b.max.y, z)
				: new Vector3(cx - b.min.x, cy - b.min.y, z);
		}
		if (onReposition != null) onReposition();
	}
}

// Scrolls its content by moving itself and its panel's clip region the opposite way.
public class UIScrollView : MonoBehaviour
{
	public enum Movement
	{
		Horizontal,
		Vertical,
		Unrestricted,
	}

	public Movement movement = Movement.Vertical;
	public UIScrollBar horizontalScrollBar;
	public UIScrollBar verticalScrollBar;

	bool mIgnoreCallbacks = false;

	public UIPanel panel
	{
		get { return GetComponent<UIPanel>(); }
	}

	// Bounds of the content's widgets in the scroll view's space.
	public Bounds bounds
	{
		get { return NGUIMath.CalculateRelativeWidgetBounds(transform, transform); }
	}

	bool moveX
	{
		get { return movement == Movement.Horizontal || movement == Movement.Unrestricted; }
	}

	bool moveY
	{
		get { return movement == Movement.Vertical || movement == Movement.Unrestricted; }
	}

	protected virtual void Start()
	{
		if (horizontalScrollBar != null) EventDelegate.Add(horizontalScrollBar.onChange, OnScrollBar);
		if (verticalScrollBar != null) EventDelegate.Add(verticalScrollBar.onChange, OnScrollBar);
	}

	void OnScrollBar()
	{
		if (!mIgnoreCallbacks) UpdatePosition();
	}

	// Range of clip-centre positions that keep the view inside the content: x left..right, y top..bottom.
	bool GetRange(out float left, out float right, out float top, out float bottom)
	{
		left = right = top = bottom = 0f;
		UIPanel p = panel;
		if (p == null) return false;
		Bounds b = bounds;
		if (b.size.x == 0f && b.size.y == 0f) return false;
		Vector4 clip = p.finalClipRegion;
		left = b.min.x + clip.z * 0.5f;
		right = b.max.x - clip.z * 0.5f;
		if (left > right) left = right = (left + right) * 0.5f;
		bottom = b.min.y + clip.w * 0.5f;
		top = b.max.y - clip.w * 0.5f;
		if (bottom > top) bottom = top = (bottom + top) * 0.5f;
		return true;
	}

	// Scrolls to a relative place: x 0 = left edge .. 1 = right edge, y 0 = top .. 1 = bottom.
	public void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		float left, right, top, bottom;
		if (!GetRange(out left, out right, out top, out bottom)) return;
		UIPanel p = panel;
		Vector4 clip = p.finalClipRegion;
		float dx = moveX ? Mathf.Lerp(left, right, x) - clip.x : 0f;
		float dy = moveY ? Mathf.Lerp(top, bottom, y) - clip.y : 0f;
		if (dx != 0f || dy != 0f) p.MoveClip(new Vector2(dx, dy));
		if (updateScrollbars) UpdateScrollbars(false);
	}

	public void ResetPosition()
	{
		SetDragAmount(0f, 0f, true);
	}

	public void UpdateScrollbars()
	{
		UpdateScrollbars(true);
	}

	// Sets the scroll bars' values and sizes from where the view is.
	public void UpdateScrollbars(bool recalculateBounds)
	{
		float left, right, top, bottom;
		if (!GetRange(out left, out right, out top, out bottom)) return;
		Vector4 clip = panel.finalClipRegion;
		Bounds b = bounds;
		mIgnoreCallbacks = true;
		try
		{
			if (horizontalScrollBar != null)
			{
				horizontalScrollBar.barSize = b.size.x > 0f ? Mathf.Clamp01(clip.z / b.size.x) : 1f;
				horizontalScrollBar.value = right > left ? (clip.x - left) / (right - left) : 0f;
			}
			if (verticalScrollBar != null)
			{
				verticalScrollBar.barSize = b.size.y > 0f ? Mathf.Clamp01(clip.w / b.size.y) : 1f;
				verticalScrollBar.value = top > bottom ? (top - clip.y) / (top - bottom) : 0f;
			}
		}
		finally
		{
			mIgnoreCallbacks = false;
		}
	}

	// Moves the view to where the scroll bars say.
	public void UpdatePosition()
	{
		if (mIgnoreCallbacks || (horizontalScrollBar == null && verticalScrollBar == null)) return;
		mIgnoreCallbacks = true;
		try
		{
			float x = horizontalScrollBar != null ? horizontalScrollBar.value : 0f;
			float y = verticalScrollBar != null ? verticalScrollBar.value : 0f;
			SetDragAmount(x, y, false);
		}
		finally
		{
			mIgnoreCallbacks = false;
		}
		UpdateScrollbars(true);
	}
}

// Scrolls the panel above it so that one of its children sits in the middle of the view.
public class UICenterOnChild : MonoBehaviour
{
	GameObject mCenteredObject;

	public GameObject centeredObject
	{
		get { return mCenteredObject; }
	}

	protected virtual void OnEnable()
	{
		Recenter();
	}

	// Centres on the active child nearest to the middle of the view.
	public void Recenter()
	{
		UIPanel panel = NGUITools.FindInParents<UIPanel>(gameObject);
		if (panel == null) return;
		Vector4 clip = panel.finalClipRegion;
		Transform closest = null;
		float best = float.MaxValue;
		for (int i = 0; i < transform.childCount; ++i)
		{
			Transform t = transform.GetChild(i);
			if (!t.gameObject.activeSelf) continue;
			Vector3 p = panel.transform.InverseTransformPoint(t.position);
			float d = (new Vector2(p.x - clip.x, p.y - clip.y)).sqrMagnitude;
			if (d < best)
			{
				best = d;
				closest = t;
			}
		}
		if (closest != null) CenterOn(closest);
	}

	public void CenterOn(Transform target)
	{
		if (target == null) return;
		mCenteredObject = target.gameObject;
		UIPanel panel = NGUITools.FindInParents<UIPanel>(gameObject);
		if (panel == null) return;
		UIScrollView sv = panel.GetComponent<UIScrollView>();
		Vector4 clip = panel.finalClipRegion;
		Vector3 p = panel.transform.InverseTransformPoint(target.position);
		float dx = p.x - clip.x;
		float dy = p.y - clip.y;
		if (sv != null && sv.movement == UIScrollView.Movement.Horizontal) dy = 0f;
		if (sv != null && sv.movement == UIScrollView.Movement.Vertical) dx = 0f;
		if (dx != 0f || dy != 0f) panel.MoveClip(new Vector2(dx, dy));
	}
}

// A camera moved by dragging (through UIDragCamera); rootForBounds holds the content it looks at.
public class UIDraggableCamera : MonoBehaviour
{
	public Transform rootForBounds;
	public Vector2 scale = Vector2.one;

	public new Camera camera
	{
		get { return GetComponent<Camera>(); }
	}

	// A press stops any spring still moving the camera.
	public void Press(bool isPressed)
	{
		SpringPosition sp = GetComponent<SpringPosition>();
		if (isPressed && sp != null) sp.enabled = false;
	}

	// Moves the camera against the drag, scaled per axis (a 0 scale locks that axis).
	public void Drag(Vector2 delta)
	{
		Vector3 offset = new Vector3(-delta.x * scale.x, -delta.y * scale.y, 0f);
		transform.localPosition += offset;
	}
}

// Passes press and drag on its collider to a UIDraggableCamera.
public class UIDragCamera : MonoBehaviour
{
	public UIDraggableCamera draggableCamera;

	protected virtual void OnPress(bool isPressed)
	{
		if (enabled && NGUITools.GetActive(gameObject) && draggableCamera != null) draggableCamera.Press(isPressed);
	}

	protected virtual void OnDrag(Vector2 delta)
	{
		if (enabled && NGUITools.GetActive(gameObject) && draggableCamera != null) draggableCamera.Drag(delta);
	}
}

// Moves its object towards target a little each frame, then switches itself off.
public class SpringPosition : MonoBehaviour
{
	public Vector3 target = Vector3.zero;
	public float strength = 10f;
	public bool worldSpace = false;

	protected virtual void Update()
	{
		float f = 1f - Mathf.Exp(-strength * Time.deltaTime);
		Vector3 pos = worldSpace ? transform.position : transform.localPosition;
		pos = Vector3.Lerp(pos, target, f);
		if ((pos - target).sqrMagnitude < 0.0001f)
		{
			pos = target;
			enabled = false;
		}
		if (worldSpace) transform.position = pos;
		else transform.localPosition = pos;
	}
}
