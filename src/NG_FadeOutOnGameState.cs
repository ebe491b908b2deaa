/*
 * Adds an alpha fade to the base class's disabling and stops the tween when the base reports
 * completion.
 */
using UnityEngine;

public class FadeOutOnGameState : DisableOnGameState
{
	[SerializeField]
	float fadeToAlpha;

	TweenAlpha tweenAlpha;

	protected override void Disable()
	{
		base.Disable();
		tweenAlpha = TweenAlpha.Begin(gameObject, fadeTime, fadeToAlpha);

	}

	protected override void DisableWhenComplete()
	{
		tweenAlpha.enabled = false;

		base.DisableWhenComplete();
	}
}

public class FadeOutOnLevelWasLoaded : FadeOutOnGameState
{
	void OnLevelWasLoaded()
	{
		// base here is FadeOutOnGameState, so loading a level also starts the fade.
		base.Disable();
	}
}
