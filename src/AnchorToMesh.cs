/*
 * Moves this transform to a chosen side, corner or center of a MeshRenderer's world bounds, in
 * play and edit mode. The update cycle decides whether that happens once, only when the bounds'
 * size changes, or every frame. Without a renderer assigned, nothing moves.
 */
using UnityEngine;

[ExecuteInEditMode]
public class AnchorToMesh : MonoBehaviour {

	public enum UpdateCycle
	{
		ONCE,
		BOUNDS_CHANGE,
		CONTINUOUS
	}
	
	[SerializeField]
	private MeshRenderer meshRenderer = null;
	
	private bool hasPerformed = false;

	[SerializeField]
	private UpdateCycle updateCycle = UpdateCycle.CONTINUOUS;

	[SerializeField]
	private UIAnchor.Side side = UIAnchor.Side.Center;

	[Header("Editor Gizmo")]
	[SerializeField]
	private float gizmoScale = 0.02f;

	private Vector3 cacheSize = Vector3.zero;

	private void Update()
	{
		if(meshRenderer != null)
		{
			CheckCycle(updateCycle);
		}
	}

	private void CheckCycle(UpdateCycle cycle)
	{
		switch(cycle)
		{
		case UpdateCycle.BOUNDS_CHANGE:
			// Only size is compared, so a mesh that moves without resizing is not followed;
			// because cacheSize starts at zero, the first frame places the object unless the
			// bounds are empty.
			if(cacheSize != meshRenderer.bounds.size)
			{
				cacheSize = meshRenderer.bounds.size;
				this.transform.position = CalculateSide(side);
			}
			break;
		case UpdateCycle.CONTINUOUS:
			this.transform.position = CalculateSide(side);
			break;
		case UpdateCycle.ONCE:
			if(hasPerformed == false)
			{
				hasPerformed = true;
				this.transform.position = CalculateSide(side);
			}
			break;
		}
	}

	/// <summary>
	/// Offsets the bounds center by its extents on x and y and keeps the center's z; for example,
	/// center (0,0,5) with extents (2,1,1) gives TopLeft (-2,1,5).
	/// </summary>
	private Vector3 CalculateSide(UIAnchor.Side s)
	{
		Bounds b = meshRenderer.bounds;

		switch(s)
		{
		case UIAnchor.Side.Bottom:
			return new Vector3(b.center.x, b.center.y - b.extents.y, b.center.z);
		case UIAnchor.Side.BottomLeft:
			return new Vector3(b.center.x - b.extents.x, b.center.y - b.extents.y, b.center.z);
		case UIAnchor.Side.BottomRight:
			return new Vector3(b.center.x + b.extents.x, b.center.y - b.extents.y, b.center.z);
		case UIAnchor.Side.Center:
			return b.center;
		case UIAnchor.Side.Left:
			return new Vector3(b.center.x - b.extents.x, b.center.y, b.center.z);
		case UIAnchor.Side.Right:
			return new Vector3(b.center.x + b.extents.x, b.center.y, b.center.z);
		case UIAnchor.Side.Top:
			return new Vector3(b.center.x, b.center.y + b.extents.y, b.center.z);
		case UIAnchor.Side.TopLeft:
			return new Vector3(b.center.x - b.extents.x, b.center.y + b.extents.y, b.center.z);
		case UIAnchor.Side.TopRight:
			return new Vector3(b.center.x + b.extents.x, b.center.y + b.extents.y, b.center.z);
		}
		
		return b.center;
	}
}
