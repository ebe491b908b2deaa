using UnityEngine;


public class PharaohsIdolBonusReceipt : MonoBehaviour
{
	/// <summary>
	/// The values are static, so ProcessPurchase can fill them before any receipt exists and they
	/// carry over to the next Display.
	/// </summary>
	private static decimal idolPercentToAward;		// the percent for this week, made availavble for display
	private static decimal lastPurchaseAmount;		// stored here for display purposes
	private static decimal idolAmountToAward;

	[SerializeField]
	private UILabel purchaseAmountLabel;					// label for the last purchase amount

	[SerializeField]
	private UILabel purchaseIdolBonusAmountLabel;			// label for the idol bonus amount

	[SerializeField]
	private UILabel idolPercentBonusLabel;					// label for the percentage point for this week

	[SerializeField]
	private UISprite idolSprite;							// referenced to change the sprite name here.

	[SerializeField]
	private GameObject collectButton;						// collect

	public static bool IsApplicable
	{
		get
		{
			// Only the Pharaohs Palace game uses this receipt.
			return (SlotsApp.game == GlobalGameNames.GameNames.PHARAOHS_PALACE_E);
		}
	}
	
	public static bool IsDisplayable
	{
		get
		{
			return IsApplicable && (Economy.idolPurchaseBonus > 0);
		}
	}

	public static bool ReceiptNeedsDisplaying
	{
		get
		{
			return IsDisplayable && (idolAmountToAward > 0);
		}
	}

	// Static call to process purchase receipt
	public static void ProcessPurchase(ref PurchaseModel p)
	{
		if (!IsApplicable)
			return;

		idolPercentToAward = Economy.idolPurchaseBonus;
		// Bonus equals the percent times all credits bought. For example, 0.1 × (1000 + 200) gives
		// 120.
		idolAmountToAward = idolPercentToAward * (p.Credits + p.VipAddedCredits);
		lastPurchaseAmount = (p.Credits + p.VipAddedCredits);
		// Logs every purchase while this game is running.
		Debug.LogWarning("######################## " + idolPercentToAward + " " + idolAmountToAward + " " + lastPurchaseAmount);
	}
	
	private void Awake()
	{
		UIEventListener.Get(collectButton).onClick += CollectClicked;
	}

	private void OnEnable()
	{
		// Each time the receipt is enabled, the labels are refreshed from the static values.
		Display();
	}

	protected void Display()
	{
		if (purchaseAmountLabel)
		{
			purchaseAmountLabel.text = lastPurchaseAmount.ToString(Game.numberFormatInt);
		}
		if (purchaseIdolBonusAmountLabel)
		{
			purchaseIdolBonusAmountLabel.text = idolAmountToAward.ToString(Game.numberFormatInt);
		}
		if (idolPercentBonusLabel)
		{
			// The stored fraction is shown as a whole percent, so 0.1 becomes "10".
			idolPercentBonusLabel.text = string.Format(Localization.Localize("Vip_Bonus_Percent_On_All_Purchases_Upper", "+{0}% ON ALL PURCHASES", false), (idolPercentToAward * 100).ToString("0"));
		}

		if (idolSprite)
		{
			idolSprite.spriteName = "idol_purchase_bonus";
		}

		NGUITools.SetActive(gameObject, true);
	}

	// button was clicked
	private void CollectClicked(GameObject sender = null)
	{
		// Credits are granted only on collect. The values are then reset to zero so
		// ReceiptNeedsDisplaying becomes false.
		App.Player.AddCredits(idolAmountToAward);
		NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
		NGUITools.SetActive(gameObject, false);
		idolPercentToAward = 0;
		idolAmountToAward = 0;
		lastPurchaseAmount = 0;
	}
}
