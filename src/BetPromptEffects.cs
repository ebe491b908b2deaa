/*
 * Plays the burn-away effects on a locked bet button: fading every alpha tween, playing the
 * button's scale tween and activating the particles. It can also activate a max-bet button.
 */
using UnityEngine;

public class BetPromptEffects : MonoBehaviour
{
    public GameObject particleContainer;
    public TweenAlpha[] TweenAlphaGroup = new TweenAlpha[0];
    public TweenScale btnScale;
    public GameObject MaxBetButton;
    public GameObject HighRollerJackpot;

    public void FadeOutTexts()
    {
        for (int t = 0; t < this.TweenAlphaGroup.Length; t++)
        {
            this.TweenAlphaGroup[t].Play(true);
        }

        BurnAwayButton();
    }

    public void BurnAwayButton()
    {
        // btnScale has no null check and must be assigned; the particle container is optional.
        btnScale.Play(true);
        if (particleContainer)
        {
            NGUITools.SetActive(particleContainer, true);
        }
    }

    public void EnableMaxBet ()
    {
        if (this.MaxBetButton) {
            NGUITools.SetActive (this.MaxBetButton, true);
        }
    }
}
