/*
 * Version 6 keeps the VaultEconomy_v5 contribution logic, but schedules the vault reset for 5 pm
 * on a Saturday. It shows the value badge once the prize passes a set multiple of its default.
 * ToggleNextWhenActivated shows one group at a time, advancing on each enable.
 */
using UnityEngine;
using System;

/// <summary>
/// Resets on Saturdays @ 5 pm
/// </summary>
public class VaultEconomy_v6 : VaultEconomy_v5
{
	/// <summary>
	/// The parameterless base constructor runs first and does nothing, so setup happens once, here,
	/// with Version 6.
	/// </summary>
	public VaultEconomy_v6(string gameName)
	{
		RegisterVaultPackages(gameName);
		VaultEconomy.NON_PURCHASER_PRICE_INDEX = 2;
		VaultEconomy.LOWEST_VAULT_PRICE_INDEX = 1;	//$1.99
		VaultEconomy.DEFAULT_PRIZE_BASE = 1.99f;
		VaultEconomy.ExpirationDays = 7;
		VaultEconomy.Version = 6;
		VaultEconomy.critical_mass_hours = 24;
		VaultEconomy.critical_mass_percent = 1.5m;
		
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
	
	
	protected override DateTime DetermineNextResetDate()
	{
		// Searches from tomorrow, takes the returned day's date and adds 17 hours, giving 17:00 on
		// that Saturday.
		DateTime nextResetDate = VipFridayGift.GetNextWeekday(DateTimeCheat.Today.AddDays(1), DayOfWeek.Saturday).Date.AddHours(17);
		
		return nextResetDate;
	}
	
	public override bool ShouldShowValueBadge()
	{	
		// With a default of 1000 and value_badge_show_percent of 1.5, the badge shows once the
		// total exceeds 1500.
		return (_VaultPack.DefaultPrizeAmount + _VaultPack.AdditionalPrizeAmount > (_VaultPack.DefaultPrizeAmount * VaultEconomy.value_badge_show_percent));
	}
}



public class ToggleNextWhenActivated : MonoBehaviour
{
	public GameObject[] toggleGroups;
	/// <summary>
	/// Starts at -1 so the first enable shows index 0. Each later enable shows the next group, and
	/// past the last index every group is hidden.
	/// </summary>
	private int current = -1;
	
	private void OnEnable()
	{
		current++;
		for (int i = 0; i < toggleGroups.Length; i++)
		{
			NGUITools.SetActive(toggleGroups[i], (i == current));
		}
	}
}
