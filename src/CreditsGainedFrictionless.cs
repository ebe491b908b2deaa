/*
 * Shows a credit-reward popup that counts the amount up from zero and then pays the player. Show
 * stores the text and amount through SetUp and asks the popup manager to enable the window.
 * OnEnable then anchors to a duplicated stat view and starts the slide, glow and count-up
 * animations. rewardAmount is the shared state: RewardPlayer pays it and zeroes it, and OnDisable
 * pays whatever is still pending, so closing early still grants the credits exactly once.
 * Subclasses hook in through the virtual SetUp, PlayCompleteAnimation, OnCountUpComplete and
 * RewardAndClose.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CreditsGainedFrictionless : ConnectionlessPopupSingleton<CreditsGainedFrictionless> {

	[SerializeField] private UILabel descriptionLabel;
	public UILabel amountLabel;
	public TweenScale downTweenScale;
	public TweenScale tweenScale;
	public TweenColor glow;
	public TweenAlpha tweenAlpha;
	public float countDuration = 2f;
	protected decimal rewardAmount = 0;
	protected Vector3 cacheLocalScale = new Vector3(1f, 1f, 1f);

	[SerializeField]
	private StatViewReplicator statViewReplicator;
	[SerializeField]
	private UIAnchor anchorToStatViewDuplicate;

	protected void Awake() {
		// Records the inspector scale so that SlideOut always tweens back to this size, even after
		// earlier tweens have changed it.
		cacheLocalScale = downTweenScale.transform.localScale;
	}
	
	protected void OnEnable() {

		// get a duplicate stat view
		statViewReplicator.SetStatViewActive(true, true);
		anchorToStatViewDuplicate.transformObject = statViewReplicator.StatViewDuplicate.transform;

		PlayCompleteAnimation();
	}

	protected void OnDisable() {
		StopAllCoroutines();

		//Reward incase the player did not see the result (created due to Android back button not running the OnComplete calls for the animations
		if ( rewardAmount > 0 ) {
			RewardPlayer();
		}
	}

	protected virtual void RewardPlayer() {
		App.Player.AddCredits(rewardAmount);
		NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
		rewardAmount = 0;
		App.Player.SoftSave();
	}
	
	public void TurnOn() {
		NGUITools.SetActive(gameObject, true);
	}
	
	public void Show(string text, decimal credits, int priority = 128) {
		SetUp(text, credits);
		ConnectionlessPopupManager.EnableWindow<CreditsGainedFrictionless>(priority, true);
	}
	
	protected virtual void SetUp(string text, decimal credits) {

		if (tweenAlpha != null) {
			// Resetting before playing restarts the fade from its start each time the popup is
			// reused.
			tweenAlpha.Reset();
			tweenAlpha.Play(true);
		}

		rewardAmount = credits;
		descriptionLabel.text = text;
		amountLabel.text = "+" + rewardAmount.ToString(Game.numberFormatInt);
	}

	protected void SetLabelAmount(string amount) {
		amountLabel.text = amount;
	}

	protected virtual void PlayCompleteAnimation() {
		SlideOut();
		Glow();
		StartCoroutine(CountUp(rewardAmount));
	}

	protected void SlideOut() {
		downTweenScale.to = cacheLocalScale;
		downTweenScale.Reset();
		downTweenScale.Play(true);
	}

	protected void Glow() {
		glow.Reset();
		glow.Play(true);
	}

	protected void BounceTweenScale() {
		tweenScale.Reset();
		tweenScale.Play(true);
	}

	protected virtual void RewardAndClose() {
		// Paying before deactivating means the OnDisable that follows sees zero and skips a second
		// payment.
		RewardPlayer();
		NGUITools.SetActive(gameObject, false);
	}

	protected IEnumerator CountUp(decimal targetValue) {

		// Example: with countDuration 2 and a target of 1000, the rate is 500 per second, so a 60
		// fps frame adds about 8.33.
		decimal incrementPerFrame = targetValue / (decimal)countDuration;
		decimal shownValue = 0;

		while ( shownValue < targetValue ) {
			shownValue += (incrementPerFrame * (decimal)Time.deltaTime);
			// Clamping keeps the final frame from showing more than the reward.
			if ( shownValue > targetValue ) {
				shownValue = targetValue;
			}
			SetLabelAmount("+" + shownValue.ToString(Game.numberFormatInt));
			yield return null;
		}

		shownValue = targetValue;
		SetLabelAmount("+" + targetValue.ToString(Game.numberFormatInt));
		OnCountUpComplete();
	}

	protected virtual void OnCountUpComplete() {
		BounceTweenScale();
	}
}
