/*
 * Copies the current jackpot's bet multiplier, as "x" plus one decimal, and its total text into
 * two labels.
 */
using UnityEngine;

public class JackpotMultiplierManager : MonoBehaviour {

	public UILabel multiplierLabel;
	public UILabel jackpotAmountLabel;
	public TweenScale scaleTween;

	public void updateUI()
	{
		multiplierLabel.text = "x" + Game.currentJackpot.BetMultiplier.ToString("#.#");
		jackpotAmountLabel.text = Game.currentJackpot.TotalText;
	}
}
