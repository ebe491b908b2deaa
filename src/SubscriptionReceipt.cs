/*
 * Fills the receipt popup's labels from SubscriptionHandler; Continue starts the handler's delayed
 * coin animation and hides the popup.
 */
using Classic;

using UnityEngine;
using System;

using P31RestKit.Purchases;

/// <summary>
/// Basic controller for receipt window and its contents.
/// </summary>
public class SubscriptionReceipt : MonoBehaviour{
    [SerializeField] private UILabel collectLabel;
    [SerializeField] private UILabel quantityLabel;
    [SerializeField] private UILabel descriptionLabel;

    #region PUBLICES

    /// <summary>
    /// An amount of 0 falls back to the handler's cachedAmount. Each label is optional and skipped
    /// when unassigned.
    /// </summary>
    public void Setup(decimal cachedAmount = 0)
    {
        if (collectLabel)
            collectLabel.text = Localization.Localize("CONTINUE");

        if (quantityLabel){
    		if(cachedAmount == 0){
				cachedAmount = DefaultHandler<SubscriptionHandler>.Instance.cachedAmount;
			}
			quantityLabel.text = cachedAmount.ToString("##,##0");
		}
        if (descriptionLabel)
        {
            // Next collect is LastCollected plus seven days, shown in local time as a weekday and
            // an hour such as "3PM"; this needs a saved subscription.
            DateTime nextCollectDate = DefaultHandler<SubscriptionHandler>.Instance.CurrentSubscription.LastCollected.AddDays(7);
            nextCollectDate = nextCollectDate.ToLocalTime();

            descriptionLabel.text = string.Format(Localization.Localize("will_be_avail_specific", "Your {0} will be available\nnext {1} at {2}"),
                Localization.Localize(App.Configuration.storeConfig.CurrencyTheme.MainCurrencyPrettyName),
                Localization.Localize(nextCollectDate.DayOfWeek.ToString()),
                nextCollectDate.ToString("htt"));
        }
    }
    #endregion PUBLICES

    void OnContinueClicked()
    {
		DefaultHandler<SubscriptionHandler>.Instance.DelayShowReceipts();
        NGUITools.SetActive(gameObject, false);
    }
}
