/*
 * Scrolls the draggable panel found among this object's parents so that a chosen target ends up at
 * the panel's visible center, easing there with a spring. The panel is looked up on the first call
 * and kept. Each call works out the clip center in world space, drops any drag momentum, measures
 * the target's offset from that center in the panel's local space, keeps the result inside the
 * panel if required, and then starts the spring.
 */
using UnityEngine;

/// <summary>
/// This script if attached to a small object will make it center on the object trying to be centered.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Center On Target (velvavia)")]
public class UICenterOnTarget : MonoBehaviour
{
	public float springStrength = 8f;
	public bool halfOffset = true;

	UIDraggablePanel mDrag;
	GameObject mCenteredObject;

	/// <summary>
	/// The currently centered object
	/// </summary>

	public GameObject centeredObject { get { return mCenteredObject; } }

	/// <summary>
	/// Recenter the draggable list on the given target.
	/// </summary>

	public void RecenterOnGameObject ( GameObject target ) {
		// The panel is looked up only once. If none is found, a warning is logged and the
		// component disables itself, so later calls do nothing until it is enabled again.
		if ( mDrag == null )
		{
			mDrag = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
			
			if (mDrag == null)
			{
				Debug.LogWarning(GetType() + " requires " + typeof(UIDraggablePanel) + " on a parent object in order to work", this);
				enabled = false;
				return;
			}
		}

		if (mDrag.panel == null) return;

		// Calculate the panel's center in world coordinates
		Vector4 clip = mDrag.panel.clipRange;
		Transform dt = mDrag.panel.cachedTransform;
		// The clip center is the panel's local position plus the clip x and y offsets, turned into
		// world space through the panel's parent. With halfOffset on, that world point is halved.
		Vector3 cp = dt.localPosition;
		cp.x += clip.x;
		cp.y += clip.y;
		cp = halfOffset ? dt.parent.TransformPoint(cp) / 2.0f : dt.parent.TransformPoint(cp);

		// Offset this value by the momentum
		Vector3 co = cp - mDrag.currentMomentum * (mDrag.momentumAmount * 0.1f);
		// Momentum is cleared even when the target is null, so a centering call always stops the
		// current drag.
		mDrag.currentMomentum = Vector3.zero;

		float min = float.MaxValue;
		Transform ct = transform;

		if ( target != null ) {
			mCenteredObject = target;
			
				Vector3 targPos = dt.InverseTransformPoint(target.transform.position);
				Vector3 panelCenter = dt.InverseTransformPoint(cp);
				// Both points are in the panel's local space. For example, a target 120 units
				// right of the center gives offset.x = 120, and the panel then moves to
				// localPosition.x - 120.
				Vector3 offset = targPos - panelCenter;

				// An axis whose drag scale is zero cannot scroll, so no offset is applied along
				// it.
				if ( mDrag.scale.x == 0f ) offset.x = 0f;
				if ( mDrag.scale.y == 0f ) offset.y = 0f;
				if ( mDrag.scale.z == 0f ) offset.z = 0f;

				Vector3 pos = dt.localPosition - offset;

			if (mDrag.restrictWithinPanel)
			{
				// The content bounds are shifted by the same offset to check whether the move
				// would pull content past the clip edges. A correction smaller than 0.001 is
				// ignored.
				Vector3 constraint = mDrag.panel.CalculateConstrainOffset(mDrag.bounds.min - offset, mDrag.bounds.max - offset);

				if (constraint.magnitude > 0.001f)
				{
					pos += constraint;
				}
			}

			// Spring the panel to this calculated position
			SpringPanel.Begin(mDrag.gameObject, pos, springStrength);
		} else mCenteredObject = null;
	}
}
