            using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Fills the reel intro slots with the symbol sprites and texts from SymbolTransitionInfo.
/// </summary>
public class SymbolTransitionUI : MonoBehaviour 
{
	//this script is used for the reel transition showing win possibilities

	//holds all of the symbol sprite objects
	public UISprite[] symbols = new UISprite[0];
	
	//holds array of infoLabels
	public UILabel[] infoLabels = new UILabel[0];
	
	//holds all of the game objects the sprites and labels are contained inside of so we can use NGUITools.SetActive()
	public GameObject[] symbolGroup = new GameObject[0];
	public GameObject[] labelGroup = new GameObject[0];
	
	
	
	
	
	
	
	protected void OnEnable()
	{
		// Runs every time the object is enabled, so the slots are rebuilt whenever the intro is
		// shown again.
		StartCoroutine(SetSprites());
	}
	
	
	
	protected IEnumerator SetSprites()
	{
		// Waits to the end of the frame before reading level and machine state.
		yield return new WaitForEndOfFrame();
		
		List<SymbolTransitionInfo.SymbolInfoPair> reelInfo = SymbolTransitionInfo.GetSymbolInfoPairs();
		
		// symbolGroup, labelGroup and infoLabels must each be at least as long as symbols, or
		// indexing throws.
		for (int i = 0; i < this.symbols.Length; i++)
		{
			if (i >= reelInfo.Count)
			{
				//turn off things we dont need to appear
				NGUITools.SetActive(symbolGroup[i], false);
				NGUITools.SetActive(labelGroup[i], false);
			}
			else
			{
				//if additional info, dont show header symbol
				if (reelInfo[i].symbolName != "additionalInfo")
				{
					//only turn on things we need to appear
					NGUITools.SetActive(symbolGroup[i], true);
					
					// The symbol name must match a sprite in the atlas; MakePixelPerfect resizes
					// the sprite to that sprite's native size.
					symbols[i].spriteName = reelInfo[i].symbolName;
					symbols[i].MakePixelPerfect();
				}
				else
				{
					NGUITools.SetActive(symbolGroup[i], false);
				}
				
				//set the label always active because we want to show additional info
				NGUITools.SetActive(labelGroup[i], true);
				
				infoLabels[i].text = reelInfo[i].localizationText;
			}
		}
	}
}
