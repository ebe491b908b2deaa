/*
 * Version 5 vault rules choose contribution rates by how far the prize has grown. The ratio of
 * total prize to DefaultPrizeAmount selects the tier whose prize_range band contains it, and that
 * tier's spin or purchase rate turns a notification's amount into credits. IncreaseVaultPrize
 * applies awards directly. Otherwise it computes credits from the current tier, draws them again
 * with the next tier's rates when the addition would cross into it, and saves the pack. There is
 * no cap: PrizeMaxedOut stays false, and PrizeIsHuge reports a ratio above 2.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Logic Overhaul
/// Determines prize tiers based on Percent
/// </summary>
public class VaultEconomy_v5 : VaultEconomy
{
	/// <summary>
	/// Does no setup, so a subclass constructor can run without this one first registering packages
	/// or writing settings.
	/// </summary>
	public VaultEconomy_v5() {}
	
	/// <summary>
	/// Writes the shared static settings, loads any stored pack, then applies a pending reset.
	/// </summary>
	public VaultEconomy_v5(string gameName)
	{
		RegisterVaultPackages(gameName);
		VaultEconomy.NON_PURCHASER_PRICE_INDEX = 2;
		VaultEconomy.LOWEST_VAULT_PRICE_INDEX = 1;	//$1.99
		VaultEconomy.DEFAULT_PRIZE_BASE = 1.99f;
		VaultEconomy.ExpirationDays = 7;
		VaultEconomy.Version = 5;
		VaultEconomy.critical_mass_hours = 24;
		VaultEconomy.critical_mass_percent = 1.5m;
		
		// Legacy keys without a version key take precedence over a saved vault_pack_info pack.
		if (PlayerPrefs.HasKey(THE_VAULT_PRICE_POINT) && PlayerPrefs.HasKey(THE_VAULT_RESET_DATE) && !PlayerPrefs.HasKey(VAULT_VERSION))
		{	// if the reset date preferences exist, then the 
			_VaultPack = LoadVaultValuesFromOldPrefs();	    // vault is ALREADY active and must be loaded.
		}	
		else if (PlayerPrefs.HasKey("vault_pack_info"))
		{
			_VaultPack = LoadSavedVaultPack();
		}
		CheckVaultReset();
	}


	public override bool ShouldShowValueBadge()
	{
		// The value badge is never shown for this economy.
		return false;
	}
	
	
	public override bool PrizeMaxedOut()
	{
		return false;
	}
	
	
	public override bool PrizeIsHuge()
	{
		// For example, default 1000 with additional 1100 gives 2.1, which counts as huge, while
		// exactly 2.0 does not.
		decimal scalingFactor = (_VaultPack.DefaultPrizeAmount + _VaultPack.AdditionalPrizeAmount) / _VaultPack.DefaultPrizeAmount;
		return (scalingFactor > 2.0m);
	}

	public override void IncreaseVaultPrize(Notification n)
	{
		// Awards add their full amount with no tier lookup; only spins and purchases go through
		// the tier rates below.
		CheckVaultReset();
		
		// Make sure this notification actually has the data we need.
		if (n == null || !n.data.Contains("amount") || !n.data.Contains("isSpin"))
		{
			return;
		}
		
		AddDebugLogicLog("================(v" + VaultEconomy.Version + " = v5 logic)================");
		
		// If this notification is an award, use it and get out.
		if (n.data.Contains("isAward") && (bool)n.data["isAward"])
		{
			_VaultPack.AdditionalPrizeAmount += (decimal)n.data["amount"];
			_VaultPack.SaveToPlayerPrefs();

			AddDebugLogicLog("Contribution: Award. Vault Prize Add = " + ((decimal)n.data["amount"]).ToString("#,##0"));
			return;
		}
		
		decimal currentPrize = _VaultPack.DefaultPrizeAmount + _VaultPack.AdditionalPrizeAmount;
		decimal defaultPrize = _VaultPack.DefaultPrizeAmount;
		// The ratio is converted to float because the tier bands are stored as floats.
		float currentScalingFactor = (float)(currentPrize / defaultPrize);
		
		AddDebugLogicLog("Current Vault Scale: " + currentPrize.ToString("#,##0") + " / " + defaultPrize.ToString("#,##0") + " = " + currentScalingFactor.ToString("0.00"));
		
		// If we're in the 2x to 2.5x prize scale, our modification of the purchase amount and then cumulative prize amount could take us over 2.5x.
		Dictionary<string, object> packTier = GetPackFromPercent(currentScalingFactor);
		
		// For example, default 1000 with a total of 1150 gives 1.15, which falls in the 1.0 to 1.2
		// tier; a spin of 2000 at a rate of 0.10 yields 200 credits.
		decimal creditsToAdd = GetCreditsToAddFromAmount((decimal)n.data["amount"], packTier, (bool)n.data["isSpin"]);
		
		// Every spin or purchase adds at least one credit, even when a tiny tier rate would round
		// it toward zero, as on the top tiers.
		if(creditsToAdd < 1)
		{
			creditsToAdd = 1;
		}
		
		float newCalculatedScale = (float)((currentPrize + creditsToAdd) / defaultPrize);
		Dictionary<string, object> newPackTier = GetPackFromPercent(newCalculatedScale);
		
		// Continuing the example, the total after adding 200 would be 1350, a ratio of 1.35, which
		// lies in the 1.2 to 1.4 tier. The credits are therefore drawn again from that tier's
		// lower spin rates, for instance 0.05 of 2000 for 100. This second result is not checked
		// against further tiers.
		if(newPackTier["id"] != packTier["id"])
		{
			AddDebugLogicLog("[EBE18A]PREDICTED SCALE (" + newCalculatedScale.ToString("0.00") + ") TIPS OVER TO NEW TIER. Recalculating...[-]");
			creditsToAdd = GetCreditsToAddFromAmount((decimal)n.data["amount"], newPackTier, (bool)n.data["isSpin"]);
			if(creditsToAdd < 1)
			{
				creditsToAdd = 1;
			}
		}

		// Save.
		_VaultPack.AdditionalPrizeAmount += creditsToAdd;
		// Credits add to AdditionalPrizeAmount with no upper limit, and saving after each change
		// keeps PlayerPrefs in step.
		_VaultPack.SaveToPlayerPrefs();
	}

	/// <summary>
	/// Walks the packages from LOWEST_VAULT_PRICE_INDEX and returns the first whose band, from
	/// prize_range_min up to but excluding prize_range_max, holds the ratio, so index 0 is never
	/// chosen. The entry whose minimum is 2.5 matches any ratio. It therefore catches ratios of 2.5
	/// and above, plus any ratio no earlier band held, such as 0.9. With the table below, 1.35
	/// skips the 1.0 to 1.2 band and returns the 1.2 to 1.4 entry.
	/// </summary>
	private Dictionary<string, object> GetPackFromPercent(float prizeScalePercent)
	{
		for(int i = LOWEST_VAULT_PRICE_INDEX; i < VaultEconomyPackages.Count; i++)
		{
			Dictionary<string, object> package = VaultEconomyPackages[i];
			float package_min = (float)package["prize_range_min"];
			float package_max = (float)package["prize_range_max"];
			if (
				(
					(prizeScalePercent >= package_min)
					&& 
					(prizeScalePercent < package_max)
				)
				||
				(package_min == 2.5f)
			)
			{
				return package;
			}
			// Reaching the final package without a match logs an error and returns that package
			// anyway; null comes back only when the loop body never runs.
			if(i == VaultEconomyPackages.Count - 1)
			{
				Debug.LogError("VaultEconomy_v5 :: Iterated through all VaultEconomyPackages, never found a good prize tier for prize scale of " + prizeScalePercent.ToString() + ". Using " + PrettyPrint.printJSON(package, false, true));
				return package;
			}
		}
		
		return null;
	}
	
	private decimal GetCreditsToAddFromAmount(decimal amount, Dictionary<string, object> selected_pack_tier, bool isSpin)
	{
		// The chosen tier is logged only on devices that AllowedDevices.CompanyDevice accepts.
		if(AllowedDevices.CompanyDevice())
		{
			AddDebugLogicLog("[9E012D]Pack for Contribution Calculation: " + PrettyPrint.printJSON(selected_pack_tier, false, true).Replace(" ", string.Empty) + "[-]");
		}
		
		// If this notification is a spin or purchase, calculate a predicted Prize amount we would be adding.
		if (isSpin)
		{
			// The spin rate is a random float between the tier's low and high bounds, converted to
			// decimal before multiplying.
			decimal multiplier = System.Convert.ToDecimal(UnityEngine.Random.Range((float)selected_pack_tier["contri_spin_low"], (float)selected_pack_tier["contri_spin_high"]));
			AddDebugLogicLog("Contribution: Spin. Vault Prize Add = " + amount.ToString("#,##0") + " * " + multiplier.ToString("0.00#########") + " = " + (amount * multiplier).ToString("#,##0"));
			return (amount * multiplier);
		}
		else
		{
			// The purchase rate is read by formatting the boxed float and parsing it back.
			// NumberStyles.Any accepts exponent forms, which very small floats such as 1E-10
			// produce.
			decimal multiplier = decimal.Parse(selected_pack_tier["contri_purchase"].ToString(), System.Globalization.NumberStyles.Any);
			AddDebugLogicLog("Contribution: Purchase. Vault Prize Add = " + amount.ToString("#,##0") + " * " + multiplier.ToString("0.00#########") + " = " + (amount * multiplier).ToString("#,##0"));
			return (amount * multiplier);
		}
	}
		
	
	/// <summary>
	/// Prize bands step through 1.0 to 1.2, 1.2 to 1.4, 1.4 to 1.6, 1.6 to 1.8, 1.8 to 2.0, 2.0 to
	/// 2.5, then 2.5 and up. Contribution rates fall by orders of magnitude from band to band, so
	/// the prize slows as it grows. Entries with both bounds at 0 contain no ratio, so the band
	/// test never selects them.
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
			{ "contri_purchase", 0.25f },
			{ "prize_range_min", 0.0f },
			{ "prize_range_max", 0.0f }
		});
		// Tier 2
		l_packages.Add(new Dictionary<string, object>{
			{ "id", "{0}_{1}vault01"},
			{ "price", 2.99m},
			{ "mult_prize", 1.50m},
			{ "contri_spin_low", 0.05f },
			{ "contri_spin_high", 0.15f },
			{ "contri_purchase", 0.25f },
			{ "prize_range_min", 1.0f },
			{ "prize_range_max", 1.2f }
		});
		// Tier 3
		l_packages.Add(new Dictionary<string, object>{
			{ "id", "{0}_{1}vault2"},
			{ "price", 4.99m},
			{ "mult_prize", 2.75m},
			{ "contri_spin_low", 0.03f },
			{ "contri_spin_high", 0.07f },
			{ "contri_purchase", 0.15f },
			{ "prize_range_min", 1.2f },
			{ "prize_range_max", 1.4f }
		});
		// Tier 4
		l_packages.Add(new Dictionary<string, object>{
			{ "id", "{0}_{1}vault3"},
			{ "price", 9.99m},
			{ "mult_prize", 6.00m},
			{ "contri_spin_low", 0.01f },
			{ "contri_spin_high", 0.03f },
			{ "contri_purchase", 0.05f },
			{ "prize_range_min", 1.4f },
			{ "prize_range_max", 1.6f }
		});
		// Tier 5
		l_packages.Add(new Dictionary<string, object>{
			{ "id", "{0}_{1}vault4"},
			{ "price", 14.99m},
			{ "mult_prize", 9.25m},
			{ "contri_spin_low", 0.001f },
			{ "contri_spin_high", 0.005f },
			{ "contri_purchase", 0.01f },
			{ "prize_range_min", 1.6f },
			{ "prize_range_max", 1.8f }
		});
		// Tier 6
		l_packages.Add(new Dictionary<string, object>{
			{ "id", "{0}_{1}vault5"},
			{ "price", 19.99m},
			{ "mult_prize", 12.5m},
			{ "contri_spin_low", 0.0001f },
			{ "contri_spin_high", 0.00025f },
			{ "contri_purchase", 0.0001f },
			{ "prize_range_min", 1.8f },
			{ "prize_range_max", 2.0f }
		});
		// Tier 6+
		l_packages.Add(new Dictionary<string, object>{
			{ "id", "{0}_{1}vault6"},
			{ "price", 24.99m},
			{ "mult_prize", 15.75m},
			{ "contri_spin_low", 0.000001f },
			{ "contri_spin_high", 0.000005f },
			{ "contri_purchase", 0.000001f },
			{ "prize_range_min", 2.0f },
			{ "prize_range_max", 2.5f }
		});
		// Tier 6+ (last)
		l_packages.Add(new Dictionary<string, object>{
			{ "id", "{0}_{1}vault7"},
			{ "price", 29.99m},
			{ "mult_prize", 19.0m},
			{ "contri_spin_low", 0.0000000001f },
			{ "contri_spin_high", 0.0000000005f },
			{ "contri_purchase", 0.0000000001f },
			{ "prize_range_min", 2.5f },
			{ "prize_range_max", 0.0f }
		});
		// Empty High Tiers Below
		l_packages.Add(new Dictionary<string, object>{
			{ "id", "{0}_{1}vault8"},
			{ "price", 34.99m},
			{ "mult_prize", 22.25m},
			{ "contri_spin_low", 0.0000000001f },
			{ "contri_spin_high", 0.0000000005f },
			{ "contri_purchase", 0.0000000001f },
			{ "prize_range_min", 0.0f },
			{ "prize_range_max", 0.0f }
		});
		l_packages.Add(new Dictionary<string, object>{
			{ "id", "{0}_{1}vault9"},
			{ "price", 49.99m},
			{ "mult_prize", 32.5m},
			{ "contri_spin_low", 0.0000000001f },
			{ "contri_spin_high", 0.0000000005f },
			{ "contri_purchase", 0.0000000001f },
			{ "prize_range_min", 0.0f },
			{ "prize_range_max", 0.0f }
		});
		l_packages.Add(new Dictionary<string, object>{
			{ "id", "{0}_{1}vault10"},
			{ "price", 69.99m},
			{ "mult_prize", 47.25m},
			{ "contri_spin_low", 0.0000000001f },
			{ "contri_spin_high", 0.0000000005f },
			{ "contri_purchase", 0.0000000001f },
			{ "prize_range_min", 0.0f },
			{ "prize_range_max", 0.0f }
		});
		l_packages.Add(new Dictionary<string, object>{
			{ "id", "{0}_{1}vault11"},
			{ "price", 99.99m},
			{ "mult_prize", 70.0m},
			{ "contri_spin_low", 0.0000000001f },
			{ "contri_spin_high", 0.0000000005f },
			{ "contri_purchase", 0.0000000001f },
			{ "prize_range_min", 0.0f },
			{ "prize_range_max", 0.0f }
		});
		l_packages.Add(new Dictionary<string, object>{
			{ "id", "{0}_{1}vault12"},
			{ "price", 149.99m},
			{ "mult_prize", 108.0m},
			{ "contri_spin_low", 0.0000000001f },
			{ "contri_spin_high", 0.0000000005f },
			{ "contri_purchase", 0.0000000001f },
			{ "prize_range_min", 0.0f },
			{ "prize_range_max", 0.0f }
		});
		l_packages.Add(new Dictionary<string, object>{
			{ "id", "{0}_{1}vault13"},
			{ "price", 199.99m},
			{ "mult_prize", 150.0m},
			{ "contri_spin_low", 0.0000000001f },
			{ "contri_spin_high", 0.0000000005f },
			{ "contri_purchase", 0.0000000001f },
			{ "prize_range_min", 0.0f },
			{ "prize_range_max", 0.0f }
		});
		
		return l_packages;
	}
}
