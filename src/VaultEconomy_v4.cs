/*
 * Version 4 vault rules. The constructor writes the shared static settings on VaultEconomy,
 * restores a vault from legacy preference keys or from a saved pack, and then runs the reset
 * check. IncreaseVaultPrize grows the pack's AdditionalPrizeAmount from award, spin and purchase
 * notifications. Spin and purchase contributions hold the total prize at or below 2.5 times
 * DefaultPrizeAmount, and growth slows sharply once the total passes 2 times. Every path that
 * changes the pack saves it to PlayerPrefs. PrizeMaxedOut reports when that cap is reached, and
 * GetPurchasePackages supplies the tier table of prices and contribution rates.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class VaultEconomy_v4 : VaultEconomy
{
	/// <summary>
	/// The settings are static on VaultEconomy, so constructing this object overwrites them for
	/// every economy instance. A stored pack is loaded only after they are set, and CheckVaultReset
	/// runs last on whatever pack was loaded.
	/// </summary>
	public VaultEconomy_v4(string gameName)
	{
		RegisterVaultPackages(gameName);
		VaultEconomy.NON_PURCHASER_PRICE_INDEX = 2;
		VaultEconomy.LOWEST_VAULT_PRICE_INDEX = 1;	//$1.99
		VaultEconomy.DEFAULT_PRIZE_BASE = 1.99f;
		VaultEconomy.ExpirationDays = 7;
		VaultEconomy.Version = 4;
		VaultEconomy.critical_mass_hours = 48;
		VaultEconomy.critical_mass_percent = 1.5m;
		// Price-point and reset-date keys with no version key mark state saved in the older
		// preference layout, which is read first. Only when that layout is absent is the saved
		// vault_pack_info pack loaded. With neither present, _VaultPack keeps its existing value.
		if (PlayerPrefs.HasKey(THE_VAULT_PRICE_POINT) && PlayerPrefs.HasKey(THE_VAULT_RESET_DATE) && !PlayerPrefs.HasKey(VAULT_VERSION))
		{
			_VaultPack = LoadVaultValuesFromOldPrefs();							// if the reset date preferences exist, then the 
		}																		// vault is ALREADY active and must be loaded.
		else if (PlayerPrefs.HasKey("vault_pack_info"))
		{
			_VaultPack = LoadSavedVaultPack();
		}	
		CheckVaultReset();
	}

	/// <summary>
	/// Compares the total prize to its default as a ratio; for example, default 1000 plus
	/// additional 1500 gives 2.5, which counts as maxed. DefaultPrizeAmount must be nonzero,
	/// because decimal division by zero throws.
	/// </summary>
	public override bool PrizeMaxedOut()
	{
		decimal scalingFactor = (_VaultPack.DefaultPrizeAmount + _VaultPack.AdditionalPrizeAmount) / _VaultPack.DefaultPrizeAmount;
		if (scalingFactor >= _maxScale)
			return true;
		else
			return false;
	}
	
	
	public override bool PrizeIsHuge()
	{
		// This economy never reports the prize as huge.
		return false;
	}

	/// <summary>
	/// Ratio thresholds against DefaultPrizeAmount: from 2.0 up, spins and purchases add only a
	/// small fixed share instead of their tier rate, and at 2.5 the prize stops growing.
	/// </summary>
	private static readonly decimal _highScale = 2.0m;
	private static readonly decimal _maxScale = 2.5m;	// * DEFAULT_PRIZE_AMOUNT

	/// <summary>
	/// Each call first applies any pending reset, then returns unchanged once the ratio already
	/// reaches 2.5, before the notification is even checked. The notification must carry amount and
	/// isSpin. The amount is unboxed as decimal and the flags as bool, so any other boxed type
	/// throws InvalidCastException.
	/// </summary>
	public override void IncreaseVaultPrize(Notification n)
	{
		CheckVaultReset();
		decimal currentPrize = _VaultPack.DefaultPrizeAmount + _VaultPack.AdditionalPrizeAmount;
		decimal defaultPrize = _VaultPack.DefaultPrizeAmount;
		decimal currentScalingFactor = currentPrize / defaultPrize;
		AddDebugLogicLog("================(v4)================");
		AddDebugLogicLog("Current Vault Scale: " + currentPrize.ToString("#,##0") + " / " + defaultPrize.ToString("#,##0") + " = " + currentScalingFactor.ToString("0.00") + " vs. Max Scale: " + _maxScale.ToString("0.00"));
		if (currentScalingFactor >= _maxScale)
			return;

		// Make sure this notification actually has the data we need.
		if (n == null || !n.data.Contains("amount") || !n.data.Contains("isSpin"))
			return;

		// If this notification is an award, use it and get out.
		if (n.data.Contains("isAward") && (bool)n.data["isAward"])
		{
			// Awards go straight into AdditionalPrizeAmount and skip the clamp further down, so an
			// award can lift the total past 2.5 times the default.
			_VaultPack.AdditionalPrizeAmount += (decimal)n.data["amount"];
			_VaultPack.SaveToPlayerPrefs();

			AddDebugLogicLog("Contribution: Award. Vault Prize Add = " + ((decimal)n.data["amount"]).ToString("#,##0"));
			return;
		}

		// If this notification is a spin or purchase, calculate a predicted Prize amount we would be adding.
		decimal predictedNewPrizeAmount = 0.0m;
		if ((bool)n.data["isSpin"])
		{
			// A spin contributes amount times a random rate between the pack's C_Spins_Low and
			// C_Spins_High, while a purchase uses the fixed C_Purchase rate. The result is only a
			// prediction, used to choose a branch below.
			float multiplier = UnityEngine.Random.Range(_VaultPack.C_Spins_Low, _VaultPack.C_Spins_High);
			predictedNewPrizeAmount = (decimal)n.data["amount"] * (decimal)multiplier;

			AddDebugLogicLog("Contribution: Spin. Potential Vault Prize Add = " + ((decimal)n.data["amount"]).ToString("#,##0") + " * " + multiplier.ToString("0.00") + " = " + predictedNewPrizeAmount.ToString("#,##0"));
		}
		else
		{
			float multiplier = _VaultPack.C_Purchase;
			predictedNewPrizeAmount = (decimal)n.data["amount"] * (decimal)multiplier;

			AddDebugLogicLog("Contribution: Purchase. Potential Vault Prize Add = " + ((decimal)n.data["amount"]).ToString("#,##0") + " * " + multiplier.ToString("0.00") + " = " + predictedNewPrizeAmount.ToString("#,##0"));
		}


		// Based on the prediction, calculate a prediction of our new Scaling Factor.
		decimal predictedNewScalingFactor = (currentPrize + predictedNewPrizeAmount) / defaultPrize;
		
		// This block determines if the individual update will cause our scaling factor to go over 2 or over the max scale.
		if (predictedNewScalingFactor >= _highScale && predictedNewScalingFactor < _maxScale)
		{
			// Worked case: default 1000, current 1900, and a spin of 2000 at rate 0.10 predicts
			// 200, a ratio of 2.1. In this band the prediction is discarded, and the spin adds
			// 2000 times 0.001 to 0.005, which is 2 to 10. A purchase of 2000 would add 5%, which
			// is 100.
			AddDebugLogicLog("Predicted scale is " + predictedNewScalingFactor.ToString("0.00") + ", greater than " + _highScale.ToString("0.00") + " but less than max scale " + _maxScale.ToString("0.00"));
			if ((bool)n.data["isSpin"])
			{
				float multiplier = UnityEngine.Random.Range(0.001f, 0.005f);
				decimal vaAdd = (decimal)n.data["amount"] * (decimal)multiplier;
				currentPrize += vaAdd;

				AddDebugLogicLog("Contribution: Spin. Vault Prize Add = " + ((decimal)n.data["amount"]).ToString("#,##0") + " * " + multiplier.ToString("0.00") + " = " + vaAdd.ToString("#,##0"));
			}
			else
			{
				float multiplier = 0.05f;
				decimal vaAdd = (decimal)n.data["amount"] * (decimal)multiplier;
				currentPrize += vaAdd;

				AddDebugLogicLog("Contribution: Purchase. Vault Prize Add = " + ((decimal)n.data["amount"]).ToString("#,##0") + " * " + multiplier.ToString("0.00") + " = " + vaAdd.ToString("#,##0"));
			}
		} 
		else if (predictedNewScalingFactor > _maxScale)
		{
			// A prediction above 2.5 sets the prize to exactly 2.5 times the default, for example
			// 2500 for a default of 1000. A prediction of exactly 2.5 falls through to the else
			// branch and is then capped by Math.Min.
			decimal newMaxPrizeAmount = defaultPrize * _maxScale;
			currentPrize = newMaxPrizeAmount;
			AddDebugLogicLog("Predicted scale is " + predictedNewScalingFactor.ToString("0.00") + ", greater than max scale " + _maxScale.ToString("0.00"));
			AddDebugLogicLog("Contribution: Vault Prize Add MAXED = " + defaultPrize.ToString("#,##0") + " * " + _maxScale.ToString("0.00") + " = " + currentPrize.ToString("#,##0"));
		}
		else
		{
			// Below a ratio of 2.0, the predicted amount is added in full.
			currentPrize += predictedNewPrizeAmount;
			AddDebugLogicLog("Vault Prize Add = " + predictedNewPrizeAmount.ToString("#,##0") + " (potential math)");
		}

		// Make sure our current prize amount is equal to or below max scale * default amount.
		decimal maxPrizeAmount = defaultPrize * _maxScale;
		// Whatever branch ran, the total is clamped to default times 2.5. Only the difference from
		// the default is then stored, so DefaultPrizeAmount itself never changes here.
		currentPrize = Math.Min(currentPrize, maxPrizeAmount);

		// Save.
		_VaultPack.AdditionalPrizeAmount = currentPrize - defaultPrize;
		_VaultPack.SaveToPlayerPrefs();
	}
		
	
	/// <summary>
	/// Builds the tier table, one entry per price point, holding its prize multiplier and
	/// contribution rates. All numbers are boxed as float, and each id is a template with {0} and
	/// {1} placeholders. Spin rates narrow as the price rises, while the purchase rate stays 0.25.
	/// </summary>
	protected override List<Dictionary<string, object>> GetPurchasePackages()
	{	
		List<Dictionary<string, object>> l_packages = new List<Dictionary<string, object>>();

		// Tier 1
		l_packages.Add(new Dictionary<string, object>{
			{ "id", "{0}_{1}vault1"},
			{ "price", 1.99f},
			{ "mult_prize", 1.0f},
			{ "contri_spin_low", 0.05f },
			{ "contri_spin_high", 0.15f },
			{ "contri_purchase", 0.25f }
		});
		// Tier 2
		l_packages.Add(new Dictionary<string, object>{
			{ "id", "{0}_{1}vault_01"},
			{ "price", 2.99f},
			{ "mult_prize", 1.5f},
			{ "contri_spin_low", 0.05f },
			{ "contri_spin_high", 0.15f },
			{ "contri_purchase", 0.25f }
		});
		// Tier 3
		l_packages.Add(new Dictionary<string, object>{
			{ "id", "{0}_{1}vault2"},
			{ "price", 4.99f},
			{ "mult_prize", 2.75f},
			{ "contri_spin_low", 0.05f },
			{ "contri_spin_high", 0.15f },
			{ "contri_purchase", 0.25f }
		});
		// Tier 4
		l_packages.Add(new Dictionary<string, object>{
			{ "id", "{0}_{1}vault3"},
			{ "price", 9.99f},
			{ "mult_prize", 6.0f},
			{ "contri_spin_low", 0.05f },
			{ "contri_spin_high", 0.15f },
			{ "contri_purchase", 0.25f }
		});
		// Tier 5
		l_packages.Add(new Dictionary<string, object>{
			{ "id", "{0}_{1}vault4"},
			{ "price", 14.99f},
			{ "mult_prize", 9.25f},
			{ "contri_spin_low", 0.05f },
			{ "contri_spin_high", 0.1f },
			{ "contri_purchase", 0.25f }
		});
		// Tier 6
		l_packages.Add(new Dictionary<string, object>{
			{ "id", "{0}_{1}vault5"},
			{ "price", 19.99f},
			{ "mult_prize", 12.5f},
			{ "contri_spin_low", 0.05f },
			{ "contri_spin_high", 0.1f },
			{ "contri_purchase", 0.25f }
		});
		// Tier 6
		l_packages.Add(new Dictionary<string, object>{
			{ "id", "{0}_{1}vault6"},
			{ "price", 24.99f},
			{ "mult_prize", 15.75f},
			{ "contri_spin_low", 0.05f },
			{ "contri_spin_high", 0.1f },
			{ "contri_purchase", 0.25f }
		});
		// Tier 6
		l_packages.Add(new Dictionary<string, object>{
			{ "id", "{0}_{1}vault7"},
			{ "price", 29.99f},
			{ "mult_prize", 19.0f},
			{ "contri_spin_low", 0.03f },
			{ "contri_spin_high", 0.07f },
			{ "contri_purchase", 0.25f }
		});
		// Tier 6
		l_packages.Add(new Dictionary<string, object>{
			{ "id", "{0}_{1}vault8"},
			{ "price", 34.99f},
			{ "mult_prize", 22.25f},
			{ "contri_spin_low", 0.03f },
			{ "contri_spin_high", 0.07f },
			{ "contri_purchase", 0.25f }
		});
		// Tier 6
		l_packages.Add(new Dictionary<string, object>{
			{ "id", "{0}_{1}vault9"},
			{ "price", 49.99f},
			{ "mult_prize", 32.5f},
			{ "contri_spin_low", 0.03f },
			{ "contri_spin_high", 0.07f },
			{ "contri_purchase", 0.25f }
		});
		// Tier 6
		l_packages.Add(new Dictionary<string, object>{
			{ "id", "{0}_{1}vault10"},
			{ "price", 69.99f},
			{ "mult_prize", 47.25f},
			{ "contri_spin_low", 0.02f },
			{ "contri_spin_high", 0.05f },
			{ "contri_purchase", 0.25f }
		});
		// Tier 6
		l_packages.Add(new Dictionary<string, object>{
			{ "id", "{0}_{1}vault11"},
			{ "price", 99.99f},
			{ "mult_prize", 70.0f},
			{ "contri_spin_low", 0.02f },
			{ "contri_spin_high", 0.05f },
			{ "contri_purchase", 0.25f }
		});
		// Tier 6
		l_packages.Add(new Dictionary<string, object>{
			{ "id", "{0}_{1}vault12"},
			{ "price", 149.99f},
			{ "mult_prize", 108.0f},
			{ "contri_spin_low", 0.01f },
			{ "contri_spin_high", 0.03f },
			{ "contri_purchase", 0.25f }
		});
		// Tier 6
		l_packages.Add(new Dictionary<string, object>{
			{ "id", "{0}_{1}vault13"},
			{ "price", 199.99f},
			{ "mult_prize", 150.0f},
			{ "contri_spin_low", 0.01f },
			{ "contri_spin_high", 0.03f },
			{ "contri_purchase", 0.25f }
		});

		return l_packages;
	}
}
