/*
 * Adds multiplier text to the blazing-factory effect. ShowEffect turns on the inherited root and
 * animation group if they are hidden, then writes, for example, "3X" for respinCount 3 into every
 * label.
 */
using UnityEngine;

public class LightningRewindFreeSpinEffect : BlazingFactoryFreeSpinEffect
{
	[SerializeField] EasyFontTextMesh[] multiplierLabel;
	
	public void ShowEffect(int respinCount)
	{
		if(!effectRoot.activeSelf)
		{
			NGUITools.SetActiveSelf(effectRoot, true);
			NGUITools.SetActiveSelf(animGroup, true);
		}
		SetMultLabels(respinCount);
	}

	private void SetMultLabels(int count)
	{
		for(int i=0; i < multiplierLabel.Length; i++)
		{
			multiplierLabel[i].Text = count.ToString() + "X";
		}
	}
}
