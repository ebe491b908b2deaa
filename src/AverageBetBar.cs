/*
 * Shows whether the selected bet is at or above the game's average. setUI turns on either the
 * above or the below label with its icons, plays the bar in, and schedules it to play back out.
 */
using UnityEngine;

public class AverageBetBar : MonoBehaviour
{
	public UILabel aboveAverage ;
	public UILabel belowAverage ;
	public UISprite[] checkmarks;
	public UISprite[] downChevrons;
	public TweenPosition tweenBar;
	private float timeToShowBar = 3.5f;

	private void Awake ()
	{
		NotificationCenter.DefaultCenter.AddObserver(this, "OnBetSelectionChange");
		setUI(SlotsEngine.betLevelSelection >= Game.GetAverageBet());
	}

	private void OnBetSelectionChange ()
	{
		setUI(SlotsEngine.betLevelSelection >= Game.GetAverageBet());
	}

	private void setUI (bool above)
	{
		aboveAverage.enabled = above ;
		for (int i = 0; i < checkmarks.Length; i++)
		{
			checkmarks [i].enabled = above;
		}
		
		belowAverage.enabled = !above;
		for (int i = 0; i < downChevrons.Length; i++)
		{
			downChevrons [i].enabled = !above;
		}
		tweenBar.Play (false);
		// Cancelling first restarts the 3.5-second timer. Quick bet changes therefore keep the bar
		// shown until 3.5 seconds after the last change.
		CancelInvoke ("doTweenOut");
		Invoke ("doTweenOut", timeToShowBar);
	}

	public void doTweenOut ()
	{
		tweenBar.Play (true);
	}
}
