// The Queen's Favor (House Prize) meter of the game scene: spin winnings fill it, and a full meter
// pays its prize and raises the player's house prize level.
using System;
using UnityEngine;

public class QueensFavorManager : MonoBehaviour
{
	private const string MeterKey = "queens_favor_meter";

	public static QueensFavorManager Instance { get; private set; }

	// Games that name the feature House Prize; the others call it Queen's Favor.
	public static bool IsHousePrize = true;

	[SerializeField] private bool namedHousePrize = true;
	[SerializeField] private GameObject helpPopup;
	// Winnings needed to fill the meter at level 1; each level needs this much more.
	[SerializeField] private decimal baseGoal = 100000m;
	// Share of the goal paid as the prize when the meter fills.
	[SerializeField] private decimal prizeShare = 0.1m;

	private decimal meter;

	public int PlayerLevel
	{
		get { return App.Player != null ? App.Player.Properties.queensFavorLevel : 1; }
	}

	public decimal Goal
	{
		get { return baseGoal * PlayerLevel; }
	}

	public static string GetLocalizationKey(string suffix)
	{
		return (IsHousePrize ? "HousePrize_" : "QueensFavor_") + suffix;
	}

	void Awake()
	{
		Instance = this;
		IsHousePrize = namedHousePrize;
		decimal.TryParse(PlayerPrefs.GetString(MeterKey, "0"), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out meter);
	}

	void OnDestroy()
	{
		if (Instance == this)
		{
			Instance = null;
		}
	}

	// Adds a spin's winnings (doubled while the 2x perk runs); the prize is paid only once the spin
	// sequence has ended.
	public void addWinnings(decimal amount, bool sequenceEnded)
	{
		if (amount <= 0 && !sequenceEnded)
		{
			return;
		}
		if (amount > 0)
		{
			if (DefaultHandler<TimedSalesHandler>.Instance != null && DefaultHandler<TimedSalesHandler>.Instance.IsTimedSaleActive(SaleType.TimedSale9_2xQueensFavorWinning))
			{
				amount *= 2;
			}
			meter += amount;
		}
		if (sequenceEnded && meter >= Goal)
		{
			decimal prize = Math.Floor(Goal * prizeShare);
			meter -= Goal;
			App.Player.Properties.IncreaseQueensFavorLevel();
			if (PlayerScore.Instance != null)
			{
				PlayerScore.Instance.AddCredits(prize, 0.5f, false, true);
			}
			else
			{
				App.Player.AddCredits(prize);
			}
			ChallengeTracker.Instance.HousePrizeLeveledUp(PlayerLevel);
		}
		PlayerPrefs.SetString(MeterKey, meter.ToString(System.Globalization.CultureInfo.InvariantCulture));
	}

	public void HideHelpPopup()
	{
		if (helpPopup != null)
		{
			NGUITools.SetActive(helpPopup, false);
		}
	}
}
