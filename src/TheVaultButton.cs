/*
 * Shows the vault exclamation icon when the vault controller calls for it, rechecking on enable
 * and in UpdateLogic. On an IncreaseVaultPrize notification it shakes and plays highlight
 * particles, skipping either one if it is unassigned.
 */
using UnityEngine;

public class TheVaultButton : FrameSkipper
{
	[SerializeField]
	private GameObject vaultExclamationIcon;
	[SerializeField]
	private shake shakeComponent;
	[SerializeField]
	ParticleSystem particlesHighlight;
		
	void Awake()
	{
		NotificationCenter.DefaultCenter.AddObserver(this, "IncreaseVaultPrize");
	}
	
	void OnEnable()
	{
		UpdateLogic();
	}
	
	protected override void UpdateLogic ()
	{
		NGUITools.SetActive(vaultExclamationIcon, MonoSingletonSelfGenerating<TheVaultController>.Instance.ShouldShowVaultExclamationIcon());
	}
	
	private void IncreaseVaultPrize(Notification n) {
		if (shakeComponent)
			shakeComponent.Shake();
		
		if(particlesHighlight)
			particlesHighlight.Play();

	}

}
