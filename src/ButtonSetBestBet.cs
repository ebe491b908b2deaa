/*
 * Sets the highest affordable bet on click, then refreshes the total-bet label, bet controls text
 * and lines label to show it.
 */
using UnityEngine;

[RequireComponent(typeof(UIButton))]
public class ButtonSetBestBet : MonoBehaviour 
{
  void OnClick()
  {
    MonoSingletonSelfGenerating<SlotsEngine>.
        Instance.SetHighestAffordableBet();
    MonoSingleton<TotalBetLabel>.Instance.UpdateTotalBet();
    BetControls.Instance.SetText();
    MonoSingleton<LinesButton>.Instance.UpdateLinesLabel();
  }
}
