/*
 * Fills the chain level, bonus and requirement labels for a level and hides itself for levels of
 * zero or below. When the level changes, the next enable hides the purchase button and shows it
 * again 1.6 seconds later.
 */
using UnityEngine;

public class ChainBonusContent : MonoBehaviour {
    public UILabel chainLevelLabel;
    public UILabel chainBonusLabel;
    public UILabel chainRequiresLabel;
    public GameObject purchaseButton;

    private int chainLevel;
    private bool enablePurchaseButton;

    public void setUp(int chainLevel) {

        if (chainLevel <= 0) {
            NGUITools.SetActive(gameObject, false);
            return;
        }

        NGUITools.SetActive(gameObject, true);

        // The flag is true only when the level differs from the last one set, so showing the same
        // level again leaves the button alone.
        enablePurchaseButton = this.chainLevel != chainLevel;
        this.chainLevel = chainLevel;

        if (chainLevelLabel != null) {
            chainLevelLabel.text = string.Format(Localization.Localize("level_chain", "{0}-CHAIN"), chainLevel);
        }

        if (chainBonusLabel != null) {
            // The bonus fraction is shown as a percentage, for example 0.25 becomes "+25%".
            chainBonusLabel.text = string.Format("+{0}%", (ChainBonusHandler.getChainBonusOfLevel(chainLevel) * 100.0f));
        }

        if (chainRequiresLabel != null) {
            // The requirement names the level below, so level 3 shows "Requires\n2-CHAIN".
            chainRequiresLabel.text = string.Format(Localization.Localize("require_level_chain", "Requires\n{0}-CHAIN"), (chainLevel - 1));
        }
    }

    public void OnEnable() {
        if (purchaseButton != null && enablePurchaseButton) {
            enablePurchaseButton = false;
            NGUITools.SetActive(purchaseButton, false);
            Invoke("showPurchaseButton", 1.6f);
        }
    }

    public void showPurchaseButton() {
        NGUITools.SetActive(purchaseButton, true);
    }
}
