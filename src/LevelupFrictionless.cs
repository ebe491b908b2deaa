/*
 * Sliding level-up toast that counts a credit reward up on its label and grants it when hidden.
 * Each time the object is enabled, SetUp computes rewardAmount, and PlayCompleteAnimation slides
 * the toast in and starts the count. Disabling it stops the coroutines and calls RewardPlayer if
 * rewardAmount is still positive. Subclasses override these hooks to change the reward or how it
 * is delivered.
 */
using System.Collections;
using UnityEngine;

public class LevelupFrictionless : MonoBehaviour
{
    public UILabel amountLabel;
    public SlideDirection slideDirection;
    public TweenPosition tweenPos;
    public TweenScale slideTweenScale;
    public TweenScale tweenScale;
    public TweenColor glow;
    public TweenAlpha tweenAlpha;
    public float countDuration = 2.0f;

    protected decimal rewardAmount;

    /// <summary>
    /// Captured in Awake and restored before each slide, so every slide starts from the scale the
    /// tween target had at Awake.
    /// </summary>
    protected Vector3 cacheLocalScale = new Vector3(1f, 1f, 1f);

    public enum SlideDirection
    {
        DOWN,
        UP,
        RIGHT
    }

    protected void Awake()
    {
        cacheLocalScale = tweenPos.transform.localScale;
    }

    protected void OnEnable()
    {
        SetUp();
        PlayCompleteAnimation();
    }

    protected void OnDisable()
    {
        StopAllCoroutines();
        // RewardPlayer zeroes rewardAmount, so the disable that follows RewardAndClose does not
        // grant the reward a second time.
        if (rewardAmount > 0)
        {
            RewardPlayer();
        }
    }

    protected virtual void RewardPlayer()
    {
        App.Player.AddCredits(rewardAmount);
        NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
        rewardAmount = 0;
        App.Player.SoftSave();
    }

    public void TurnOn()
    {
        NGUITools.SetActive(gameObject, true);
    }

    protected virtual void SetUp()
    {
        if (tweenAlpha != null)
        {
            tweenAlpha.Reset();
            tweenAlpha.Play(true);
        }
        // Doubles the reward while the double level-up special is active; for example, a bonus of
        // 500 becomes 1000.
        int bonusMulti = SpecialsManager.IsActive(SpecialsManager.double_levelup_reward) ? 2 : 1;
        rewardAmount = Economy.levelCreditBonus * bonusMulti;
        amountLabel.text = "+" + rewardAmount.ToString(Game.numberFormatInt);
    }

    protected void SetLabelAmount(string amount)
    {
        amountLabel.text = amount;
    }

    protected virtual void PlayCompleteAnimation()
    {
        SlideOut();
        Glow();

        StartCoroutine(CountUp(rewardAmount));
    }

    protected void SlideOut()
    {
        if (slideDirection == SlideDirection.DOWN)
        {
            tweenPos.transform.localScale = cacheLocalScale;

            // Forces the tween's target y to be negative so the slide goes down whatever sign it
            // was authored with; the UP branch forces it positive.
            if (tweenPos.to.y > 0)
            {
                tweenPos.to.y *= -1;
            }
        }
        else if (slideDirection == SlideDirection.UP)
        {
            tweenPos.transform.localScale = cacheLocalScale;

            if (tweenPos.to.y < 0)
            {
                tweenPos.to.y *= -1;
            }
        }
        else if (slideDirection == SlideDirection.RIGHT)
        {
            // The RIGHT direction slides by scale rather than position, so only the scale tween's
            // target is reset.
            slideTweenScale.to = cacheLocalScale;
        }

        if (slideDirection != SlideDirection.RIGHT)
        {
            tweenPos.Reset();
            tweenPos.Play(true);
        }
        else
        {
            slideTweenScale.Reset();
            slideTweenScale.Play(true);
        }
    }

    protected void Glow()
    {
        glow.Reset();
        glow.Play(true);
    }

    protected void BounceTweenScale()
    {
        tweenScale.Reset();
        tweenScale.Play(true);
    }

    protected virtual void RewardAndClose()
    {
        RewardPlayer();
        NGUITools.SetActive(gameObject, false);
    }

    /// <summary>
    /// Grows the label linearly so that it reaches targetValue after about countDuration seconds.
    /// With 1000 and 2.0 it adds 500 per second, scaled by each frame's deltaTime. The last step
    /// can overshoot, so the label is then set to the exact target before OnCountUpComplete runs. A
    /// target of zero or less skips the loop.
    /// </summary>
    protected IEnumerator CountUp(decimal targetValue)
    {
        decimal incrementPerFrame = targetValue / (decimal)countDuration;
        decimal startValue = 0;
        while (startValue < targetValue)
        {
            startValue += incrementPerFrame * (decimal)Time.deltaTime;
            SetLabelAmount("+" + startValue.ToString(Game.numberFormatInt));
            yield return null;
        }
        startValue = targetValue;
        SetLabelAmount("+" + targetValue.ToString(Game.numberFormatInt));
        OnCountUpComplete();
    }

    protected virtual void OnCountUpComplete()
    {
        BounceTweenScale();
    }
}
