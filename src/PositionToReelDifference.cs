// Keeps its object at the centre of the reel area, between the viewport's corner markers.
using UnityEngine;

public class PositionToReelDifference : AdjustToReelDifference
{
	protected override void Adjust()
	{
		if (viewportTopLeft == null || viewportBottomRight == null)
		{
			return;
		}
		Vector3 centre = (viewportTopLeft.position + viewportBottomRight.position) * 0.5f;
		centre.z = transform.position.z;
		transform.position = centre;
	}
}
