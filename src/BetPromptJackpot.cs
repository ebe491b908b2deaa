/*
 * On each enable, fills up to five jackpot labels, one per bet slot. For each slot, the bet level
 * comes from the BetPrompt on the same object, and the label shows the current jackpot total for
 * that bet if the bet has a jackpot multiplier above zero. Otherwise the label and its parent are
 * hidden and the matching no-jackpot label is shown.
 */
using UnityEngine;

public class BetPromptJackpot : MonoBehaviour
{
    public UILabel[] JackpotLabel = new UILabel[5];
    public UILabel[] NoJackpotLabel = new UILabel[5];

    void OnEnable ()
    {
        CalculateJackpot();
    }

    void CalculateJackpot()
    {
        BetPrompt BetPromptRef = GetComponent<BetPrompt>();
        decimal thisJP = 0;
        int currentBetIndex = 0;

        for (int t = 0; t < this.JackpotLabel.Length; t++)
        {
            // Unassigned slots are skipped, but NoJackpotLabel[t] must be set whenever
            // JackpotLabel[t] is.
            if (JackpotLabel[t])
            {
                currentBetIndex = BetPromptRef.GetBetIndex(t);
                thisJP = Game.currentJackpot.jackpotTotalForBetLevel(Economy.getBet(currentBetIndex));

                if (Economy.getJackpotMultiplierForBetLevel(Economy.getBet(currentBetIndex), false) > 0)
                {
                    // The parent is activated before the label, so the label can actually become
                    // visible.
                    NGUITools.SetActive(this.JackpotLabel[t].gameObject.transform.parent.gameObject, true);
                    NGUITools.SetActive(this.JackpotLabel[t].gameObject, true);
                    NGUITools.SetActive(this.NoJackpotLabel[t].gameObject, false);
                    // Shown as whole dollars with thousands separators, e.g. 1234567 becomes
                    // "$1,234,567".
                    this.JackpotLabel[t].text = "$" + thisJP.ToString("#,##0");
                }
                else
                {
                    NGUITools.SetActive(this.JackpotLabel[t].gameObject, false);
                    NGUITools.SetActive(this.JackpotLabel[t].gameObject.transform.parent.gameObject, false);
                    NGUITools.SetActive(this.NoJackpotLabel[t].gameObject, true);
                }
            }
        }
    }
}
