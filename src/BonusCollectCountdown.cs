/*
 * Shows either a "bonus ready" group or a countdown group, depending on whether the player can
 * collect the periodic bonus or a bonus wheel spin. Start picks the label texts for wheel games or
 * non-wheel games. OnEnable draws the state at once and arms Update, which then redraws it every
 * twentieth frame. In wheel games the remaining wait comes from the bonus wheel manager. Otherwise
 * it is the last daily credits time plus the periodic interval, measured against
 * DateTimeCheat.UtcNow.
 */
using UnityEngine;
using System;

public class BonusCollectCountdown : MonoBehaviour
{
    [SerializeField]
    private GameObject ReturnToLobbyGroup;
    [SerializeField]
    private GameObject OOCGroup;
    [SerializeField]
    private UILabel timerLabel;
    [SerializeField]
    private UILabel CollectBonusLabel;
    [SerializeField]
    private UILabel CollectSoonLabel;
    /// <summary>
    /// Time of the last collect: the last wheel spin in wheel games, otherwise the last daily
    /// credits grant.
    /// </summary>
    private DateTime lastCollected
    {
        get
        {
            if(BonusWheelManager.GameHasBonusWheel)
            {
                return App.Player.Properties.last_wheel_spin;
            }
            else
            {
                return App.Player.last_daily_credits;
            }
        }
    }
    private int CollectInterval { get { if(BonusWheelManager.GameHasBonusWheel){ return Economy.getPeriodicIntervalSeconds(); }else{ return Economy.getPeriodicIntervalSeconds(); } } }
    private int currentFrame;
    private bool initialized = false;
    /// <summary>
    /// Refresh period in frames; at 60 frames per second a value of 20 redraws the timer about
    /// three times a second.
    /// </summary>
    private int frameSkipper = 20;

    void Start()
    {
        if(BonusWheelManager.GameHasBonusWheel)
        {
            CollectBonusLabel.text = Localization.Localize("bonus_wheel_spin_avail", "Bonus Wheel Spin Available", false);
            CollectSoonLabel.text = Localization.Localize("bonus_wheel_spin_ready", "Bonus Wheel Spin Ready In:", false);
        }
        else
        {
            CollectBonusLabel.text = Localization.Localize("collect_bonus", "Collect Your Bonus", false);
            CollectSoonLabel.text = Localization.Localize("collect_bonus_in_lower", "Collect Bonus In:", false);
        }
    }

    public void OnEnable()
    {
        UpdateTimer();
        initialized = true;
    }

    void Update()
    {
        if (!initialized)
            return;

        currentFrame++;
        // The counter is reset after each refresh, so it stays between 0 and frameSkipper.
        if (currentFrame % frameSkipper == 0)
        {
            UpdateTimer();
            currentFrame = 0;
        }
    }
    /// <summary>
    /// Without a bonus wheel this is true once the periodic interval has passed since the last collect.
    /// </summary>
    bool UserCanCollect()
    {
        if(BonusWheelManager.GameHasBonusWheel)
        {
            // Stored spins allow collecting even while the wheel timer is still running.
            return (BonusWheelManager.NumberOfSpinsStatic > 0 || (BonusWheelManager.GetTimeUntilNextBonusWheelSpin().TotalSeconds < 0));
        }
        else
        {
            return (GetTimeUntilNextBonus().TotalSeconds < 0);
        }
    }

    TimeSpan GetTimeUntilNextBonus()
    {
        if(BonusWheelManager.GameHasBonusWheel)
        {
            return BonusWheelManager.GetTimeUntilNextBonusWheelSpin();
        }
        else
        {
            // Example: a last collect at 10:00 with a 3600-second interval gives 11:00, so at
            // 10:45 the result is 15 minutes.
            DateTime nextCollectTime = lastCollected.AddSeconds(CollectInterval);
            return nextCollectTime - DateTimeCheat.UtcNow;
        }
    }

    void UpdateTimer()
    {
        if (UserCanCollect())
        {
            NGUITools.SetActive(ReturnToLobbyGroup, true);
            NGUITools.SetActive(OOCGroup, false);
        }
        else
        {
            NGUITools.SetActive(ReturnToLobbyGroup, false);
            NGUITools.SetActive(OOCGroup, true);

            TimeSpan timeUntilCollect = GetTimeUntilNextBonus();

            // Example: 1 h 5 min 9 s shows as "1:05:09"; minutes and seconds are padded to two
            // digits and hours are not padded.
            timerLabel.text = timeUntilCollect.Hours + ":" + timeUntilCollect.Minutes.ToString("00") + ":" + timeUntilCollect.Seconds.ToString("00");
        }
    }
}
