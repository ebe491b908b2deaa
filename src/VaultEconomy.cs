/*
 * Holds the vault economy shared by every subclass: a static package list filled from the
 * subclass's GetPurchasePackages, and one static current VaultPack persisted in PlayerPrefs.
 * CheckVaultReset swaps in a pack from GetNewVaultPack when none exists or the current one has
 * expired. GetNewVaultPack picks a price through ChoosePriceForVault, maps it back to a list index
 * and derives the default prize from that package's multiplier. Collecting a purchase records the
 * highest price bought, clears the reset counter and starts a fresh pack. RegisterVaultPackages
 * must run before any lookup by index, since VaultEconomyPackages starts out null.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public abstract class VaultEconomy
{
	#region Constant
	private static Queue<string> _DebugLogicLogs = new Queue<string>();

	// when the user exploits this to the point where they can hit this price point it's time to 
	// give them a nice chunk of money, they've earned it!
	protected static int NON_PURCHASER_PRICE_INDEX = 2;
	
	/// <summary>
	/// The purchaser price search and the reset step-down both floor at this index, so they never
	/// pick index 0.
	/// </summary>
	protected static int LOWEST_VAULT_PRICE_INDEX = 1;
	
	protected static float DEFAULT_PRIZE_BASE = 1.99f;
	
	// how long between resetting the vault prize;
	protected static int ExpirationDays = 7;
	
	/// <summary>
	/// Critical mass shows when fewer than critical_mass_hours remain, or when the total prize
	/// exceeds the default prize times this percent.
	/// </summary>
	protected static decimal critical_mass_percent = 1.5m;
	
	protected static int critical_mass_hours = 48;
	
	protected static decimal value_badge_show_percent = 1.2m;
	#endregion

	#region Static Data
	/// <summary>
	/// Every stored PricePointIndex and every price lookup refers to this list, so its order must
	/// stay fixed once packs are saved.
	/// </summary>
	public static List<Dictionary<string, object>> VaultEconomyPackages = null;
	protected const string THE_VAULT_HIGHEST_PURCHASED_PRICE_POINT = "vault_highest_purchased";
	protected const string THE_VAULT_RESET_COUNT = "vault_prize_reset_count";
	#endregion

	#region Saved Data
	protected const string VAULT_VERSION = "vault_version";
	protected static int Version = 0;
	
	/// <summary>
	/// This is static, so all VaultEconomy instances share one current pack.
	/// </summary>
	protected static VaultPack _VaultPack = null;
	
	protected const string THE_VAULT_PRICE_POINT = "vault_price_point";
	
	private const string THE_VAULT_PRIZE = "vault_prize";
	
	protected const string THE_VAULT_RESET_DATE = "vault_prize_reset_date";

	private const string THE_VAULT_DEFAULT_PRIZE_AMOUNT = "vault_prize_amount";
	#endregion
	
	public static Queue<string> DebugLogicLogs 
	{
		get {
			return VaultEconomy._DebugLogicLogs;
		}
	}
	
	
	public static void AddDebugLogicLog(string log) 
	{
		// Does nothing unless AllowedDevices.CompanyDevice() is true. After each enqueue, a 16th
		// entry pushes out the oldest, so the queue never holds more than 15.
		if (!AllowedDevices.CompanyDevice()) {
			return;
		}
		_DebugLogicLogs.Enqueue(log);
		
		if (_DebugLogicLogs.Count > 15) {
			_DebugLogicLogs.Dequeue();
		}
	}
	
	// read _VaultPack from preferences
	protected static VaultPack LoadSavedVaultPack() {
		VaultPackDefinition packDef = null;
		try {
			// A missing key reads as "{}", which yields a definition with default fields. A thrown
			// parse error is logged with the raw data and makes this return null instead of a
			// pack.
			packDef = VaultPackDefinition.Deserialize(PlayerPrefs.GetString(VaultPack.PREFS_PACK_INFO, "{}"));
		} catch(Exception e) {
			UnityEngine.Debug.LogError("VaultEconomy.LoadSavedVaultPack() :: Parse Failure: " + e.Message + ", data: " + PlayerPrefs.GetString(VaultPack.PREFS_PACK_INFO, "{}"));
			return null;
		}
		return new VaultPack(packDef);
	}
	
	/// <summary>
	/// Migrates the older flat PlayerPrefs layout into a VaultPack. A saved price that matches no
	/// package maps to index 0.
	/// </summary>
	protected static VaultPack LoadVaultValuesFromOldPrefs() {
		float chosenVaultPackPrice = PlayerPrefs.GetFloat(THE_VAULT_PRICE_POINT); // default not valid, we're importing from an old schema here
		int pricePointIndex = GetVaultEconomyIndexFromPricePoint(chosenVaultPackPrice);
	
		Dictionary<string, object> chosenVaultPack = VaultEconomy.VaultEconomyPackages[pricePointIndex];
		
		decimal currentVaultPrize = decimal.Parse(PlayerPrefs.GetString(THE_VAULT_PRIZE)); 
		decimal defaultPrizeAmount = GetDefaultPrizeAmountStatic(chosenVaultPack);
		// When the old default-prize key is absent, the freshly computed default is used. For
		// example, a stored prize of 12 against a default of 8 leaves 4 as AdditionalPrizeAmount.
		decimal savedDefaultPrizeAmount = decimal.Parse(PlayerPrefs.GetString(THE_VAULT_DEFAULT_PRIZE_AMOUNT, defaultPrizeAmount.ToString()));
		
		// this will work out to zero for most people except for those that are currently in a vault state like CM or premonitions and were in this state before version 85
		decimal savedAdditionalPrizeAmount = currentVaultPrize - savedDefaultPrizeAmount;
		
		DateTime expirationDate = DateTime.Parse(PlayerPrefs.GetString(THE_VAULT_RESET_DATE));
		
		// The old keys are deleted before returning, so this migration can read them only once.
		// The returned pack is not written to PlayerPrefs here.
		PlayerPrefs.DeleteKey(THE_VAULT_PRICE_POINT);
		PlayerPrefs.DeleteKey(THE_VAULT_PRIZE);
		PlayerPrefs.DeleteKey(THE_VAULT_DEFAULT_PRIZE_AMOUNT);
		PlayerPrefs.DeleteKey(THE_VAULT_RESET_DATE);
		
		return new VaultPack(new VaultPackDefinition() {
			pack_info_from_packagesmanager = chosenVaultPack,
			PricePointIndex = pricePointIndex,
			DefaultPrizeAmount = savedDefaultPrizeAmount,
			AdditionalPrizeAmount = savedAdditionalPrizeAmount,
			ExpirationDate = expirationDate
		});
	}
	
	/// <summary>
	/// Writes the pack, when present, before the version number.
	/// </summary>
	protected static void Save() {
		if (_VaultPack != null) {
			_VaultPack.SaveToPlayerPrefs();
		}
		PlayerPrefs.SetInt(VAULT_VERSION, Version);
	}

	public virtual VaultPack GetCurrentVaultPack()
	{
		return _VaultPack;
	}
	
	public virtual void HandleVaultPurchaseCollected()
	{
		// Must run while _VaultPack is still the collected pack, because its Price is recorded
		// before the pack is replaced. The stored highest price only rises, since it takes the max
		// of the old value and this price.
		float lastPercentToVaultPurchased = PlayerPrefs.GetFloat(VaultEconomy.THE_VAULT_HIGHEST_PURCHASED_PRICE_POINT, 0.0f);
		// Clearing the reset count means the next ChoosePriceForVault applies no step-down.
		PlayerPrefs.SetInt(VaultEconomy.THE_VAULT_RESET_COUNT, 0);
		PlayerPrefs.SetFloat(VaultEconomy.THE_VAULT_HIGHEST_PURCHASED_PRICE_POINT,Math.Max(_VaultPack.Price,lastPercentToVaultPurchased));
		PlayerPrefs.Save();
		_VaultPack = GetNewVaultPack();
		if (_VaultPack != null) {
			_VaultPack.SaveToPlayerPrefs();
		}
	}

	public virtual void CheckVaultReset()
	{
		// A pack is replaced when it is missing or its expiration is now or past. Otherwise the
		// current one is kept and simply re-saved.
		if (_VaultPack == null || _VaultPack.ExpirationDate - DateTimeCheat.Now <= TimeSpan.Zero) {
			_VaultPack = GetNewVaultPack(); // if initializes to null or max prize, will not fire effect.
		}
		
		if (_VaultPack != null) {
			_VaultPack.SaveToPlayerPrefs();
		}
	}

	public virtual bool ShouldShowCriticalMassVaultIcon()
	{
		// With 60 h left, default 100 and additional 60, the total of 160 is above 150, so this is
		// true. With 30 h left it is true whatever the prize, and at 0 h or less it is false.
		double hours = (_VaultPack.ExpirationDate - DateTimeCheat.Now).TotalHours;
		if (hours <= 0) {
			return false;
		}
		if (hours < critical_mass_hours) {
			return true;
		}
		decimal totalPrize = _VaultPack.DefaultPrizeAmount + _VaultPack.AdditionalPrizeAmount;
		return totalPrize > (_VaultPack.DefaultPrizeAmount * critical_mass_percent);
	}
	
	public virtual bool ShouldShowTimer()
	{
		TimeSpan remaining = _VaultPack.ExpirationDate - DateTimeCheat.Now;
		// True only within the last 24 hours before expiration, and false once that moment has
		// passed.
		return remaining.TotalHours <= 24 && remaining.TotalMilliseconds > 0;
	}
	
	public virtual bool ShouldShowValueBadge()
	{
		return false;
	}
	
	public virtual string GetLocalizedValueBadge()
	{
		decimal valueBadgePercent = new decimal(2);
		// Doubles the total prize measured in base credit packs and rounds the result. A total of
		// three base packs gives 6, shown as "$6".
		decimal percentToCredits = (_VaultPack.DefaultPrizeAmount + _VaultPack.AdditionalPrizeAmount) / Game.base199CreditPackSize;
		return Math.Round(valueBadgePercent * percentToCredits).ToString("$##");
	}
	
	/// <summary>
	/// Additional set up that needs to take place in the constructor feed gameName (in whatever case you need)
	/// </summary>
	protected void RegisterVaultPackages(string gameName)
	{
		string deeFix = PackagesManager.GetDeeFix();
		
		VaultEconomyPackages = GetPurchasePackages();
		// Each package id is a format string: {0} receives gameName and {1} the deeFix value.
		foreach (Dictionary<string, object> package in VaultEconomyPackages) {
			package["id"] = string.Format(package["id"].ToString(), gameName, deeFix);
		}
		
		List<Dictionary<string, object>> vaultPackages = PackagesManager.GetTheVaultPackages(gameName);
		// The packages are added to the special packages only when PackagesManager returns none
		// for gameName.
		if (vaultPackages.Count <= 0) {
			PackagesManager.AddRangeToSpecialPackages(VaultEconomyPackages);
		}
	}
	
	protected abstract List<Dictionary<string, object>> GetPurchasePackages();
	
	protected static decimal GetDefaultPrizeAmountStatic(Dictionary<string, object> chosenVaultPack) 
	{
		float prizeMult = float.Parse(chosenVaultPack["mult_prize"].ToString());
		float bonusPercent = DefaultHandler<VipHandler>.Instance.GetPurchasePercentWithoutFirst(-1);
		// For example, a base pack of 1000 credits, mult_prize 2 and a bonus percent of 0.1 give
		// 1000 × 2 × 1.1 = 2200.
		return (Game.base199CreditPackSize * (decimal)prizeMult) * (decimal)(1f + bonusPercent);
	}

	// the vault should be increased by 20% to 60% of the purchase price for eligible spins w/ bonus wins triggering this method.
	// BUT
	// due to the incredibly large base value of the vault prize, this should be adjusted to instead be 
	// based on the amount the bonus win was. if the bonus is $999, and the vault is $8, 20% would bring the vault up to $12.8 
	// toatally insignificant.
	public abstract void IncreaseVaultPrize(Notification n);
	
	protected virtual decimal GetDefaultPrizeAmount(Dictionary<string, object> chosenVaultPack)
	{
		return GetDefaultPrizeAmountStatic(chosenVaultPack);
	}
	
	public abstract bool PrizeMaxedOut();

	public abstract bool PrizeIsHuge();
	
	protected virtual VaultPack GetNewVaultPack()
	{
		// The reset counter grows only when an existing pack has expired, not when there was no
		// pack at all. It feeds the price step-down in ChoosePriceForVault.
		if (_VaultPack != null && _VaultPack.ExpirationDate - DateTimeCheat.Now <= TimeSpan.Zero) {
			int resetCount = PlayerPrefs.GetInt(THE_VAULT_RESET_COUNT, 0);
			PlayerPrefs.SetInt(THE_VAULT_RESET_COUNT, resetCount + 1);
		}

		float chosenVaultPackPrice = ChoosePriceForVault();
		// ChoosePriceForVault returns a price rather than an index, so it is mapped back here. A
		// new pack's AdditionalPrizeAmount always starts at 0.
		int pricePointIndex = GetVaultEconomyIndexFromPricePoint(chosenVaultPackPrice);
		
		Dictionary<string,object> chosenVaultPack = VaultEconomyPackages[pricePointIndex];
		
		decimal defaultPrizeAmount = GetDefaultPrizeAmount(chosenVaultPack);
		
		DateTime nextResetDate = DetermineNextResetDate();
		
		return new VaultPack(new VaultPackDefinition() {
			pack_info_from_packagesmanager = chosenVaultPack,
			PricePointIndex = pricePointIndex,
			DefaultPrizeAmount = defaultPrizeAmount,
			AdditionalPrizeAmount = 0,
			ExpirationDate = nextResetDate
		});
	}
	
	protected virtual DateTime DetermineNextResetDate()
	{
		// Each new pack lasts ExpirationDays from the current DateTimeCheat.Now.
		return DateTimeCheat.Now.AddDays(ExpirationDays);
	}
	
	/// <summary>
	/// Returns the first package whose parsed price equals price exactly as a float, and 0 when
	/// none matches.
	/// </summary>
	protected static int GetVaultEconomyIndexFromPricePoint(float price) 
	{
		for(int i = 0; i < VaultEconomyPackages.Count; i++) {
			
			float defaultPackagePrice = float.Parse(VaultEconomyPackages[i]["price"].ToString());
			if(defaultPackagePrice == price) {
				return i;
			}
		}
		return 0;
	}
	
	protected virtual float ChoosePriceForVault()
	{
		int resetCount = PlayerPrefs.GetInt(THE_VAULT_RESET_COUNT, 0);
		
		// Non-purchasers get the NON_PURCHASER_PRICE_INDEX price until the first reset, and the
		// LOWEST_VAULT_PRICE_INDEX price after it.
		if (App.Player.TotalPurchase <= 0) {
			if (resetCount > 0) {
				return float.Parse(VaultEconomy.VaultEconomyPackages[VaultEconomy.LOWEST_VAULT_PRICE_INDEX]["price"].ToString());
			}
			return float.Parse(VaultEconomy.VaultEconomyPackages[VaultEconomy.NON_PURCHASER_PRICE_INDEX]["price"].ToString());
		}
		
		float lastPercentToVaultPurchased = PlayerPrefs.GetFloat(VaultEconomy.THE_VAULT_HIGHEST_PURCHASED_PRICE_POINT, 0.0f);
		
		// in case when no purchases happens
		float chosenVaultPackPrice = 0.0f;
		int chosenVaultPackageIndex = 0;
		// Keeps the last package in list order, from index 1 up, whose price is at most
		// LastPurchasePrice. With no match the index stays 0 and the price 0.0.
		for(int i = VaultEconomy.LOWEST_VAULT_PRICE_INDEX; i < VaultEconomy.VaultEconomyPackages.Count; i++) {
			
			float defaultPackagePrice = float.Parse(VaultEconomy.VaultEconomyPackages[i]["price"].ToString());
			if(defaultPackagePrice <= App.Player.LastPurchasePrice) {
				chosenVaultPackageIndex = i;
				chosenVaultPackPrice = defaultPackagePrice;
			}
		}

		// Example: a match at index 4 becomes 5 when the last item contained "vault" (capped at
		// the last index), then a resetCount of 2 steps it down to 3. The step-down never goes
		// below index 1.
		if (App.Player.LastItemPurchased.Contains("vault")) {
			// If the last item purchased was a vault pack, increase the price point by 1.
			chosenVaultPackageIndex = Math.Min(chosenVaultPackageIndex + 1, VaultEconomyPackages.Count - 1);
			chosenVaultPackPrice = float.Parse(VaultEconomyPackages[chosenVaultPackageIndex]["price"].ToString());
		}
		
		if (resetCount > 0)
		{
			chosenVaultPackageIndex = chosenVaultPackageIndex - resetCount;
			if (chosenVaultPackageIndex < VaultEconomy.LOWEST_VAULT_PRICE_INDEX) {
				chosenVaultPackageIndex = VaultEconomy.LOWEST_VAULT_PRICE_INDEX;
			}
			chosenVaultPackPrice = float.Parse(VaultEconomyPackages[chosenVaultPackageIndex]["price"].ToString());
		}
		return chosenVaultPackPrice;
	}
	
}
