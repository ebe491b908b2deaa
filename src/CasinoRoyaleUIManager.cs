/*
 * Fills the event HUD labels from the current game event on the SlotsEngine singleton. It also
 * eases a progress slider toward that event's progress over several frames: UpdateLabel stores the
 * target and raises a flag, and Update then calls AnimateScoreBar each frame until the slider
 * equals the target. A tooltip driven by a TweenScale opens on the "ShowEventTooltip" notification
 * and runs a chain of stages. It grows in, waits five seconds and shrinks, then resets and hides,
 * and each stage names the next stage's method as the tween's finish callback.
 */
using UnityEngine;

public class CasinoRoyaleUIManager : MonoBehaviour
{
	[SerializeField]
	UILabel scoreLabel;
	[SerializeField]
	UILabel targetLabel;
	[SerializeField]
	UILabel totalNumberOfTicketsLabel;
	[SerializeField]
	UILabel spinExchangeRatesLabel;
	[SerializeField]
	UILabel spinExchangeRatesCostLabel;
	[SerializeField]
	UILabel totalNumberOfSpinsLabel;
	[SerializeField]
	UILabel lastWinLabel;

	[SerializeField]
	UISprite gameModeImage;

	[SerializeField]
	UISlider targetSlider;
	/// <summary>
	/// Shown as the exchange cost, and nothing here changes it from 1.
	/// </summary>
	int currRateCost = 1;
	/// <summary>
	/// Format pattern filled with the lowercased name of the current reward to pick the in-game
	/// mode sprite.
	/// </summary>
	string inGameSpriteName = "icon_{0}_ingame";
	
	/// <summary>
	/// Easing factor rather than a fixed length: each frame closes deltaTime/animationDuration of
	/// the remaining gap, so the gap shrinks proportionally.
	/// </summary>
	float animationDuration = 1.0f;
	float newScore;
	
	bool animateScoreBar = false;

	[SerializeField]
	TweenScale tooltipTween;



	void Start()
	{
		NotificationCenter.DefaultCenter.AddObserver(this, "ShowEventTooltip");
	}

	public void UpdateLabel()
	{
		// With no active event nothing is touched, so the labels keep their previous text.
		if(MonoSingletonSelfGenerating<SlotsEngine>.Instance.currentGameEvent == null)
		{
			return;
		}

		gameModeImage.spriteName = string.Format(inGameSpriteName, MonoSingletonSelfGenerating<SlotsEngine>.Instance.currentGameEvent.getCurrentReward().name.ToLower());
		totalNumberOfTicketsLabel.text = MonoSingletonSelfGenerating<SlotsEngine>.Instance.currentGameEvent.hardCurrencyAmount.ToString();
		// An exchange of 1 or less uses the singular "spin", and anything above 1 uses "spins".
		spinExchangeRatesLabel.text = "+" + MonoSingletonSelfGenerating<SlotsEngine>.Instance.GetGameEventCurrencyExchange().ToString() + " " + (MonoSingletonSelfGenerating<SlotsEngine>.Instance.GetGameEventCurrencyExchange() > 1 ? Localization.Localize("spins", "SPINS") : Localization.Localize("spin", "SPIN"));
		spinExchangeRatesCostLabel.text = Localization.Localize("cost", "COST") + ":  " + currRateCost.ToString();
		// "##,###" adds group separators, so 1234567 becomes "1,234,567", and a score of 0 formats
		// as an empty string.
		scoreLabel.text = Localization.Localize("score", "SCORE") +": "+ MonoSingletonSelfGenerating<SlotsEngine>.Instance.GetGameEventScore().ToString("##,###");
		targetLabel.text = Localization.Localize("target_upper", "TARGET") + ": " + MonoSingletonSelfGenerating<SlotsEngine>.Instance.currentGameEvent.getCurrentReward().softCurrencyTarget.ToString("##,###");
		
		// Only the target is stored here; Update moves the slider toward it on later frames.
		newScore = (float)MonoSingletonSelfGenerating<SlotsEngine>.Instance.currentGameEvent.getCurrentProgress();
		animateScoreBar = true;
		
		totalNumberOfSpinsLabel.text = MonoSingletonSelfGenerating<SlotsEngine>.Instance.GetGameEventSpinCurrency().ToString() + "\n" + (MonoSingletonSelfGenerating<SlotsEngine>.Instance.GetGameEventSpinCurrency() > 1 ? Localization.Localize("spins", "SPINS") : Localization.Localize("spin", "SPIN"));
		// A last win of zero leaves nothing after "WIN: ".
		lastWinLabel.text = Localization.Localize("WIN", "WIN") + ": " + (MonoSingletonSelfGenerating<SlotsEngine>.Instance.GetLastWinPoints() > 0 ? MonoSingletonSelfGenerating<SlotsEngine>.Instance.GetLastWinPoints().ToString("##,###") : string.Empty);
	}

	void AnimateScoreBar()
	{
		// Once the slider matches the target, the flag is cleared so Update stops calling this
		// method.
		if(targetSlider.sliderValue == newScore)
		{
			animateScoreBar = false;
			return;
		}
		
		float oldValue = targetSlider.sliderValue;
		// Example: slider 0.2, target 0.6, deltaTime 0.02 and duration 1 give a step of 0.4 × 0.02
		// = 0.008, so the slider moves to 0.208.
		targetSlider.sliderValue += (newScore - oldValue) * ( Time.deltaTime/animationDuration );
	}

	void Update()
	{
		if(animateScoreBar == true)
		{
			AnimateScoreBar();
		}
	}

	#region Tooltip
	/// <summary>
	/// Sets the from/to scales, the start delay and the method the tween calls when it finishes,
	/// then Reset restarts the tween from "from".
	/// </summary>
	void ResetTooltipTween(float initX, float initY, float initZ, float newX, float newY, float newZ, float delayDuration, string func = "")
	{
		tooltipTween.from = new Vector3(initX, initY, initZ);
		tooltipTween.to = new Vector3(newX, newY, newZ);
		tooltipTween.delay = delayDuration;
		tooltipTween.callWhenFinished = func;
		
		tooltipTween.Reset();
	}

	public void ShowEventTooltip()
	{
		// A tooltip that is already visible, partway through its chain, is not restarted.
		if(tooltipTween.gameObject.activeSelf)
			return;

		tooltipTween.gameObject.SetActive(true);		
		tooltipTween.enabled = true;
		
		// Stage one scales Y from 0 to 1 with no delay, then calls ExchangeSpinTooltipTweenEnded.
		ResetTooltipTween(1.0f, 0.0f, 1.0f,  1.0f, 1.0f, 1.0f, 0.0f, "ExchangeSpinTooltipTweenEnded");
	}
	
	public void ExchangeSpinTooltipTweenEnded()
	{
		tooltipTween.enabled = true;
		
		// Stage two waits 5 seconds, shrinks Y from 1 back to 0, then calls DisableTooltip.
		ResetTooltipTween(1.0f, 1.0f, 1.0f,  1.0f, 0.0f, 1.0f, 5.0f, "DisableTooltip");
	}
	
	public void DisableTooltip()
	{
		// Puts the tween back to stage-one settings before hiding it, so the next show starts
		// collapsed.
		ResetTooltipTween(1.0f, 0.0f, 1.0f,  1.0f, 1.0f, 1.0f, 0.0f, "ExchangeSpinTooltipTweenEnded");
		tooltipTween.gameObject.SetActive(false);
	}
	#endregion
}
