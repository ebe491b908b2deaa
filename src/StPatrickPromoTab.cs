using UnityEngine;

public class StPatrickPromoTab : MonoBehaviour
{
	[SerializeField] private UILabel promoPercentText;
	[SerializeField] private GameObject lockTick;
	[SerializeField] private UISprite stPatrickIcon;
	[SerializeField] private UISprite tabBG;

	/// <summary>
	/// Setup the current tab UI
	/// </summary>
	/// <param name="promoPercent"> The multiplier </param>
	/// <param name="lowestTab"> This tab is the last tab in the list </param>
	public void SetupTab(int promoPercent, bool lowestTab, int level)
	{
		UpdateText(promoPercent);
		SelectedTab(lowestTab);
		TabUnlock(false);
		stPatrickIcon.spriteName = "icon_StPatricks-tier_" + level;
    }

    /// <summary>
    /// Set the tab to Unlock when purchase is above the current tab
    /// </summary>
    /// <param name="val"> Whether to unlock the current tab </param>
	public void TabUnlock(bool val)
	{
		lockTick.SetActive(val);
		// Unlocked (bought) tiers have their icon grayed out.
		stPatrickIcon.color = (val) ? Color.gray : Color.white;
	}

	/// <summary>
	/// Sets the current tab to indicate highest percentage
	/// </summary>
	/// <param name="val"></param>
	public void SelectedTab(bool val)
	{
		tabBG.spriteName = val ? "PurpleButton" : "BrownButton";
	}

	public void UpdateText(int promoPercent)
	{
		promoPercentText.text = "+" + promoPercent.ToString() + "%";
	}
}
