using UnityEngine;

public class PromoTab : MonoBehaviour
{
	/// <summary>
	/// These values index lockTickList, so the list must be ordered with the lock first and the
	/// tick second.
	/// </summary>
	private enum LockStatus
	{
		LOCK,
		TICK
	}
	[SerializeField] private UILabel promoPercentText;
	[SerializeField] private GameObject[] lockTickList;
	[SerializeField] private UISprite tabBG;

	public int currentPercent;

	/// <summary>
	/// Setup the current tab UI
	/// </summary>
	/// <param name="promoPercent"> The multiplier </param>
	/// <param name="lowestTab"> This tab is the last tab in the list </param>
	public void SetupTab(int promoPercent, bool lowestTab)
	{
		currentPercent = promoPercent;
		UpdateText(promoPercent);
		SelectedTab(lowestTab);
		TabUnlock(lowestTab);
	}

    /// <summary>
    /// Set the tab to Unlock when purchase is above the current tab
    /// </summary>
    /// <param name="val"> Whether to unlock the current tab </param>
	public void TabUnlock( bool val )
	{
		// Only the tick is switched; the lock object is left as it is.
		lockTickList[(int)LockStatus.TICK].SetActive(val);
	}

	/// <summary>
	/// Sets the current tab to indicate highest percentage
	/// </summary>
	/// <param name="val"></param>
	public void SelectedTab(bool val )
	{
		tabBG.spriteName = val ? "PurpleButton" : "BrownButton";
	}

	public void UpdateText(int promoPercent)
	{
		currentPercent = promoPercent;
		promoPercentText.text = "+" + promoPercent.ToString() + "%";
	}
}
