/*
 * Adjusts an NGUI panel's clip rectangle to suit the current screen aspect ratio. The base class
 * calls one Apply hook per supported ratio, and each hook passes its ratio to SetPanel. SetPanel
 * picks the configured entry for that ratio and overwrites only the clip center and size parts
 * that the entry flags, keeping the rest.
 */
using UnityEngine;

public class ChangePanelBasedOnResolution : BasedOnResolution 
{
	[SerializeField] private UIPanel targetPanel;

	[System.Serializable]
	private class PanelAttributes 
	{
		public AspectRatio ratio = AspectRatio.RATIO_3x2;
		public bool changeCenter = false;
		public Vector2 center = new Vector2(0, 0);
		public bool changeSize = false;
		public Vector2 size = new Vector2(0, 0);
	}

	[SerializeField] private PanelAttributes[] panelAttributes = new PanelAttributes[0];

	override protected void Apply17x10()
	{
		SetPanel(AspectRatio.RATIO_17x10);
	}

	override protected void Apply16x9()
	{
		SetPanel(AspectRatio.RATIO_16x9);
	}

	override protected void Apply16x10()
	{
		SetPanel(AspectRatio.RATIO_16x10);
	}

	override protected void Apply3x2()
	{
		SetPanel(AspectRatio.RATIO_3x2);
	}

	override protected void Apply4x3()
	{
		SetPanel(AspectRatio.RATIO_4x3);
	}

	private void SetPanel(AspectRatio ratio)
	{
		// Only the first entry with a matching ratio is applied, so duplicates after it are
		// ignored; a ratio with no entry leaves the panel untouched.
		for(int i = 0; i < panelAttributes.Length; i++)
		{
			if(panelAttributes[i].ratio == ratio)
			{
				ApplyPanel(panelAttributes[i]);
				break;
			}
		}
	}

	private void ApplyPanel(PanelAttributes attribute)
	{
		// The Vector4 holds the center in x,y and the size in z,w. For example, changeSize alone
		// with size (800,600) keeps the old x,y and sets z=800 and w=600.
		targetPanel.clipRange = new Vector4(attribute.changeCenter? attribute.center.x: targetPanel.clipRange.x, 
		                                    attribute.changeCenter? attribute.center.y: targetPanel.clipRange.y,
		                                    attribute.changeSize? attribute.size.x: targetPanel.clipRange.z,
		                                    attribute.changeSize? attribute.size.y: targetPanel.clipRange.w);
	}
}
