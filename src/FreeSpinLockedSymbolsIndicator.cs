/*
 * Controls the respin HUD: lock indicators, respin counters and a darkening overlay over the
 * reels. On spin end, Plato machines get extra steps: the secondary HUD appears when respins are
 * about to begin, the darkener follows the remaining respin feature spins, and a full reset runs
 * when the next spin is a base spin. Every machine then refreshes the lock indicators and
 * counters, and any positive payout goes to the win display. Deactivate is the reset state applied
 * on each enable.
 */
using UnityEngine;

public class FreeSpinLockedSymbolsIndicator : MonoBehaviour
{   
    [SerializeField] Transform unlockedWild;
    [SerializeField] Transform unlockedHigh;
    [SerializeField] UILabel lockedIn;
    [SerializeField] GameObject lockSymbolGroup;
    [SerializeField] UILabel[] respinsRemainingLabels;
    [SerializeField] GameObject respinsCounterGroup;
    [SerializeField] GameObject respinsCounterFreeSpinsGroup;
    [SerializeField] GameObject respinDarkener;

    void OnEnable()
    {
        Deactivate();
    }

    void Start()
    {
        NotificationCenter.DefaultCenter.AddObserver(this, "OnSpinEnded");
        NotificationCenter.DefaultCenter.AddObserver(this, "OnSpinStarted");        
    }

    public void OnSpinEnded(Notification n)
    {
        //special logic for games on the plato platform making use of the lock functionality
        if (MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.type == SlotMachine.MachineType.Plato)
        {
            // Only on the transition into respins: the next token is a respin and the current spin
            // is not.
            if (MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.NextToken() == SlotMachine.SpinType.RESPIN && MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.spinType != SlotMachine.SpinType.RESPIN)
            {
                ShowSecondaryHUD();
                RefreshLocked();
            }

            var platoEngine = (PlatoSlotMachine)MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine;

            //get amount of respin freespins remaining              
            var numResRemaining = platoEngine.respinFeatureSpins;
            //activate or deactivate the gray overlay over the reels depending on if there are respin remaining or not         	
            if (MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.NextToken() == SlotMachine.SpinType.FREESPIN) SetActiveRespinFade(numResRemaining <= 0);

            //deactivate everything to reset for the next spin to follow
            if (MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.NextToken() == SlotMachine.SpinType.BASE)
            {
                // RefreshLocked runs after this reset, so lock indicators reappear if any cells
                // are still locked.
                Deactivate();
            }
        }

        RefreshLocked();

        //update the respin counter labels if represented (not all games will have this UI)
        if (respinsRemainingLabels.Length > 0)
        {
            // Assumes a PlatoSlotMachine whenever labels are assigned. Running after
            // RefreshLocked, this overwrites the RESPIN token count with respinFeatureSpins,
            // clamped at zero.
            var numRespins = ((PlatoSlotMachine)MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine).respinFeatureSpins;
            if (numRespins < 0) numRespins = 0;
            for (int i = 0; i < respinsRemainingLabels.Length; i++)
            {
                respinsRemainingLabels[i].text = numRespins.ToString();
            }
        }

        // Shown only for a positive payout, formatted with Game.numberFormatInt in white.
        if (MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.finalCreditPayout > 0)
        {
            MonoSingleton<WinValueDisplay>.Instance.UpdateWinLabelText(WinValueDisplay.E_LABEL_TYPE.PRIMARY, MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.finalCreditPayout.ToString(Game.numberFormatInt), new Color(1f, 1f, 1f, 1f));
        }
        
    }

    public void OnSpinStarted(Notification n)
    {
        //need to update the remaining respins immediately, the spin has been decremented by the time spin ended in this case		
        UpdateRemainingRespins();

        //update the respin counter labels if represented (not all games will have this UI)
        if (respinsRemainingLabels.Length > 0)
        {
            // Shows one less than respinFeatureSpins, clamped at zero. For example, 3 becomes 2
            // and 0 becomes -1, which is shown as 0. This overwrites the token count written just
            // above.
            var numRespins = ((PlatoSlotMachine)MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine).respinFeatureSpins - 1;
            if (numRespins < 0) numRespins = 0;
            for (int i = 0; i < respinsRemainingLabels.Length; i++)
            {
                respinsRemainingLabels[i].text = numRespins.ToString();
            }
        }
    }

    void RefreshLocked()
    {
        UpdateRemainingRespins();

        bool needHigh = false;
        bool needWild = false;
        for (int reelID = 0; reelID < MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.numberOfReels; reelID++)
        {
            for (int position = 0; position < MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.numberOfRows; position++)
            {
                if (MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.symbolsLocked[reelID, position])
                {
                    if (MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.GetSymbol(reelID, position) == SlotMachine.SYMBOL_WILD)
                    {
                        needWild = true;
                    }
                    else
                    {
                        needHigh = true;
                    }
                }
            }
        }

        NGUITools.SetActive(unlockedHigh.gameObject, needHigh);
        NGUITools.SetActive(unlockedWild.gameObject, needWild);
        NGUITools.SetActive(lockedIn.gameObject, (needHigh || needWild ? true : false));
    }

    void UpdateRemainingRespins()
    {
        if (respinsRemainingLabels.Length > 0)
        {
            // Counts pending RESPIN tokens, with negatives shown as 0.
            int respinFreeSpins = MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.GetTokenCount(SlotMachine.SpinType.RESPIN);
            if (respinFreeSpins < 0) respinFreeSpins = 0;
            for (int i = 0; i < respinsRemainingLabels.Length; i++)
            {
                respinsRemainingLabels[i].text = respinFreeSpins.ToString();
            }
        }
    }

    void Deactivate()
    {
        NGUITools.SetActive(unlockedWild.gameObject, false);
        NGUITools.SetActive(unlockedHigh.gameObject, false);
        NGUITools.SetActive(lockedIn.gameObject, false);
        NGUITools.SetActive(respinsCounterGroup, false);
        NGUITools.SetActive(respinsCounterFreeSpinsGroup, false);
        NGUITools.SetActive(lockSymbolGroup, false);
        // The reset state leaves the darkener on while every other group is hidden.
        NGUITools.SetActive(respinDarkener, true);
    }

    /// <summary>
    /// Switches from the lock and base counter groups to the free-spin counter group.
    /// </summary>
    public void ShowRespins()
    {
        NGUITools.SetActive(lockSymbolGroup, false);
        NGUITools.SetActive(lockedIn.gameObject, false);
        NGUITools.SetActive(respinsCounterGroup, false);
        NGUITools.SetActive(respinsCounterFreeSpinsGroup, true);
    }

    private void ShowSecondaryHUD()
    {
        NGUITools.SetActive(lockSymbolGroup, true);
        NGUITools.SetActive(lockedIn.gameObject, true);
        NGUITools.SetActive(respinsCounterGroup, true);
        NGUITools.SetActive(respinsCounterFreeSpinsGroup, false);
    }

    private void SetActiveRespinFade(bool isActive)
    {
        NGUITools.SetActive(respinDarkener, isActive);
    }
}
