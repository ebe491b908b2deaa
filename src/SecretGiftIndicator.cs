/*
 * Shows the nearer of two upcoming player levels: the next secret gift level or the next bonus
 * perk level. It also switches between the two optional displays to match, and it refreshes
 * whenever it is enabled.
 */
using System;
using UnityEngine;

public class SecretGiftIndicator : MonoSingleton<SecretGiftIndicator>
{
	public UILabel levelCounterLabel;
	
	[Tooltip("Optional other display to enable/disable based on which will happen sooner")]
	public GameObject SecretGiftLevelDisplay;
	public GameObject BonusPerkLevelDisplay;	
	
	void OnEnable() {
		UpdateLevelCounter();
	}
	
	public void UpdateLevelCounter() {
		
		int secretGiftLevel = Economy.nextSecretCreditBonusLevel;
		int nextBonusPerkLevel = BonusPerk.GetNextBonusPerkLevel();
		int lvlToDisplay = Math.Min( secretGiftLevel, nextBonusPerkLevel );
		// Perks win only when strictly sooner. For example, a gift at 10 and a perk at 8 show 8
		// with the perk display, while a tie shows the gift display.
		bool showingPerks = nextBonusPerkLevel < secretGiftLevel;
		levelCounterLabel.text = lvlToDisplay.ToString();
		
		// Without a perk display, only the number is updated, and neither display is toggled.
		if(null == BonusPerkLevelDisplay)
		{
			return;
		}
		
		NGUITools.SetActive(SecretGiftLevelDisplay, !showingPerks);
		NGUITools.SetActive(BonusPerkLevelDisplay, showingPerks);
	}
	
	public void ToggleLevelLabel(bool b)
	{
		NGUITools.SetActive(levelCounterLabel.gameObject, b);
	}
}
