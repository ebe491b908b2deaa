// The tip shown when the bet changes: the new total bet and the jackpot it plays for.
using UnityEngine;

public class UIChangeBetTipInfo : MonoBehaviour
{
	public UILabel totalBetLabel;
	public UILabel jackpotLabel;

	void OnEnable()
	{
		Refresh();
	}

	public void Refresh()
	{
		SlotsEngine engine = SlotsEngine.Instance;
		if (engine == null || engine.machine == null)
		{
			return;
		}
		if (totalBetLabel != null)
		{
			totalBetLabel.text = engine.machine.currentPlayPrice.ToString(Game.numberFormatInt);
		}
		if (jackpotLabel != null && Game.currentJackpot != null)
		{
			jackpotLabel.text = Game.currentJackpot.jackpotTotalForBetLevel(SlotsEngine.betLevelSelection).ToString(Game.numberFormatInt);
		}
	}
}
