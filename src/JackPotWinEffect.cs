/*
 * Plays a jackpot win. On enable it starts idle lights and counts the coin label up from zero to
 * the claimed jackpot total. DoEffect starts the count, waits countDuration plus
 * finalResultsDuration, then deactivates the object and posts UpdatePlayerStats. CountUp advances
 * the value by elapsed time, then punches the label, swaps the looping count sound for the big win
 * sound, and snaps the value to the exact target. OnDisable stops the lights and any looping
 * sound.
 */
using UnityEngine;
using System.Collections;

public class JackPotWinEffect : MonoBehaviour
{
    public LightEffects lightEffects;
    public UILabel coinLabel;

    public float countDuration = 5.0f;
    public float finalResultsDuration = 1.5f;
    private decimal currentValue;

    private AudioSource countUpSound;

    /// <summary>
    /// Setting this property also refreshes the label, while the coroutines write the field
    /// directly and refresh the label themselves.
    /// </summary>
    public decimal CurrentValue
    {
        get
        {
            return currentValue;
        }
        set
        {
            currentValue = value;
            UpdateCoinLabel(currentValue);
        }
    }

    private void OnEnable()
    {
        this.lightEffects.Idle1();
        Play(Game.currentJackpot.ClaimedTotalValue);
    }

    private void OnDisable()
    {
        this.lightEffects.ForceStopAllAnimations();
        if (this.countUpSound != null)
        {
            SoundManager.StopSFXObject(this.countUpSound);
            this.countUpSound = null;
        }
    }
	
    public void Play(decimal targetValue)
    {
        StartCoroutine(DoEffect(targetValue));
    }

    public IEnumerator DoEffect(decimal targetValue)
    {
        StartCountUp(targetValue);
        
        yield return new WaitForSeconds(this.countDuration + this.finalResultsDuration);

        NGUITools.SetActive(base.gameObject, false);
        NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
    }

    private void UpdateCoinLabel(decimal currentValue)
    {
        this.coinLabel.text = currentValue.ToString(Game.numberFormatInt);
    }

    private void StartCountUp(decimal targetValue)
    {
        this.currentValue = 0;
        if (MonoSingleton<SlotsSounds>.Instance.wins.bigWinCountUp)
        {
            this.countUpSound = SoundManager.PlaySFX(MonoSingleton<SlotsSounds>.Instance.wins.bigWinCountUp, true, 0.0f, float.MaxValue,float.MaxValue);

        }
        StartCoroutine(CountUp(targetValue));
    }

    private IEnumerator CountUp(decimal targetValue)
    {
        // This is a rate per second, not per frame. With a target of 1000 and countDuration 5 it
        // is 200, so each frame adds 200 × deltaTime and the count reaches the target after about
        // five seconds.
        decimal incrementPerFrame = (targetValue - this.currentValue) / (decimal)this.countDuration;

        while (this.currentValue < targetValue)
        {
            this.currentValue += incrementPerFrame * (decimal)Time.deltaTime;
            UpdateCoinLabel(this.currentValue);
            yield return null;
        }

       //Punch the coin label
		GoTweenConfig punchConfiguration = new GoTweenConfig().localPosition(new Vector3(0, 10.0f, 0), false).setEaseType(GoEaseType.Punch);
		Go.to(this.coinLabel.transform, 0.5f, punchConfiguration);

		if(MonoSingleton<SlotsSounds>.Instance.wins.bigWinCountUp)
		{
			SoundManager.StopSFXObject(countUpSound);
			countUpSound = null;
			MonoSingleton<SlotsSounds>.Instance.PlaySound(MonoSingleton<SlotsSounds>.Instance.wins.bigWinSound, "UI");
		}

        // The last frame can overshoot the target, so the value is snapped to it exactly.
        this.currentValue = targetValue;
        UpdateCoinLabel(this.currentValue);
    }
}
