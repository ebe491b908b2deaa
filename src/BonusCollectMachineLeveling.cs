 /*
  * Chooses the bonus panel's mode on enable and when its data arrives: a positive CalculateTime()
  * shows the collect group, otherwise the timer group shows that value; CalculateBonus(false) runs
  * either way.
  */
 using UnityEngine;

public class BonusCollectMachineLeveling : BonusCollect {

	void OnEnable() {
		SetUpState();
	}

	protected void OnDataReady() {
		SetUpState();
	}

	public void SetUpState() {
		if( BonusCollect.CalculateTime() > 0 ) {
			BonusCollect.state = COLLECT_STATE;
			NGUITools.SetActive(CollectGroup, true);
			NGUITools.SetActive(TimeGroup, false);
		} else {
			BonusCollect.state = TIMER_STATE;
			countdownTimerLabel.SetTime(BonusCollect.CalculateTime());
			NGUITools.SetActive(CollectGroup, false);
			NGUITools.SetActive(TimeGroup, true);
		}
		BonusCollect.CalculateBonus(false);
	}
}
