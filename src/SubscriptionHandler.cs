/*
 * Keeps the player's single subscription record, saved as JSON in PlayerPrefs, validates store
 * subscription purchases with the server and pays out credits for each elapsed week. Initialize
 * registers ProcessPurchase with the purchase system, loads the saved model and observes
 * OnDataReady; it runs once and is reached from Awake, Start, the CurrentSubscription getter and
 * MustValidate. A purchase goes from ProcessPurchase through ValidatePurchasedSubscription to
 * OnPurchaseValidated, which stores the new model and, for a fresh subscription, grants the bonus,
 * runs the other purchase handlers and shows the receipt. CollectWithServer asks the server to
 * collect, and OnCollectWithServer either marks the record cancelled or calls
 * CollectCurrentSubscription; forcedCollect carries between these two and decides whether the coin
 * banner plays.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using Classic;
using pririto.patterns;
using pririto.storage;
using P31RestKit.Purchases;
using Com.Dev.Scripts.Application;
using UnityEngine;

/// <summary>
/// Wrapper class that parses a JSON subscription into a Subscription model and has methods regarding subscription state
/// </summary>
public class SubscriptionHandler : DefaultHandler<SubscriptionHandler>
{
	
	public const string SubscribedEvent = "SubscribedEvent";
	
	const float subscriptionPrice = 19.99f;
	const int frameSkipper = 60;
	const int collectInterval = 7;
	/// <summary>
	/// PlayerPrefs key under which the encoded SubscriptionModel is stored.
	/// </summary>
	const string subscription_key = "player_subscribed_gift";
	const string SUBSCRIPTION = "subscription";
	NativePurchase currentNativePurchase;
	PurchaseModel currentPurchase;
	SubscriptionModel currentSubscription;
	bool initialized;
	/// <summary>
	/// Set by CollectWithServer(true) and read when the server answers, so the collect right after
	/// a fresh purchase skips the banner animation; cleared after each collect.
	/// </summary>
	bool forcedCollect;
	/// <summary>
	/// Credits shown on the receipt; set to GetInitialAmount(false) on a fresh subscription and
	/// read by SubscriptionReceipt when it is given 0.
	/// </summary>
	public decimal cachedAmount = 0;

	//Skip this logging
	static bool logging = false;

	#region PROPERTIES
	public SubscriptionModel CurrentSubscription
	{
		get {
			if (!initialized)
			{
				Initialize();
			}
			return currentSubscription; 
		}
		// Assigning saves to PlayerPrefs at once, so the value must not be null.
		set {
			currentSubscription = value;
			SaveCurrentSubscription();
		}
	}
	#endregion


	#region PUBLIC METHODS
	public void ProcessPurchase(NativePurchase subscriptionNativePurchase)
	{
			//If it's a new subscription
		if(!MustValidate(subscriptionNativePurchase))return;

		// Kept in currentPurchase so OnPurchaseValidated can price it and pass it on after the
		// server replies.
		currentPurchase = new PurchaseModel();
		currentPurchase.PurchaseType = Consumable.subscription;
			//skudId is first item
		currentPurchase.Id = subscriptionNativePurchase.Sku;

		currentNativePurchase = subscriptionNativePurchase;


		ValidatePurchasedSubscription();
	}
	#endregion

	/// <summary>
	/// Returns true when nothing is saved or the status is anything but User_Cancelled, so only a
	/// cancelled record blocks validation. Initialize runs first so a saved record is loaded before
	/// the check.
	/// </summary>
	bool MustValidate(NativePurchase purchas){
			Initialize();

			
			//Never purchased > true
		if(currentSubscription == null) return true;

		if(currentSubscription.Status != SubscriptionStatus.User_Cancelled) return true;


		return false;

	}

	static bool DatesMatch(DateTime one, DateTime two)
	{
		return one.Year == two.Year && one.Month == two.Month && one.Day == two.Day;
	}

	#region PRIVATE LOGIC
	/// <summary>
	/// Pays one periodic amount per whole collectInterval elapsed, with at least one. Example: 15
	/// days gives floor(15/7) = 2, so twice GetPeriodicAmount(); 3 days gives 0, which falls back
	/// to a single periodic amount.
	/// </summary>
	public decimal AmountToCollect(DateTime current, DateTime lastOne)
	{
		TimeSpan diff = current - lastOne;

		decimal amount = (decimal)Math.Floor(diff.TotalDays / collectInterval) * GetPeriodicAmount();

		if (amount == 0)
		{
			return GetPeriodicAmount();
		}
		else
		{
			return amount;
		}
	}

    /// <summary>
    /// Needs currentSubscription set. unparsedLastCollect is a Unix time in seconds from the
    /// server; without it the current UTC time is used.
    /// </summary>
    public void CollectCurrentSubscription(string unparsedLastCollect = null, bool withAnimation = true)
	{
        // The old date must be read before it is overwritten, because AmountToCollect measures
        // from it to the new one.
        DateTime oldCollect = currentSubscription.LastCollected;
        currentSubscription.LastCollected = unparsedLastCollect != null ? ConvertTimestampToUTC(unparsedLastCollect) : DateTime.UtcNow;

		decimal amount = AmountToCollect(currentSubscription.LastCollected, oldCollect);

		App.Player.AddCredits(amount);
		Log(string.Format("SubscriptionHandler. CollectCurrentSubscription(). Last collect was {0}, current one is {1} and the amount calculated is {2}", oldCollect, currentSubscription.LastCollected.ToString(), amount));

		SaveCurrentSubscription();

		App.Player.SaveState();


        // Animated coin collect
		if(withAnimation){
			MonoSingletonSelfGenerating<SubscriptionsManager>.Instance.AnimateCollectSubscription (amount);
		}
        

        forcedCollect = false;
	}

	public void ValidatePurchasedSubscription()
	{
		Log("2jhtw34m SubscriptionHandler. Attempting to validate a subscription.");
		Dictionary<string, object> post = new Dictionary<string, object>();
		
		post.Add("user_public_id", App.Player.id);
		post.Add("package_name", currentNativePurchase.PackageName);
		post.Add("product_id", currentNativePurchase.Sku);
		post.Add("token", currentNativePurchase.Token);

		// /api/subscriptions
		App.ApiRequester.DoPost ("/api/subscriptions", post, OnPurchaseValidated);
	}

	public void ForceCollectWithServer()
	{
		Log("2jhtw34m SubscriptionHandler. Attempting to collect with the server.");
		Dictionary<string, object> post = new Dictionary<string, object>();

		
		post.Add("subscription_id", currentSubscription.Id);
		post.Add("force_valid", "12g");
		forcedCollect = false;

		App.ApiRequester.DoPut("/api/subscriptions/" + App.Player.id, post, OnCollectWithServer);
	}

	/// <summary>
	/// With force, the request carries force_valid and forcedCollect is set, so the resulting
	/// collect skips the banner; ForceCollectWithServer sends force_valid but clears the flag, so
	/// its collect animates.
	/// </summary>
	public void CollectWithServer(bool force = false)
	{
		Log("2jhtw34m SubscriptionHandler. Attempting to collect with the server.");
		Dictionary<string, object> post = new Dictionary<string, object>();

		
		post.Add("subscription_id", currentSubscription.Id);
		if(force) post.Add("force_valid", "12g");
		forcedCollect = force;


		App.ApiRequester.DoPut("/api/subscriptions/" + App.Player.id, post, OnCollectWithServer);
	}
	#endregion

	#region SERVER ANSWERS

	void OnPurchaseValidated(string method, Dictionary<string, object> response)
	{
		Log("2jhtw34m SubscriptionHandler. OnPurchaseValidated : "+Json.Serialize(response));
		// A null answer or one without validated changes nothing; a false validated deletes the
		// saved record.
		if(response == null || !response.ContainsKey("validated"))return;

        
        JsonDictionary json = new JsonDictionary(response);

		
		if(!json.getBool("validated")){

			InvalidPurchase();
			return;

        }

		JsonDictionary serverSubsHandler = json.getJsonDictionary (SUBSCRIPTION);
		string userSubscriptionId = serverSubsHandler.getString("user_subscription_id", string.Empty);
		
		//Create new sub model and save it to player prefs
		SubscriptionModel subModel = new SubscriptionModel();
		
		subModel.FirstSubscribed = serverSubsHandler.getEpochInUTC("start");
			Log("2jhtw34m First subscribed : "+subModel.FirstSubscribed.ToLocalTime());

		subModel.LastCollected = serverSubsHandler.getEpochInUTC("last_collected");
			Log("2jhtw34m Last collected : "+subModel.LastCollected.ToLocalTime());
		
			subModel.Token = currentNativePurchase.Token;
		
		subModel.Id = userSubscriptionId;
		// The new model replaces any saved one and is saved as subscribed before the
		// fresh-purchase check below.
		currentSubscription = subModel;
		currentSubscription.Status = SubscriptionStatus.User_Subscribed;

		SaveCurrentSubscription();

		// A start earlier than the last collect means the subscription was paid out before, so
		// bonus, purchase handlers and receipt are skipped; only an equal or later start counts as
		// fresh.
		if(currentSubscription.FirstSubscribed<currentSubscription.LastCollected)return;

		// Set before RegisterPurchase and the other handlers read the price.
		currentPurchase.SalePrice = subscriptionPrice;

		//save the amount in the cache
		cachedAmount = GetInitialAmount(false);

			// Grants three periodic amounts without VIP, while cachedAmount holds four. Example: a
			// periodic 300 gives a bonus of 900 and a receipt amount of 1200.
			RewardPlayer(Consumable.credits, GetInitialBonus(false));
			DefaultHandler<VipHandler>.Instance.ProcessPurchase(ref currentPurchase);
			RegisterPurchase(ref currentPurchase);
			ScratchCardHandler.Instance.ProcessPurchase(ref currentPurchase);
			ClubsBonusHandler.Instance.ProcessPurchase (ref currentPurchase);


			DefaultHandler<TimedSalesHandler>.Instance.ProcessPurchase(ref currentPurchase, ref currentNativePurchase);
			DefaultHandler<TrackingHandler>.Instance.ProcessPurchase(currentPurchase, currentNativePurchase);
			App.Player.SaveState ();
   
		// Forced collect sets forcedCollect, so no coin banner plays over the receipt; the
		// receipt's Continue later calls DelayShowReceipts.
		CollectWithServer(true);

		Log("2jhtw34m Showing receipt ");

		

		var newWindow = ConnectionlessPopupManager.GetWindow<SubscriptionReceipt>();
		newWindow.Setup(cachedAmount);

		ConnectionlessPopupManager.EnableWindow<SubscriptionReceipt>(ModalTypes.SubscribedSales);

		StartCoroutine(DelayedReset());
	}

	IEnumerator DelayedReset()
	{
		yield return new WaitForSeconds(5);
		DefaultHandler<SalesHandler>.Instance.Reset ();
	}

	public void DelayShowReceipts(){
		StartCoroutine (ShowReceiptAndAnimation());

	}

	/// <summary>
	/// Plays the coin banner, then after 2.5 seconds passes the purchase to StoreController.
	/// </summary>
	IEnumerator ShowReceiptAndAnimation() {
		MonoSingletonSelfGenerating<SubscriptionsManager>.Instance.AnimateCollectSubscription(cachedAmount);

		yield return new WaitForSeconds(2.5f);
		StoreController.HandlePurchased(currentPurchase);

	}


	/// <summary>
	/// Revenue is kept in hundredths, truncated by the int cast. SamePurchases becomes true with no
	/// earlier item, false when the item differs, and is unchanged when it matches.
	/// </summary>
	private void RegisterPurchase(ref PurchaseModel purchase)
	{
		var lastMaxItemPurchased = Player.MaxItemPurchased;
		
		Player.MaxItemPurchased = purchase.Id;
		Player.last_purchase = DateTime.UtcNow;
		
		Player.TotalPurchase += purchase.SalePrice;
		
		Player.TotalRevenue += (int)(purchase.SalePrice * 100);
		Player.LastPurchasePrice = purchase.SalePrice;
		
		Player.NumPurchase++;
		
		if(string.IsNullOrEmpty(lastMaxItemPurchased)) Player.SamePurchases = true;
		else if(lastMaxItemPurchased != Player.MaxItemPurchased) Player.SamePurchases = false;
	}

	void OnCollectWithServer(string method, Dictionary<string, object> response)
	{
		Log("2jhtw34m SubscriptionHandler. OnCollectWithServer: "+Json.Serialize(response));
        // Answers without a subscription entry are logged as errors and ignored, as are answers
        // whose success is false.
        if (response == null || !response.ContainsKey(SUBSCRIPTION)) {
            Debug.LogError ("SubscriptionHandler.OnCollectWithServer(). Null response from the store.");
            return;
        }

        JsonDictionary serverSubsHandler = new JsonDictionary (response [SUBSCRIPTION] as IDictionary);
        JsonDictionary jsondata = new JsonDictionary(response);

		if(!jsondata.getBool("success")) return;

		
		if(jsondata.getBool("expired"))
		{
			currentSubscription.Status = SubscriptionStatus.User_Cancelled;
			SaveCurrentSubscription();

		}
		else
		{
			// Credits are paid only when the server reports collected; a missing last_collected
			// becomes an empty string, which int.Parse in ConvertTimestampToUTC rejects with an
			// exception.
			if(!jsondata.getBool("collected"))return;
			CollectCurrentSubscription(serverSubsHandler.getString("last_collected", string.Empty), !forcedCollect);
		}

	}

	#endregion SERVER ANSWERS

	#region EVENT, UNITY HANDLING LOGIC
	protected override void AwakeLogic ()
	{
		base.AwakeLogic ();
		Initialize();
	}
	
	
	/// <summary>
	/// The initialized flag keeps the listener and observer from being registered twice.
	/// </summary>
	void Initialize()
	{
		if (initialized)
			return;

		App.Purchases.addSubscriptionListener(ProcessPurchase);
		currentSubscription = ParseCurrentSubscription();

		NotificationCenter.DefaultCenter.AddObserver(this, "OnDataReady");

		initialized = true;
	}
	
	/// <summary>
	/// Static, but writes the singleton's currentSubscription, which must not be null because
	/// Encode is called on it.
	/// </summary>
	static void SaveCurrentSubscription()
	{
		PlayerPrefs.SetString(subscription_key, Instance.currentSubscription.Encode());
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// Returns null when nothing is saved, which MustValidate and OnDataReady treat as no
	/// subscription.
	/// </summary>
	SubscriptionModel ParseCurrentSubscription()
	{
		SubscriptionModel sub = new SubscriptionModel();	
		
		if (PlayerPrefs.HasKey(subscription_key))
		{
			sub.Decode(PlayerPrefs.GetString(subscription_key, "{}"));
			return sub;
		}
		else
			return null;
	}


	
	void InvalidPurchase()
	{
		currentSubscription = null;
		
		PlayerPrefs.DeleteKey(subscription_key);
		PlayerPrefs.Save();
	}
	
	
	void Start()
	{
		Initialize();
	}



	void OnDataReady()
	{
		// With no saved record, a player id other than a single space and an active store
		// subscription, the purchase is processed again so the record is rebuilt from the server.
		if(currentSubscription == null && App.Player.id != " " && App.Purchases.GetActiveSubscription() != null)
		{
			ProcessPurchase(App.Purchases.GetActiveSubscription());
		}
	}
	#endregion EVENT, UNITY HANDLING LOGIC

	/// <summary>
	/// Bonus amounts are multiples of the periodic amount: bonus 3×, initial 4×, monthly 4×.
	/// </summary>
	public decimal GetInitialBonus(bool includeVIP = true)
	{
		return GetPeriodicAmount(includeVIP) * 3;
	}

	public decimal GetInitialAmount(bool includeVIP = true)
	{
		return GetInitialBonus(includeVIP) + GetPeriodicAmount(includeVIP);
	}

	public decimal GetMonthlyAmount(bool includeVIP = true)
	{
		return GetPeriodicAmount(includeVIP) * 4;
	}

	/// <summary>
	/// Weekly payout is 30% of the credits of package index 3, floored. Example: 1000 credits gives
	/// 300; with VIP, VipHandler's extra for 300 is added before flooring.
	/// </summary>
	public decimal GetPeriodicAmount(bool includeVIP = true)
	{
		decimal amount = PackagesManager.GetCreditsAmountByIndex(CREDITS, 3) * 0.3m;
		if(includeVIP)
			return Math.Floor(amount + DefaultHandler<VipHandler>.Instance.GetAdditionalAmountByAmount((int)amount));
		else
			return Math.Floor(amount);
	}

	public float GetSubscriptionPrice()
	{
		return subscriptionPrice;
	}

	/// <summary>
	/// Treats the text as whole seconds since the Unix epoch; int.Parse throws on empty or
	/// non-numeric input.
	/// </summary>
	public static DateTime ConvertTimestampToUTC(string timestamp)
	{
		return ConvertTimestampToUTC(int.Parse(timestamp));
	}

	public static DateTime ConvertTimestampToUTC(int timestamp)
	{
		return new DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc).AddSeconds(timestamp);
	}

	/// <summary>
	/// Values below 10 get a leading zero: 5 gives "05", 12 gives "12".
	/// </summary>
	public static string FormatQuantity(int quantity)
	{
		if (quantity > 9)
		{
			return quantity.ToString();
		}
		else
		{
			return "0" + quantity;
		}
	}

    /// <summary>
    /// Messages go out only while logging is true, and then as errors.
    /// </summary>
    static void Log(object obj){
        if (logging)
            Debug.LogError(obj);
    }

}
