// The player's VIP standing after a purchase (or when asked): the VIP level, the points the purchase
// brought and the bar towards the next level.
using UnityEngine;

public class VipStatusWindow : MonoBehaviour
{
	public UILabel levelLabel;
	public UILabel pointsGainedLabel;
	public UILabel bonusPercentLabel;
	public VIPBarDisplay vipBar;

	public void Setup(PurchaseModel purchased = null)
	{
		VipHandler vip = DefaultHandler<VipHandler>.Instance;
		if (levelLabel != null)
		{
			levelLabel.text = vip.GetVIPLevel().ToString();
		}
		if (pointsGainedLabel != null)
		{
			pointsGainedLabel.text = purchased != null && purchased.VipApplied ? "+" + purchased.VipContribution.ToString("#,##0") : string.Empty;
		}
		if (bonusPercentLabel != null)
		{
			bonusPercentLabel.text = "+" + Mathf.RoundToInt(vip.GetPurchasePercentByLevel() * 100f) + "%";
		}
		if (vipBar != null)
		{
			if (purchased != null)
			{
				vipBar.Refresh();
			}
			else
			{
				vipBar.InstantRefresh();
			}
		}
	}
}
