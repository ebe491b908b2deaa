/*
 * On enable, shows the last payout scaled to the top bet: a payout of 500 at bet level 10 with a
 * top bet of 100 gives 5000, shown as "5,000".
 */
using UnityEngine;
						
public class BigWinMaxBetUI : MonoBehaviour {

	public UILabel amountLabel;

	void OnEnable () {
		
		decimal credits = MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.finalCreditPayout / MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.spinBetLevel * Economy.getBet(Economy.getBetCount() -1);
		
		SetLabel(credits.ToString("#,##0"));
	}
	
	private void SetLabel(decimal value)
	{
		this.amountLabel.text = value.ToString(Game.numberFormatInt);
	}

	private void SetLabel(string text)
	{
		this.amountLabel.text = text;
	}
}
