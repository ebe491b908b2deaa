/*
 * Animates a UISlider toward a target value with a Go tween chain, and can sweep the bar to full a
 * given number of times before it settles. Setting sliderValue, directly or through
 * SetSliderValue, calls StartSlider. StartSlider tweens only when the target is above
 * previousSliderValue or sweeps are requested, and otherwise snaps with SetSlider. Each sweep
 * tween drives sliderTween to 1 and then OnMaxUpReached resets it to 0. A final tween reaches the
 * target, and OnTweenComplete snaps to it and notifies the callback object by SendMessage.
 */
using UnityEngine;

[RequireComponent(typeof(UISlider))]
public class SmoothUISlider : MonoBehaviour {
	private float mSliderValue;
	public float previousSliderValue;
	private float mSliderTween;

	private UISlider _slider;

	[SerializeField]
	private GoEaseType easeType;
	[SerializeField]
	private bool debug;
	[SerializeField]
	private float sliderTime = 2.0f;
	[SerializeField]
	private float minimumTime = 1.0f;
	[SerializeField]
	private SliderParticleEffect sliderParticleEffect;
	[SerializeField]
	private bool test;

	private float testValue = 0.5f;

	private int maxUpTimes;

	private GameObject sendMaxUpCallBackTo;

	private GoTweenChain chain;
	public float sliderValue {
		get {
			return mSliderValue;
		} set {
			mSliderValue = value;
			StartSlider();
		}
	}

	public float sliderTween {
		get {
			return mSliderTween;
		} set {
			mSliderTween = value;
		}
	}

	float minSliderValue = 0.001f;

	private UISlider slider {
		get {
			if (null == _slider) {
				_slider = GetComponent<UISlider>();
			}
			return _slider;
		}
	}

	public void SetSliderValue(float toValue, int maxUpTimes = 0, GameObject sendMaxUpCallBackTo = null) {
		this.maxUpTimes = maxUpTimes;
		// A null argument keeps the earlier callback target, so the target persists across calls.
		if (sendMaxUpCallBackTo != null) {
			this.sendMaxUpCallBackTo = sendMaxUpCallBackTo;
		}
		sliderValue = toValue;
	}

	void StartSlider() {
		// While the object is inactive in the hierarchy no tween is started and the value is
		// applied at once.
		if (!gameObject.activeInHierarchy) {
			SetSlider(mSliderValue);
			return;
		}
		// Any call that does not take the tween branch reaches the snap branch.
		if (mSliderValue > previousSliderValue || maxUpTimes > 0) {
			StartTweeningSlider(mSliderValue);
		} else if (mSliderValue <= previousSliderValue || maxUpTimes == 0) {
			SetSlider(mSliderValue);
		}
	}

	void StartTweeningSlider(float toValue) {
		if (debug) {
			Debug.LogError("StartTweeningSlider ---------> slider up (toValue: " + toValue + ", maxUpTimes: " + maxUpTimes + ")");
		}

		// The first sweep only fills what remains of the bar; for example, previousSliderValue
		// 0.25 with sliderTime 2 gives 1.5s, and the result is never below minimumTime.
		float startTime = Mathf.Max(Mathf.Abs(1 - previousSliderValue) * sliderTime, minimumTime);

		// Kill any existing chains before starting new ones
		if (chain != null) {
			chain.destroy();
		}

		chain = new GoTweenChain();

		// Go sets the float property by its name, so the property must keep the name
		// "sliderTween".
		GoTweenConfig sliderToMaxUp = new GoTweenConfig()
				.floatProp("sliderTween", 1, false)
				.setEaseType(easeType)
				.onBegin((sliderBegin) => {
					sliderParticleEffect.StartEffect();
				})
				.onUpdate((sliderUpdate) => {
					UpdateTweeningSlider();
				})
				.onComplete((complete) => {
					OnMaxUpReached();
				});

		for (int i = 0; i < maxUpTimes; i++) {
			GoTween goTween = new GoTween(this, startTime, sliderToMaxUp);
			// Sweeps after the first start from an empty bar and take the full sliderTime.
			startTime = sliderTime;
			chain.append(goTween);
		}

		// After sweeps the final tween starts from 0; for example, toValue 0.4 with sliderTime 2
		// gives 0.8s, which is raised to minimumTime 1.0.
		startTime = Mathf.Max(Mathf.Abs(toValue - (maxUpTimes > 0 ? 0 : previousSliderValue)) * sliderTime, minimumTime);

		GoTweenConfig finalSliderUp = new GoTweenConfig()
				.floatProp("sliderTween", toValue, false)
				.setEaseType(easeType)
				.onBegin((sliderBegin) => {
					sliderParticleEffect.StartEffect();
				})
				.onUpdate((sliderUpdate) => {
					UpdateTweeningSlider();
				});
		GoTween goFinalTween = new GoTween(this, startTime, finalSliderUp);
		chain.append(goFinalTween);

		chain.setOnCompleteHandler((complete) => OnTweenComplete());
		chain.autoRemoveOnComplete = true;
		chain.play();

		// The count is cleared so a later plain assignment does not repeat the sweeps.
		maxUpTimes = 0;
	}

	void OnDisable() {
		Go.killAllTweensWithTarget(this);
		if (chain != null) {
			chain.destroy();
		}
	}

	void UpdateTweeningSlider() {     
		// Only the displayed value is floored at 0.001; mSliderTween itself can be lower.
		slider.sliderValue = Mathf.Max(mSliderTween, minSliderValue);
	}

	public void SetSlider(float val) {
		slider.sliderValue = Mathf.Max(val, minSliderValue);
		sliderParticleEffect.StopEffect();
		// The value becomes the starting point for the next comparison and duration calculation.
		mSliderTween = val;
		previousSliderValue = val;
	}

	void OnTweenComplete() {
		if (gameObject == null) {
			Debug.LogError("Avoiding null in SmoothUISlider. :)");
			return;
		}
		
		if (debug) {
			Debug.LogError("OnTweenComplete - final tween complete... mSliderValue: " + mSliderTween + " / " + mSliderValue + "\n" + NGUITools.GetHierarchy(gameObject));
		}
		SetSlider(mSliderValue);

		// The callback is skipped when the target is this object itself or is inactive.
		if (sendMaxUpCallBackTo != null && sendMaxUpCallBackTo != gameObject && sendMaxUpCallBackTo.activeInHierarchy) {
			sendMaxUpCallBackTo.SendMessage("OnProgressTweenComplete");
		}
	}

	void OnMaxUpReached() {
		if (debug) {
			Debug.LogError("OnMaxUpReached!");
		}
		
		if (sendMaxUpCallBackTo != null && sendMaxUpCallBackTo != gameObject && sendMaxUpCallBackTo.activeInHierarchy) {
			sendMaxUpCallBackTo.SendMessage("OnMaxUpReached");
		}

		sliderParticleEffect.StopEffect();
		// The bar is reset to empty so the next sweep or the final tween climbs from 0.
		mSliderTween = 0;
		sliderTween = 0;
		previousSliderValue = 0;
	}
}
