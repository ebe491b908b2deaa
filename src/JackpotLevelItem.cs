/*
 * Fills one row of the jackpot ladder with the level's jackpot text, its VIP or credit balance
 * requirement, and its own pot graphic. A checkmark and dark masks mark which levels are reached.
 */
using UnityEngine;

public class JackpotLevelItem : MonoBehaviour
{
	public JackPotLevelsUIController levelJackpot;

	public UILabel jackpotAmountAtLevel;

	public UILabel viplevelRequirement;

	public GameObject checkmark;

	public GameObject badge;

	public GameObject vipLabel;

	public GameObject darkMaskLeft;

	public GameObject darkMaskRight;

	public UILabel balanceLabel;

	public UILabel balanceValue;

	public void PotUpdate(int level)
	{
		JackpotLevelInfo jackpotLevelInfo = Game.jackpotLevels[level];
		this.viplevelRequirement.text = jackpotLevelInfo.vipLevelReq.ToString();
		// The balance requirement is a percent of the credits in the package nearest the first
		// available price point, e.g. 20,000 credits at 25% is 5,000 before abbreviation.
		decimal credits = StoreController.GetNearestPackagesToPrice(Consumable.credits, StoreController.GetAvailablePricePoints(Consumable.credits)[0], 1)[0].Credits;
		decimal d = credits * (decimal)Game.jackpotLevels[level].creditBalanceReqPackPercent / new decimal(100);
		this.balanceValue.text = MetricSystem.Abbreviate(d, 3, true, true, new decimal(1000));
		this.ValueLabelUpdate(level);
		bool active = false;
		int currentJackpotLevelIndex = Game.CurrentJackpotLevelIndex;
		// The current level gets only the right mask, reached lower levels get both masks, and
		// higher levels get only the left mask. The checkmark shows for the current and lower
		// levels.
		if (level == currentJackpotLevelIndex)
		{
			this.darkMaskLeft.SetActive(false);
			this.darkMaskRight.SetActive(true);
			active = true;
		}
		else if (level < currentJackpotLevelIndex)
		{
			this.darkMaskLeft.SetActive(true);
			this.darkMaskRight.SetActive(true);
			active = true;
		}
		else
		{
			this.darkMaskLeft.SetActive(true);
			this.darkMaskRight.SetActive(false);
			active = false;
		}
		this.checkmark.SetActive(active);
		// A VIP requirement of 0 makes the row show the balance requirement; any other value shows
		// the VIP level instead.
		if (Game.jackpotLevels[level].vipLevelReq == 0)
		{
			this.vipLabel.gameObject.SetActive(false);
			this.viplevelRequirement.gameObject.SetActive(false);
			this.balanceLabel.gameObject.SetActive(true);
			this.balanceValue.gameObject.SetActive(true);
		}
		else
		{
			this.vipLabel.gameObject.SetActive(true);
			this.viplevelRequirement.gameObject.SetActive(true);
			this.balanceLabel.gameObject.SetActive(false);
			this.balanceValue.gameObject.SetActive(false);
		}
		this.levelJackpot.refreshUI(level);
	}

	public void ValueLabelUpdate(int jackpotLevelIndex)
	{
		this.jackpotAmountAtLevel.text = Game.currentJackpot.jackpotTextForJackpotLevel(jackpotLevelIndex);
	}
}
