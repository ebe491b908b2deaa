// Scales its object with the screen's aspect ratio: full size at the reference aspect, smaller on
// narrower screens. scale is the factor now applied.
using UnityEngine;

public class ScaleBasedOnAspectRatio : MonoBehaviour
{
	// Width over height at which the object keeps its own size.
	public float referenceAspect = 16f / 9f;
	public float minScale = 0.5f;
	public float maxScale = 1f;

	public float scale { get; private set; } = 1f;

	private Vector3 baseScale;

	void Awake()
	{
		baseScale = transform.localScale;
	}

	void Update()
	{
		float aspect = Screen.height > 0 ? (float)Screen.width / Screen.height : referenceAspect;
		scale = Mathf.Clamp(aspect / referenceAspect, minScale, maxScale);
		transform.localScale = baseScale * scale;
	}
}
