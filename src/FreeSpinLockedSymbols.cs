/*
 * After each spin end, scans the engine's lock grid and shows the wild indicator if any locked
 * cell holds a wild. It shows the high indicator if any locked cell holds anything else, and the
 * locked-in label if either is shown. OnEnable hides all three until the next spin end.
 */
using UnityEngine;

public class FreeSpinLockedSymbols : MonoBehaviour
{
    [SerializeField] Transform unlockedWild;
    [SerializeField] Transform unlockedHigh;
    [SerializeField] UILabel lockedIn;

    void Start()
    {
        NotificationCenter.DefaultCenter.AddObserver(this, "OnSpinEnded");
    }

    public void OnEnable()
    {
        NGUITools.SetActive(unlockedWild.gameObject, false);
        NGUITools.SetActive(unlockedHigh.gameObject, false);
        NGUITools.SetActive(lockedIn.gameObject, false);
    }

    public void OnSpinEnded(Notification n)
    {
        RefreshLocked();
    }

    public void RefreshLocked()
    {
        bool needHigh=false;
        bool needWild=false;
        for(int reelID=0;reelID<MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.numberOfReels;reelID++)
        {
            for(int position=0;position<MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.numberOfRows;position++)
            {
                // Only locked cells count. Any locked symbol that is not a wild counts as high.
                if(MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.symbolsLocked[reelID,position])
                {                
                    if(MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.GetSymbol(reelID,position)==SlotMachine.SYMBOL_WILD)
                    {
                        needWild=true;
                    }
                    else
                    {
                        needHigh=true;
                    }
                }
            }
        }

        NGUITools.SetActive(unlockedHigh.gameObject, needHigh);
        NGUITools.SetActive(unlockedWild.gameObject, needWild);
        // The label is shown exactly when at least one indicator is shown.
        NGUITools.SetActive(lockedIn.gameObject, (needHigh||needWild?true:false));
    }
}
