/*
 * Shows one receipt item. Either Show overload activates the object and sets the item display from
 * a consumable sprite or from a texture name. It then writes the amount in the game's integer
 * format and fills whichever title labels are assigned. The collect button, if present, refreshes
 * the store stat view and hides the object; StoreReceiptQueue watches that inactive state to show
 * its next receipt.
 */
using UnityEngine;

public class StoreReceiptDisplay : MonoBehaviour
{
	[SerializeField]
	private ItemDisplay itemDisplay;

	[SerializeField]
	private UIButton collectButton;

	[SerializeField]
	private UILabel receiptTitle;

	[SerializeField]
	private EasyFontTextMesh easyFontLabel;

	private void Awake()
	{
		if (null != collectButton)
		{
			UIEventListener.Get(collectButton.gameObject).onClick += onCollectButtonClicked;
		}
	}

	public void Show(Consumable consumable, decimal amount, int scale, ReceiptType receiptType)
	{
		NGUITools.SetActive(base.gameObject, state: true);
		itemDisplay.SetSprite(consumable, scale);
		itemDisplay.SetValue(amount.ToString(Game.numberFormatInt));
		if (null != receiptTitle)
		{
			receiptTitle.text = TranslateReceiptTypeToTitle(receiptType);
		}
		if (null != easyFontLabel)
		{
			easyFontLabel.Text = TranslateReceiptTypeToTitle(receiptType);
		}
	}

	public void Show(string textureName, decimal amount, int scale, ReceiptType receiptType)
	{
		NGUITools.SetActive(base.gameObject, state: true);
		itemDisplay.ForceTexture(textureName);
		itemDisplay.SetValue(amount.ToString(Game.numberFormatInt));
		if (null != receiptTitle)
		{
			receiptTitle.text = TranslateReceiptTypeToTitle(receiptType);
		}
		if (null != easyFontLabel)
		{
			easyFontLabel.Text = TranslateReceiptTypeToTitle(receiptType);
		}
	}

	/// <summary>
	/// Award and gift share one title: the game name plus a localized phrase. Purchase and any
	/// other type use the purchase title.
	/// </summary>
	private string TranslateReceiptTypeToTitle(ReceiptType type)
	{
		switch (type)
		{
		case ReceiptType.PURCHASE:
			return Localization.Localize("Great Purchase!", string.Empty, false);
		case ReceiptType.AWARD:
		case ReceiptType.GIFT:
			return App.Configuration.appConfig.gameName + Localization.Localize("has_given_you_lower", "\nHas Given You", false);
		default:
			return Localization.Localize("Great Purchase!", string.Empty, false);
		}
	}

	private void onCollectButtonClicked(GameObject sender)
	{
		MonoSingleton<StoreViewUI>.Instance.UpdateStatView();
		NGUITools.SetActive(base.gameObject, state: false);
	}
}
