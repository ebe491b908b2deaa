/*
 * The details window for the next level milestone. It picks whichever comes sooner, the secret
 * gift or the bonus perk, then shows that level, a localized sentence about it, and the matching
 * label and display. It refreshes whenever it is enabled.
 */
using System;
using UnityEngine;

public class SecretGiftWindow : MonoBehaviour
{
	public UILabel secretGiftLabel;
	public UILabel bonusPerkLabel;
	public UILabel levelCounterLabel;
	
	public UILabel levelDetailsLabel;
	
	public GameObject SecretGiftDisplay;
	public GameObject BonusPerkDisplay;
	
	void OnEnable() {
		UpdateLabels();
	}
	
	public void UpdateLabels() {
		int secretGiftLevel = Economy.nextSecretCreditBonusLevel;
		int nextBonusPerkLevel = BonusPerk.GetNextBonusPerkLevel();
		int lvlToDisplay = Math.Min( secretGiftLevel, nextBonusPerkLevel );
		// The choice is the same as in the indicator: perks only when strictly sooner, so a tie
		// shows the secret gift.
		bool showingPerks = nextBonusPerkLevel < secretGiftLevel;
		levelCounterLabel.text = lvlToDisplay.ToString();
		
		if ( showingPerks ) {
			// The second argument is the fallback text, and the chosen level fills {0}.
			levelDetailsLabel.text = string.Format( Localization.Localize( "bonus_perk_desc", "Reach level {0} to unlock\nyour next Bonus Perk!" , false), lvlToDisplay );
		} else {
			levelDetailsLabel.text = string.Format( Localization.Localize( "secret_gift_details", "Reach Player Level {0}\nto open your next Secret Gift!" , false), lvlToDisplay );
		}
		
		// The labels and displays are paired, so exactly one of each pair is active.
		secretGiftLabel.gameObject.SetActive ( !showingPerks );
		bonusPerkLabel.gameObject.SetActive ( showingPerks );
		
		SecretGiftDisplay.SetActive( !showingPerks );
		BonusPerkDisplay.SetActive( showingPerks );
	}
}
