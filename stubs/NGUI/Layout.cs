// Stand-in for NGUI 2.x layout and scrolling (UIGrid, UITable, UIDraggablePanel, UIScrollBar, UISlider, UICenterOnChild, UIDragObject, UIDragCamera, UIDraggableCamera): grids and tables really place their children; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public delegate int CustomUIGridSortingFunction(Transform a, Transform b);

public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }
	public enum Center { None, Horizontal, Vertical, Both }

	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool repositionNow;
	public bool sorted;
	public bool hideInactive = true;
	public Center center = Center.None;
	public CustomUIGridSortingFunction customSortingFunction;

	bool mStarted;

	void Start() { mStarted = true; Reposition(); }
	void Update() { if (repositionNow) { repositionNow = false; Reposition(); } }

	public void Reposition(bool flag) { Reposition(); }

	/// Places the (active) children in cells, line by line, ordered by customSortingFunction or, when sorted, by name.
	public void Reposition()
	{
		if (!mStarted) { repositionNow = true; return; }
		List<Transform> list = new List<Transform>();
		foreach (Transform t in transform) if (t != null && (!hideInactive || t.gameObject.activeSelf)) list.Add(t);
		if (customSortingFunction != null) list.Sort((a, b) => customSortingFunction(a, b));
		else if (sorted) list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));

		int x = 0, y = 0, lineMax = 0, lines = 0;
		List<Vector3> pos = new List<Vector3>();
		foreach (Transform t in list)
		{
			float z = t.localPosition.z;
			pos.Add(arrangement == Arrangement.Horizontal ? new Vector3(cellWidth * x, -cellHeight * y, z) : new Vector3(cellWidth * y, -cellHeight * x, z));
			lineMax = Mathf.Max(lineMax, x + 1);
			lines = y + 1;
			if (++x >= maxPerLine && maxPerLine > 0) { x = 0; ++y; }
		}

		Vector3 shift = Vector3.zero;
		int cols = arrangement == Arrangement.Horizontal ? lineMax : lines, rows = arrangement == Arrangement.Horizontal ? lines : lineMax;
		if (center == Center.Horizontal || center == Center.Both) shift.x = -(cols - 1) * cellWidth * 0.5f;
		if (center == Center.Vertical || center == Center.Both) shift.y = (rows - 1) * cellHeight * 0.5f;
		for (int i = 0; i < list.Count; ++i) list[i].localPosition = pos[i] + shift;
	}
}

public class UITable : MonoBehaviour
{
	public int columns;
	public Vector2 padding = Vector2.zero;
	public bool sorted;
	public bool hideInactive = true;
	public bool repositionNow;

	bool mStarted;

	void Start() { mStarted = true; Reposition(); }
	void LateUpdate() { if (repositionNow) { repositionNow = false; Reposition(); } }

	/// Lays the (active) children out by their widget bounds, left to right and top to bottom, columns to a row (0: one row).
	public void Reposition()
	{
		if (!mStarted) { repositionNow = true; return; }
		List<Transform> list = new List<Transform>();
		foreach (Transform t in transform) if (t != null && (!hideInactive || t.gameObject.activeSelf)) list.Add(t);
		if (sorted) list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));

		float x = 0f, y = 0f, rowHeight = 0f;
		int col = 0;
		foreach (Transform t in list)
		{
			Bounds b = NGUIMath.CalculateRelativeWidgetBounds(t);
			Vector3 scale = t.localScale;
			Vector3 min = Vector3.Scale(b.min, scale), max = Vector3.Scale(b.max, scale);
			t.localPosition = new Vector3(x - min.x + padding.x, -(y + max.y + padding.y), t.localPosition.z);
			x += max.x - min.x + padding.x * 2f;
			rowHeight = Mathf.Max(rowHeight, max.y - min.y + padding.y * 2f);
			if (columns > 0 && ++col >= columns) { col = 0; x = 0f; y += rowHeight; rowHeight = 0f; }
		}
	}
}

public class UIScrollBar : MonoBehaviour
{
	public delegate void OnScrollBarChange(UIScrollBar sb);

	public OnScrollBarChange onChange;
	[SerializeField] float mScroll;
	[SerializeField] float mSize = 1f;

	public float scrollValue { get { return mScroll; } set { float v = Mathf.Clamp01(value); if (mScroll != v) { mScroll = v; if (onChange != null) onChange(this); } } }
	public float barSize { get { return mSize; } set { float v = Mathf.Clamp01(value); if (mSize != v) { mSize = v; if (onChange != null) onChange(this); } } }
}

public class UISlider : MonoBehaviour
{
	public enum Direction { Horizontal, Vertical }
	public delegate void OnValueChange(float val);

	public Transform foreground;
	public Direction direction = Direction.Horizontal;
	public Vector2 fullSize = Vector2.zero;
	public OnValueChange onValueChange;
	[SerializeField] float rawValue = 1f;

	/// The value, 0 to 1: setting it sizes the foreground along the direction and calls onValueChange.
	public float sliderValue
	{
		get { return rawValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (foreground != null)
			{
				if (fullSize == Vector2.zero) fullSize = foreground.localScale;
				Vector3 s = foreground.localScale;
				if (direction == Direction.Horizontal) s.x = fullSize.x * v; else s.y = fullSize.y * v;
				foreground.localScale = s;
			}
			if (rawValue == v) return;
			rawValue = v;
			if (onValueChange != null) onValueChange(v);
		}
	}
}

public class UIDraggablePanel : MonoBehaviour
{
	public bool restrictWithinPanel = true;
	public Vector3 scale = Vector3.one;
	public float momentumAmount = 35f;
	public UIScrollBar verticalScrollBar;
	public Vector3 currentMomentum = Vector3.zero;

	public UIPanel panel { get { return GetComponent<UIPanel>(); } }

	/// Bounds of the content's widgets in the panel's local space.
	public Bounds bounds { get { return NGUIMath.CalculateRelativeWidgetBounds(transform, transform); } }

	public bool shouldMoveVertically { get { UIPanel p = panel; return p != null && bounds.size.y > p.clipRange.w; } }

	/// Moves the panel and its clipped area the opposite way, so the view scrolls by relative.
	void MoveRelative(Vector3 relative)
	{
		transform.localPosition += relative;
		UIPanel p = panel;
		if (p != null) { Vector4 cr = p.clipRange; cr.x -= relative.x; cr.y -= relative.y; p.clipRange = cr; }
		UpdateScrollbars(false);
	}

	/// Scrolls so that the view sits at the given fraction of the content (0,0 top-left; 1,1 bottom-right).
	void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		UIPanel p = panel;
		if (p == null) return;
		Bounds b = bounds;
		Vector4 cr = p.clipRange;
		float hx = cr.z * 0.5f, hy = cr.w * 0.5f;
		float ox = Mathf.Lerp(b.min.x + hx, b.max.x - hx, x), oy = Mathf.Lerp(b.max.y - hy, b.min.y + hy, y);
		Vector3 offset = new Vector3(scale.x == 0f || b.size.x <= cr.z ? 0f : cr.x - ox, scale.y == 0f || b.size.y <= cr.w ? 0f : cr.y - oy, 0f);
		transform.localPosition += offset;
		cr.x -= offset.x;
		cr.y -= offset.y;
		p.clipRange = cr;
		if (updateScrollbars) UpdateScrollbars(false);
	}

	public void ResetPosition() { SetDragAmount(0f, 0f, true); }

	/// Sets the scroll bar's value and size from where the view is over the content.
	public void UpdateScrollbars(bool recalculateBounds)
	{
		UIPanel p = panel;
		if (p == null) return;
		Bounds b = bounds;
		Vector4 cr = p.clipRange;
		if (verticalScrollBar != null) SetBar(verticalScrollBar, b.min.y, b.max.y, cr.y - cr.w * 0.5f, cr.y + cr.w * 0.5f);
	}

	static void SetBar(UIScrollBar bar, float contentMin, float contentMax, float viewMin, float viewMax)
	{
		float content = contentMax - contentMin, view = viewMax - viewMin;
		if (content <= 0f) { bar.barSize = 1f; bar.scrollValue = 0f; return; }
		bar.barSize = Mathf.Clamp01(view / content);
		float hidden = content - view;
		bar.scrollValue = hidden <= 0f ? 0f : Mathf.Clamp01((contentMax - viewMax) / hidden);
	}

	/// Moves the content back inside the clipped area, at once or by a spring. Returns whether it had to move.
	public bool RestrictWithinBounds(bool instant)
	{
		UIPanel p = panel;
		if (p == null) return false;
		Bounds b = bounds;
		Vector3 constraint = p.CalculateConstrainOffset(b.min, b.max);
		if (constraint.sqrMagnitude <= 0.000001f) return false;
		if (instant) { MoveRelative(constraint); currentMomentum = Vector3.zero; }
		else SpringPanel.Begin(gameObject, transform.localPosition + constraint, 13f);
		return true;
	}
}

public class UICenterOnChild : MonoBehaviour
{
	public float springStrength = 8f;

	void OnEnable() { Recenter(); }

	/// Springs the draggable panel above so that the child of this object nearest the view's centre comes to the centre.
	public void Recenter()
	{
		UIDraggablePanel drag = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
		UIPanel panel = drag != null ? drag.panel : null;
		if (panel == null) return;
		Transform dt = panel.transform;
		Vector4 clip = panel.clipRange;
		Vector3 centre = dt.TransformPoint(new Vector3(clip.x, clip.y, 0f));
		float min = float.MaxValue;
		Transform closest = null;
		foreach (Transform t in transform)
		{
			if (!t.gameObject.activeInHierarchy) continue;
			float d = (t.position - centre).sqrMagnitude;
			if (d < min) { min = d; closest = t; }
		}
		drag.currentMomentum = Vector3.zero;
		if (closest == null) return;
		Vector3 offset = dt.InverseTransformPoint(closest.position) - dt.InverseTransformPoint(centre);
		if (drag.scale.x == 0f) offset.x = 0f;
		if (drag.scale.y == 0f) offset.y = 0f;
		if (drag.scale.z == 0f) offset.z = 0f;
		SpringPanel.Begin(drag.gameObject, dt.localPosition - offset, springStrength);
	}
}

public class UIDragObject : MonoBehaviour
{
	public Transform target;
	public Vector3 scale = Vector3.one;
}

public class UIDraggableCamera : MonoBehaviour { }

public class UIDragCamera : MonoBehaviour
{
	public UIDraggableCamera draggableCamera;
}
