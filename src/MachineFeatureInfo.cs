// The feature list on a machine's loading screen: one row per symbol that has something to say (at
// most three, from SymbolTransitionInfo), each with the symbol's sprite and its text.
using System.Collections.Generic;
using UnityEngine;

public class MachineFeatureInfo : MonoBehaviour
{
	public UISprite[] symbolSprites = new UISprite[0];
	public UILabel[] infoLabels = new UILabel[0];

	public void SetUp()
	{
		List<SymbolTransitionInfo.SymbolInfoPair> pairs = SymbolTransitionInfo.GetSymbolInfoPairs();
		int rows = Mathf.Max(symbolSprites.Length, infoLabels.Length);
		for (int i = 0; i < rows; i++)
		{
			bool shown = i < pairs.Count;
			if (i < symbolSprites.Length && symbolSprites[i] != null)
			{
				NGUITools.SetActive(symbolSprites[i].gameObject, shown);
				if (shown)
				{
					symbolSprites[i].spriteName = pairs[i].symbolName;
				}
			}
			if (i < infoLabels.Length && infoLabels[i] != null)
			{
				NGUITools.SetActive(infoLabels[i].gameObject, shown);
				if (shown)
				{
					infoLabels[i].text = pairs[i].localizationText;
				}
			}
		}
	}
}
