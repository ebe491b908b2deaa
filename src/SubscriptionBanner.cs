/*
 * Shows a banner announcing a subscription reward and hides it after three seconds. SetQuantity
 * must run before the banner is enabled, because OnEnable builds the label only once.
 */
using UnityEngine;
using System.Collections;

public class SubscriptionBanner : MonoSingleton<SubscriptionBanner>
{
    [SerializeField] UILabel quantityLabel;
    decimal quantity;

    public void SetQuantity( decimal quantity )
    {
        this.quantity = quantity;
    }
    void OnEnable()
    {
        // A quantity of 1234 is shown as "+1,234".
        quantityLabel.text = Localization.Localize("subscription_exclamation_upper", "SUBSCRIPTION!") + "\n+" + quantity.ToString("##,##0") + " " + Localization.Localize(App.Configuration.storeConfig.CurrencyTheme.MainCurrencyPrettyName);
        StartCoroutine( Deactivate() );
    }

    IEnumerator Deactivate()
    {
        yield return new WaitForSeconds( 3f );
        NGUITools.SetActive( gameObject, false );
    }
}
