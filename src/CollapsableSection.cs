/*
 * Runs a section whose header click flips the collapsed state. On opening, it springs the
 * enclosing draggable panel toward the contents. The starting state comes from whether
 * toggleActive is active.
 */
using UnityEngine;


[ExecuteInEditMode]
public class CollapsableSection : MonoBehaviour {
	public bool collapsed = true;
	bool lastCollapsed;
	
	private Vector3 rotationWhenOpen = new Vector3(0,0,0);
	private Vector3 rotationWhenClosed = new Vector3(180, 0, 0);

	private float springStrength = 1.25f;
	private bool halfOffset = true;
	
	bool awakeFinished;
	
	[SerializeField]
	public bool containsDragPanel = true;
	
//Public assigned controls



	public TweenRotation toggleStateIndicator;

	public Transform toggleActive;
	public UITable contentsTable;

	public Collider headerToggle;

	void Awake() 
	{
		// Reads the starting state from the scene so collapsed matches what is shown.
		collapsed = !toggleActive.gameObject.activeSelf;
		lastCollapsed = collapsed;
		
		UIEventListener.Get(headerToggle.gameObject).onClick += OnToggle;

		awakeFinished = true;
	}
	
	public GameObject AddChildToContents(GameObject prefab)
	{
		return NGUITools.AddChild (contentsTable.gameObject, prefab);
	}

	public void ClearContent()
	{
		while(contentsTable.gameObject.transform.childCount > 0)
		{ 
			NGUITools.Destroy(contentsTable.gameObject.transform.GetChild(0).gameObject);
		}
	}

	void OnToggle(GameObject sender)
	{
		collapsed = !collapsed;

		
		if (!collapsed)
		{
			RecenterOnGameObject (contentsTable.gameObject, true);
		}
		
	}

	UIDraggablePanel _draggablePanel;
	/// <summary>
	/// Found lazily in the parents; if none exists, it warns, disables this component and returns
	/// null.
	/// </summary>
	UIDraggablePanel draggablePanel
	{
		get
		{
			if (_draggablePanel == null)
			{
				_draggablePanel = NGUITools.FindInParents<UIDraggablePanel>(gameObject);

				if (_draggablePanel == null)
				{
					Debug.LogWarning(GetType() + " requires " + typeof(UIDraggablePanel) + " on a parent object in order to work", this);
					enabled = false;
					return null;
				}
			}
			return _draggablePanel;
		}
	}
	
	
	/// <summary>
	/// Measures the target's offset from the panel's clip centre (halved when halfOffset is set) in
	/// panel space, zeroes the axes the panel cannot scroll, shifts the result 160 units and
	/// springs the panel by it. With onlySpringDown, targets more than 80 units above the centre
	/// leave the panel where it is.
	/// </summary>
	public void RecenterOnGameObject(GameObject target, bool onlySpringDown = false)
	{
		if (!containsDragPanel || draggablePanel == null)
		{
			return;
		}
		
		float verticalOffset = -160;
		
		// Calculate the offset of the target relative to the panel's clipping region
		Vector4 clipRange = draggablePanel.panel.clipRange;
		Transform panelCachedTransform = draggablePanel.panel.cachedTransform;
		Vector3 panelLocalPosition = panelCachedTransform.localPosition;
		panelLocalPosition.x += clipRange.x;
		panelLocalPosition.y += clipRange.y;
		Vector3 startOffsetValue = halfOffset? panelCachedTransform.parent.TransformPoint(panelLocalPosition) /2f: panelCachedTransform.parent.TransformPoint(panelLocalPosition);
		Vector3 panelWorldCenter = startOffsetValue - draggablePanel.currentMomentum * (draggablePanel.momentumAmount * 0.1f);
		// Removing momentum keeps the ongoing drag from fighting the spring.
		draggablePanel.currentMomentum = Vector3.zero;
		
		float foundDepth = float.MaxValue;
		
		Transform trans = transform;
		
		if (target != null)
		{
			Vector3 targetWorldCenter = panelCachedTransform.InverseTransformPoint(target.transform.position);
			
			Vector3 constrained = panelCachedTransform.InverseTransformPoint(startOffsetValue);
			
			Vector3 offset = targetWorldCenter - constrained;
			
			// A zero drag scale on an axis means the panel does not scroll that way, so no offset
			// is applied on it.
			if (draggablePanel.scale.x == 0)
				offset.x = 0;
			if (draggablePanel.scale.y == 0)
				offset.y = 0;
			if (draggablePanel.scale.z == 0)
				offset.z = 0;
			
			
			
			
			if (onlySpringDown && offset.y > 80)
			{
				return;
			}
			
			// For example, offset.y 50 becomes -110, so the panel's local y rises by 110.
			offset = new Vector3(offset.x, (offset.y+verticalOffset), offset.z) ;
			
			SpringPanel.Begin(draggablePanel.gameObject,
			                  panelCachedTransform.localPosition - offset, springStrength);
		}
	}

}
