/*
 * Shows a timed opt-in prompt that counts down from duration each time it is enabled. Clicking the
 * button or letting the time run out hides it and records whether the player opted in. Opting in
 * hands over to the manager's feature explanation.
 */
using UnityEngine;
using System.Collections.Generic;

public class FastFortuneChallengePrompt : MonoBehaviour 
{
	[SerializeField]
	private GameObject letsDoButton;
	/// <summary>
	/// Overwritten with duration on every enable.
	/// </summary>
	[SerializeField]
	private float timer;
	[SerializeField]
	private UILabel timeLabel;

	[SerializeField]
	private float duration = 10f;

	#region Unity Callbacks
	private void Awake()
	{
		UIEventListener.Get(letsDoButton).onClick	+= LetsDoThis;
	}

	private void OnEnable()
	{
		ResetTimer();
	}

	private void Update()
	{
		HandleTimer();
	}

	private void OnDestroy()
	{
		UIEventListener.Get(letsDoButton).onClick	-= LetsDoThis;
	}
	#endregion

	private void LetsDoThis(GameObject sender)
	{
		TrackingOpportunity(true);
		MonoSingleton<FastFortuneChallengeManager>.Instance.ExplainFeature();
		NGUITools.SetActive(this.gameObject, false);
	}

	private void HandleTimer()
	{
		if (timer > 0)
		{
			timer -= Time.deltaTime;
			// Shows whole seconds rounded down: 9.7 s left shows "9".
			timeLabel.text = Mathf.FloorToInt(timer).ToString();
			if (timer <= 0)
			{
				TrackingOpportunity(false);
				NGUITools.SetActive(this.gameObject, false);
			}
		}
	}

	#region Analytics
	private void TrackingOpportunity(bool opptIn)
	{
		Dictionary<string, object> trackingProps = new Dictionary<string, object>();
		trackingProps.Add("Opt in", opptIn);
		App.Tracker.track(Events.FAST_FORTUNE_OPP, trackingProps);
	}
	#endregion

	private void ResetTimer()
	{
		timer = duration;
	}
}
