/*
 * Stretches a background so that it follows the size of a label. On the first Awake or OnEnable it
 * records the background's starting scale and the label's starting bounds and line count.
 * UpdateLogic then measures the label again. Only when the bounds have changed since the last pass
 * does it rebuild the background scale, either from size ratios or from the change in line count.
 * Both modes add onto the recorded starting scale rather than multiplying it.
 */
using UnityEngine;

// Useful for top line messages. Stretches the background to match the size of the label
[ExecuteInEditMode]
public class UIStretchRelativeToLabel : FrameSkipper
{
	[SerializeField] private UILabel label;
	[SerializeField] private bool allowShrinkingFromOriginalSize;

	// Adding this so we can stretch the top line
	[SerializeField]
	private bool usePercents;

	// shitty compromise for a shitty system
	[SerializeField]
	[Tooltip("Amount of scale change for 1% scale change")]
	private float ScalePerPercentY = 30f;
	
	// shitty fudge 
	[SerializeField]
	[Tooltip("Shitty fudge for imperfect system")]
	private float ScalePerPercentX;

	// This one is a guess but may need some adjusting from prod findings
	private Vector2 initialScale = Vector2.zero; 
	private Vector2 initialLabelSize = Vector2.zero;
	private int initialLabelLines;
	/// <summary>
	/// Holds the label bounds size from the last pass, not a scale. Because it starts at (1,1), the
	/// first measured pass almost surely recomputes the scale.
	/// </summary>
	private Vector2 cachedScale = Vector2.one;

	private Bounds testBounds = new Bounds();
	
	private bool initialized;

	// Use this for initialization
	void Awake ()
	{
		DoInitialize();
	}

	/// <summary>
	/// Runs only once, whichever of Awake or OnEnable comes first. The captured sizes are the
	/// baseline for every later resize, so capturing them again after a stretch would stack one
	/// stretch on another.
	/// </summary>
	private void DoInitialize()
	{
		if (initialized)
		{
			return;
		}

		testBounds = NGUIMath.CalculateRelativeWidgetBounds(label.transform);
		initialScale = new Vector2(transform.localScale.x, transform.localScale.y);
		initialLabelSize = new Vector2(testBounds.size.x, testBounds.size.y);
		// The label's relative height, cut to an int, serves as its line count in the line mode
		// below.
		initialLabelLines = (int)label.relativeSize.y;
		initialized = true;
	}
	
	void OnEnable ()
	{
		DoInitialize();
		UpdateLogic();
	}
	
	protected override void UpdateLogic ()
	{
		if (!initialized)
		{
			return;
		}

		testBounds = NGUIMath.CalculateRelativeWidgetBounds(label.transform);
		
		if (testBounds.size.x != cachedScale.x || testBounds.size.y != cachedScale.y)
		{
			Vector2 delta = new Vector2(testBounds.size.x, testBounds.size.y) - initialLabelSize;

			// Sigh. adding this whole other system just to handle the freespins/jackpot on wok of wealth
			// This is a much more stable system for stretching the top line
			if (usePercents)
			{
				float newScaleX = (testBounds.size.x / initialLabelSize.x) - 1f;
				float newScaleY = (testBounds.size.y / initialLabelSize.y) - 1f;

				if (newScaleX * ScalePerPercentX + initialScale.x < initialScale.x && !allowShrinkingFromOriginalSize)
				{
					newScaleX = 0;
				}

				if (newScaleY * ScalePerPercentY + initialScale.y < initialScale.y && !allowShrinkingFromOriginalSize)
				{
					newScaleY = 0;
				}

				// we need to add these values instead of replacing them
				transform.localScale = new Vector3(newScaleX * ScalePerPercentX + initialScale.x, newScaleY * ScalePerPercentY + initialScale.y, transform.localScale.z);
			}
			else
			{
				// Our problem is, changes in top line can be in stages (resized once for the size of the line/size of the top portion of the message, 
				// and maybe again when the line is a group of lines and the size matters again)
				int newRelativeSizeX = (int)label.relativeSize.y;
				int diff = newRelativeSizeX - initialLabelLines;

				// Each line beyond the starting count adds one label scale height. Going from 1 to
				// 3 lines with a label scale of 24 raises the background by 48.
				float newScaleY = initialScale.y + (diff * label.transform.localScale.y);

				if (newScaleY < initialScale.y && !allowShrinkingFromOriginalSize)
				{
					newScaleY = initialScale.y;
				}

				transform.localScale = new Vector3(transform.localScale.x, newScaleY, transform.localScale.z);
			}

			cachedScale.Set(testBounds.size.x, testBounds.size.y);
		}
	}
}
