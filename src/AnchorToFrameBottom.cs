using UnityEngine;

public class AnchorToFrameBottom : AnchorMod
{
	protected override void OnAwake()
	{
		// The widget tagged BottomBar becomes the anchor's container, with the side set to Bottom;
		// if it is missing, nothing is set and base.OnAwake is skipped, so no onAnchor
		// subscription is made.
		GameObject frame = GameObject.FindGameObjectWithTag("BottomBar");

		if (null == frame)
		{
			return;
		}

		UIWidget widget = frame.GetComponent<UIWidget>();

		if (null == widget)
		{
			return;
		}


		// Will set the anchor's bounds to the frame's bounds
		Anchor.widgetContainer = widget;

		// Force the side to be bottom
		Anchor.side = UIAnchor.Side.Bottom;
		base.OnAwake();
	}
	protected override void OnAnchor()
	{
		base.OnAnchor();
	}
}
