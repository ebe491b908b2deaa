/*
 * Shows either the locked or the unlocked variant of one pyramid tier, by comparing the handler's
 * chain level with lockedLevel, and sets up the tier's purchase button. The refresh runs in a
 * coroutine at the end of the frame after each enable. Listeners added during the refresh are
 * cleared again in OnDisable.
 */
using System.Collections;
using UnityEngine;

public class PyramidBonusDisplay : MonoBehaviour {

    public int lockedLevel;

    public GameObject[] lockedGameObjects;
    public GameObject[] unlockedGameObjects;

    [SerializeField]
    private NiceButton purchaseButton;

    public bool enablePurchaseEvent;

    private int currentChainLevel;

    void OnEnable()
    {
        // Drops any refresh still pending from an earlier enable, so only one runs.
        StopAllCoroutines();
        StartCoroutine(WaitAFrameAndUpdateDisplay());
    }

    private IEnumerator WaitAFrameAndUpdateDisplay()
    {
        //this is run in waitaframe to wait for ChainBonusHandler.Instance.ChainBonusEnabled to get a new value
        //if we don't do the for back to back popups we don't get a reset
        yield return new WaitForEndOfFrame();

        currentChainLevel = ChainBonusHandler.Instance.CurrentChainLevel;

        setActiveGameObjects(lockedGameObjects, currentChainLevel < lockedLevel);
        setActiveGameObjects(unlockedGameObjects, currentChainLevel >= lockedLevel);

        // Example with lockedLevel 3: level 2 enables the button, level 0 or 1 disables it, level
        // 3 sets only the label, and above 3 the button is left alone.
        if (currentChainLevel <= lockedLevel
                && purchaseButton != null)
        {
            purchaseButton.label.text = string.Format(Localization.Localize("price_purchase", "${0}\nPurchase", false), ChainBonusHandler.Instance.activationPricePoint);
            if (currentChainLevel + 1 == lockedLevel)
            {
                purchaseButton.GetComponent<UIButton>().isEnabled = true;
                if (enablePurchaseEvent)
                {
                    // Added only when enablePurchaseEvent is set; OnDisable removes all of this
                    // component's listeners, so each enable registers afresh.
                    EventExtension.AddEventListener(this, "OnPurchasePackageDisplay", purchaseButton.gameObject,
                        OnPurchasePackage, EventExtension.EventStrength.STRONG);
                }
            }
            else
            {
                purchaseButton.GetComponent<UIButton>().isEnabled = false;
            }
        }
    }

    void OnDisable()
    {
        EventExtension.RemoveAllEventListener(this);
    }

    public void OnPurchasePackage(IEventObject clickedObject)
    {
        ChainBonusHandler.Instance.PurchaseBonusPackage();
    }

    private void setActiveGameObjects(GameObject[] gameObjects, bool state)
    {
        // Null arrays and null entries are skipped.
        if (gameObjects == null)
        {
            return;
        }

        for (int i = 0; i < gameObjects.Length; i++)
        {
            if (gameObjects[i] != null)
            {
                NGUITools.SetActive(gameObjects[i], state);
            }
        }
    }
}
