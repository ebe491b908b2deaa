// The popup that explains bonus perks and shows the level of the next free one.
using UnityEngine;

public class BonusPerkInfoWindow : MonoBehaviour
{
	public UILabel nextLevelLabel;

	void OnEnable()
	{
		if (nextLevelLabel != null)
		{
			nextLevelLabel.text = BonusPerk.GetNextBonusPerkLevel().ToString();
		}
	}

	void OnClick()
	{
		NGUITools.SetActive(gameObject, false);
	}
}
