// Base of components that change the layout by screen shape: at start the one Apply method matching the screen's aspect ratio runs.
using UnityEngine;

public abstract class BasedOnResolution : MonoBehaviour
{
	protected virtual void Start()
	{
		Apply(Ratio(Screen.width, Screen.height));
	}

	/// <summary>The listed ratio nearest to the screen's, landscape or portrait alike.</summary>
	public static AspectRatio Ratio(int width, int height)
	{
		float ratio = Mathf.Max(width, height) / (float)Mathf.Max(1, Mathf.Min(width, height));
		if (ratio < 1.42f) return AspectRatio.RATIO_4x3;
		if (ratio < 1.56f) return AspectRatio.RATIO_3x2;
		if (ratio < 1.65f) return AspectRatio.RATIO_16x10;
		if (ratio < 1.74f) return AspectRatio.RATIO_17x10;
		return AspectRatio.RATIO_16x9;
	}

	protected void Apply(AspectRatio ratio)
	{
		switch (ratio)
		{
			case AspectRatio.RATIO_4x3: Apply4x3(); break;
			case AspectRatio.RATIO_3x2: Apply3x2(); break;
			case AspectRatio.RATIO_16x10: Apply16x10(); break;
			case AspectRatio.RATIO_17x10: Apply17x10(); break;
			default: Apply16x9(); break;
		}
	}

	protected virtual void Apply4x3() { }
	protected virtual void Apply3x2() { }
	protected virtual void Apply16x10() { }
	protected virtual void Apply17x10() { }
	protected virtual void Apply16x9() { }
}
