/*
 * Bonus window where the player takes the coin reward, raises future rewards by 100, or buys both.
 * The raise count is stored in PlayerPrefs under player_bonus_increase and sets the amounts shown
 * on each enable. Collecting disables the buttons and closes the parent window one second later.
 * CollectBoth only starts a store purchase; GiveBothRewards grants both rewards when it is called
 * afterwards.
 */
using UnityEngine;

public class ChooseBonusReward : MonoBehaviour
{
	[SerializeField]
	GameObject parentWindow;

	public MapManager mapManager;
	public UILabel coinRewardLabel;
	public UILabel coinIncreaseToLabel;
	public UILabel coinIncreaseFromLabel;
	public UILabel priceLabel;
	
	private int coinReward;
	private int coinIncreaseTo = 1;
	private int coindIncreaseFrom;
	private float price;
	
	public Collider[] buttonColliders;
	public int baseValue = 1000;

	private void OnEnable()
	{
		int increaseAmount = PlayerPrefs.GetInt("player_bonus_increase", 0);

		// For example, baseValue 1000 with two earlier increases shows a reward of 1200 and an
		// upgrade to 1300 for 1.99.
		int nextStepReward = (increaseAmount + 1) * 100;
		float nextStepPrice = 1.99f;

		SetInfo(baseValue + (increaseAmount * 100), baseValue + nextStepReward, nextStepPrice);

		SetCollidersActive(true);
	}

	public void SetInfo(int reward, int increasedReward, float buyPrice)
	{
		coindIncreaseFrom = coinReward = reward;
		coinIncreaseTo = increasedReward;
		price = buyPrice;
		coinRewardLabel.text = coinIncreaseFromLabel.text = reward.ToString(Game.numberFormatInt);
		coinIncreaseToLabel.text = increasedReward.ToString(Game.numberFormatInt);
		priceLabel.text = "$" + price.ToString();
	}
	
	public void CollectReward()
	{
		SetCollidersActive(false);
		GiveReward();
	}
	
	public void CollectIncrease()
	{
		SetCollidersActive(false);
		GiveIncrease();
	}
	
	public void CollectBoth()
	{
		PurchaseProxy.Purchase("slots_fairy_tale_buyboth1");
	}
	
	public void GiveBothRewards()
	{
		Debug.Log("Purchase successful, granting both rewards to player");
		// The increase is saved first, but the reward paid is still the amount set on enable, not
		// the raised one.
		GiveIncrease(false);
		GiveReward(false);
		Invoke("CloseWindow", 1);
	}
	
	private void CloseWindow()
	{
		SetCollidersActive(false);
		NGUITools.SetActive(parentWindow, false);
	}
	
	private void GiveReward(bool closeWindow = true)
	{
		PlayerScore.Instance.AddCredits(coinReward);
		if(closeWindow)
			Invoke("CloseWindow", 1);
	}
	
	private void GiveIncrease(bool closeWindow = true)
	{
		int increaseAmount = PlayerPrefs.GetInt("player_bonus_increase", 0);
		increaseAmount++;
		PlayerPrefs.SetInt("player_bonus_increase", increaseAmount);
		// Saves immediately so the new count persists even if the app quits before PlayerPrefs
		// would otherwise write it.
		PlayerPrefs.Save();
		if(closeWindow)
			Invoke("CloseWindow", 1);
	}
	
	/// <summary>
	/// Called with true on enable and with false on collect and on close, so the buttons cannot be pressed again
	/// during the one-second close delay.
	/// </summary>
	public void SetCollidersActive(bool isActive)
	{
		for(int i = 0; i < buttonColliders.Length; i++)
		{
			buttonColliders[i].enabled = isActive;
		}
	}
}
