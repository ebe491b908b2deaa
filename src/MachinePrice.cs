/*
 * Writes the machine's price from its LevelDefinition into a label, only when the display root is
 * initialized.
 */
using UnityEngine;

public class MachinePrice : MachineDisplay
{
	[SerializeField] UILabel priceLabel;
	/// <summary>
	/// Prices below this keep two decimals. With the default of 1, 0.5 shows as "0.50", while 1250
	/// goes through "n0" as a whole number with group separators, such as "1,250".
	/// </summary>
	[SerializeField] float hideDecimalsInPriceIfAbove = 1;
	
	public override void UpdateDisplay(MachineStatePayload machineInfo, UpdateCondition condition)
	{
		if (condition == UpdateCondition.OnDisplayRootInitialized)
		{
			if (null == priceLabel)
			{
				// Falls back to a label on the same object when none is assigned.
				priceLabel = GetComponent<UILabel>();
			}
			
			LevelDefinition levelDef = LevelManager.getLevelDefinition(displayRoot.MachineName);
			float price = levelDef.price;
			if (price < hideDecimalsInPriceIfAbove)
			{
				priceLabel.text = price.ToString("0.00");
			} else
			{
				priceLabel.text = price.ToString("n0");
			}
		}
    }
}
