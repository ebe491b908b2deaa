/*
 * In Awake, detaches the object from its parent, either to the scene root or up one level, as
 * unparentType selects.
 */
using UnityEngine;

public class UnparentOnAwake : MonoBehaviour 
{
	public enum UnparentType
	{
		[EnumLabel("Unparent to root (set parent to null)")]
		UnparentToRoot,
		[EnumLabel("Move up one level (set parent to parent of parent)")]
		MoveUpOneLevel
	}
	[EnumLabel("Unparent type:")]
	public UnparentType unparentType = UnparentType.UnparentToRoot;

	void Awake () 
	{
		switch(unparentType)
		{
			case UnparentType.UnparentToRoot:
				transform.parent = null;
				break;
			case UnparentType.MoveUpOneLevel:
				// This needs a parent. If that parent sits at the root, the object ends up at the
				// root.
				transform.parent = transform.parent.parent;
				break;
		}
	}
}
