/*
 * Builds a table with one slot object per data item and creates a cell prefab in every empty slot,
 * passing it that item, with no visibility test and no pooling. Data enters through AddData or the
 * dataInfo setter. UpdateNow runs from UpdateLogic after scroll or panel changes, and directly
 * when the component is enabled. After a slot resync, a coroutine resets the drag panel at the end
 * of the frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DynamicTable : FrameSkipper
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
	UITable mtable;
	UIPanel mpanel;
	UIDraggablePanel mdrag;
	System.Collections.IList _dataGridInfo;
	bool updateContiners = true;
	bool updateNow;
	private int createdObjs = 0;
	/// <summary>
	/// updating is true while UpdateNow runs, so an OnEnable during that time returns instead of
	/// starting UpdateNow again; disabling and destroying clear it.
	/// </summary>
	private bool updating;

	void Awake()
	{
		mtable = GetComponent<UITable>();
		mpanel = NGUITools.FindInParents<UIPanel>(gameObject);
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

		framesToSkip = 10;
	}

	void OnDestroy()
	{
		updating = false;
	}

	void OnDisable()
	{
		updating = false;
	}

	void OnEnable()
	{
		if (updating)
		{
			return;
		}
		// Enabling runs a full resync and fill at once, without waiting for UpdateLogic.
		updateContiners = true;
		UpdateNow();
	}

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
		_dataGridInfo = null;
		if (mdrag != null)
		{
			// The drag panel returns to its start before the slots and their cells are destroyed;
			// Destroy takes effect at the end of the frame.
			mdrag.ResetPosition();
		}
		foreach (Transform t in transform)
		{
			GameObject.Destroy(t.gameObject);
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

		updating = true;

		var hasChanged = false;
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
				if (mtable != null)
				{
					// Reposition lays out the table now, and repositionNow asks the table to lay
					// out again later, after the new slots settle.
					mtable.Reposition();
					mtable.repositionNow = true;
				}
			}
			else if (curChildCont > infoCount)
			{
				for (int i = curChildCont; i > infoCount; i--)
				{
					NGUITools.Destroy(transform.GetChild(i - 1).gameObject);
				}
				if (mtable != null)
				{
					mtable.Reposition();
					mtable.repositionNow = true;
				}
			}

			// This is set whenever the resync ran, even when the counts already matched.
			hasChanged = true;

		}

		List<CellGameObject> elementsToFill = new List<CellGameObject>();
		createdObjs = 0;
		for (int i = 0; i < transform.childCount; i++)
		{
			var child = transform.GetChild(i);
			// Every empty slot gets a cell, visible or not; createdObjs counts the cells made in
			// this pass.
			if (child.childCount == 0)
			{
				var elm = new CellGameObject();
				elm.gameObject = child.gameObject;
				elm.index = i;
				elementsToFill.Add(elm);
			}
		}

		foreach (var elm in elementsToFill)
		{
			GameObject child = AddDynamicObject(elm.gameObject);
			var obj = child.GetComponent<DynamicGridObject>();
			if (obj != null)
			{
				obj.UpdateInfo((IProfileCellData)_dataGridInfo[elm.index]);
			}
			var child2 = child.GetComponent<UIDragObject>();
			if (child2 != null && mtable != null)
			{
				child2.target = mtable.transform;
			}
		}

		if (hasChanged && mdrag != null)
		{
			StartCoroutine(ResetDragPanel());
		}
		updating = false;
	}

	IEnumerator ResetDragPanel()
	{
		// Waiting until the end of the frame lets the table finish its layout before the panel and
		// scroll bars read the content bounds.
		yield return new WaitForEndOfFrame();
		mdrag.ResetPosition();
		mdrag.UpdateScrollbars(false);
		// When the content needs no vertical scrolling, the bar is shown at full size at the top.
		if (!mdrag.shouldMoveVertically && mdrag.verticalScrollBar != null)
		{
			mdrag.verticalScrollBar.scrollValue = 0;
			mdrag.verticalScrollBar.barSize = 1;
		}
	}

	GameObject AddDynamicObject(GameObject container)
	{
		if (container == null)
		{
			return null;
		}

		createdObjs++;
		return NGUITools.AddChild(container, dynamicObject);
	}

	public void OnScrollBarChange(UIScrollBar sb)
	{
		updateNow = true;
	}

	public void OnChangePanel()
	{
		updateNow = true;
	}
}
