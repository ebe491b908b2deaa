using UnityEngine;
using com.ixmeza.reels;

public class AnchorToTag : AnchorMod {
	public string tag = "<enter tag>";
	public UIAnchor.Side side = UIAnchor.Side.Center;

	/// <summary>
	/// If the tag or its UIWidget is missing, this returns before base.OnAwake, so the anchor is
	/// never set up.
	/// </summary>
	protected override void OnAwake() {
        GameObject obj = GameObject.FindGameObjectWithTag(tag);
		if( null == obj ) {
			Debug.LogWarning("Did not find object with tag: " + tag);
			return;
		}

		// Still here. Look for a UIWidget on the tagged object:
		UIWidget widget = obj.GetComponent<UIWidget>();
		if( null == widget ) {
			Debug.LogWarning("Found tagged object, but did not find widget on it.");
			return;
		}

		// If we get this far, let's jack with it:
		this.Anchor.widgetContainer = widget;
        this.Anchor.side = side;
        base.OnAwake();
    }

	protected override void OnAnchor () {
		base.OnAnchor ();
	}
}
