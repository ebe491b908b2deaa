// The chain bonus: each purchase of the chain package in a row raises the chain level, and the credits bought earn extra credits at that level's percent, paid when the chain is closed. The pyramid variant pays only from its third step. Progress is kept in PlayerPrefs.
using System;
using System.Globalization;
using UnityEngine;

public class ChainBonusHandler : SpecialPurchaseHandler
{
	public enum ChainBonusType { None, ChainBonus, PyramidBonus }

	public const int MAX_CHAIN_LEVEL = 5;
	private const string LEVEL_KEY = "chain_bonus_level";
	private const string CREDITS_KEY = "chain_bonus_credits";
	private const string RECORD_KEY = "chain_bonus_record";

	private static readonly float[] chainBonus = { 0f, 0.1f, 0.2f, 0.3f, 0.5f, 0.75f };
	private static readonly float[] pyramidBonus = { 0f, 0f, 0f, 0.3f, 0.3f, 0.6f };

	public static ChainBonusHandler Instance { get; private set; }

	/// <summary>Price of the package that builds the chain.</summary>
	public float activationPricePoint = 4.99f;
	/// <summary>Longest chain any player has made, as the server last said.</summary>
	public int wwChainRecord;

	public static bool isBonusEnabled
	{
		get { return Instance != null && Instance.ChainBonusEnabled != ChainBonusType.None; }
	}

	/// <summary>Pyramid when the server switches it on; otherwise the chain bonus from level 10.</summary>
	public ChainBonusType ChainBonusEnabled
	{
		get
		{
			FeatureLocker.LockedFeature pyramid = FeatureLocker.Instance.GetFeatureFromName("PYRAMID BONUS");
			if (pyramid != null && pyramid.enabled && App.Player != null && App.Player.level >= pyramid.unlockLevel)
			{
				return ChainBonusType.PyramidBonus;
			}
			return FeatureLocker.IsFeatureUnlocked("CHAIN BONUS", 10) ? ChainBonusType.ChainBonus : ChainBonusType.None;
		}
	}

	public int CurrentChainLevel
	{
		get { return PlayerPrefs.GetInt(LEVEL_KEY, 0); }
		private set { PlayerPrefs.SetInt(LEVEL_KEY, value); }
	}

	public int playerChainRecord
	{
		get { return PlayerPrefs.GetInt(RECORD_KEY, 0); }
	}

	/// <summary>Credits bought in the current chain.</summary>
	public decimal TotalPurchasedCredits
	{
		get
		{
			decimal credits;
			decimal.TryParse(PlayerPrefs.GetString(CREDITS_KEY, "0"), NumberStyles.Number, CultureInfo.InvariantCulture, out credits);
			return credits;
		}
		private set { PlayerPrefs.SetString(CREDITS_KEY, value.ToString(CultureInfo.InvariantCulture)); }
	}

	/// <summary>What closing the chain now pays.</summary>
	public decimal ExtraCredits
	{
		get
		{
			float bonus = ChainBonusEnabled == ChainBonusType.PyramidBonus ? getPyramidBonusOfLevel(CurrentChainLevel) : getChainBonusOfLevel(CurrentChainLevel);
			return Math.Round(TotalPurchasedCredits * (decimal)bonus);
		}
	}

	/// <summary>Credits the chain package gives, scaled from the first credit pack by price.</summary>
	public decimal AmountOfCreditsToPurchase
	{
		get { return Math.Round(Game.base199CreditPackSize * (decimal)activationPricePoint / 1.99m); }
	}

	public override string PackageId
	{
		get { return "_chain_bonus"; }
	}

	void Awake()
	{
		Instance = this;
	}

	void OnDestroy()
	{
		if (Instance == this)
		{
			Instance = null;
		}
	}

	public static float getChainBonusOfLevel(int level)
	{
		return chainBonus[Mathf.Clamp(level, 0, chainBonus.Length - 1)];
	}

	public static float getPyramidBonusOfLevel(int level)
	{
		return pyramidBonus[Mathf.Clamp(level, 0, pyramidBonus.Length - 1)];
	}

	public void PurchaseBonusPackage()
	{
		PurchaseProxy.Purchase(PackageId);
	}

	public override bool CanHandlePurchase(string id)
	{
		return !string.IsNullOrEmpty(id) && id.Contains(PackageId);
	}

	/// <summary>A chain purchase adds its credits to the chain and raises the level.</summary>
	public override void HandlePurchase(ref PurchaseModel purchased)
	{
		TotalPurchasedCredits += purchased.Credits;
		CurrentChainLevel = Math.Min(CurrentChainLevel + 1, MAX_CHAIN_LEVEL);
		if (CurrentChainLevel > playerChainRecord)
		{
			PlayerPrefs.SetInt(RECORD_KEY, CurrentChainLevel);
		}
		PlayerPrefs.Save();
	}

	/// <summary>Pays the extra credits and starts a new chain.</summary>
	public void CloseAndCollectBonusChain()
	{
		decimal extra = ExtraCredits;
		if (extra > 0)
		{
			PlayerScore.Instance.AddCredits(extra);
		}
		CurrentChainLevel = 0;
		TotalPurchasedCredits = 0;
		PlayerPrefs.Save();
	}
}
