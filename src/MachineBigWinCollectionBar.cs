/*
 * Shows a machine's big-win collection progress as stars or diamonds. Awake wires the click and
 * resets every sprite to hidden. Each update of an active bar reads the machine's collected
 * amount, maps it to a level and lights sprites for that level. A click opens the collection info.
 */
using UnityEngine;

public class MachineBigWinCollectionBar : MachineDisplay
{
	public GameObject starHolderGroup;
	public GameObject diamondHolderGroup;

	public UISprite[] stars;
	public UISprite[] diamonds;
	public GameObject bgBoxButton;

	bool hasChecked = false;

	void Awake()
	{
		// Sprites are reset in Awake and again in doBigWinUICheck if needed; the flag makes the
		// reset happen once.
		UIEventListener.Get(bgBoxButton).onClick += onClickBar;
		if (!hasChecked)
		{
			setupUI();
			hasChecked = true;
		}
	}

	public override void onUpdate(MachineStateManager_03.MachineButtonState state)
	{
		if (gameObject.activeSelf)
		{
			doBigWinUICheck(machineName);
		}
	}

	void setupUI()
	{
		starHolderGroup.SetActive(true);
		diamondHolderGroup.SetActive(false);
		foreach (UISprite star in stars)
		{
			star.enabled = false;
		}

		foreach (UISprite diamond in diamonds)
		{
			diamond.enabled = false;
		}
	}

	void doBigWinUICheck(string theMachineName)
	{
		if (!hasChecked)
		{
			setupUI();
			hasChecked = true;
		}

		if (BigWinCollectionsManager.machineNameToCollectedNumber.ContainsKey(theMachineName))
		{
			int closestLevel = BigWinCollectionsManager.getClosestLevelFromAmount(theMachineName, BigWinCollectionsManager.machineNameToCollectedNumber[theMachineName]);

			// Levels 0 to 2 use stars and higher levels use diamonds, for example level 4 lights 4
			// - 2 = 2 diamonds.
			if (closestLevel > 2)
			{
				starHolderGroup.SetActive(false);
				diamondHolderGroup.SetActive(true);
				int indexToGoTo = closestLevel - 2;
				for (int i = 0; i < indexToGoTo; i++)
				{
					diamonds[i].enabled = true;
				}
			}
			else
			{
				starHolderGroup.SetActive(true);
				diamondHolderGroup.SetActive(false);

				// Level 0 lights one star and level 2 lights all three.
				for (int i = 0; i < closestLevel + 1; i++)
				{
					stars[i].enabled = true;
				}
			}
		}
	}

	void onClickBar(GameObject Sender)
	{
		BigWinCollectionsManager.showCollectionInfo(machineName);
	}

}
