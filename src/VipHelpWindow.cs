// The store's VIP explanation: one row per VIP level with the points it needs and its purchase,
// login and club bonuses; the player's level is highlighted.
using UnityEngine;

public class VipHelpWindow : MonoBehaviour
{
	/// <summary>
	/// Each of these arrays is indexed by VIP level position, with index 0 for the first level. An
	/// array may be shorter than the level count or hold null entries; SetLabel skips those.
	/// </summary>
	public UILabel[] requiredPointsLabels = new UILabel[0];
	public UILabel[] purchaseBonusLabels = new UILabel[0];
	public UILabel[] loginBonusLabels = new UILabel[0];
	public UILabel[] clubPointsLabels = new UILabel[0];
	public GameObject[] currentLevelHighlights = new GameObject[0];
	public VIPBarDisplay vipBar;

	public void Init()
	{
		VipHandler vip = DefaultHandler<VipHandler>.Instance;
		// The loop runs over the configured levels, not over the array lengths, so any label past
		// the last level keeps its old text.
		int levels = VipHandler.GetVIPConfiguration().Count;
		for (int i = 0; i < levels; i++)
		{
			SetLabel(requiredPointsLabels, i, vip.GetRequiredPointsByIndex(i).ToString("#,##0"));
			SetLabel(purchaseBonusLabels, i, "+" + vip.GetVIPPurchasePercentByIndex(i) + "%");
			SetLabel(loginBonusLabels, i, "+" + vip.GetLoginBonusPercentByIndex(i) + "%");
			SetLabel(clubPointsLabels, i, vip.GetClubPointsByIndex(i).ToString("#,##0"));
		}
		int current = vip.GetVIPLevel();
		for (int i = 0; i < currentLevelHighlights.Length; i++)
		{
			// Highlight i stands for level i + 1, so levels count from 1 here: a current level of
			// 2 lights index 1 only, and 0 lights none.
			NGUITools.SetActive(currentLevelHighlights[i], i + 1 == current);
		}
		if (vipBar != null)
		{
			vipBar.InstantRefresh();
		}
	}

	private static void SetLabel(UILabel[] labels, int index, string text)
	{
		// An index past the array or a null label is skipped, so a short array never throws.
		if (index < labels.Length && labels[index] != null)
		{
			labels[index].text = text;
		}
	}
}
