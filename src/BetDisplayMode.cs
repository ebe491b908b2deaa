/*
 * Shows or hides the bet-prompt buttons and containers from the max-bet unlock flag in
 * PlayerPrefs, on both enable and Start. Purchaser mode shows five bets and the high-roller
 * jackpot, plus either the max-bet button or the locked button. Non-purchaser mode shows four bets
 * and hides the rest. Every referenced object is optional and skipped when unassigned.
 */
using UnityEngine;

public class BetDisplayMode : MonoBehaviour
{
    public GameObject LockedButtonGO;
    public GameObject MaxBetButtonGO;
    public GameObject FiveBetsContainer;
    public GameObject FourBetsContainer;
    public GameObject HighRollerJackpot;

    public bool isPurchaserMode = true;

    private bool isHighRollerUnlocked;

    /// <summary>
    /// Setting this changes no visuals, and the next CheckMaxBetUnlock overwrites it from
    /// PlayerPrefs.
    /// </summary>
    public bool IsHighRollerUnlocked {
        get {
            return isHighRollerUnlocked;
        }
        set {
            isHighRollerUnlocked = value;
        }
    }

    void OnEnable()
    {
        CheckMaxBetUnlock();
    }

    // Use this for initialization
    void Start ()
    {
        CheckMaxBetUnlock();
    }
    
    void CheckMaxBetUnlock()
    {
        // A missing key reads as 0, so high roller counts as locked until another component stores
        // 1.
        int IsMaxBetUnlocked = PlayerPrefs.GetInt("MaxBetStatus");

        // Max Bet is Unlocked
        if (IsMaxBetUnlocked == 1)
        {
            // Set the boolean as unlocked
            isHighRollerUnlocked = true;
        }
        else
        {
            // No. It is locked. Set it to false.
            isHighRollerUnlocked = false;
        }

        if (isPurchaserMode)
        {
            DisplayPurchaserMode();
        }
        else
        {
            DisplayNonPurchaserMode();
        }
    }

    void DisplayNonPurchaserMode()
    {
        if (LockedButtonGO) {
            NGUITools.SetActive(LockedButtonGO,false);
        }

        if (MaxBetButtonGO) {
            NGUITools.SetActive(MaxBetButtonGO,false);
        }

        if (FourBetsContainer) {
            NGUITools.SetActive(FourBetsContainer,true);
        }

        if (FiveBetsContainer) {
            NGUITools.SetActive(FiveBetsContainer,false);
        }

        if (HighRollerJackpot) {
            NGUITools.SetActive(HighRollerJackpot,false);
        }
    }

    void DisplayPurchaserMode()
    {
        // Exactly one of the max-bet and locked buttons is shown, chosen by the unlock flag.
        if (isHighRollerUnlocked == true)
        {
            if (MaxBetButtonGO) {
                NGUITools.SetActive (MaxBetButtonGO, true);
            }

            if (LockedButtonGO) {
                NGUITools.SetActive (LockedButtonGO, false);
            }
        }
        else
        {
            if (MaxBetButtonGO) {
                NGUITools.SetActive (MaxBetButtonGO, false);
            }

            if (LockedButtonGO) {
                NGUITools.SetActive (LockedButtonGO, true);
            }
        }

        if (HighRollerJackpot) {
            NGUITools.SetActive(HighRollerJackpot,true);
        }

        if (FourBetsContainer) {
            NGUITools.SetActive(FourBetsContainer,false);
        }

        if (FiveBetsContainer) {
            NGUITools.SetActive(FiveBetsContainer,true);
        }
    }
}
