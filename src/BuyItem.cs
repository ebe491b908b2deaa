/*
 * Presents one store offer: a price label, up to four reward labels for credits, keys, eggs and
 * powerups, and an ItemClicked event raised on tap. Setup assigns the price and then each amount
 * through setters that scale it by Multiplier and truncate it to an int. A result of zero or less
 * hides the label's display object; otherwise the setter writes the text and moves that object to
 * the next free entry of GroupPositions. Free entries are counted in the fixed order credits,
 * keys, eggs, powerups, so amounts have to be assigned in that order.
 */
using System;
using UnityEngine;

public class BuyItem : MonoBehaviour {
    private bool priceLoaded = false;
    private bool salePriceLoaded = false;

    private int _CreditsAmount;

    private int _KeysAmount;

    private int _EggsAmount;

    private int _PowerupsAmount;

    private float _Price;

    private float _Multiplier = 1.0f;

    public event EventHandler ItemClicked;

    public float Multiplier
    {
        get { return _Multiplier; }
        set{
            // Setting the same value returns early, so labels are only recomputed on an actual
            // change.
            if (_Multiplier == value)
            {
                return;
            }
            else
            {
                _Multiplier = value;
                RefreshMultiplier();
            }
                

        }
    }

    public int CreditsAmount {
        get { return _CreditsAmount; }
        private set {
            // The scaled value is truncated toward zero: 99 at a Multiplier of 0.5 gives 49.5 and
            // stores 49. Without a credits label only the stored amount changes.
            float currentValue = ((float)value) * Multiplier;
            _CreditsAmount = (int)currentValue; 
            if (null == _CreditsLabel)
            {
                return;
            }
            if (_CreditsAmount <= 0)
            {
                NGUITools.SetActive( GetAppropriateTransform(_CreditsLabel).gameObject, false);
            }
            else{
                NGUITools.SetActive(GetAppropriateTransform(_CreditsLabel).gameObject, true);
                // "#,###" groups thousands, so 1500 shows as "1,500"; zero never reaches this
                // format because it is hidden above.
                _CreditsLabel.text = _CreditsAmount.ToString("#,###");
                
             
                // Credits come first in the fixed order, so they always take slot 0.
                GetAppropriateTransform(_CreditsLabel).localPosition = GroupPositions[0];
            }
        }
    }

    public int KeysAmount
    {
        get { return _KeysAmount; }
        private set
        {
            float currentValue = ((float)value) * Multiplier;
            _KeysAmount = (int)currentValue;
            if (null == _KeysLabel)
            {
                return;
            }
            
            if (_KeysAmount <= 0)
            {
                NGUITools.SetActive( GetAppropriateTransform(_KeysLabel).gameObject, false);
            }
            else
            {
                NGUITools.SetActive(GetAppropriateTransform(_KeysLabel).gameObject, true);
                _KeysLabel.text = _KeysAmount.ToString("#,###");
                // Keys take slot 1 when credits are above zero and slot 0 otherwise.
                GetAppropriateTransform(_KeysLabel).localPosition = GroupPositions[GetFirstUnoccupiedIndex(1)];
            }
        }
    }

    public int EggsAmount
    {
        get { 
            return _EggsAmount; 
        }
        private set
        {
            float currentValue = ((float)value) * Multiplier;
            _EggsAmount = (int)currentValue;
            if (null == _EggsLabel)
            {
                return;
            }
			if(_EggsAmount <= 0)
            {
                NGUITools.SetActive( GetAppropriateTransform(_EggsLabel).gameObject, false);
            }
            else{
                NGUITools.SetActive(GetAppropriateTransform(_EggsLabel).gameObject, true);
                _EggsLabel.text = _EggsAmount.ToString("#,###");
                // Eggs land after however many of credits and keys are above zero: credits 500 and
                // keys 0 put them in slot 1.
                GetAppropriateTransform(_EggsLabel).localPosition = GroupPositions[GetFirstUnoccupiedIndex(2)];
            }
        }
    }

    public int PowerupsAmount
    {
        get { 
            return _PowerupsAmount;
        }
        private set
        {
            float currentValue = ((float)value) * Multiplier;
            _PowerupsAmount = (int)currentValue; 
            if( null == _PowerupsLabel)
            {
                return;
            }
			if(_PowerupsAmount <= 0)
            {
                NGUITools.SetActive( GetAppropriateTransform(_PowerupsLabel).gameObject, false);
            }
            else
            {
                NGUITools.SetActive(GetAppropriateTransform(_PowerupsLabel).gameObject, true);
                _PowerupsLabel.text = _PowerupsAmount.ToString("#,###");
                GetAppropriateTransform(_PowerupsLabel).localPosition = GroupPositions[GetFirstUnoccupiedIndex(3)];
            }
        }
    }
    
    public float Price
    {
        get
        {
            return _Price;
        }
        private set
        {
            _Price = value;
            if (null == priceLabel)
            {
                return;
            }
            
            // A price of zero or less marks the item free and shows the localized free text
            // instead of an amount.
            if (_Price <= 0)
            {
                isFree = true;
                priceLabel.text = Localization.Localize("free!");
            } 
            else
            {
                isFree = false;
                // Formats with a dollar sign and two decimals, so 1234.5 becomes "$1,234.50".
                priceLabel.text = _Price.ToString("$#,##0.00");
            }
        }
    }

    void OnPriceLoaded()
    {
        // Whichever of the two load messages arrives second triggers SetupPriceLabels; the first
        // only sets its own flag. Both messages are relayed here by BuyItemSaleText.
        if (salePriceLoaded)
        {
            SetupPriceLabels();
        }
        priceLoaded = true;
    }

    void OnSalePriceLoaded()
    {
        if (priceLoaded)
        {
            SetupPriceLabels();
        }
        salePriceLoaded = true;
    }

    void SetupPriceLabels()
    {
        // dont show sale labels

        if (isFree)
            return;
    }

    /// <summary>
    /// Slot positions for the reward display objects, filled from index 0 upward; it needs as many
    /// entries as rewards shown at once, up to four.
    /// </summary>
    [SerializeField]
    private Vector3[] GroupPositions;

    [SerializeField]
    private UILabel _CreditsLabel;

    [SerializeField]
    private UILabel _KeysLabel;

    [SerializeField]
    private UILabel _EggsLabel;

    [SerializeField]
    private UILabel _PowerupsLabel;

    [SerializeField]
    private UIButton _ButtonToLock;

	public UILabel priceLabel;

	public UILabel itemValueLabel;

	public string id;

    /// <summary>
    /// Locking disables the assigned button; with none assigned the call does nothing.
    /// </summary>
    public void SetLocked(bool locked)
    {
        if(null != _ButtonToLock)
        {
            _ButtonToLock.isEnabled = !locked;
        }
    }
    
    public void OnClick() {
        Debug.Log("clicked");
        RaiseItemClicked();
    }

    public GameObject[] disableWhenOnSale;

    private void RaiseItemClicked()
    {
        // Copying the delegate first keeps a handler removed after the null check from causing a
        // null call.
        EventHandler handler = ItemClicked;
        if (handler != null)
        {
            handler(this, EventArgs.Empty);
        }
    }

    public bool isFree = false;

    /// <summary>
    /// Credit-only offer: the other three amounts are set to 0 so their labels are hidden.
    /// </summary>
    public void Setup(float price, int amount, string id)
    {
        this.Price = price;
        this.CreditsAmount = amount;
        this.KeysAmount = 0;
        this.EggsAmount = 0;
        this.PowerupsAmount = 0;
		this.id = id;
        Repaint();		
	}

    public void Setup(float price, int creditsAmt, int keysAmt, int eggsAmt, int powerupsAmt, string id)
    {
        this.Price = price;
        this.CreditsAmount = creditsAmt;
        this.KeysAmount = keysAmt;
        this.EggsAmount = eggsAmt;
        this.PowerupsAmount = powerupsAmt;
        this.id = id;
        Repaint();
    }

    private Transform GetAppropriateTransform(UILabel label)
    {
        // The label must sit two levels below the object that is shown, hidden and positioned.
        return label.gameObject.transform.parent.parent;
    }

	public void Repaint() {
        // itemValueLabel is used only when no dedicated credits label is assigned; "#,##0" shows 0
        // as "0".
        if (null != itemValueLabel && null == _CreditsLabel)
        {
            itemValueLabel.text = CreditsAmount.ToString("#,##0");
        }
	}

    private int GetFirstUnoccupiedIndex(int defaultIndex)
    {
        // Counts how many earlier rewards in the order credits, keys, eggs, powerups are above
        // zero; that count is the first free slot. For defaultIndex 3 with credits 100, keys 0 and
        // eggs 5 the result is 2.
        int result = 0;
        //Names of amounts : credits, keys, eggs, powerups.

        if (CreditsAmount > 0 && 0 < defaultIndex) { result++; }
        if (KeysAmount > 0 && 1 < defaultIndex) { result++; }
        if (EggsAmount > 0 && 2 < defaultIndex) { result++; }
        if (PowerupsAmount > 0 && 3 < defaultIndex) { result++; }
        
        return result;
    }

    private void RefreshMultiplier()
    {
        // Passes each stored amount back through its setter so labels and slot positions are
        // recomputed with the new Multiplier.
        CreditsAmount = CreditsAmount;
        KeysAmount = KeysAmount;
        EggsAmount = EggsAmount;
        PowerupsAmount = PowerupsAmount;
    }

    private bool[] occupiedPositions = new bool[4];

}
