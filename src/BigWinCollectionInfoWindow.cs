/*
 * Fills the big-win info popup each time it is enabled. It calls setupUI on the collection display
 * first, so that the display's active row is current before the text below depends on it.
 */
using UnityEngine;

public class BigWinCollectionInfoWindow : ConnectionlessPopupSingleton<BigWinCollectionInfoWindow>
{
	public BigWinCollectionDisplay collectionDisplay;
	public UILabel bestBigWinLabel;
	public UILabel machineNameLabel;
	public UILabel howToGetStuffLabel;
	public UILabel biggestBigWin;

	private void OnEnable ()
	{
		//Resetup
		collectionDisplay.setupUI();

		//build text
		if (collectionDisplay.diamondHolderGroup.activeInHierarchy)
		{
			// The diamond wording appears only when setupUI has switched the display to diamonds.
			// If the manager is not ready, both rows stay hidden and the star wording is used.
			howToGetStuffLabel.text = string.Format(Localization.Localize("WinCollection_info", "Get wins above the\n threshold to earn the {0}."), Localization.Localize("diamonds_lower", "diamonds"));
		}
		else
		{
			howToGetStuffLabel.text = string.Format(Localization.Localize("WinCollection_info", "Get wins above the\n threshold to earn the {0}."), Localization.Localize("stars_lower", "stars"));
		}

		if (BigWinCollectionsManager.machineNameToCollectedNumber.ContainsKey(BigWinCollectionsManager.lastMachineName))
		{
			// Shows the number collected on the last machine with thousands separators, so 1234567
			// appears as 1,234,567.
			bestBigWinLabel.text = BigWinCollectionsManager.machineNameToCollectedNumber[BigWinCollectionsManager.lastMachineName].ToString("#,##0");
		}
		else
		{
			bestBigWinLabel.text = Localization.Localize("bigWinCollection_noBigWin", "No Collection Wins! Get Spinning!");
		}

		machineNameLabel.text = BigWinCollectionsManager.getPrettyNameForMachine(BigWinCollectionsManager.lastMachineName);
		biggestBigWin.text = Localization.Localize("biggest_win","BIGGEST WIN").Replace("\n", " ");
	}
}
