/*
 * Shows progress toward a machine's big-win thresholds as a row of stars that gives way to a row
 * of diamonds. setupUI hides both rows and every element. Once BigWinCollectionsManager is ready,
 * updateUI reads the level reached on the last machine and picks a row. It then checks the reached
 * slots and fills the rest with abbreviated threshold amounts.
 */
using UnityEngine;

public class BigWinCollectionDisplay : MonoBehaviour 
{
	public GameObject starHolderGroup;
	public GameObject diamondHolderGroup;
	public UISprite[] stars;
	public UISprite[] starChecks;
	public UILabel[] starLables;
	public UISprite[] diamonds;
	public UISprite[] diamondChecks;
	public UILabel[] diamondLabels;

	private bool hasSetup = false;
	private bool hasDoneInitialUpdate = false;

	private void OnEnable ()
	{
		// Only the first enable drives an update. updateUI sets hasDoneInitialUpdate even when the
		// manager is not ready, so later refreshes must come from explicit calls to setupUI or
		// updateUI.
		if (!hasDoneInitialUpdate && !hasSetup)
		{
			setupUI();
			updateUI ();
		}
		else if (!hasDoneInitialUpdate && hasSetup)
		{
			updateUI ();
		}
	}

	/// <summary>
	/// sets up UI and holds it in the correct spot, will also try to do an updateUI if its ready
	/// </summary>
	public void setupUI ()
	{
		hasSetup = true;
		starHolderGroup.SetActive(false);
		diamondHolderGroup.SetActive(false);
		// All six arrays are indexed by the count of stars, so each must be at least as long as
		// stars.
		for (int i = 0; i < stars.Length; i++)
		{
			stars [i].enabled = false;
			starChecks [i].enabled = false;
			starLables [i].enabled = false;
			diamonds [i].enabled = false;
			diamondChecks [i].enabled = false;
			diamondLabels [i].enabled = false;
		}
		if (!BigWinCollectionsManager.isReady)
		{
			return;
		}
		updateUI();
	}

	/// <summary>
	/// update the UI if needed, WILL crash if used at the wrong time
	/// </summary>
	public void updateUI ()
	{
		hasDoneInitialUpdate = true;

		//Use to safe guard from calling at the wrong time
		if (!BigWinCollectionsManager.isReady)
		{
			return;
		}

		// Stays -1 when the machine has no collected number. No slot gets a check, and every label
		// shows its threshold.
		int closestLevel = -1;

		//If we have a number for the machine, calculate closest
		if (BigWinCollectionsManager.machineNameToCollectedNumber.ContainsKey(BigWinCollectionsManager.lastMachineName))
		{
			closestLevel = BigWinCollectionsManager.getClosestLevelFromAmount(BigWinCollectionsManager.lastMachineName, BigWinCollectionsManager.machineNameToCollectedNumber[BigWinCollectionsManager.lastMachineName]);
		}

		UILabel[] pickedLabels;
		UISprite[] pickedChecks;
		UISprite[] pickedShapes;

		//Figure out if were dealing with diamond or star arrays
		if (closestLevel >= (stars.Length - 1))
		{
			pickedLabels = diamondLabels;
			pickedChecks = diamondChecks;
			pickedShapes = diamonds;
			if (!diamondHolderGroup.activeInHierarchy)
			{
				starHolderGroup.SetActive(false);
				diamondHolderGroup.SetActive(true);
			}

			// Shifts the level to a diamond index. With 5 stars, level 6 becomes 1, so diamonds 0
			// and 1 are checked. Level 4 becomes -1, so the diamond row shows with none checked.
			closestLevel -= stars.Length;
		}
		else
		{
			pickedLabels = starLables;
			pickedChecks = starChecks;
			pickedShapes = stars;
			if (!starHolderGroup.activeInHierarchy)
			{
				starHolderGroup.SetActive(true);
				diamondHolderGroup.SetActive(false);
			}
		} 

		bool isBonusGame = SlotsApp.game == GlobalGameNames.GameNames.TopDollar;

		//Run through the boxes and decide whats ON and OFF
		for (int i = 0; i < pickedShapes.Length; i++)
		{
			if (i <= closestLevel)
			{
				pickedLabels[i].enabled = false;
				pickedChecks[i].enabled = true;
				if (!pickedShapes[i].enabled)
				{
					//Scale pop on the ON objects
					pickedShapes[i].enabled = true;
					pickedShapes[i].gameObject.SetActive(false);
					pickedShapes[i].gameObject.SetActive(true);
				}
			}
			else
			{
				pickedLabels[i].enabled = true;
				//ternary operators seeing that class is deeply rooted in legacy code and cannot be broken from its 8 dependencies
				string amountText = MetricSystem.Abbreviate(BigWinCollectionsManager.getMachineLevelAmount(BigWinCollectionsManager.lastMachineName, pickedShapes == diamonds ? i + stars.Length : i), 3, isBonusGame, false, 1000);
				pickedLabels[i].text = amountText;
			}
		}
	}
}
