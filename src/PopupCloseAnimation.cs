/*
 * Close effect for a popup. Each enable shows the background, text and button again. The flash can
 * play coin particles and post a stats update after their start delay, and it hides the popup
 * after delayClosePopup seconds.
 */
using UnityEngine;

public class PopupCloseAnimation : VaporCloseAnimation
{
	[SerializeField] private float delayClosePopup = 1.6f;

	private void OnEnable()
	{
		ResetCloseAnimation();			
	}

	public override void ResetCloseAnimation()
	{
		NGUITools.SetActive(background, true);
		NGUITools.SetActive(textContents, true);
		NGUITools.SetActive(collectButton, true);
	}

	protected override void PlayFlash()
	{
		base.PlayFlash();

		if(canEmitCoins)
		{
			coinParticles.Play(true);
			Invoke("PostUpdatePlayerStats", coinParticles.startDelay);
		}
		Invoke("ClosePopup", delayClosePopup);
	}

	/// <summary>
	/// Clears canEmitCoins, so later flashes emit no coins unless it is set again.
	/// </summary>
	private void ClosePopup()
	{
		gameObject.SetActive(false);
		bgScale.enabled = false;
		canEmitCoins = false;
	}

	private void PostUpdatePlayerStats()
	{
		NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
	}
}
