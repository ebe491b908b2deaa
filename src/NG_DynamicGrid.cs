/*
 * Keeps a scrolling grid with one empty slot object per data item and fills only the slots near
 * the visible panel area with cell objects, pooling cells that scroll out of view for reuse. Data
 * arrives through AddData or the dataInfo setter, which only set flags; the FrameSkipper base
 * calls UpdateLogic, which runs UpdateNow when an update is pending, and panel or scroll-bar
 * changes request one. UpdateNow first matches the slot count to the data, sizes a sibling
 * container widget to the full grid and returns, then fills the visible slots on a later pass.
 * Pooled cells wait, inactive, under that container.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The widget's local scale carries the whole grid's width and height; the top-left pivot makes
/// that area extend right and down from the container's origin.
/// </summary>
public class DynamicGridContainer : UIWidget
{
	protected override void Awake()
	{
		base.Awake();
		base.pivot = UIWidget.Pivot.TopLeft;
	}

	public void SetGridSize(Vector2 size)
	{
		var scale = mTrans.localScale;
		scale.x = size.x;
		scale.y = size.y;
		this.transform.localScale = scale;
		// mChanged marks the widget as changed so NGUI picks up the new size.
		mChanged = true;
	}
}

/// <summary>
/// Cell prefabs derive from this; UpdateInfo receives the data item for the cell's slot, and the
/// default does nothing.
/// </summary>
public abstract class DynamicGridObject : MonoBehaviour
{
	public virtual void UpdateInfo(IProfileCellData obj) { }
}

[RequireComponent(typeof(UIGrid))]
public class DynamicGrid : FrameSkipper
{
	public struct CellGameObject
	{
		public GameObject gameObject;
		public int index;
	}

	[SerializeField]
	GameObject dynamicObject;

	public bool UpdateOnPanelChange;
	public bool UpdateOnScrollBarChange = true;
	UIGrid mgrid;
	UIPanel mpanel;
	UIDraggablePanel mdrag;
	Stack<GameObject> reuseStack;
	System.Collections.IList _dataGridInfo;
	bool updateContiners = true;
	bool updateNow;

	DynamicGridContainer gridContainer;

	void Awake()
	{
		mgrid = GetComponent<UIGrid>();
		mpanel = NGUITools.FindInParents<UIPanel>(gameObject);
		// This is checked only once, so setting UpdateOnPanelChange after Awake has no effect; the
		// same holds for the scroll-bar flag.
		if (UpdateOnPanelChange)
		{
			mpanel.onChange += OnChangePanel;
		}

		mdrag = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
		if (UpdateOnScrollBarChange && mdrag != null && mdrag.verticalScrollBar != null)
		{
			UIScrollBar scrollbar = mdrag.verticalScrollBar;
			scrollbar.onChange += OnScrollBarChange;
		}
		reuseStack = new Stack<GameObject>();

		framesToSkip = 10;

	}

	void Start()
	{
		// The container sits beside the grid under the grid's parent, half a cell height up;
		// MoveToStack and DestroyChildren use it, so they must not run before Start.
		var go = NGUITools.AddChild(mgrid.transform.parent.gameObject);
		go.name = "GridSizeContiner";
		var pos = go.transform.localPosition;
		pos.y = (mgrid.cellHeight * 0.5f);
		go.transform.localPosition = pos;

		gridContainer = go.AddComponent<DynamicGridContainer>();
	}

	/// <summary>
	/// The type parameter hides the interface of the same name, so the list is created for whatever
	/// type the first call used; null items are skipped.
	/// </summary>
	public void AddData<IProfileCellData>(IProfileCellData dataInfo)
	{
		if (dataInfo == null)
		{
			return;
		}

		if (_dataGridInfo == null)
		{
			_dataGridInfo = new System.Collections.Generic.List<IProfileCellData>();
		}
		_dataGridInfo.Add(dataInfo);
		updateContiners = true;
		updateNow = true;
	}

	public System.Collections.IList dataInfo
	{
		set
		{
			ClearData();
			_dataGridInfo = value;
			updateContiners = true;
			updateNow = true;
		}
		get
		{
			return _dataGridInfo;
		}
	}

	public void ClearData()
	{
		// The slots stay; only their content goes to the pool, so the next data can reuse it.
		_dataGridInfo = null;
		for (int i = 0; i < transform.childCount; i++)
		{
			var child = transform.GetChild(i);
			if (child.transform.childCount > 0)
			{
				MoveToStack(child.GetChild(0).gameObject);
			}
		}
	}

	public void DestroyChildren()
	{
		_dataGridInfo = null;
		reuseStack.Clear();
		var childCount = transform.childCount;
		for (int i = childCount - 1; i >= 0; i--)
		{
			GameObject.Destroy(transform.GetChild(i).gameObject);
		}

		childCount = gridContainer.transform.childCount;
		for (int i = childCount - 1; i >= 0; i--)
		{
			GameObject.Destroy(gridContainer.transform.GetChild(i).gameObject);
		}
	}

	protected override void UpdateLogic()
	{
		if (updateNow)
		{
			updateNow = false;
			UpdateNow();
		}
	}

	public void UpdateNow()
	{
		if (_dataGridInfo == null)
		{
			return;
		}

		if (updateContiners)
		{
			updateContiners = false;
			var curChildCont = transform.childCount;
			var infoCount = _dataGridInfo.Count;
			if (curChildCont < infoCount)
			{
				for (int i = curChildCont; i < infoCount; i++)
				{
					var go = NGUITools.AddChild(gameObject);
					go.name = "DG_" + i;
				}
				updateNow = true;
			}
			else if (curChildCont > infoCount)
			{
				// Slots are removed from the end, so the remaining DG_ names still match their
				// indices.
				for (int i = curChildCont; i > infoCount; i--)
				{
					NGUITools.Destroy(transform.GetChild(i - 1).gameObject);
				}
				updateNow = true;
			}

			var maxPerLine = Mathf.Max(1, mgrid.maxPerLine);
			// maxPerLine 0 counts as 1. Example: 7 slots at 3 per line give 3 lines, so the
			// container is 3 cells wide and 3 cells tall.
			var lines = Mathf.Ceil(transform.childCount / (float)maxPerLine);
			gridContainer.SetGridSize(new Vector2(mgrid.cellWidth * maxPerLine, mgrid.cellHeight * lines));

			// When the slot count changed, filling waits for a later pass after the grid has been
			// repositioned; updateNow stays true to trigger that pass.
			if (updateNow)
			{
				mgrid.Reposition(false);
				return;
			}
		}

		List<CellGameObject> elementsToFill = new List<CellGameObject>();
		for (int i = 0; i < transform.childCount; i++)
		{
			var child = transform.GetChild(i);
			// The test uses points one cell height to each side of the slot, in the slot's own
			// space, so slots just outside the clip area also count as visible.
			var topPoint = child.TransformPoint(0, -mgrid.cellHeight, 0);
			var bottomPoint = child.TransformPoint(0, mgrid.cellHeight, 0);
			if (mpanel.IsVisible(topPoint) || mpanel.IsVisible(bottomPoint))
			{
				if (child.childCount == 0)
				{
					var elm = new CellGameObject();
					elm.gameObject = child.gameObject;
					elm.index = i;
					elementsToFill.Add(elm);
				}
			}
			else if (child.transform.childCount > 0)
			{
				MoveToStack(child.GetChild(0).gameObject);
			}
		}

		// Filling runs after the whole scan, so cells pooled during the scan can be reused in the
		// same pass.
		foreach (var elm in elementsToFill)
		{
			GameObject child = AddDynamicObject(elm.gameObject);
			var obj = child.GetComponent<DynamicGridObject>();
			if (obj != null)
			{
				// The slot's sibling index is the data index, so slot order must match list order.
				obj.UpdateInfo((IProfileCellData)_dataGridInfo[elm.index]);
			}
			var child2 = child.GetComponent<UIDragObject>();
			if (child2 != null)
			{
				// Dragging a cell moves the grid rather than the cell.
				child2.target = mgrid.transform;
			}
		}
	}

	GameObject AddDynamicObject(GameObject container)
	{
		if (container == null)
		{
			return null;
		}
		else if (reuseStack.Count > 0)
		{
			// get last
			var child = reuseStack.Pop();

			var t = child.transform;
			t.parent = container.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;

			child.layer = container.layer;
			NGUITools.SetActive(child, true);

			return child;
		}
		else
		{
			return NGUITools.AddChild(container, dynamicObject);
		}
	}

	void MoveToStack(GameObject child)
	{
		if (child == null)
		{
			return;
		}

		// Moving the cell away leaves the slot with no children, which is how a later scan sees
		// the slot as empty.
		NGUITools.SetActive(child, false);
		child.transform.parent = gridContainer.transform;
		reuseStack.Push(child);
	}

	public void OnScrollBarChange(UIScrollBar sb)
	{
		updateNow = true;
	}

	public void OnChangePanel()
	{
		updateNow = true;
	}

	public void OnEnable()
	{
		// Only the slot resync is forced here; it happens on the next update request.
		updateContiners = true;
	}
}
