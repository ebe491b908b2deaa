using UnityEngine;

/// <summary>
/// A button that appears in the store radio button screen
/// </summary>
public class StoreTabContentsRadioButton : MonoBehaviour
{
	private PurchaseModel package;
	
	public bool IsBestValue = false;
	public bool IsMultiplierWheel = false;
	
	[SerializeField]
	private UILabel initialValueLabel;
	[SerializeField]
	private UILabel purchasePercentLabel;
	[SerializeField]
	private UILabel finalValueLabel;
	[SerializeField]
	private UILabel priceLabel;
	
	[SerializeField]
	private GameObject specialTagDisplay;
	[SerializeField]
	private GameObject specialMultiplierWheelTagDisplay;
	[SerializeField]
	private UILabel specialTagLabel;
	
	[SerializeField]
	private ItemDisplay itemDisplay;
	[SerializeField]
	private UITweener checkGraphicTween;	// Tween Component for playing the checkmark graphic onto the box
	
	[SerializeField]
	private UICheckbox buttonCheckbox;
	
	//the package owner
	private StoreTabContentsRadio radioOwner = null;
	
	private bool isDefault = false;
	
	#region properties
	public PurchaseModel Package
	{
		get
		{
			return this.package;
		}
	}
	
	public string packageId
	{
		get
		{
			return this.package.Id;
		}
	}
	
	public bool IsMostPopular
	{
		get
		{
			// A pack counts as most popular only when its sale price equals the configured price
			// exactly.
			return this.package.SalePrice == App.Configuration.storeConfig.MostPopularPackPrice;
		}
	}
	
	public bool IsDefault
	{
		get
		{
			return isDefault;
		}
	}
	#endregion
	
	/// <summary>
	/// Used to indicate there's been a selection in this package, this tells the
	/// owner its the one currently selected.
	/// The tween plays the check mark graphic on.
	/// If its isChecked then it will take over as the main chosen item.
	/// </summary>
	/// <param name="isChecked"> If "On" then the play forward, if off then play in reverse</param>
	public void ClickedItem( bool isChecked )
	{
		// The tween plays forward when checked and in reverse when unchecked, so the checkmark
		// animates both on and off.
		checkGraphicTween.Play( isChecked );
		
		// Only a checked button reports to the owner; unchecking stays local, so the owner hears
		// only the new selection.
		if( isChecked )
		{
			this.radioOwner.Selected(this);
		}
	}
	
	/// <summary>
	/// Marks this button as the default choice (or not), sets the checkbox state
	/// and plays the checkmark graphic accordingly.
	/// </summary>
	public void SelectedAsDefault( bool isSelected )
	{
		isDefault = isSelected;
		buttonCheckbox.isChecked = isSelected;
		// Runs the same path as a click, so a default button also plays its checkmark and notifies
		// the owner.
		ClickedItem( isSelected );
	}
	
	/// <summary>
	/// Applies incoming data relative to the offer information to something which
	/// can be viewed on this prefab.
	/// </summary>
	public void Setup(PurchaseModel package, StoreTabContentsRadio radioOwner)
	{
		// Setting the radio root to the owner ties all buttons of one tab into a single group, so
		// checking one unchecks the others.
		buttonCheckbox.radioButtonRoot = radioOwner.transform;
		this.radioOwner = radioOwner;
		this.package = package;
		// The owner must be assigned before this call, because the item sprite reads the owner's
		// tab type.
		this.UpdateDisplay();
	}
	
	#region classtype test
	private void UpdateName()
	{
		string defaultNameAdd = 
			isDefault ? " (Default)" : string.Empty;
		
		name = "STCRadioButton_" + this.package.Id + defaultNameAdd;
	}
	#endregion
	
	#region display
	/// <summary>
	/// Will display all of the package activity.
	/// </summary>
	public void UpdateDisplay(int vipLevel = 0)
	{
		float percentMod = DefaultHandler<VipHandler>.Instance.GetPurchasePercentByLevel(-1);
		decimal amount = this.package.Amount;
		decimal extraAmount = DefaultHandler<VipHandler>.Instance.GetAdditionalAmountByAmount(amount, true);
		
		initialValueLabel.text = amount.ToString(Game.numberFormatInt);
		// The percent is stored as a fraction, so 0.25 displays as "+ 25% =".
		purchasePercentLabel.text = string.Format("+ {0}% =", (percentMod * 100f).ToString());
		// The final value is the base amount plus the VIP bonus, so 1000 with a 250 bonus shows
		// 1250.
		finalValueLabel.text = (amount + extraAmount).ToString(Game.numberFormatInt);
		priceLabel.text = this.package.LocalPrice;
		
		NGUITools.SetActive(specialMultiplierWheelTagDisplay, this.IsMultiplierWheel);
		// The multiplier wheel tag hides the normal tag; otherwise it shows when the pack is most
		// popular or best value.
		NGUITools.SetActive(specialTagDisplay, (this.IsMultiplierWheel)? false : this.IsMostPopular || this.IsBestValue);
		
		// Most popular wins over best value when both hold.
		if (IsMostPopular)
			specialTagLabel.text = Localization.Localize("store_most_popular", "Most\nPopular", false);
		else if (IsBestValue)
			specialTagLabel.text = Localization.Localize("store_best_value", "Best\nValue", false);
		
		itemDisplay.SetSprite(radioOwner.TabType, this.package.PurchaseScale);
	}
	#endregion
}
