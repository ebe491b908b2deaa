using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using pririto.plugins;

public class TheVaultController : MonoSingletonSelfGenerating<TheVaultController>
{
    public bool PurchaseInProgress; // flag for scheduling "vault notifications" or not.
    private static bool _initialized;
	
	private static VaultEconomy _VaultEconomy = null;
	public static List<Dictionary<string, object>> VaultEconomyPackages { get {
			return VaultEconomy.VaultEconomyPackages;
		} } 
  
	private VaultEconomy VaultEcon {
		get {
			if (_VaultEconomy == null)
				InitEcon();
			return _VaultEconomy;
		}
	}

    /**
     * handles the economy initialization, should be called once per game/instance
     **/
    private void InitEcon()

    {
        // The first purchase package id must contain "_credits"; the part before it is the base
        // for vault package ids, and without it Substring throws.
        string packageID = App.Configuration.storeConfig.purchasePackages[0];   
        string purchasePackageIdBase = App.Configuration.storeConfig.purchasePackages[0].Substring(0, packageID.IndexOf("_credits"));

        // Only go_go_zombie under the buffalo or mystical_unicorn umbrella uses the v6 economy;
        // everything else uses v5.
        switch (SlotsApp.game)
        {
            case GlobalGameNames.GameNames.go_go_zombie:
                switch (SlotsApp.umbrellaGame)
                {
					case UmbrellaGames.GameNames.buffalo:
					case UmbrellaGames.GameNames.mystical_unicorn:
							_VaultEconomy = new VaultEconomy_v6(purchasePackageIdBase);
							break;
					default:
							_VaultEconomy = new VaultEconomy_v5(purchasePackageIdBase);
							break;
					
			}
                break;
			default: _VaultEconomy = new VaultEconomy_v5(purchasePackageIdBase);
                break;
        }
    }

    /// <summary>
    /// Existing vault notifications are cleared first, so a new schedule replaces the old ones
    /// rather than piling up.
    /// </summary>
    IEnumerator ScheduleNewVaultNotifications()
    {
        // clear out the old notifications for this type and replace with the new ones, for the new vault
        LocalNotificationsPlugin.KillNotification(pririto.plugins.NotificationType.THE_VAULT);
        
        // The five second wait gives CheckVaultReset time to settle before the expiry date is
        // read.
        yield return new WaitForSeconds(5);
     
        string message = Localization.Localize("NM_THE_VAULT_RESET", "A new Vault has been created for you!");
        Dictionary<string, object> extras = new Dictionary<string, object>();
        extras.Add("notification_type", "36");
        LocalNotificationsPlugin.PostNotification(
            NotificationType.THE_VAULT,
            VaultEcon.GetCurrentVaultPack().ExpirationDate,
            NotificationInterval.NO_INTERVAL,
            null, //icon
            message,
            extras);

        message = Localization.Localize("NM_THE_VAULT_WARN", "24 hours until Vault reset. Don't wait too long!");
		extras = new Dictionary<string, object>();
		extras.Add("notification_type", "37");
        LocalNotificationsPlugin.PostNotification(
            NotificationType.THE_VAULT,
            VaultEcon.GetCurrentVaultPack().ExpirationDate.AddHours(-24),
            NotificationInterval.NO_INTERVAL,
            null, //icon
            message,
			extras);
	}
    
	/// <summary>
	/// With no saved value this returns now minus 15 days, so the first check always counts as
	/// overdue for a reminder.
	/// </summary>
	private static System.DateTime LastReminded { 
		get {
			string lastReminded = PlayerPrefs.GetString("vault_reminder",string.Empty);
			if (string.IsNullOrEmpty(lastReminded))
				return DateTimeCheat.UtcNow.AddDays(-15);
			// The value is written with ToString and read with DateTime.TryParse; one that no longer
			// parses, after a change of culture, counts as no saved value.
			DateTime found;
			if (!DateTime.TryParse(lastReminded, out found))
				return DateTimeCheat.UtcNow.AddDays(-15);
			return found;
		}
		set { 
			PlayerPrefs.SetString("vault_reminder",value.ToString());
		}
	}
	
    void ScheduleReminderNotification()
    {
		// At most one reminder run per 24 hours counts from the last time it was marked as
		// reminded.
		if ((DateTimeCheat.UtcNow - LastReminded).TotalHours < 24) //if they said no last time, give the additional 24 hours...
			return;
		
        if (PrizeMaxedOut())
		{
            string maxedMessage = Localization.Localize("NM_THE_VAULT_MAX", "Your Vault is MAXED. Open soon to avoid reset.");
			Dictionary<string, object> maxedExtras = new Dictionary<string, object>();
			maxedExtras.Add("notification_type", "38");
			pririto.plugins.LocalNotificationsPlugin.PostNotification(
				pririto.plugins.NotificationType.THE_VAULT,
				System.DateTime.Now.AddSeconds(2),
				pririto.plugins.NotificationInterval.NO_INTERVAL,
				null, //icon
				maxedMessage,
				maxedExtras);
			
			LastReminded = DateTimeCheat.UtcNow;
		}

		// This is not an else, so a prize that is both maxed and huge posts two notifications two
		// seconds out.
		if (PrizeIsHuge())
		{
			string hugeMessage = Localization.Localize("NM_THE_VAULT_HUGE", "Your Vault is HUGE. Open soon to avoid reset.");
			Dictionary<string, object> hugeExtras = new Dictionary<string, object>();
			hugeExtras.Add("notification_type", "38");
			pririto.plugins.LocalNotificationsPlugin.PostNotification(
				pririto.plugins.NotificationType.THE_VAULT,
				System.DateTime.Now.AddSeconds(2),
				pririto.plugins.NotificationInterval.NO_INTERVAL,
				null, //icon
				hugeMessage,
				hugeExtras);
			
			LastReminded = DateTimeCheat.UtcNow;
		}
    }

	void OnApplicationPause(bool pauseStatus)
	{
		//this will get triggered if they open the purchase window.  We don't want to prompt them to get the vault once they
		//open it to buy it... so wait for a while..
		if (!pauseStatus || PurchaseInProgress)
			return;
		
        ScheduleReminderNotification();
	}

	void OnApplicationQuit()
	{
		ScheduleReminderNotification();
	}

		/// <summary>
		/// Called when the vault needs to grow, ask the economy for the vault data, do any validation (due to versions)
		/// and then update how much it grows
		/// </summary>
		/// <param name="n">The notification object, not required</param>
	private void IncreaseVaultPrize(Notification n)
	{
		VaultEcon.IncreaseVaultPrize(n);
	}

		/// <summary>
		/// Called when a purchase is completed, make sure we have a vault purchase happen
		/// </summary>
		/// <param name="n">The notification object, not required</param>
	void OnPurchaseCompleted(Notification n){
		
		//Get the purchase
		PurchaseModel fullPurchaseModel = null;
		// The purchase must come as a PurchaseModel under "purchase"; anything else returns
		// without effect.
		if (n != null && n.data.Contains("purchase")){
			fullPurchaseModel = (PurchaseModel)n.data["purchase"];
		}
		if (fullPurchaseModel == null)
			return;
		
		//Roll though all packages, and make sure we need it
		foreach (Dictionary<string, object> dic in VaultEconomyPackages)
		{
			// Matching is by substring, so a purchase id that contains any vault package id counts
			// as the vault.
			if (fullPurchaseModel.Id.Contains(dic["id"].ToString()))
			{
				VaultPurchasedCollected();
				break;
			}
		}		
	}

	/// <summary>
	/// Determines whether [is value badge enabled], HUGE, MEGA etc..
	/// </summary>
	public bool ShouldShowValueBadge() {
		return VaultEcon.ShouldShowValueBadge();
	}

	/// <summary>
	/// Gets the value badge price.
	/// </summary>
	public string GetValueBadgePrice() {
		return VaultEcon.GetLocalizedValueBadge();
	}
	
	/// <summary>
	/// Determines whether [is days remaining timer enabled]. this is generic now
	/// </summary>
	public bool ShouldShowDaysRemaining() {
		return true;
	}

	public string GetLocalizedDaysRemaining() {
		// Whole days remaining plus one, never below 1: 2 days 5 hours shows 3 DAYS, and any time
		// under a day, or already past, shows 1 DAY LEFT.
		int daysAvailable = Mathf.Max(this.GetVaultResetTimer().Days + 1 , 1);
		if (daysAvailable > 1)
			return string.Format(Localization.Localize("vault_days_remaining_upper","{0} DAYS REMAINING"),daysAvailable.ToString());
		else
			return string.Format(Localization.Localize("vault_one_day_left_upper", "{0} DAY LEFT!"), daysAvailable.ToString());
	}

	/// <summary>
	/// Determines whether [is days remaining timer running] i.e. it has all been consumed for now.
	/// DEPRECATED should not use.
	/// </summary>
	public bool ShouldShowTimer() {
		return VaultEcon.ShouldShowTimer();
	}

	/// <summary>
	/// Gets the vault reset timer.
	/// </summary>
	public TimeSpan GetVaultResetTimer() {
		// The time left can be negative once the vault has expired.
		return VaultEcon.GetCurrentVaultPack().ExpirationDate - DateTimeCheat.Now;
	}
	
	public void VaultPurchasedCollected() {
		VaultEcon.HandleVaultPurchaseCollected();
		NotificationCenter.DefaultCenter.PostNotification(this,"UpdateVaultWindow");
	}

	public void CheckVaultToBeReset() {
		//this should not happen if the purchase is in progress
		if (!PurchaseInProgress)
			VaultEcon.CheckVaultReset();
	    StartCoroutine(ScheduleNewVaultNotifications());
	}

	public float GetVaultPricePoint() {
		return VaultEcon.GetCurrentVaultPack().Price;
	}
	
	/// <summary>
	/// Gets the local price for the vault, defaults to a dollar amount
	/// </summary>
	/// <returns>The local price point.</returns>
	public string GetLocalPricePoint() {
		string[] packs = App.Configuration.storeConfig.purchasePackages;   
		string packageID = packs[0];   
		string purchasePackageIdBase = packageID.Substring(0, packageID.IndexOf("_credits"));
		
		// The shown price starts as a dollar amount and is replaced by the store's regular_price
		// when the current pack id matches.
		string price = string.Format("${0}",GetVaultPricePoint());
		
		List<Dictionary<string, object>> packages = PackagesManager.GetTheVaultPackages(purchasePackageIdBase);
		foreach (Dictionary<string, object> package in packages)
		{
			if ((package["id"] as string) == (VaultEcon.GetCurrentVaultPack().Id) && package.ContainsKey("regular_price"))
				price = package["regular_price"].ToString();
		}

		return price;
	}

	public decimal GetVaultPrize() {
		VaultPack pack = VaultEcon.GetCurrentVaultPack();
		return pack.DefaultPrizeAmount + pack.AdditionalPrizeAmount;
	}

	public bool PrizeMaxedOut() {
		return VaultEcon.PrizeMaxedOut();
	}
	public bool PrizeIsHuge() {
		return VaultEcon.PrizeIsHuge();
	}

	public string GetVaultPurchaseId() {
		return VaultEcon.GetCurrentVaultPack().Id;
	}

	public float GetVaultPurchasePrice() {
		return VaultEcon.GetCurrentVaultPack().Price;
	}

	public bool ShouldShowVaultExclamationIcon() {
		return VaultEcon.ShouldShowCriticalMassVaultIcon();
	}
	
	
	void Awake()
	{
		// Only the first instance persists and registers observers; later copies destroy
		// themselves, so listeners are never added twice.
		if(!_initialized)
		{
			DontDestroyOnLoad(gameObject);
			transform.parent = null;

            // ok only this instance should be used forever.
            if (_VaultEconomy == null)
                InitEcon();

			NotificationCenter.DefaultCenter.AddObserver(this, "IncreaseVaultPrize");
			NotificationCenter.DefaultCenter.AddObserver(this, "OnPurchaseCompleted");

			_initialized = true;
		}
		else
		{
			Destroy(gameObject);
		}
	}
}
