/*
 * Shows the pot graphic for a jackpot level by enabling one star, one money and one jewel object
 * and tinting the pot. Levels are grouped in fives: the position within a group picks the objects
 * and the group picks the colour.
 */
using UnityEngine;

public class JackPotLevelsUIController : MonoBehaviour
{
	public GameObject[] starLevels;

	public GameObject[] moneyLevels;

	public GameObject[] jewelLevels;

	public UISprite pot;

	public Color[] levelColors;

	public bool refreshOnEnable;

	private int previousLevel = -1;

	private void OnEnable()
	{
		if (this.refreshOnEnable)
		{
			this.refreshUI(-1);
		}
	}

	private void hideAll()
	{
		for (int i = 0; i < this.starLevels.Length; i++)
		{
			if (this.starLevels[i] != null)
			{
				this.starLevels[i].SetActive(false);
			}
		}
		for (int j = 0; j < this.moneyLevels.Length; j++)
		{
			if (this.moneyLevels[j] != null)
			{
				this.moneyLevels[j].SetActive(false);
			}
		}
		for (int k = 0; k < this.jewelLevels.Length; k++)
		{
			if (this.jewelLevels[k] != null)
			{
				this.jewelLevels[k].SetActive(false);
			}
		}
	}

	public void refreshUI(int setTolevel = -1)
	{
		// -1 means the player's current level. The work is skipped when the level equals the last
		// one drawn, and previousLevel starts at -1, so the first call always draws.
		int level = (setTolevel == -1) ? Game.CurrentJackpotLevelIndex : setTolevel;
		if (level != this.previousLevel)
		{
			this.hideAll();
			this.previousLevel = level;
			// E.g. level 7 gives 7 % 5 = 2 for the objects and 7 / 5 = 1 for the colour.
			// moneyLevels and jewelLevels are indexed with the same value, and levelColors needs
			// an entry for every group.
			int levelInGroup = Mathf.Clamp(this.previousLevel % 5, 0, this.starLevels.Length - 1);
			if (this.starLevels[levelInGroup] != null)
			{
				this.starLevels[levelInGroup].SetActive(true);
			}
			if (this.moneyLevels[levelInGroup] != null)
			{
				this.moneyLevels[levelInGroup].SetActive(true);
			}
			if (this.jewelLevels[levelInGroup] != null)
			{
				this.jewelLevels[levelInGroup].SetActive(true);
			}
			this.pot.color = this.levelColors[this.previousLevel / 5];
		}
	}
}
