/*
 * Fades the object out when machines are repositioned or reels are initialized, optionally after
 * invokeDelay seconds, and stops the fade when the base disabling completes.
 */
using UnityEngine;

public class FadeOutOnNotification : DisableOnNotification
{
	[SerializeField]
	float fadeToAlpha;

	[SerializeField]
	float invokeDelay;


	TweenAlpha tweenAlpha;


	protected override void OnMachinesRepositioned(Notification n)
	{
		ConditionalDisable();
	}

	protected override void OnReelsInitialized(Notification n)
	{
		ConditionalDisable();
	}

	protected override void Disable()
	{
		base.Disable();
		tweenAlpha = TweenAlpha.Begin(gameObject, fadeTime, fadeToAlpha);
		// With ignoreTimeScale off, the fade follows Time.timeScale and slows or pauses with it.
		tweenAlpha.ignoreTimeScale = false;
	}

	protected override void DisableWhenComplete()
	{
		tweenAlpha.enabled = false;

		base.DisableWhenComplete();
	}

	protected void ConditionalDisable()
	{
		if (invokeDelay > 0)
		{
			// Invoke finds Disable by name, so the overriding fade version runs.
			Invoke("Disable", invokeDelay);
		}
		else
		{
			Disable();
		}
	}
}
