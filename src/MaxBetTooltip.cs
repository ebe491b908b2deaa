/*
 * Fills a tooltip's amount label with a target bet, shown as a whole number or as a metric
 * abbreviation depending on the game setting, and shows or hides the tooltip.
 */
using UnityEngine;

public class MaxBetTooltip : MonoBehaviour {

    [SerializeField] private UILabel betChangeToLabel;
    [SerializeField] private UILabel amountLabel;

    public void Setup(decimal targetValue) {

        if (!Game.useMetricDisplay) {
            amountLabel.text = targetValue.ToString(Game.numberFormatInt);
        }
        else {
            amountLabel.text = MetricSystem.Abbreviate(targetValue, 3, true, true, 1000);
        }        
        betChangeToLabel.shrinkToFit = true;
    }

    public void SetActive(bool isActive) {
        NGUITools.SetActive(gameObject, isActive);
    }
}
