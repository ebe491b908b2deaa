// A window that shows what a minigame paid; Amount sets the shown win.
using UnityEngine;

public class RewardsWindow : MonoBehaviour
{
	public UILabel amountLabel;

	private decimal amount;

	public decimal Amount
	{
		get { return amount; }
		set
		{
			amount = value;
			if (amountLabel == null)
			{
				amountLabel = GetComponentInChildren<UILabel>();
			}
			if (amountLabel != null)
			{
				amountLabel.text = amount.ToString(Game.numberFormatInt);
			}
		}
	}
}
