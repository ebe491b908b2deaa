/*
 * Tracks a bonus streak as a level from 0 to the number of check items, saved under one
 * PlayerPrefs key and read back in Awake. Each collect checks off the next item and updates the
 * label; the collect after the last item wraps to 0 and redraws every checkbox. In the editor the
 * B key triggers a collect.
 */
using UnityEngine;

public class BonusCollectProgress : MonoSingleton<BonusCollectProgress>
{

	public  BonusCollectCheckOffItem[] checkItems;
	public Color[] checkItemColors;
	public UILabel bonusCreditsLabel;
	string bonusCreditsTextMega = "Mega Bonus Ready!";
	string bonusCreditsTextNormal = "{0} more until Mega-Bonus!";
	public static int CurrentBonusLevel = 0;

	void Awake()
	{
		CurrentBonusLevel = PlayerPrefs.GetInt("BonusCollect_CurrentBonusLevel");
	}

	void OnEnable()
	{
		RefreshCheckboxes();
	}

	void Update()
	{
		if (Application.isEditor) {
			if (UnityEngine.Input.GetKeyDown(KeyCode.B) ) {
				CollectAndCheckOff();
			}
		}
	}

	void ReadyNextItem()
	{
		print("readying next bonus item "+CurrentBonusLevel);

		if (CurrentBonusLevel < checkItems.Length ) {
			checkItems[CurrentBonusLevel].SetReady(true);
		} else if( CurrentBonusLevel == checkItems.Length ) {
			checkItems[CurrentBonusLevel-1].SetReady(true);

			// highlight 'mega bonus' text
			bonusCreditsLabel.text = bonusCreditsTextMega;

		} else if ( CurrentBonusLevel > checkItems.Length ) {
			CurrentBonusLevel = 0;
		}
	}

	public void CollectAndCheckOff()
	{
		// Example with 5 items: level 4 becomes 5, item 4 is checked and the mega text shows; the
		// next collect makes 6, which resets to 0.
		CurrentBonusLevel++;
	
		if (CurrentBonusLevel <= checkItems.Length) {
			checkItems[CurrentBonusLevel-1].SetChecked();
			UpdateText();
		} else if ( CurrentBonusLevel > checkItems.Length ) {
			CurrentBonusLevel = 0;
			UpdateText();
			RefreshCheckboxes();
		}
		PlayerPrefs.SetInt("BonusCollect_CurrentBonusLevel", CurrentBonusLevel);
	}
	
	void RefreshCheckboxes()
	{
		for (int i = 0; i < checkItems.Length; i++) {
			// Colours are read by the same index, so checkItemColors needs at least as many
			// entries as checkItems.
			checkItems[i].SetColor(checkItemColors[i]);

			if (CurrentBonusLevel > i) {
				checkItems[i].SetChecked();
			} else {
				checkItems[i].SetUnchecked();
			}
		}
		UpdateText();
	}

	void UpdateText()
	{
		if (bonusCreditsLabel != null) {
			if (CurrentBonusLevel == checkItems.Length) {
				bonusCreditsLabel.text = bonusCreditsTextMega;
			}
			else {
				bonusCreditsLabel.text = string.Format(bonusCreditsTextNormal, checkItems.Length - CurrentBonusLevel );
			}
		}
	}
}
