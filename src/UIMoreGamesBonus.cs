/*
 * Panel for collecting the bonus earned for installed games. Listeners are registered on the first
 * enable, and the panel refreshes through MoreGamesBonusManager's refreshRatio event. It hides
 * itself right away when nothing can be collected. Collecting clears CanCollect, plays coins,
 * awards after 2 s and closes at 2.5 s, or closes after 0.1 s when the bonus is zero. Closing
 * plays the scale and alpha tweens and deactivates the panel when the scale tween ends, and
 * OnDisable rewinds both tweens.
 */
using UnityEngine;

public class UIMoreGamesBonus : MonoBehaviour
{
	public UILabel amountLabel;
	public UILabel installedLabel;
	public GameObject collectButton;
	public GameObject increaseButton;
	
	public TweenScale tweenScale;
	public TweenAlpha tweenAlpha;

	public ParticleSystem coinAnimaion;
	
	private bool registeredEvent;
	private bool clickIncrementBonus;

	void OnEnable()
	{
		// Guards against adding handlers again on every enable; only refreshRatio is removed, in
		// OnDestroy.
		if(!registeredEvent)
		{
			registeredEvent = true;
			UIEventListener.Get(collectButton).onClick += CollectButtonClick;
			UIEventListener.Get(increaseButton).onClick += IncreaseBonusButtonClick;
			MoreGamesBonusManager.refreshRatio += Refresh;
		}

		MoreGamesBonusManager.Instance.OpportuneRefresh();
	
		// Checked after OpportuneRefresh, so the panel deactivates at once when there is nothing
		// to collect.
		if (!MoreGamesBonusManager.CanCollect)
		{
			NGUITools.SetActive(gameObject, false);
		}
	}

	void OnDisable()
	{
		tweenScale.Reset();
		tweenScale.enabled = false;
		tweenAlpha.Reset();
		tweenAlpha.enabled = false;

		clickIncrementBonus = false;
	}

	void OnDestroy()
	{
		MoreGamesBonusManager.refreshRatio -= Refresh;	
	}

	public void Refresh()
	{
		amountLabel.text = MoreGamesBonusManager.BonusRatioString;
		installedLabel.text = MoreGamesBonusManager.GamesInstalledRatio;
		NGUITools.SetActive(increaseButton, !MoreGamesBonusManager.AllInstalled);
	}

	void PlayCoinEffect()
	{
		coinAnimaion.Play(true);
	}

	void ManagerAwardPlayer()
	{
		MoreGamesBonusManager.AwardPlayer();
	}

	void ShutOff()
	{
		NGUITools.SetActive(gameObject, false);
	}

	void CloseObject()
	{
		// Pending close and shut-off calls are cancelled first, so repeated closes leave a single
		// timer.
		CancelInvoke("CloseObject");
		CancelInvoke("ShutOff");
		tweenScale.Play(true);
		tweenAlpha.Play(true);

		// Waits for the scale tween's duration plus its delay before deactivating.
		Invoke("ShutOff", tweenScale.duration + tweenScale.delay);
	}
	
	public void CollectButtonClick(GameObject sender)
	{
		if(MoreGamesBonusManager.CanCollect){
			// Cleared before anything else, so a second click during the animation does nothing.
			MoreGamesBonusManager.CanCollect = false;

			// Cancels all of this behaviour's pending Invoke calls, including an earlier close.
			CancelInvoke();

			bool validBonus = (MoreGamesBonusManager.GetTotalBonus() > 0);
			if(validBonus)
			{
				PlayCoinEffect();
			}
			
			if(validBonus)
			{
				Invoke("ManagerAwardPlayer", 2f);
			}

			// With a bonus, the player is awarded at 2 s and the panel starts closing 0.5 s later.
			Invoke("CloseObject", validBonus ? 2.5f : 0.1f);

			clickIncrementBonus = false;
		}
	}

	public void IncreaseBonusButtonClick(GameObject sender)
	{
		// The increase flow starts and the panel closes at once, without collecting.
		MoreGamesBonusManager.Instance.GoIncreaseBonus(true);
		clickIncrementBonus = true;
		CloseObject();
	}

	void TryShowWatchVideos()
	{
		if (!AdsWrapper.IsPurchaser() && FeatureLocker.IsFeatureUnlocked("WATCH VIDEOS", 3))
		{
			ConnectionlessPopupManager.EnableWindow<WatchVideosPopupStandalone>(128, true);
		} 
	}
}
