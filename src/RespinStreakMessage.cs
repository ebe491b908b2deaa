/*
 * Shows one of three streak messages and toggles the whole panel, posting OnHideBetControls when
 * shown and OnShowBetControls when hidden so the bet controls swap places with it. Each Set method
 * turns one message on and the other two off.
 */
using UnityEngine;

public class RespinStreakMessage : MonoBehaviour
{
	public GameObject casinoMessage;
	public GameObject pitsMessage;
	public GameObject fruitMessage;
	public ParticleSystem[] reelParticles;
	
	public void PlayIntialLockedParticle()
	{
		// Targets the last reel, index numberOfReels - 1, e.g. 4 on a five-reel machine.
		MonoSingleton<ReelsManager>.Instance.reelFX.Play<ReelFX.ReelFXTypeStreakParticleBurst>(MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.numberOfReels - 1);
	}

	public void SetCasinoMessage()
	{
		NGUITools.SetActive(casinoMessage, true);
		NGUITools.SetActive(pitsMessage, false);
		NGUITools.SetActive(fruitMessage, false);
	}

	public void SetPitsMessage()
	{
		NGUITools.SetActive(casinoMessage, false);
		NGUITools.SetActive(pitsMessage, true);
		NGUITools.SetActive(fruitMessage, false);
	}
	
	public void SetFruitMessage()
	{
		NGUITools.SetActive(casinoMessage, false);
		NGUITools.SetActive(pitsMessage, false);
		NGUITools.SetActive(fruitMessage, true);
	}
	
	public void Show()
	{
		NotificationCenter.DefaultCenter.PostNotification(this, "OnHideBetControls");
		NGUITools.SetActive(gameObject, true);
	}
	
	public void Hide()
	{
		NotificationCenter.DefaultCenter.PostNotification(this, "OnShowBetControls");
		NGUITools.SetActive(gameObject, false);
	}
}
