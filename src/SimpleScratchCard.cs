using System.Collections;
using UnityEngine;

public class SimpleScratchCard : MonoBehaviour 
{
    /// <summary>
    /// Scrathers background color
    /// </summary>
    [SerializeField] private Color32[] scratcherBackgroundColor;
    /// <summary>
    /// Reward text on back of scratcher
    /// </summary>
    [SerializeField] private TickUpLabel rewardLabel;
    /// <summary>
    /// Collect button on back of scratcher
    /// </summary>
    [SerializeField] private GameObject collectButton;
    /// <summary>
    /// Scratch button on front of scratcher
    /// </summary>
    [SerializeField] private GameObject scratchButton;
    /// <summary>
    /// Object wich is instanced on back of scratcher.
    /// </summary>
    [SerializeField] private GameObject scratchButtonLabel;
    /// <summary>
    /// The scratched group.
    /// </summary>
    [SerializeField] private GameObject scratchedGroup;
    /// <summary>
    /// Background group. This object group will receive a random background with scratcherBackgroundColor's color.
    /// </summary>
    [SerializeField] private UISprite[] scratchBackgroundGroup;
    /// <summary>
    /// < Particle Attraction for Purchase particle
    /// </summary>
    [SerializeField] private ParticleAttraction particleAttraction;
    /// <summary>
    /// Purchased particle.
    /// </summary>
    [SerializeField] private ParticleSystem purchasedParticleSystem;
    /// <summary>
    /// Confetti particle system.
    /// </summary>
    [SerializeField] private ParticleSystem confettiParticleSystem;
    /// <summary>
    /// Scratch slider.
    /// </summary>
    [SerializeField] private UISlider scratchSlider;
    /// <summary>
    /// Scratch reward.
    /// </summary>
    private decimal reward;

    private decimal scratchCardAmount;

    private ScratchCardType scratchCardType;

    private int randomColorIndex;

    private bool isInitialized;

    private bool scratcherSetUp;

    /// <summary>
    /// Awake this instance.
    /// </summary>
    private void Awake() {
        UIEventListener.Get(scratchButton).onClick += ScratchButtonOnClick;
        UIEventListener.Get(collectButton).onClick += CollectButtonOnClick;
    }

    /// <summary>
    /// Picks one random background color for all background sprites, hides the scratched side and
    /// collect button, and refills the slider.
    /// </summary>
    public void ResetCard() {
        randomColorIndex = Random.Range(0, scratcherBackgroundColor.Length);
        for (int i = 0; i < scratchBackgroundGroup.Length; i++) {
            scratchBackgroundGroup[i].color = scratcherBackgroundColor[randomColorIndex];
        }
        collectButton.GetComponent<UIButton>().isEnabled = true;
        NGUITools.SetActive(collectButton, false);
        NGUITools.SetActive(scratchedGroup, false);
        NGUITools.SetActive(scratchButtonLabel, true);
        scratchSlider.sliderValue = 1;
        if (confettiParticleSystem.isPlaying) {
            confettiParticleSystem.Stop();
        }
    }
    public decimal ScratchCardAmount {
        get { return scratchCardAmount; }
        set { scratchCardAmount = value; }
    }

    /// <summary>
    /// Must run before the card is enabled; OnEnable turns the card off again if it was not set up.
    /// </summary>
    public void SetUpScratcher(PurchaseModel purchase, ScratchCardType scratchCardType) {
        ResetCard();
        reward = purchase.ScratchCardAmount;
        this.scratchCardType = scratchCardType;
        rewardLabel.SetText(reward, "#,##0");
        scratcherSetUp = true;
    }

    /// <summary>
    /// Scratch button on click.
    /// </summary>
    /// <param name="sender">Sender.</param>
    private void ScratchButtonOnClick (GameObject sender) {
        // Once scratched, further taps are ignored, so the unfill coroutine runs only once per
        // card.
        if (scratchedGroup.activeSelf) {
            return;
        }
        StartCoroutine(ScratchButtonUnfill());
        NGUITools.SetActive(scratchButtonLabel, false);
    }

    /// <summary>
    /// Scratch button's unfill coroutine.
    /// </summary>
    /// <returns>The button unfill.</returns>
    private IEnumerator ScratchButtonUnfill () {
        NGUITools.SetActive(scratchedGroup, true);
        // The slider empties linearly over 0.5 s and the collect button appears at the end. The
        // last frame can push the value slightly below 0.
        float maxTime = 0.5f;
        float time = maxTime;
        while (time > 0) {
            time -= Time.deltaTime;
            scratchSlider.sliderValue = time / maxTime;
            yield return null;
        }
        NGUITools.SetActive(collectButton, true);
    }

    /// <summary>
    /// Collect button on click.
    /// </summary>
    /// <param name="sender">Sender.</param>
    private void CollectButtonOnClick (GameObject sender) {
        if (scratchCardType == ScratchCardType.FREE_CREDITS_8) {
            confettiParticleSystem.Play();
        }
        // Disabled at once so a second tap cannot credit the reward twice.
        collectButton.GetComponent<UIButton>().isEnabled = false;
        RewardAnimateOut();
        // Closes after the particles finish: emission duration plus particle lifetime, plus a 0.35
        // s margin.
        Invoke("Close", purchasedParticleSystem.duration + purchasedParticleSystem.startLifetime + 0.35f
);
    }

    /// <summary>
    /// Animate reward and adds credits
    /// </summary>
    private void RewardAnimateOut() {
        particleAttraction.endPoint = StoreViewUI.Instance.statView.transform;
        purchasedParticleSystem.renderer.sharedMaterial = App.Configuration.storeConfig.CurrencyTheme.GetParticleMaterial2D();
        purchasedParticleSystem.Play();
        rewardLabel.TickTo(0, "#,##0", TickUpLabel.TickOptions.TickDownOnly);
        // Credits are added immediately. The label tick-down is only cosmetic.
        App.Player.AddCredits(reward);
        StoreViewUI.Instance.UpdateStatView();
        NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");

        ScratchCardHandler.Instance.Clear();
    }

    private void Close() 
    {
        scratcherSetUp = false;
        NGUITools.SetActive(gameObject, false);
    }

    /// <summary>
    /// Guards against being shown without SetUpScratcher, for example after a double purchase.
    /// Close clears the flag again.
    /// </summary>
    private void OnEnable()
    {
        if (!scratcherSetUp)
        {
            Debug.LogError("SimpleScratchCard attempting to show when not prepared to show! Disabling SimpleScratchCard window! (Double-purchase, Avoiding soft crash on SimpleScratchCard)");
            NGUITools.SetActive(gameObject, false);
        }
    }
}
