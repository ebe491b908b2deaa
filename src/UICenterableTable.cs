using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// This script automatically keeps the grid arranged by repositioning its children.
/// Similar to UIGrid, except it is capable of centering most files vs. left-aligning, and each row is centered.
/// Make sure to have UICenterableTable as a child of your container item and 
/// use a combination of 'cell size = 1' and scaling to expand and/or shrink and  children spacing as needed.
/// Non-sequential child objects aren't re-arranged, however, but also don't affect placement
/// of the other labels.
/// </summary>

[ExecuteInEditMode]
public class UICenterableTable : MonoBehaviour
{
	public enum CenterOptions
	{
		Horizontal,
		Vertical,
		Both,
	}

	/// <summary>
	/// Direction in which the items will be placed.
	/// </summary>

	public enum Direction
	{
		Down,
		Up,
	}
	
	/// <summary>
	/// Maximum number of children per line.
	/// If the arrangement is horizontal, this denotes the number of columns.
	/// If the arrangement is vertical, this stands for the number of rows.
	/// </summary>
	
	public int columns = 0;
	
	/// <summary>
	/// How children will be positioned within the table.
	/// </summary>
	
	public Direction direction = Direction.Down;
	
	/// <summary>
	/// What should the arrangement of our items be?
	/// </summary>
	
	public CenterOptions centerOption = CenterOptions.Both;
	
	/// <summary>
	/// If 'true', the firstenabled children will be sorted alphabetically.
	/// </summary>

	public bool sorted = false;
	
	/// <summary>
	/// Whether the table will be automatically repositioned on start (to make it possible to initially hide them).
	/// Only works when Table is initialized on start.
	/// </summary>

	public bool repositionNow = false;
	
	/// <summary>
	/// Whether the table will be keeping all children within the panel's bounds.
	/// Will only work if the table is within a DragablePanel object.
	/// </summary>

	public bool keepWithinPanel = false;
	
	/// <summary>
	/// Padding between each of the child items
	/// </summary>
	
	public Vector2 padding = Vector2.zero;
	
	/// <summary>
	/// If true, inactive child items are left out of the arrangement.
	/// </summary>

	public bool hideInactive = true;
	
	/// <summary>
	/// Callback that sends a notification when the layout gets repositioned.
	/// </summary>
	
	public OnReposition onReposition;
	
	/// <summary>
	/// Delegate for the ondisplay event.
	/// Bring it to life with: myUIGrid.onReposition += MyFunction (where MyFunction is any method with a void return type).
	/// </summary>
	
	public delegate void OnReposition();
	
	UIPanel mPanel;
	UIDraggablePanel mDrag;
	bool mStarted = false;
	
	List<Transform> mChildren = new List<Transform>();
	
	/// <summary>
	/// Comparison function called when sorting elements.
	/// Returns -1 if left is before right, 0 if left is equal to right, 1 if left comes after right.
	/// </summary>

	public static int SortByName (Transform a, Transform b) { return string.Compare(a.name, b.name); }

	/// <summary>
	/// Return a list of all active children.
	/// </summary>

	public List<Transform> children
	{
		get
		{
			// The list is cached and rebuilt only when it is empty; Reposition clears it first to
			// force a rebuild.
			if (mChildren.Count == 0)
			{
				Transform myTrans = transform;
				mChildren.Clear();
				
				for (int i = 0; i < myTrans.childCount; ++i)
				{
					Transform t = myTrans.GetChild(i);
					if (t && t.gameObject)
					{
						if (!hideInactive || NGUITools.GetActive(t.gameObject))
							mChildren.Add(t);
					}
				}
				if (sorted) mChildren.Sort(SortByName);
			}
			return mChildren;
		}
	}
	
	/// <summary>
	/// Recalculate the position of all elements within the UICenterableTable, sorting them alphabetically if necessary.
	/// this function takes each widget's width into account (only challenge is a scaled item, not deal breakable, just gotta consider it in your placement).
	/// </summary>

	void RepositionVariableSize (List<Transform> children)
	{
		float width = 0f;
		float height = 0f;		
		float xOffset = 0f;
		float yOffset = 0f;
		
		// Sized generously: children.Count / columns + 1 rows of columns cells, or a single row of
		// all children when columns is 0.
		int cols = columns > 0 ? children.Count / columns + 1 : 1;
		int chCols = columns > 0 ? columns : children.Count;
		
		Bounds[,] bd = new Bounds[cols, chCols];
		Bounds[] bdc = new Bounds[chCols];
		Bounds[] bdr = new Bounds[cols];
		
		int col = 0;
		int row = 0;
		
		float colCount = 0f;
		float colPadding = 0f;
		float currentColHeight = 0f;
		
		for (int i = 0, imax = children.Count; i < imax; ++i)
		{
			Transform t = children[i];
			Bounds b = NGUIMath.CalculateRelativeWidgetBounds(t);
			Vector3 scale = t.localScale;
			// Bounds are scaled by the child's localScale, since positions are set in the parent's
			// space.
			b.min = Vector3.Scale(b.min, scale);
			b.max = Vector3.Scale(b.max, scale);
			
			bd[row, col] = b;
			// Arrays start as default zero bounds at the origin, so Encapsulate also takes in the
			// origin for every row and column.
			bdc[col].Encapsulate(b);
			bdr[row].Encapsulate(b);
			colCount += b.size.x ;
			if(b.size.y  > currentColHeight){
				currentColHeight = b.size.y;
			}
			Debug.LogError("currentColHeight " + currentColHeight);
			// First pass: the widest row with its padding gives the width; row heights plus
			// padding give the height for centring.
			if (++col >= columns && columns > 0)
			{
				colCount += colPadding;
				if(colCount > width ){
					width = colCount;
				}
				colCount = 0f;
				colPadding = 0f;
				col = 0;
				height += currentColHeight ;
				currentColHeight = 0f;
				++row;
				// Padding added here grows with the row index, so height is 0 + py, then py + 2py
				// for the next row, and so on.
				height += padding.y * row;
			}
			else if(i == children.Count-1){
				height += currentColHeight;
				colCount += colPadding;
				if(colCount > width ){
					width = colCount;
				}
			}
			else {
				colPadding += padding.x ;
			}
		}
		
		col = 0;
		row = 0;
		
		if (centerOption == CenterOptions.Both || centerOption == CenterOptions.Horizontal) 
		{
			xOffset = -width * 0.5f;
		}
		if (centerOption == CenterOptions.Both ||  centerOption == CenterOptions.Vertical)
		{
			yOffset = -height * 0.5f;
		}
		
		for (int i = 0, imax = children.Count; i < imax; ++i)
		{
			Transform t = children[i];
			Bounds b = bd[row, col];
			Bounds cr = bdc[col];
			Bounds ro = bdr[row];
			
			Vector3 pos = t.localPosition;
			// Moves the child so its bounds' left edge sits at xOffset, then indents it by its
			// offset within the column and by padding.
			pos.x = xOffset + b.extents.x - b.center.x;
			pos.x += b.min.x - cr.min.x + padding.x;
			if (direction == Direction.Down)
			{
				pos.y = -yOffset - b.extents.y - b.center.y;
				// Centres the child vertically within its row's height, then applies padding.
				pos.y += (b.max.y - b.min.y - ro.max.y + ro.min.y) * 0.5f - padding.y;
			}
			else
			{
				pos.y = yOffset + b.extents.y - b.center.y;
				pos.y += (b.max.y - b.min.y - ro.max.y + ro.min.y) * 0.5f - padding.y;
			}
			// The next cell starts after this column's width and padding on both sides.
			xOffset += (cr.max.x - cr.min.x) + padding.x * 2f;
						
			t.localPosition = pos;
			
			if (++col >= columns && columns > 0)
			{
				col = 0;
				++row;
				if (centerOption == CenterOptions.Both || centerOption == CenterOptions.Horizontal)
				{
					xOffset = -width * 0.5f;
				} 
				else 
				{
					xOffset = 0;
				}
				yOffset		+= ro.size.y + padding.y * 2f;
			}
		}
	}
	
	/// <summary>
	/// Recalculate the position of all elements within the UICenterableTable.
	/// this function takes each widget's width into account (only challenge is a scaled item, not deal breakable, just gotta consider it in your placement).
	/// </summary>
	
	public void Reposition ()
	{
		if (mStarted)
		{
			Transform myTrans = transform;
			mChildren.Clear();
			
			List<Transform> ch = children;
			if (ch.Count > 0)
			{
				RepositionVariableSize(ch);
			}
			// After layout, the draggable panel's scrollbars and bounds, or the plain panel's
			// constraint, are updated to match.
			if (mDrag != null)
			{
				mDrag.UpdateScrollbars(true);
				mDrag.RestrictWithinBounds(true);
			}
			else if (mPanel != null)
			{
				mPanel.ConstrainTargetToBounds(myTrans, true);
			}
			
			if (onReposition != null)
				onReposition();
		} 
		else repositionNow = true;
	}
	
	/// <summary>
	/// First pass: finding the relevant components.
	/// </summary>
	
	void Start ()
	{
		mStarted = true;
		
		if (keepWithinPanel)
		{
			mPanel = NGUITools.FindInParents<UIPanel>(gameObject);
			mDrag = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
		}
		Reposition();
	}
	
	/// <summary>
	/// Second pass on start: reposition.
	/// </summary>
	
	void LateUpdate ()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}
}
