/*
 * One reward bundle offer. Setup reads the price, id and reward counts from a JSON bundle and
 * pushes them into labels through the properties. DoPurchase either sends the id to the store or,
 * when isFree is set, grants rewards directly; it then locks the offer, raises RedeemedReward and
 * restarts the effect objects, which are hidden again on disable.
 */
using System;

using UnityEngine;

public class LevelupPopupReward : MonoBehaviour
{
    /// <summary>
    /// Raised after every accepted DoPurchase, whether the offer is paid or free.
    /// </summary>
    public event EventHandler RedeemedReward;

    [Space(7)]
    [SerializeField]
    UILabel creditsAmt;
    [SerializeField]
    UILabel keysAmt;
    [SerializeField]
    UILabel eggsAmt;
    [SerializeField]
    UILabel powerupAmt;
    [SerializeField]
    UILabel priceAmt;
    [SerializeField]
    GameObject eggSprite;
    [SerializeField]
    GameObject powerupSprite;

    [Space(7)]
    [SerializeField]
    GameObject[] purchaseStuffToEnable;

    [Space(7)]
    [SerializeField]
    bool isFree;

    int _CreditsAmt;
    int _KeysAmt;
    int _PowerupsAmt;
    int _EggsAmt;

    /// <summary>
    /// Set after a purchase so a second press is ignored until Setup clears it again.
    /// </summary>
    public bool Locked = false;
    /// <summary>
    /// Store package id that is passed to PurchaseProxy for paid offers.
    /// </summary>
    string iD = string.Empty;
    
    public int CreditsAmt
    {
        get
        {
            return _CreditsAmt;
        }
        set
        {
            _CreditsAmt = value;
            // The credits and keys labels must be assigned, because these setters do no null
            // check.
            creditsAmt.text = (value.ToString());
        }
    }

    public int KeysAmt
    {
        get
        {
            return _KeysAmt;
        }
        set
        {
            _KeysAmt = value;
            keysAmt.text = (value.ToString());
        }
    }

    public int PowerupsAmt
    {
        get
        {
            return _PowerupsAmt;
        }
        set
        {
            // A value of zero or less hides the label and icon and returns early, leaving the
            // stored count unchanged.
            if (value <= 0)
            {
                if (null != powerupAmt)
                {
                    NGUITools.SetActive(powerupAmt.gameObject, false);
                }
                if (null != powerupSprite)
                {
                    NGUITools.SetActive(powerupSprite, false);
                }
                return;
            }
            else
            {
                if (null != powerupAmt)
                {
                    NGUITools.SetActive(powerupAmt.gameObject, true);
                }
                if (null != powerupSprite)
                {
                    NGUITools.SetActive(powerupSprite, true);
                }
            }
            _PowerupsAmt = value;
            if (null != powerupAmt)
            {
                powerupAmt.text = (value.ToString());
            }
        }
    }

    public int EggsAmt
    {
        get
        {
            return _EggsAmt;
        }
        set
        {
            // Same rule as PowerupsAmt: a value of zero or less hides the egg label and sprite
            // without storing the value.
            if (value <= 0)
            {
                if (null != eggsAmt)
                {
                    NGUITools.SetActive(eggsAmt.gameObject, false);
                }
                if (null != eggSprite)
                {
                    NGUITools.SetActive(eggSprite, false);
                }
                return;
            }
            else
            {
                if (null != eggsAmt)
                {
                    NGUITools.SetActive(eggsAmt.gameObject, true);
                }
                if (null != eggSprite)
                {
                    NGUITools.SetActive(eggSprite, true);
                }
            }
            _EggsAmt = value;
            if (null != eggsAmt)
            {
                eggsAmt.text = (value.ToString());
            }
        }
    }

    public float Price
    {
        set
        {
            // Formats the value as dollars with grouping, so 1234.5 becomes "$1,234.50"; exactly
            // zero is replaced by the localized free text.
            priceAmt.text = value.ToString("$#,##0.00");
            if(value == 0f)
            {
                priceAmt.text = Localization.Localize("free!", string.Empty, false);
            }
        }
    }

    public void Setup(pririto.storage.JsonDictionary bundle)
    {
        Locked = false;
        var thePrice = bundle.getFloat("price", 0.0f );
        iD = bundle.getString("id", string.Empty);

        // The bundle must contain a rewards object, and each count defaults to 0 when it is
        // absent.
        var rewards = bundle.getJsonDictionary("rewards");
        var newCredits = rewards.getInt("credits", 0);
        var newKeys = rewards.getInt("keys", 0);
        var newPowerups = rewards.getInt("powerups", 0);
        var newEggs = rewards.getInt("eggs", 0);

        this.CreditsAmt = newCredits;
        this.KeysAmt = newKeys;
        this.Price = thePrice;
        this.EggsAmt = newEggs;
        this.PowerupsAmt = newPowerups;
    }

    public void DoPurchase()
    {
        if (Locked)
        {
            return;
        }
	    // Paid offers only start a store purchase here. Free offers add credits, keys and powerups
	    // at once and post UpdatePlayerStats; eggs are only displayed, not granted, on this path.
	    if(!isFree)
	    {
            PurchaseProxy.Purchase(iD);
	    }
	    else
	    {
		    App.Player.AddCredits(CreditsAmt);
		    App.Player.Properties.keys += KeysAmt;
		    if(PowerupsAmt > 0)
				App.Player.Properties.PurchasedPowerups(PowerupsAmt);

		    NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
		}
        // Paid offers are also locked and reported as redeemed once PurchaseProxy.Purchase
        // returns.
        Locked = true;
        PlayPurchase();
    }

    void PlayPurchase()
    {
        RaiseRedeemedReward();

        foreach(GameObject item in purchaseStuffToEnable)
        {
            // Toggling off and then on makes each object's OnEnable logic run again, even if it
            // was already active.
            NGUITools.SetActive(item, false);
            NGUITools.SetActive(item, true);
        }
    }

    void RaiseRedeemedReward()
    {
        EventHandler handler = RedeemedReward;
        // Copying the handler to a local first means an unsubscribe between the check and the call
        // cannot leave it null.
        if (handler != null)
        {
            handler(this, EventArgs.Empty);
        }
    }

    void OnDisable()
    {
        // Hides the effects so they start fresh on the next purchase.
        foreach (GameObject item in purchaseStuffToEnable)
        {
            NGUITools.SetActive(item, false);
        }
    }
}
