// The Birthday Party free spin panel that counts the wilds revealed during the free spins.
using UnityEngine;

public class BirthdayPartyWildMultiplierPanel : MonoBehaviour
{
	private static BirthdayPartyWildMultiplierPanel instance;
	private static int wildsRevealed;

	public UILabel countLabel;

	void OnEnable()
	{
		instance = this;
		wildsRevealed = 0;
		Refresh();
	}

	void OnDisable()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	public static void wildRevealed()
	{
		wildsRevealed++;
		if (instance != null)
		{
			instance.Refresh();
		}
	}

	private void Refresh()
	{
		if (countLabel != null)
		{
			countLabel.text = wildsRevealed.ToString();
		}
	}
}
