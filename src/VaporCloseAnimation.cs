// The "vapor" close of a reward popup: its text and button disappear, the background shrinks, a flash
// bursts and, when there was something to collect, coins fly off. Subclasses close their popup from
// PlayFlash.
using UnityEngine;

public class VaporCloseAnimation : MonoBehaviour
{
	[SerializeField] protected GameObject background;
	[SerializeField] protected GameObject textContents;
	[SerializeField] protected GameObject collectButton;
	[SerializeField] protected TweenScale bgScale;
	[SerializeField] protected ParticleSystem flash;
	[SerializeField] protected ParticleSystem coinParticles;

	// Whether the coins fly in this close; set by DoCloseAnimation.
	protected bool canEmitCoins = false;

	public void DoCloseAnimation(bool emitCoins = true)
	{
		canEmitCoins = emitCoins && coinParticles != null;
		NGUITools.SetActive(textContents, false);
		NGUITools.SetActive(collectButton, false);
		float shrink = 0f;
		if (bgScale != null)
		{
			bgScale.enabled = true;
			bgScale.Reset();
			bgScale.Play(true);
			shrink = bgScale.duration + bgScale.delay;
		}
		CancelInvoke("PlayFlash");
		Invoke("PlayFlash", shrink);
	}

	// Puts the popup back as it was before the close.
	public virtual void ResetCloseAnimation()
	{
		CancelInvoke("PlayFlash");
		NGUITools.SetActive(background, true);
		NGUITools.SetActive(textContents, true);
		NGUITools.SetActive(collectButton, true);
		if (bgScale != null)
		{
			bgScale.Reset();
			bgScale.Sample(0f, false);
			bgScale.enabled = false;
		}
		if (flash != null)
		{
			flash.Stop(true);
			flash.Clear(true);
		}
		if (coinParticles != null)
		{
			coinParticles.Stop(true);
			coinParticles.Clear(true);
		}
	}

	protected virtual void PlayFlash()
	{
		NGUITools.SetActive(background, false);
		if (flash != null)
		{
			flash.Play(true);
		}
	}
}
