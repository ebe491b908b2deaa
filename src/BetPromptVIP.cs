/*
 * Unlocks max bet once the player's VIP level reaches vipLevelToUnlock, shown in a label. If the
 * stored MaxBetStatus is still 0, it sets it to 1 at once and plays the burn-away effects 2 s
 * later. BetDisplayMode reads the same key.
 */
using UnityEngine;

public class BetPromptVIP : MonoBehaviour
{
    public UILabel VIPLevelLabel;

    public int vipLevelToUnlock = 7;
    private bool isInstantiated;
    private int vipLevelCurrent;
    private int binIsMaxBetUnlocked;
    private BetPromptEffects effects;

    void OnEnable()
    {
        // The check is skipped until Start has run, since Start fetches the effects component that
        // the delayed burn-away needs.
        if (this.isInstantiated)
        {
            CheckVipLevelAndUnlock();
        }
    }

    // Use this for initialization
    void Start()
    {
        effects = this.GetComponentInChildren<BetPromptEffects>();

        CheckVipLevelAndUnlock();
        isInstantiated = true;
    }

    void CheckVipLevelAndUnlock()
    {
        this.vipLevelCurrent = DefaultHandler<VipHandler>.Instance.GetVIPLevel(-1, 2);
        VIPLevelLabel.text = this.vipLevelToUnlock.ToString();

        if (!PlayerPrefs.HasKey("MaxBetStatus"))
        {
            // Seeds the key with 0 so a fresh install counts as locked.
            PlayerPrefs.SetInt("MaxBetStatus", 0);
        }

        this.binIsMaxBetUnlocked = PlayerPrefs.GetInt("MaxBetStatus");

        // Example: with the default unlock level 7, a VIP level of 8 and a status of 0, the button
        // burns away after 2 s; the status is already 1 on the next enable, so nothing repeats.
        if (this.binIsMaxBetUnlocked == 0 && this.vipLevelCurrent >= this.vipLevelToUnlock)
        {
            Invoke("BurnAwayLockedBtn", 2.0f);
            PlayerPrefs.SetInt("MaxBetStatus", 1);
        }
    }

    void BurnAwayLockedBtn()
    {
        effects.FadeOutTexts();
    }
}
