// Gives club points for a paid purchase: the player's VIP level sets the points per unit of price; the points go on the purchase's receipt and to the club.
using System;
using System.Collections.Generic;

public class ClubsBonusHandler : DefaultHandler<ClubsBonusHandler>
{
	public void ProcessPurchase(ref PurchaseModel currentPurchase)
	{
		if (currentPurchase == null || currentPurchase.SalePrice <= 0f || ClubManager.userClubInfo == null)
		{
			return;
		}

		List<Dictionary<string, int>> vipConfig = VipEconomy.GetVipConfiguration();
		int vipLevel = Math.Min(DefaultHandler<VipHandler>.Instance.GetVIPLevel(), vipConfig.Count - 1);
		int pointsPerUnit = vipLevel >= 0 && vipConfig[vipLevel].ContainsKey("club_points") ? vipConfig[vipLevel]["club_points"] : 0;

		int points = (int)Math.Round(currentPurchase.SalePrice * pointsPerUnit);
		if (points <= 0)
		{
			return;
		}
		currentPurchase.ClubsContribution += points;
		ClubManager.contribute(points, ContributionCondition.PURCHASE_PACKAGE);
	}
}
