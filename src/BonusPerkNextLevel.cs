/*
 * Shows the next bonus perk level. It sets the label on enable and again on each BonusPerk
 * level-change event while enabled.
 */
using UnityEngine;

public class BonusPerkNextLevel : MonoBehaviour
{
	public UILabel label;

	private void OnEnable()
	{
		RefreshLabel(BonusPerk.GetNextBonusPerkLevel());

		// Make sure to unregister just in case
		BonusPerk.OnNextBonusPerkLevelChanged -= RefreshLabel;
		BonusPerk.OnNextBonusPerkLevelChanged += RefreshLabel;
	}

	private void OnDisable()
	{
		BonusPerk.OnNextBonusPerkLevelChanged -= RefreshLabel;
	}

	private void RefreshLabel(int level)
	{
		label.text = level.ToString();
	}
}
