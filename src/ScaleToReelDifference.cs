// Scales its object with the reel area: the distance between the viewport's corner markers against
// the size the object was made for.
using UnityEngine;

public class ScaleToReelDifference : AdjustToReelDifference
{
	// The reel area width the object's own scale fits.
	public float referenceWidth = 1f;

	private Vector3 baseScale = Vector3.one;
	private bool baseKept;

	protected override void Adjust()
	{
		if (viewportTopLeft == null || viewportBottomRight == null || referenceWidth <= 0f)
		{
			return;
		}
		if (!baseKept)
		{
			baseScale = transform.localScale;
			baseKept = true;
		}
		float width = Mathf.Abs(viewportBottomRight.position.x - viewportTopLeft.position.x);
		transform.localScale = baseScale * (width / referenceWidth);
	}
}
