/*
 * Level-up window that plays a sound, particles and opening tweens on enable, reveals a reward
 * cluster after a delay, and cashes the cluster out when collect is pressed. With the default
 * close, the opening tweens play in reverse, followed by a timed Deactivate. With
 * alternateCloseAnimation set, a chain of Invoke calls runs instead: flare trails and the
 * background scale, then PlayFlash, then Deactivate. On collect, the cluster's reward credits are
 * added through PlayerScore. The level label is refreshed every frame.
 */
using System;
using Middleware;
using UnityEngine;

public class LevelupPopup : MonoBehaviour
{
    [SerializeField]
    private UILabel levelLabel;
    [SerializeField]
    private ScaledUpsell UpsellTrio;
    [SerializeField]
    private LevelUpRewardCluster rewardsCluster;
    [SerializeField]
    private UITweener windowScaleTween;
    [SerializeField]
    private UITweener windowBGFadeTween;
    [SerializeField]
    private UIButton collectButton;
    [SerializeField]
    private ParticleSystem particles;
    [SerializeField]
    private float rewardsClusterDelay = 0.5f;

    public bool alternateCloseAnimation = false;

    // Alt anim controls
    public TweenScale backgroundScale;
    public UISprite backgroundSprite;
    public GameObject rewardClusterGroup;
    public GameObject starGroup;
    public GameObject bannerGroup;
    public ParticleSystem[] flareTrail;
    public ParticleSystem flashOut;

    private void OnEnable()
    {
        ResetCloseAnimation();
        MonoSingleton<SlotsSounds>.Instance.PlaySound(MonoSingleton<SlotsSounds>.Instance.rewards.levelUp, "UI");
        if (rewardsCluster)
        {
            NGUITools.SetActive(rewardsCluster.gameObject, false);
            // CancelInvoke with no name clears every pending Invoke on this component, including a
            // Deactivate or PlayFlash left over from an earlier close, before the reveal is
            // scheduled.
            CancelInvoke();
            Invoke("ShowRewardsCluster", rewardsClusterDelay);
        }
        if (particles)
        {
            particles.Stop();
            particles.Clear();
        }
        if (windowScaleTween)
        {
            windowScaleTween.Reset();
            windowScaleTween.Play(true);
        }
        if (windowBGFadeTween)
        {
            windowBGFadeTween.Reset();
            windowBGFadeTween.Play(true);
        }
        if (collectButton)
        {
            collectButton.isEnabled = true;
        }

        // Records any location unlocked at the player's current level; the lookup runs twice, once
        // to test it and once to pass the result on.
        if (SlotsApp.Data.IsNewMachineUnlocked(App.Player.level) != null)
        {
            SlotsApp.Data.AddNewlyUnlockedLocations(SlotsApp.Data.IsNewMachineUnlocked(App.Player.level));
        }
    }

    private void Awake()
    {
        // Buying from the upsell hides this popup straight away.
        if (UpsellTrio != null) UpsellTrio.PurchaseClicked += HandleUpsellTrioPurchaseClicked;
        levelLabel.text = App.Player.level.ToString();

        if (collectButton)
        {
            UIEventListener.Get(collectButton.gameObject).onClick += onCollectButtonClicked;
        }
    }

    private void HandleOmniPurchaseTableInitialized(object sender, EventArgs e)
    {
        Initialize();
    }

    private void HandleUpsellTrioPurchaseClicked(object sender, EventArgs e)
    {
        NGUITools.SetActive(gameObject, false);
    }
    
    private void Update()
    {
        levelLabel.text = App.Player.level.ToString();
    }

    private void Initialize()
    {
        levelLabel.text = App.Player.level.ToString();
    }

    private void ShowRewardsCluster()
    {
        NGUITools.SetActive(rewardsCluster.gameObject, true);
        rewardsCluster.Init();
    }

    private void onCollectButtonClicked(GameObject sender)
    {
        // The button is disabled first, so further clicks do not repeat the close.
        if (collectButton)
        {
            collectButton.isEnabled = false;
        }
        if (rewardsCluster)
        {
            // If collect comes before the delayed reveal, the reveal runs now so the cluster is
            // initialised before CashOutStacks.
            if (IsInvoking("ShowRewardsCluster"))
            {
                CancelInvoke("ShowRewardsCluster");
                ShowRewardsCluster();
            }
            rewardsCluster.CashOutStacks();
        }
        if (windowScaleTween && !alternateCloseAnimation)
        {
            windowScaleTween.Play(false);
        }
        if (windowBGFadeTween)
        {
            windowBGFadeTween.Play(false);
        }
        // rewardsCluster is used here with the same null check that is used above.
        if (rewardsCluster)
        {
            // Adds the cluster's current reward; the last argument is true only when no coin
            // stacks are showing.
            PlayerScore.Instance.AddCredits(rewardsCluster.currentReward, 1.3f, false, !rewardsCluster.IsShowingCoinStacks);
        }
        if (particles)
        {
            particles.Stop();
        }
        // A timed Deactivate is scheduled only when there is no cluster or no coin-stack manager
        // and the default close is used. With a coin-stack manager and the default close, nothing
        // in this method deactivates the window.
        if ((rewardsCluster == null || rewardsCluster.coinStackManager == null) && !alternateCloseAnimation)
        {
            CancelInvoke("Deactivate");
            Invoke("Deactivate", windowScaleTween ? windowScaleTween.duration : 0f); // sync w/ anims
        }
        DoCloseAnimation();
    }

    private void Deactivate()
    {
        NGUITools.SetActive(gameObject, false);
    }

    private void OnDisable()
    {
        // Hides the cluster on disable, so that it stays hidden until the delayed reveal on the
        // next enable.
        if (rewardsCluster != null)
        {
            NGUITools.SetActive(rewardsCluster.gameObject, false);
        }
    }

    /// <summary>
    /// Restores what DoCloseAnimation and PlayFlash hid, so the alternate close can run again after
    /// the next enable.
    /// </summary>
    private void ResetCloseAnimation()
    {
        if (alternateCloseAnimation)
        {
            if (starGroup)
            {
                NGUITools.SetActive(starGroup, true);
            }
            if (bannerGroup)
            {
                NGUITools.SetActive(bannerGroup, true);
            }
            backgroundSprite.enabled = true;
        }
    }

    private void DoCloseAnimation()
    {
        if (!alternateCloseAnimation)
        {
            return;
        }
        for (int i = 0; i < flareTrail.Length; i++)
        {
            flareTrail[i].Play(true);
        }
        if (bannerGroup)
        {
            NGUITools.SetActive(bannerGroup, false);
        }
        NGUITools.SetActive(rewardClusterGroup, false);
        backgroundScale.Play(true);

        // Clears any pending reveal or Deactivate so that only PlayFlash runs, timed for when the
        // background scale tween ends: a delay of 0.2 and a duration of 0.5 fire it after 0.7
        // seconds.
        CancelInvoke();
        Invoke("PlayFlash", backgroundScale.delay + backgroundScale.duration);
    }

    private void PlayFlash()
    {
        backgroundSprite.enabled = false;
        flashOut.Emit(1);
        if (starGroup)
        {
            NGUITools.SetActive(starGroup, false);
        }

        CancelInvoke();
        // Deactivates once the single emitted flash particle has lived out its start lifetime,
        // plus 0.1 seconds.
        Invoke("Deactivate", flashOut.startLifetime + 0.1f);
    }
}
