/*
 * At Start, reads the payout array for symbolName and shows ifHasValue if any entry is positive,
 * otherwise ifNoValue. If the symbol has no payout entry at all, this object itself is deactivated
 * and neither target is changed.
 */
using UnityEngine;





public class ShowBasedOnWildSymbolValue : MonoBehaviour
{

    public GameObject ifHasValue;
    public GameObject ifNoValue;
    public string symbolName="wi";

    void Start()
    {

        if (!MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.payoutData.ContainsKey(symbolName))
        {

            NGUITools.SetActive(gameObject, false);
            return;
        }

        int[] rewards = MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.payoutData[symbolName];
        bool hasValue =false;
        // The scan runs from the end and stops at the first positive entry. For example, {0,0,5}
        // matches at index 2 straight away, while an empty or all-zero array leaves hasValue
        // false.
        for (int i = rewards.Length - 1; i >= 0; i--)
        {
            if (rewards[i] > 0)
            {
                hasValue = true;
                break;
            }
        }

        if (hasValue)
        {
            NGUITools.SetActive(ifHasValue, true);
            NGUITools.SetActive(ifNoValue, false);
        }
        else
        {
            NGUITools.SetActive(ifNoValue, true);
            NGUITools.SetActive(ifHasValue, false);
        }

    }
    
}
