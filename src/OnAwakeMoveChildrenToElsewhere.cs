/*
 * When the scene starts, moves this object's children under another parent and sets each child's
 * local pose axis by axis. Each axis comes either from the configured ChildTransform values or
 * from the pose the child had before the move. Entries are matched to children by index, and a
 * child with no entry gets one built from its current pose. Afterwards the holder object is
 * destroyed unless destroyThisAfterMove is off.
 */
using System.Collections.Generic;
using UnityEngine;


[System.Serializable]
public class ChildTransform
{
	public Vector3 Position = new Vector3();
	public Vector3 Rotation = new Vector3();
	public Vector3 Scale = new Vector3(1.0f, 1.0f, 1.0f);

	[HideInInspector]
	public Vector3 originalPosition = new Vector3();
	[HideInInspector]
	public Vector3 originalRotation = new Vector3();
	[HideInInspector]
	public Vector3 originalScale = new Vector3();

	/// <summary>
	/// Sets only the original pose, so Position and Rotation stay zero and Scale stays one.
	/// </summary>
	public ChildTransform(Vector3 position, Vector3 rotation, Vector3 scale)
	{
		this.originalPosition = position;
		this.originalRotation = rotation;
		this.originalScale = scale;
	}
}

public class OnAwakeMoveChildrenToElsewhere : MonoBehaviour 
{
	[SerializeField] private Transform elsewhereParent;
	
	[SerializeField] private bool preservePosX;
	[SerializeField] private bool preservePosY;
	[SerializeField] private bool preservePosZ;

	[SerializeField] private bool preserveRotX;
	[SerializeField] private bool preserveRotY;
	[SerializeField] private bool preserveRotZ;

	[SerializeField] private bool preserveScaleX;
	[SerializeField] private bool preserveScaleY;
	[SerializeField] private bool preserveScaleZ;

	[SerializeField, Header("Apply New Local Transforms when reparenting")] 
	private List<ChildTransform> childTransforms;

	[SerializeField, Header("OR")] private bool elsewhereIsMonolith = true;
	[SerializeField] private bool destroyThisAfterMove = true;
	[SerializeField] private List<Transform> children = new List<Transform>();

	private void Start()
	{
		if (childTransforms == null)
		{
			childTransforms = new List<ChildTransform>();
		}

		// All children are listed before any are moved, because reparenting changes
		// transform.childCount and the child indices.
		if (children.Count == 0)
		{
			for (int i = 0; i < transform.childCount; i++)
			{
				children.Add(transform.GetChild(i));
			}
		}

		for (int i = 0; i < children.Count; i++)
		{
			// When child i has no entry, a new entry holding the current pose is appended, so an entry's
			// Position, Rotation and Scale stay at defaults unless the corresponding axis is
			// preserved.
			if (i >= childTransforms.Count)
			{
				childTransforms.Add(new ChildTransform(children[i].localPosition, children[i].localRotation.eulerAngles, children[i].localScale));
			}
			else
			{
				// The original pose is captured in the old parent's local space, before
				// reparenting.
				childTransforms[i].originalPosition = children[i].localPosition;
				childTransforms[i].originalRotation = children[i].localRotation.eulerAngles;
				childTransforms[i].originalScale = children[i].localScale;
			}

			// An assigned parent is used directly, and so is a null one when elsewhereIsMonolith
			// is false (null moves the child to the scene root). Otherwise the popup manager's
			// transform becomes the parent.
			if (elsewhereParent || !elsewhereIsMonolith)
			{
				children[i].parent = elsewhereParent;
			}
			else
			{
				children[i].parent = ConnectionlessPopupManager.Instance.gameObject.transform;
			}

			// Setting parent keeps the world pose, so the local values are overwritten here.
			ApplyTransform(children[i], i);
		}
		
		if(destroyThisAfterMove)
		{
			NGUITools.Destroy(gameObject);
		}
	}
	
	/// <summary>
	/// For each axis, takes the original value when that axis is preserved and the configured value
	/// otherwise. Example: with only preservePosX set, an original of (5, 2, 0) and a Position of
	/// (0, 0, 0) give a localPosition of (5, 0, 0).
	/// </summary>
	private void ApplyTransform(Transform child, int index)
	{
		if (child && index < childTransforms.Count)
		{
			child.localPosition = new Vector3(preservePosX ? childTransforms[index].originalPosition.x : childTransforms[index].Position.x,
				preservePosY ? childTransforms[index].originalPosition.y : childTransforms[index].Position.y,
				preservePosZ ? childTransforms[index].originalPosition.z : childTransforms[index].Position.z);

			child.localRotation = Quaternion.Euler(new Vector3(preserveRotX ? childTransforms[index].originalRotation.x : childTransforms[index].Rotation.x,
				preserveRotY ? childTransforms[index].originalRotation.y : childTransforms[index].Rotation.y,
				preserveRotZ ? childTransforms[index].originalRotation.z : childTransforms[index].Rotation.z));

			child.localScale = new Vector3(preserveScaleX ? childTransforms[index].originalScale.x : childTransforms[index].Scale.x,
				preserveScaleY ? childTransforms[index].originalScale.y : childTransforms[index].Scale.y,
				preserveScaleZ ? childTransforms[index].originalScale.z : childTransforms[index].Scale.z);
		}
	}
}
