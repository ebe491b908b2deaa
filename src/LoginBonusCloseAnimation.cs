/*
 * Extends the login bonus popup's vapor close animation with a coin burst, a sound and a
 * stats-update notification, then asks the popup to close after the flash.
 */
using UnityEngine;

public class LoginBonusCloseAnimation : VaporCloseAnimation
{
    public LoginBonusPopup loginBonusPopup;
    public AudioClip coinParticleSound;

    void OnEnable()
    {
        //prepare the particles
        ResetCloseAnimation();
    }

    //play the particle sequenece
    protected override void PlayFlash()
    {
        base.PlayFlash();

        if (this.canEmitCoins)
        {
            this.coinParticles.Play(true);
            SoundManager.PlaySFX(this.coinParticleSound, false, 0f, float.MaxValue, float.MaxValue, default(Vector3), null, SoundDuckingSetting.DoNotDuck, 0f, 1f);
            // Invoke finds the method by its name, so renaming PostUpdatePlayerStats breaks this
            // call silently; the notification waits for the coin particles' start delay.
            Invoke("PostUpdatePlayerStats", this.coinParticles.startDelay);
        }
        // Runs whether or not coins are emitted; the close waits for the flash lifetime plus 1.1.
        this.loginBonusPopup.DelayCloseWindow(this.flash.startLifetime + 1.1f);
    }

    private void PostUpdatePlayerStats()
    {
        NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
    }
}
