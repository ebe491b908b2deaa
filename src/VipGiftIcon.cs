/*
 * Shows a points count and picks the singular VIP PTS form when there is one point or fewer.
 */
using UnityEngine;

public class VipGiftIcon : MonoBehaviour
{
	[SerializeField]
	private UILabel pointsLabel;
	[SerializeField]
	private UILabel vipPointsLabel;

	public void setPoints(int points){
		pointsLabel.text = points.ToString();
		vipPointsLabel.text = Localization.Localize("vip_pts","VIP PTS",points <= 1);
	}
}
