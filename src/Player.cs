/*
 * Keeps one player's profile (credits, experience, level, purchase and VIP figures, free-credit
 * totals and fraud flags) in memory and mirrors it to PlayerPrefs. Initialize runs Load, which
 * either reads the saved keys or builds a fresh profile, then rebuilds PlayerProperties and saves
 * at once through SaveState. Server responses enter through UpdateData, which uses
 * ProcessRemainingAttributes to decide whether the server's values replace the local ones. Credit
 * gains pass through AddCredits, which classifies each positive gain by searching the current
 * stack trace for type and method names, feeding per-source totals, a rolling daily figure, a
 * short debug log and an analytics event. Encode and GetDeviceProperties build the dictionaries
 * that describe the profile and device.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using MiniJSON;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Most fields are copied to and from PlayerPrefs key by key in Save and LoadFromLocal; the
/// SoftSaved attribute marks the smaller set that SoftSave writes by reflection.
/// </summary>
public class Player : ScriptableObject {

	/// <summary>
	/// PlayerPrefs key that ConvertVIPLevel sets to 1 once it has turned the purchase total into
	/// VIP points.
	/// </summary>
	const string converted_vip_level = "p_cvipl";

	/// <summary>
	/// Must run before any other member is used, since Load creates the PlayerProperties instance
	/// that SaveState, UpdateData, AddCredits and Encode all dereference.
	/// </summary>
	public void Initialize(){
		Load();
	}

	/// <summary>
	/// Balance just before the latest AddCredits call, reported as "Previous Balance" in the
	/// free-credits event; SetCredits does not update it.
	/// </summary>
	private decimal prevBalance;
	
	[SoftSaved("player_credits")]
	private decimal _credits;
	
	[SerializeField]
	[SoftSaved("player_experience")]
	private decimal _experience;

	public decimal credits {
		get {
			return _credits;
		}
	}
	
	public decimal experience {
		get { 
			return _experience; 
		} 
		set { 
			_experience = value; 
		}
	}

	public void SoftSave(){
		// DeclaredOnly limits the search to fields declared on Player itself, so only _credits,
		// _experience and level qualify here, and their keys are the same ones Save writes.
		List<FieldInfo> fields = GetType().GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance | BindingFlags.DeclaredOnly).Where(field => Attribute.IsDefined(field, typeof(SoftSaved))).ToList();
		foreach (var field in fields){
			// Only the first SoftSaved attribute on a field is used for its key.
			string keyName = (field.GetCustomAttributes(typeof(SoftSaved), true)[0] as SoftSaved).serializedName;
			Type fieldType = field.FieldType;
			// Strings, decimals and bools are stored as their ToString text, so a decimal such as
			// 1234.5 is written in the current culture's format and must be read back as a string.
			if (fieldType == typeof(string) || fieldType == typeof(decimal) ||
				fieldType == typeof(bool)){
				PlayerPrefs.SetString(keyName, field.GetValue(this).ToString());
			}else if (fieldType == typeof(int)){
				PlayerPrefs.SetInt(keyName, (int)field.GetValue(this));
			}else if (fieldType == typeof(float) || fieldType == typeof(float)){
				PlayerPrefs.SetFloat(keyName, (float)field.GetValue(this));
			}else{
				D.LogClientError("Can't Serialize property " + field.Name + " because type " + fieldType + " is not supported.");
			}
		}
		// One flush after all keys are set, so a crash mid-loop leaves the earlier on-disk state
		// rather than a partial write.
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Order matters: Save writes the core keys and flushes, then PlayerProperties saves its own
	/// keys, and the final flush covers whatever properties.Save wrote.
	/// </summary>
	public void SaveState() {
		Save();
		try {
			properties.Save();
		}
		catch (Exception e) {
			D.LogClientError("Player :: WARNING exception while saving player properties : " + e.ToString() + ", " + e.StackTrace);
		}
		PlayerPrefs.Save();
	}

	// Updates all values passed in the dictionary.
	public void UpdateData(System.Collections.IDictionary diff) {

		// A single space is the id CreateNewPlayer gives a new player, so the server id is
		// accepted only while that placeholder is still set and never replaces a real one.
		if(diff.Contains("id") && id == " ")
			id = diff["id"].ToString();

		if(diff.Contains("support"))
			support = diff["support"].ToString(); 

		if(diff.Contains("link_code"))
			linkCode = diff["link_code"].ToString();

		// bool.Parse accepts only "True" or "False" in any casing; other text throws out of
		// UpdateData before properties or the remaining attributes are processed.
		if(diff.Contains("hacker"))
		{
			bool isCurrHacker = bool.Parse(diff["hacker"].ToString());
			isHacker = isCurrHacker;
			// The type is set to the suspect label whenever the key is present, even when the
			// value is false and isHacker is cleared.
			HackerType = hacker_suspect;
		}

		// PlayerProperties takes the diff first, then the core attributes may be overwritten from
		// the server.
		properties.UpdateData(diff);
		ProcessRemainingAttributes(diff);
		// Save writes the core keys and the manager data but not PlayerProperties; only SaveState
		// also calls properties.Save.
		Save();
	}

	/// <summary>
	/// Replaces the balance outright, clamped at 0, without touching prevBalance, best balance or
	/// the free-credit tracking that AddCredits does.
	/// </summary>
	public void SetCredits(decimal amount) {
		_credits = Math.Max(0, amount);
		if (_credits < GetMinimumBet()) {
			TrackOOC();
		}
	}

	public void AddCredits(int amount) {
		AddCredits((decimal)amount);
	}

	/// <summary>
	/// Negative amounts are spends: they clamp the balance at 0 and may fire the out-of-credits
	/// event, then stop. Zero and positive amounts go on to the best-balance record, the challenge
	/// tracker and free-credit classification.
	/// </summary>
	public void AddCredits(decimal amount) {
		prevBalance = _credits;

		decimal newTotal = _credits + amount;
		// Example: a balance of 100 and an amount of -250 gives -150, stored as 0.
		_credits = Math.Max(0, newTotal);
		// Checked before the early return so that both spends and gains can report running below
		// the smallest playable bet.
		if (_credits < GetMinimumBet()) {
			TrackOOC();
		}

		// Only gains count toward best balance and free credits.
		if (amount < 0) {
			return;
		}

		properties.best_balance = Math.Max(properties.best_balance, _credits);
		ChallengeTracker.Instance.CreditBalance(_credits);

		AddFreeCredits(amount);
	}

	/// <summary>
	/// Classifies a gain by where it was called from, so the stack trace text drives every decision
	/// below.
	/// </summary>
	void AddFreeCredits(decimal amount) {
		Debug.LogWarning("CS:::Added Credits");
		string stackTrace = StackTraceUtility.ExtractStackTrace();
		// With no stack trace the gain cannot be attributed, so it is neither traced nor counted.
		if (string.IsNullOrEmpty(stackTrace)){
			return;
		}
		
		// Debug tracing runs before the exclusion list below, so gains from purchases, spins and
		// the other excluded callers still appear in the debug queue on company devices.
		if(AllowedDevices.CompanyDevice() && amount > 0)
		{
			TraceAddedCredits (amount, stackTrace);
		}
		
		// A gain whose stack mentions any name in invalidTrackPoints stops here and is never added
		// to the free totals or sent as a Free Credits event.
		foreach(string pointToRemove in invalidTrackPoints){
			if(stackTrace.Contains(pointToRemove)){
				return;
			}
		}

		string source = PickSourceForStack(stackTrace);
		AddToFreeCredits(amount, source);

		// Track!
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		parameters.Add("Previous Balance", Math.Max(0, prevBalance));
		parameters.Add("Amount Collected", amount);
		// DateTime.ToString uses the current culture, so the timestamp text varies with the device
		// locale.
		parameters.Add("timestamp", DateTime.UtcNow.ToString());
		parameters.Add("Source", source);

		parameters.Add("current_level", level);
		parameters.Add("vip_level", DefaultHandler<VipHandler>.Instance.GetVIPLevel());

		App.Tracker.track("Free Credits", parameters);
	}

	/// <summary>
	/// Substrings searched for in the stack trace; any match means the gain is not free credit (for
	/// example, one that passes through PurchasesHandler).
	/// </summary>
	private List<string> invalidTrackPoints = new List<string>() { "PurchasesHandler", "Reel", "ChainBonus", "DailyGoal", "GameEvent" };

	/// <summary>
	/// Most recent credit gains as display strings, capped at 10 by TraceAddedCredits;
	/// DebugTracedCreditGains hands out this same live queue.
	/// </summary>
	private Queue<string> tracedCreditsStrings = new Queue<string>();
	public Queue<string> DebugTracedCreditGains{
		get{ return tracedCreditsStrings; }
	}
	/// <summary>
	/// Overwritten on each TraceAddedCredits call; it only carries the label being built.
	/// </summary>
	private string translated = string.Empty;
	/// <summary>
	/// Labels are not exclusive: every matching name appends its text, and the color tag is the
	/// last match that sets one. Example: a stack containing both "PurchasesHandler" and "Reel"
	/// yields " Purchase Spin" with the Reel color.
	/// </summary>
	void TraceAddedCredits(decimal credits, string stack)
	{
		string color = "[ffffff]";

		translated = string.Empty;

		if (stack.Contains ("PurchasesHandler")) 
		{
			translated += " Purchase";
			color = "[00ff00]";
		}

		if (stack.Contains ("SalesHandler")) 
		{
			translated += " Sale";
			color = "[ffffaa]";
		}

		if (stack.Contains ("ChainBonus")) 
		{
			translated += " Chain/Pyramid Bonus";
		}

		if (stack.Contains ("VipHandler")) 
		{
			translated += " VIP Bonus";
			color = "[cc00ff]";
		}

		if (stack.Contains ("PharaohsIdolBonusReceipt")) 
		{
			translated += " Pharaohs Idol Bonus";
			color = "[ffff55]";
		}

		if (stack.Contains ("ScratchCard")) 
		{
			translated += " Scratch Card";
			color = "[5555cc]";
		}

		if (stack.Contains ("Reel")) 
		{
			translated += " Spin";
			color = "[aaaaaa]";
		}

		if (stack.Contains ("LoginBonusPopup")) 
		{
			translated += " Bonus Collect";
			color = "[cccc00]";
		}

		if (stack.Contains ("SecretGiftAnimation")) 
		{
			translated += " Secret Gift";
			color = "[0000ff]";
		}

		if (stack.Contains ("DailyGoal")) 
		{
			translated += " Daily Goal";
			color = "[00ccff]";
		}

		if (stack.Contains ("UIClub")) 
		{
			translated += " Clubs";
			color = "[0050cc]";
		}

		if (stack.Contains ("LevelupFrictionless")) 
		{
			translated += " Level Up";
			color = "[0000ff]";
		}

		if (stack.Contains ("VIPGiftPopup")) 
		{
			translated += " VIP Gift (Friday)";
			color = "[cc00ff]";
		}
		if (stack.Contains ("ConsolationAwardPopup")) 
		{
			translated += " VIP Gift (OOC Consolation)";
			color = "[cc00ff]";
		}

		if (stack.Contains ("GameOfTheWeek")) 
		{
			translated += " GameOfTheWeek";
		}

		if (stack.Contains ("Tournament")) 
		{
			translated += " Tournaments";
		}

		if (stack.Contains ("BYOCTourneyJackpot")) 
		{
			translated += " Jackpot";
			color = "[E4A80D]";
		}

		if (stack.Contains ("DoubleUpManager")) 
		{
			translated += " DoubleUp";
		}

		if (stack.Contains ("QueensFavorReward")) 
		{
			translated += " QueensFavor";
		}

		if (stack.Contains ("CashOutAward")) 
		{
			translated += " Server Award";
		}

		if( stack.Contains ("CreditsGainedFrictionless"))
		{
			translated += " (Frictionless) Tap";
		}

		if (stack.Contains ("OnCollectJackpot")) 
		{
			translated += " Seasonal Sale Jackpot";
		}

		if (stack.Contains ("FastFortuneSuccess")) 
		{
			translated += " Fast Fortune Collect";
		}

		if (stack.Contains ("AmbassadorManager")) 
		{
			translated += " Ambassador Program Reward";
		}

		if(stack.Contains("RatingsFlow"))
		{
			translated += " Leave Feedback Award";
		}

		if (stack.Contains ("NewPlayerGiftsManager")) 
		{
			translated += " New Gift Donnor Reward";
		}

		if (stack.Contains ("collectDonations")) 
		{
			translated += " Donations";
		}

		// No name matched, so the entry is labelled " UNTRACKED?" with its own color; the full
		// stack is logged only in the editor.
		if (String.IsNullOrEmpty (translated)) 
		{
			if (Application.isEditor)
			{
				Debug.LogError("Unknown stack trace for credit add trace. (Non-Blocker) " + stack);
			}
			translated = " UNTRACKED?";
			color = "[ff0000]";
		}
			
		// Builds color tag, "+ ", amount, " :", labels and the closing "[-]"; "#,##0" rounds to
		// whole credits with group separators, so 12345.6 shows as "12,346" under a culture whose
		// separator is a comma.
		tracedCreditsStrings.Enqueue (color + "+ " + credits.ToString ("#,##0") + " :" + translated + "[-]");

		// Keeps only the newest 10 entries by dropping the oldest once the eleventh arrives.
		if (tracedCreditsStrings.Count > 10) 
		{
			tracedCreditsStrings.Dequeue();
		}
	}
	
	void TrackOOC() {
		App.Tracker.track(Events.OUT_OF_CREDITS);
	}
	
	
	/// <summary>
	/// First match wins, so the order of checks decides overlaps: a stack with
	/// "ClubsWelcomeBonusCollect" and "UIClub" returns "ClubsWelcomeBonus", and
	/// "CreditsGainedFrictionless" matches "CreditsGained". Anything unmatched is "Unknown".
	/// </summary>
	static string PickSourceForStack(string stackTrace) {
		if (stackTrace.Contains("ClubsWelcomeBonusCollect")) {
			return "ClubsWelcomeBonus";
		}
		if (stackTrace.Contains("ClubsYesterdayMilestoneCollect")) {
			return "ClubsYesterdayMilestoneReward";
		}
		if (stackTrace.Contains("collectClubRankBonus")) {
			return "ClubsRankReward";
		}
		if (stackTrace.Contains("ClubsTodayMilestoneCollect")) {
			return "ClubsTodayMilestoneReward";
		}
		if (stackTrace.Contains("collectClubMvpBonus")) {
			return "ClubsMVPReward";
		}
		// Checked before the broader "UIClub" test below and long before "Levelup", so these
		// specific reward names are not swallowed by the general labels.
		if (stackTrace.Contains("VipFridayGift")) {
			return "FridayGift";
		}
		if (stackTrace.Contains("UIClub")) {
			return "ClubsReward";
		}
		if(stackTrace.Contains("collectDonations"))
		{
			return "DonationReceived";
		}
		if (stackTrace.Contains("SecretGift")) {
			return "SecretGift";
		}
		if (stackTrace.Contains("CreditsGained")) {
			return "TapTapMinigame";
		}
		if (stackTrace.Contains("DoubleUpManager")) {
			return "DoubleUp";
		}
		if (stackTrace.Contains("ScratchCard")) {
			return "ScratchCard";
		}
		if (stackTrace.Contains("Easter")) {
			return "EasterSale";
		}
		if (stackTrace.Contains("QueensFavor")) {
			return "HousePrize";
		}
		if (stackTrace.Contains("Treasure")) {
			return "DailyTreasure";
		}
		if (stackTrace.Contains("TournamentClaimPanel") || stackTrace.Contains("UIBYOCTournamentHandler")) {
			return "TournamentReward";
		}
		if (stackTrace.Contains("Levelup")) {
			return "LevelUpReward";
		}
		if (stackTrace.Contains("BonusWheel")) {
			return "BonusWheel";
		}
		if (stackTrace.Contains("LoginBonusPopup")) {
			return "BonusCollect";
		}
		if (stackTrace.Contains("RatingsFlow")) {
			return "RatingFeedback";
		}
		if (stackTrace.Contains("ServerHandler")) {
			return "Award";
		}
		if (stackTrace.Contains("ConsolationAward")) {
			return "ConsolationAward";
		}
		if (stackTrace.Contains("FastFortune")) {
			return "FastFortune";
		}
		if (stackTrace.Contains("AmbassadorManager")) {
			return "Ambassador Program";
		}
		if (stackTrace.Contains("BYOCTourneyJackpot")) {
			return "TournamentJackpotReward";
		}
		if (stackTrace.Contains("NewPlayerGiftsManager")) {
			return "NewGiftDonorReward";
		}
		return "Unknown";
	}

	/// <summary>
	/// Every source adds to the lifetime total and the daily window; only the sources listed in the
	/// switch also have their own total, and the rest (such as "Unknown") are counted in the
	/// lifetime total alone.
	/// </summary>
	void AddToFreeCredits(decimal amount, string source) {
		totalFreeCreditsCollected += amount;

		// Rolls the window once at least a full day has passed since it opened: the finished day's
		// sum moves to previous, the new day starts with this amount, and the window reopens now.
		// Within the day, amounts simply accumulate.
		if ((DateTime.UtcNow - last_free_credits).TotalDays >= 1) {
			last_free_credits = DateTime.UtcNow;
			previous_average_free_daily_credits = average_free_daily_credits;
			average_free_daily_credits = amount;
		}
		else {
			average_free_daily_credits += amount;
		}

		switch (source) {
			case "BonusWheel":     
				total_bonus_wheel += amount;
				break;
			case "BonusCollect":   
				total_bonus_collect += amount;
				break;
			case "DailyTreasure":   
				total_treasure += amount;
				break;
			case "SecretGift":     
				total_secret_gift += amount;
				break;
			case "ClubsReward":    
				total_clubs += amount;
				break;
			case "LevelUpReward":  
				total_level_up += amount;
				break;
			// Tournament rewards and tournament jackpots share one total.
			case "TournamentReward":
			case "TournamentJackpotReward":
				total_tournaments += amount;
				break;
			case "RatingFeedback": 
				total_rating_flow += amount;
				break;
			case "Award":          
				total_awards += amount;
				break;
			case "DailyGoals":     
				total_daily_goals += amount;
				break;
		}
	}

	/// <summary>
	/// With no bets configured the floor is 25; otherwise it is the current machine's play price
	/// for the bet at index 0.
	/// </summary>
	public decimal GetMinimumBet() {
		if (Economy.getBetCount() < 1) {
			return 25;
		}
		return MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.PlayPriceForBetLevel(Economy.getBet(0));
	}

	/// <summary>
	/// Rebuilt by CreateCustomProperties on every Load and HardReset, replacing any instance held
	/// before.
	/// </summary>
	[SerializeField]
    private PlayerProperties properties;

	public string id;
	public string uuid;
	public string support;

	public DateTime created_at;
	public DateTime last_daily_credits = DateTime.MinValue;
	/// <summary>
	/// Defaults to 172800 seconds (48 hours) before now, the same offset CreateNewPlayer and
	/// LoadFromLocal use.
	/// </summary>
	public DateTime last_purchase = DateTime.UtcNow.AddSeconds(-172800);
	public string playerBucket;
	public int clientCreated;
	[SoftSaved("player_level")]
	public int level;
	public int last_daily_amount;
	public int levelGift;
	public int no_ads;

	[SerializeField]
	private int lifetimePlays;

	public int bonuses_collected;
	public string linkCode;
	public string max_item_purchased = " ";
	public string last_item_purchased = " ";

    /// <summary>
    /// Start of the current free-credits day window used by AddToFreeCredits.
    /// </summary>
    DateTime last_free_credits = DateTime.UtcNow;

	/// <summary>
	/// Its value decides in Load whether a saved profile exists: 1 or more means load, anything
	/// else creates a new player.
	/// </summary>
	string key_created = "player_client_created";
	string email;
	Dictionary<string, string> network_promo;

	public Dictionary<string, decimal> playerStats = new Dictionary<string, decimal>();
	public float total_purchased;
	int num_purchase;
	public bool isNew = true;
	bool samePurchases = true;
	/// <summary>
	/// Defaults to the old economy version, so a profile saved without a "vip_econ" key is
	/// converted to the current one when loaded.
	/// </summary>
	int vip_econ = VipEconomy.OLD_ECON_VERSION;
	public int totalRevenue;
	float transactionsAverageAmount;
	decimal totalFreeCreditsCollected;
	public decimal total_bonus_wheel;
	public decimal total_bonus_collect;
	public decimal total_treasure;
	public decimal total_secret_gift;
	public decimal total_clubs;
	public decimal total_level_up;
	public decimal total_tournaments;
	public decimal total_rating_flow;
	public decimal total_awards;
	public decimal total_daily_goals;
	/// <summary>
	/// Sum of free credits in the last completed day window; with average_free_daily_credits it
	/// feeds AverageDailyFreeCredits.
	/// </summary>
	decimal previous_average_free_daily_credits;
	decimal average_free_daily_credits;
	float lastPurchasePrice;
	bool receivedHDAward;
	int vipPoints;
	public TimeSpan TimeSinceLastLogin = new TimeSpan();
	public DateTime lastLoad;
	int adsCount;
	bool isHacker;
	/// <summary>
	/// Current fraud label; the three public strings below are the labels UpdateData and
	/// GetDeviceProperties assign.
	/// </summary>
	string hackerType = "Unknown";
	public string hacker_purchase = "Purchase Fraud";
	public string hacker_time_traveler = "Time Traveler";
	public string hacker_suspect = "Suspect";

	#region Save
	/// <summary>
	/// Builds the profile dictionary; PlayerProperties then adds its own entries to the same
	/// dictionary through the ref argument.
	/// </summary>
	public Dictionary<string, object> Encode() {
		var data = new Dictionary<string, object>();

		data.Add("level", level);
		// The "0" format writes experience as a whole number, so fractional experience is rounded
		// in this copy.
		data.Add("experience_bind", experience.ToString("0"));
		data.Add("credits", credits);
		data.Add("no_ads", no_ads);
		data.Add("total_purchase", TotalPurchase.ToString());
		data.Add("lifetime_plays", lifetimePlays);
		data.Add("level_gift", levelGift);
		data.Add("google_ad_id", DeviceIdPlugin.GetGoogleAdId());
		data.Add("client_version", DeviceIdPlugin.GetClientVersion());
		// Country is included only when the plugin reports a non-empty value.
		if (DeviceIdPlugin.GetCountry() != string.Empty) {
			data.Add("country", DeviceIdPlugin.GetCountry());
		}
		data.Add("email", Email);
		data.Add("last_daily_credits", last_daily_credits);
		data.Add("vip_points", vipPoints);
		// Only the presence of the local key is checked; its value is not read.
		if(PlayerPrefs.HasKey("player_got_free_item"))
		{
			data.Add("free_item",1);
		}
		data.Add("vip_econ",vip_econ);

		properties.Encode(ref data);

		return data;
	}

	/// <summary>
	/// Besides building the dictionary, this sets the fraud flag in memory when the device reports
	/// time travel; that change reaches PlayerPrefs only at the next Save.
	/// </summary>
	public object GetDeviceProperties() {
		// This local dictionary hides the properties field for the rest of the method.
		var properties = new Dictionary<string, object>() {
			{"mac", DeviceProperties.MacAddress},
			{"model", DeviceProperties.DeviceModel},
			{"os", DeviceProperties.OSVersion},
			{"language", DeviceProperties.LanguageCode},
			{"platform", DeviceProperties.Platform},
			{"idfa", DeviceProperties.Idfa},
			{"timetraveler", DeviceProperties.timeTraveler},
			{"client_version", DeviceIdPlugin.GetClientVersion()}
		};

		if(DeviceProperties.timeTraveler)
		{
			isHacker = true;
			hackerType = hacker_time_traveler;
		}

		string notificationToken = DeviceProperties.notificationToken;
		// The token entry is left out entirely when it is empty.
		if (!string.IsNullOrEmpty(notificationToken) ) {
			properties.Add("notification_token", notificationToken);
		}

		return properties;
	}

    private string createNewUserId() {
        return DeviceIdPlugin.GetDeviceId();
    }
	#endregion

	#region Load
	/// <summary>
	/// Parses the credits from the previously saved value.
	/// </summary>
	/// <returns>The credits.</returns>
	decimal ParseCredits() {
		// The credits are read as a string first; an empty or unparsable string, as when the key
		// is missing or holds an int, throws, and the int value is read instead, 0 if absent.
		decimal parsedCredits = 0;
		try {
			parsedCredits = decimal.Parse(PlayerPrefs.GetString("player_credits"));
		} catch (Exception) {
			parsedCredits = decimal.Parse(PlayerPrefs.GetInt("player_credits", 0).ToString());
		}
		return parsedCredits;
	}
	decimal ParseExperience() {
		// Same string-then-int fallback as ParseCredits, applied to the experience key.
		decimal parsedExperience = 0;
		try {
			parsedExperience = decimal.Parse(PlayerPrefs.GetString("player_experience"));
		} catch (Exception) {
			parsedExperience = decimal.Parse(PlayerPrefs.GetInt("player_experience", 0).ToString());
		}
		return parsedExperience;
	}
	
	string ParseUUID()
	{
		return PlayerPrefs.GetString("player_uuid");
	}
	
	/// <summary>
	/// Replaces playerStats with a new dictionary, then parses each stored value's text as a
	/// decimal; a value that does not parse throws out of the load.
	/// </summary>
	void ParsePlayerStats(IDictionary definition) {
		playerStats = new Dictionary<string, decimal>();
		var dic = definition as Dictionary<string, object>;
		foreach(KeyValuePair<string,object> entry in dic)
		{
			playerStats.Add(entry.Key, decimal.Parse(entry.Value.ToString()));
		}
	}

	/// <summary>
	/// A null input leaves network_promo as it was; otherwise it is rebuilt with each value's text.
	/// </summary>
	void ParseNetworkPromo(IDictionary objects) {
		if (objects == null) {
			return;
		}
		network_promo = new Dictionary<string,string>();
		Dictionary<string,object> dict = objects as Dictionary<string,object>;
		foreach(KeyValuePair<string,object> entry in dict) {
			network_promo.Add(entry.Key, entry.Value.ToString());
		}
	}

	/// <summary>
	/// isPlayerNew is true only when no profile was saved, and it tells PlayerProperties to start
	/// fresh as well.
	/// </summary>
	void Load() {
		bool isPlayerNew = false;
		int client = PlayerPrefs.GetInt(key_created, 0);
		if (client >= 1) {
			LoadFromLocal();
		} else {
			CreateNewPlayer();
			LoginManager.firstSession = true;
			isPlayerNew = true;
		}
		CreateCustomProperties(isPlayerNew);
		
		/* 	
		 * 	The only reason for saving upon load is that we want to keep old system data (from previous sessions, e.g. presave data)
		 * 	and any new data it has to. Even though we're only loading here, so no harm. 
		 */
		SaveState();
	}


	/// <summary>
	/// The checks run in a fixed order and the first that applies wins: no "level" means nothing is
	/// taken; an explicit override flag, then the one-shot forceUpdateFromServer, then
	/// ShouldTakeServerData decide whether TrustServerData runs.
	/// </summary>
	void ProcessRemainingAttributes(System.Collections.IDictionary diff) {
		if (!diff.Contains("level")) {
			// No user data response.
			return;
		}
		
		if (diff.Contains("override_user_data") && bool.Parse (diff["override_user_data"].ToString ())) {
			TrustServerData(diff);
			return;
		}

		if(forceUpdateFromServer)
		{
			// Cleared before trusting so the forced takeover happens once only.
			forceUpdateFromServer = false;
			TrustServerData(diff);
			return;
		}

		if (ShouldTakeServerData(ref diff)) {
			TrustServerData(diff);
			return;
		}

	}

	/// <summary>
	/// Server data wins if any one figure is ahead of the local one. Example: local level 12
	/// against server level 10 still returns true if the server's experience, VIP points or total
	/// purchase is higher.
	/// </summary>
	bool ShouldTakeServerData(ref System.Collections.IDictionary _diff) {
		if (_diff.Contains("level")) {
			int level2 = int.Parse(_diff["level"].ToString());
			if (this.level < level2) {
				return true;
			}
		}

		if (_diff.Contains("experience_bind")) {
			decimal experience2 = decimal.Parse(_diff["experience_bind"].ToString());
			if (experience < experience2) {
				return true;
			}
		}

		if (_diff.Contains("vip_points"))
		{
			int vipPoints2 = int.Parse(_diff["vip_points"].ToString());
			if(this.vipPoints < vipPoints2){
				return true;
			}
		}

		if (_diff.Contains("total_purchase")) {
			float totalPurchase2 = float.Parse(_diff["total_purchase"].ToString());
			if (total_purchased < totalPurchase2) {
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Level and credits take the server's values outright, and experience becomes 0 when the key
	/// is missing. Total purchase and lifetime plays are raised only, VIP points take the larger
	/// value, and "no_ads" is accepted only above 1.
	/// </summary>
	void TrustServerData(System.Collections.IDictionary diff) {
		if(diff["level"] != null) {
			this.level = int.Parse(diff["level"].ToString());
		}
		// Runs even without a level key so Economy matches whatever level the profile now holds.
		Economy.setLevel(this.level);
		
		if(diff["credits"] != null) {
			// NumberStyles.Any allows currency symbols, group separators and exponents in the
			// server's credits text, read in the current culture.
			this._credits = decimal.Parse(diff["credits"].ToString(), System.Globalization.NumberStyles.Any);
		}
		decimal experience = 0;
		if (diff.Contains("experience_bind")) {
			experience = decimal.Parse(diff["experience_bind"].ToString(), System.Globalization.NumberStyles.Any);
		}

		this.experience = experience;
		
		if(diff["total_purchase"] != null) {
			float parsedTotalPurchase = float.Parse(diff["total_purchase"].ToString());
			//only trust server data if it's greater than the local data
			if (parsedTotalPurchase > this.TotalPurchase)
				this.TotalPurchase = parsedTotalPurchase;
		}
		
		int parsedLifetimePlays = (diff.Contains("lifetime_plays")) ? 
									int.Parse(diff["lifetime_plays"].ToString()) : 
									0;
		if(parsedLifetimePlays > this.lifetimePlays){
			this.lifetimePlays = parsedLifetimePlays;
		}

		if(diff.Contains("free_item")){
			PlayerPrefs.SetInt("player_got_free_item",1);
		}

		if(diff.Contains("no_ads"))
		{
			int pNo_ads = int.Parse(diff["no_ads"].ToString());
			if(pNo_ads > 1)
			{
				no_ads = pNo_ads;
			}
		}
		
		if(diff.Contains("same_purchases")) {
			samePurchases = bool.Parse(diff["same_purchases"].ToString ());
		}
		
		if (diff.Contains ("vip_points")) {
			vipPoints = Mathf.Max(int.Parse (diff["vip_points"].ToString ()), vipPoints);
		}

		if (diff.Contains ("vip_econ")) {
			vip_econ = int.Parse (diff["vip_econ"].ToString ());
		}
			

		// An incoming economy version other than the current one converts the VIP points before
		// the rest is saved.
		if(vip_econ != VipEconomy.CURRENT_ECON_VERSION) {
			ConvertVIPVersion(vip_econ, VipEconomy.CURRENT_ECON_VERSION);
		}

		properties.Update(diff);
		// SaveState also writes PlayerProperties, then the notification tells listeners the local
		// profile has been replaced.
		SaveState();
		NotificationCenter.DefaultCenter.PostNotification(null, "TrustingServerData");			
	}
	
	/// <summary>
	/// Resets every field to new-player defaults but keeps the current id, then recreates
	/// PlayerProperties as new; nothing is saved here.
	/// </summary>
	public void HardReset()
	{
		CreateNewPlayer(id);
		CreateCustomProperties(true);
	}
	
	/// <summary>
	/// The default id of a single space is the placeholder that UpdateData later replaces with the
	/// server id.
	/// </summary>
	void CreateNewPlayer(string id = " ") {
		this.id = id;
        Economy.setLevel(1);
        uuid = createNewUserId();
		support = "00-00-00";
		_credits = Convert.ToInt64(Economy.initialCredits);
		experience = 0;
		created_at = DateTime.UtcNow;
		// Unity's integer Range excludes the upper bound, so 1 to 10 is drawn and 1 to 5 gives
		// "A": an even split between the two buckets.
		playerBucket = UnityEngine.Random.Range (1, 11) < 6 ? "A" : "B";
		last_daily_credits = DateTime.MinValue;
		last_daily_amount = 0;
		clientCreated = 1;
		level = 1;
		// 2 is the default that LoadFromLocal also uses; TrustServerData accepts server values
		// only above 1.
		no_ads = 2;
		lifetimePlays = 0;
		bonuses_collected = 0;
		linkCode = "000000";
		email = string.Empty;
		previous_average_free_daily_credits = new decimal();
		average_free_daily_credits = new decimal();
		last_free_credits = DateTime.UtcNow;
		totalFreeCreditsCollected = new decimal();

		total_bonus_wheel = new decimal();
		total_bonus_collect = new decimal();
		total_treasure = new decimal();
		total_secret_gift = new decimal();
		total_clubs = new decimal();
		total_level_up = new decimal();
		total_tournaments = new decimal();
		total_rating_flow = new decimal();
		total_awards = new decimal();
		total_daily_goals = new decimal();

		last_purchase = DateTime.UtcNow.AddSeconds(-172800);
		max_item_purchased = " ";
		last_item_purchased = " ";
		total_purchased = 0;
		num_purchase = 0;
		lastPurchasePrice = 0f;
		transactionsAverageAmount = 0f;
		playerStats = new Dictionary<string, decimal>();
		levelGift = 0;
		samePurchases = true;
		vipPoints = 0;
		vip_econ = VipEconomy.CURRENT_ECON_VERSION;
		isNew = true;
		network_promo = new Dictionary<string,string>();
		lastLoad = DateTime.UtcNow;
		adsCount = 0;
		isHacker = false;
		hackerType = "Unknown";
	}


	void CreateCustomProperties(bool isPlayerNew) {
		properties = new PlayerProperties(isPlayerNew);
	}

	/// <summary>
	/// A date saved with the current culture's ToString; one that no longer parses, as after a change
	/// of culture, reads as the fallback, the value stored when there is none.
	/// </summary>
	public static DateTime ParseSavedDate(string key, DateTime fallback) {
		DateTime date;
		return DateTime.TryParse(PlayerPrefs.GetString(key), out date) ? date : fallback;
	}

	/// <summary>
	/// A decimal saved with the current culture's ToString. It is read as an invariant number first,
	/// so a value saved with a decimal point still reads after a change of culture, then with the
	/// current culture; one that reads neither way, or a missing key, counts as 0.
	/// </summary>
	public static decimal ParseSavedDecimal(string key) {
		string stored = PlayerPrefs.GetString(key);
		decimal value;
		if (!decimal.TryParse(stored, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out value))
			decimal.TryParse(stored, NumberStyles.Number, CultureInfo.CurrentCulture, out value);
		return value;
	}

	/// <summary>
	/// Reads the profile back from PlayerPrefs. Several keys have no default, so their parse throws
	/// if the key is missing; a saved date that does not parse, as after a change of culture, reads
	/// as a new player's.
	/// </summary>
	void LoadFromLocal() {
		id = PlayerPrefs.GetString("player_id");
		// Keys read with no default, such as the id, uuid, level and the item names, fall back to
		// PlayerPrefs' own empty string or 0.
		uuid = ParseUUID();
		support = PlayerPrefs.GetString("player_support", "00-00-00");
		_credits = ParseCredits();
		experience = ParseExperience();
		// Dates go through ParseSavedDate because Save writes them with the culture-dependent
		// DateTime.ToString.
		created_at = ParseSavedDate("player_created_at", DateTime.UtcNow);
		// A missing bucket is re-rolled with the same even split as a new player, and Save then
		// stores it.
		playerBucket = PlayerPrefs.GetString("player_bucket", UnityEngine.Random.Range (1, 11) < 6 ? "A" : "B");
		last_daily_credits = ParseSavedDate("player_last_daily_credits", DateTime.MinValue);
		clientCreated = PlayerPrefs.GetInt("player_client_created");
		level = PlayerPrefs.GetInt("player_level");
		no_ads = PlayerPrefs.GetInt("player_no_ads", 2);
		lifetimePlays = PlayerPrefs.GetInt("player_lifetime_plays", 0);
		bonuses_collected = PlayerPrefs.GetInt("player_bonuses_collected", 0);
		last_daily_amount = PlayerPrefs.GetInt("player_last_daily_amount", 0);
		linkCode = PlayerPrefs.GetString("player_link_code", "000000");
		email = PlayerPrefs.GetString("player_email", string.Empty);
		// These totals are read with the current culture and NumberStyles.Any, matching the
		// decimal ToString text that Save writes.
		average_free_daily_credits = decimal.Parse(PlayerPrefs.GetString("player_average_free_daily_credits", "0"), NumberStyles.Any);
		previous_average_free_daily_credits = decimal.Parse(PlayerPrefs.GetString("player_previous_average_free_daily_credits", "0"), NumberStyles.Any);
		last_free_credits = ParseSavedDate("player_last_free_credits", DateTime.UtcNow);
		totalFreeCreditsCollected = decimal.Parse(PlayerPrefs.GetString("player_total_free_credits_collected", "0"), NumberStyles.Any);
		total_bonus_wheel = decimal.Parse(PlayerPrefs.GetString("player_total_bonus_wheel", "0"), NumberStyles.Any);
		total_bonus_collect = decimal.Parse(PlayerPrefs.GetString("player_total_bonus_collect", "0"), NumberStyles.Any);
		total_treasure = decimal.Parse(PlayerPrefs.GetString("player_total_treasure", "0"), NumberStyles.Any);
		total_secret_gift = decimal.Parse(PlayerPrefs.GetString("player_total_secret_gift", "0"), NumberStyles.Any);
		total_clubs = decimal.Parse(PlayerPrefs.GetString("player_total_clubs", "0"), NumberStyles.Any);
		total_level_up = decimal.Parse(PlayerPrefs.GetString("player_total_level_up", "0"), NumberStyles.Any);
		total_tournaments = decimal.Parse(PlayerPrefs.GetString("player_total_tournaments", "0"), NumberStyles.Any);
		total_rating_flow = decimal.Parse(PlayerPrefs.GetString("player_total_rating_flow", "0"), NumberStyles.Any);
		total_awards = decimal.Parse(PlayerPrefs.GetString("player_total_awards", "0"), NumberStyles.Any);
		total_daily_goals = decimal.Parse(PlayerPrefs.GetString("player_total_daily_goals", "0"), NumberStyles.Any);
		last_purchase = ParseSavedDate("player_last_purchase", DateTime.UtcNow.AddSeconds(-172800));
		max_item_purchased = PlayerPrefs.GetString("player_max_item_purchased");
		last_item_purchased = PlayerPrefs.GetString("player_last_item_purchased");

		total_purchased = PlayerPrefs.GetFloat("player_total_purchased", 0);
		num_purchase = PlayerPrefs.GetInt("player_num_purchase", 0);
		lastPurchasePrice = PlayerPrefs.GetFloat("player_last_purchase_price", 0f);

		transactionsAverageAmount = PlayerPrefs.GetFloat("player_transactions_average_amount", 0f);
		
		// The stats JSON has no default, so a missing key passes a null result on to
		// ParsePlayerStats.
		var deserialized = MiniJSON.Json.Deserialize(PlayerPrefs.GetString("player_stats")) as IDictionary;
		ParsePlayerStats(deserialized);

		deserialized = MiniJSON.Json.Deserialize (PlayerPrefs.GetString ("player_network_promo", "{}")) as IDictionary;
		ParseNetworkPromo(deserialized);

		levelGift = PlayerPrefs.GetInt("player_levelGift");

		
		vipPoints = PlayerPrefs.GetInt("player_vip_points", 0);
		vip_econ = PlayerPrefs.GetInt("vip_econ", VipEconomy.OLD_ECON_VERSION);

		// bool.Parse reads the "True"/"False" text that Save writes from bool.ToString.
		samePurchases = bool.Parse(PlayerPrefs.GetString("player_same_purchases", "true"));
		lastLoad = ParseSavedDate("player_last_login", DateTime.UtcNow);
		// Must be computed before the line below overwrites "player_last_login" with now;
		// reversed, the gap would always be about zero.
		TimeSinceLastLogin = DateTime.UtcNow.Subtract(lastLoad);
		SlotsRNGGod.setReturningUser(TimeSinceLastLogin);
		
		// here we store the last time the user was online
		PlayerPrefs.SetString("player_last_login", DateTime.UtcNow.ToString());

		// Session and engagement setup is skipped while the first-time experience is running, and
		// engagement loads only when either game setting is something other than CORE.
		if (!SlotsRNGGod.isInFTUX)
		{
			SlotsRNGGod.setPlayerSession();
			if(SlotsApp.game != GlobalGameNames.GameNames.CORE || SlotsApp.umbrellaGame != UmbrellaGames.GameNames.CORE)
			{
				SlotsRNGGod.loadPlayerEngagement();
			}
		}

		SlotsRNGGod.loadLuckyDay();
		SlotsRNGGod.checkNewAppVersion();

		adsCount = PlayerPrefs.GetInt("player_adsCount",0);
		isHacker = bool.Parse(PlayerPrefs.GetString("player_is_hacker", "False"));
		
		hackerType = PlayerPrefs.GetString("player_hacker_type", "Unknown");

		// Runs after level is read so Economy matches the loaded level.
		Economy.setLevel(level);

		// Runs last, once vipPoints and vip_econ have both been read, so the conversion starts
		// from the saved points.
		if (vip_econ != VipEconomy.CURRENT_ECON_VERSION) {
			ConvertVIPVersion(vip_econ, VipEconomy.CURRENT_ECON_VERSION);
		}
	}
	#endregion

	#region Persistence
	/// <summary>
	/// Dates and decimals are written as culture-dependent ToString text, and the two dictionaries
	/// as MiniJSON text; LoadFromLocal reads each key back with the matching parser.
	/// </summary>
	void Save() {
		PlayerPrefs.SetString("player_id", id);
		PlayerPrefs.SetString("player_uuid", uuid);
		PlayerPrefs.SetString("player_support", support);
		PlayerPrefs.SetString("player_credits", credits.ToString());
		PlayerPrefs.SetString("player_experience", experience.ToString());
		PlayerPrefs.SetString("player_created_at", created_at.ToString());
		PlayerPrefs.SetString("player_bucket", this.playerBucket);
		PlayerPrefs.SetString("player_last_daily_credits", last_daily_credits.ToString());
		PlayerPrefs.SetString("player_link_code", linkCode);
		PlayerPrefs.SetString("player_email", email);
		PlayerPrefs.SetInt("player_client_created", clientCreated);
		PlayerPrefs.SetInt("player_level", level);
		PlayerPrefs.SetInt("player_no_ads", no_ads);
		PlayerPrefs.SetInt("player_lifetime_plays", lifetimePlays);
		PlayerPrefs.SetInt("player_bonuses_collected", bonuses_collected);
		PlayerPrefs.SetInt("player_last_daily_amount", last_daily_amount);
		PlayerPrefs.SetString("player_total_free_credits_collected", totalFreeCreditsCollected.ToString());

		PlayerPrefs.SetString("player_last_purchase", last_purchase.ToString());
		PlayerPrefs.SetString("player_max_item_purchased", max_item_purchased);
		PlayerPrefs.SetString("player_last_item_purchased", last_item_purchased);
		PlayerPrefs.SetFloat("player_total_purchased", total_purchased);
		PlayerPrefs.SetInt("player_num_purchase", num_purchase);
		PlayerPrefs.SetFloat("player_last_purchase_price", lastPurchasePrice);

		PlayerPrefs.SetFloat("player_transactions_average_amount", transactionsAverageAmount);
		
		string statsAsJson = MiniJSON.Json.Serialize(playerStats);
		PlayerPrefs.SetString("player_stats", statsAsJson);
		PlayerPrefs.SetInt("player_levelGift", levelGift);
		PlayerPrefs.SetString("player_same_purchases", samePurchases.ToString());
		
		string networkPromoAsJson = MiniJSON.Json.Serialize(network_promo);
		PlayerPrefs.SetString("player_network_promo", networkPromoAsJson);

		PlayerPrefs.SetInt("player_vip_points", vipPoints);
		PlayerPrefs.SetInt("vip_econ", vip_econ);

		PlayerPrefs.SetString("player_average_free_daily_credits", average_free_daily_credits.ToString());
		PlayerPrefs.SetString("player_previous_average_free_daily_credits", previous_average_free_daily_credits.ToString());
		PlayerPrefs.SetString("player_last_free_credits", last_free_credits.ToString());
		PlayerPrefs.SetString("player_total_bonus_wheel", total_bonus_wheel.ToString());
		PlayerPrefs.SetString("player_total_bonus_collect", total_bonus_collect.ToString());
		PlayerPrefs.SetString("player_total_treasure", total_treasure.ToString());
		PlayerPrefs.SetString("player_total_secret_gift", total_secret_gift.ToString());
		PlayerPrefs.SetString("player_total_clubs", total_clubs.ToString());
		PlayerPrefs.SetString("player_total_level_up", total_level_up.ToString());
		PlayerPrefs.SetString("player_total_tournaments", total_tournaments.ToString());
		PlayerPrefs.SetString("player_total_rating_flow", total_rating_flow.ToString());
		PlayerPrefs.SetString("player_total_awards", total_awards.ToString());
		PlayerPrefs.SetString("player_total_daily_goals", total_daily_goals.ToString());

		PlayerPrefs.SetString("player_is_hacker", isHacker.ToString());
		PlayerPrefs.SetString("player_hacker_type", hackerType.ToString());
		PlayerPrefs.SetInt("player_adsCount", adsCount);
		// The flush covers only the keys above; the manager stores after it run on their own, and
		// only those that currently exist are called.
		PlayerPrefs.Save();

		CurrencyMode.storeData();
		if (BYOCTournamentManager.Instance != null) BYOCTournamentManager.Instance.storeData();
		if (GameEventsManager.Instance != null) GameEventsManager.Instance.storeData();
		if (ChallengeTracker.Instance != null) ChallengeTracker.Instance.storeData();
	}
	#endregion Persistence

	#region Accessors

	public int LifetimePlays {
		get {
			return lifetimePlays;
		}
		set {
			lifetimePlays = value;
		}
	}

	public string MaxItemPurchased {
		get {
			return max_item_purchased;
		}
		set {
			max_item_purchased = value;
		}
	}

	public string LastItemPurchased {
		get {
			return last_item_purchased;
		}
		set {
			last_item_purchased = value;
		}
	}

	public float TotalPurchase {
		get {
			return total_purchased;
		}
		set {
			total_purchased = value;
		}
	}

	public int NumPurchase {
		get {
			return num_purchase;
		}
		set {
			num_purchase = value;
		}
	}

	public int TotalRevenue {
		get {
			return totalRevenue;
		}
		set {
			totalRevenue = value;
		}
	}

	public float TransactionsAverageAmount {
		get {
			return transactionsAverageAmount;
		}
		set {
			transactionsAverageAmount = value;
		}
	}

	public decimal TotalFreeCreditsCollected {
		get {
			return totalFreeCreditsCollected;
		}
		set {
			totalFreeCreditsCollected = value;
		}
	}

	/// <summary>
	/// Mean of the last completed day and the current one. Example: 3000 yesterday and 1000 so far
	/// today gives 2000.
	/// </summary>
	public decimal AverageDailyFreeCredits {
		get {
			return (previous_average_free_daily_credits + average_free_daily_credits) / 2;
		}
	}

	public float LastPurchasePrice {
		get { 
			return lastPurchasePrice;
		}
		set {
			lastPurchasePrice = value;
		}
	}

	public Dictionary<string, decimal> PLAYER_STATS{
		get { 
			return playerStats; 
		} 
		set { 
			playerStats = value; 
		}
	}

	/// <summary>
	/// Created on first read if still null, so callers always get a dictionary.
	/// </summary>
	public Dictionary<string, string> networkPromo {
		get {
			if (network_promo == null) {
				network_promo = new Dictionary<string,string>();
			}
			return network_promo;
		}
	}

	/// <summary>
	/// Read-once flag: returns true a single time after it is set, then clears it.
	/// </summary>
	public bool ReceivedHDGift() {
		if (receivedHDAward) {
			receivedHDAward = false;
			return true;
		}
		return false;
	}

	public bool SamePurchases
	{
		get { return samePurchases; }
		set { samePurchases = value; }
	}

	/// <summary>
	/// A non-empty email from the device takes priority over the stored value; the setter changes
	/// only the stored one.
	/// </summary>
	public string Email {
		get { 
			var deviceEmail = DeviceIdPlugin.GetEmail();
			if (deviceEmail != null && deviceEmail != string.Empty) {
				return deviceEmail;
			}
			return email;
		} 
		set {
			email = value;
		}
	}
	#endregion

	/// <summary>
	/// One-shot switch read by ProcessRemainingAttributes: when set, the next server response with
	/// a level is trusted, and the switch is cleared.
	/// </summary>
	public bool forceUpdateFromServer{ get; set; }

	#region VIP
	/// <summary>
	/// Turns the old purchase-based VIP level into points: the level indexes the current
	/// configuration, and a level past the end uses the last entry. Example: with 10 levels, old
	/// level 12 takes entry 9's "req_points".
	/// </summary>
	void ConvertVIPLevel() {
		if (AllowedDevices.CompanyDevice()) {
			D.LogClientError("CS:::Converting VIP Level!");
		}
		
		int oldLevel = VipHandler.GetVIPLevelOld(total_purchased);
		int maxLevel = VipEconomy.GetVipConfiguration(VipEconomy.CURRENT_ECON_VERSION).Count;
		// because vip levels may increse, we'll use current max level so player will be pending from this new level
		vipPoints = oldLevel < maxLevel ? VipEconomy.GetVipConfiguration(VipEconomy.CURRENT_ECON_VERSION)[oldLevel]["req_points"] : VipEconomy.GetVipConfiguration(VipEconomy.CURRENT_ECON_VERSION)[maxLevel - 1]["req_points"]; 

		PlayerPrefs.SetInt(converted_vip_level, 1);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Repeats the ConvertVIPLevel calculation for a given total and only logs the result;
	/// vipPoints is left unchanged.
	/// </summary>
	public void PrintVIPLevelConversion(float totalPurchased) {
		int oldLevel = VipHandler.GetVIPLevelOld(totalPurchased);
		int maxLevel = VipEconomy.GetVipConfiguration(VipEconomy.CURRENT_ECON_VERSION).Count;
		// because vip levels may increse, we'll use current max level so player will be pending from this new level
		int newVipPoints = oldLevel < maxLevel ? VipEconomy.GetVipConfiguration(VipEconomy.CURRENT_ECON_VERSION)[oldLevel]["req_points"] : VipEconomy.GetVipConfiguration(VipEconomy.CURRENT_ECON_VERSION)[maxLevel - 1]["req_points"]; 
		
		Debug.LogError("FAKE User total purchase = " + totalPurchased.ToString("$0.00") + " Converted old vip level " + oldLevel + " to " + newVipPoints + " vip points ~~ new vip level " + DefaultHandler<VipHandler>.Instance.GetVIPLevel(newVipPoints));
	}
		
	/// <summary>
	/// Keeps the player's relative progress across economy versions: the level and its progress
	/// fraction in the old economy are mapped to the new one. Example: progress 0.5 with 200 points
	/// for the converted level and 1000 required at the index before it gives 100 + 1000 = 1100
	/// points.
	/// </summary>
	void ConvertVIPVersion(int prevEcon = VipEconomy.OLD_ECON_VERSION, int currentEcon = VipEconomy.CURRENT_ECON_VERSION) {
		if (AllowedDevices.CompanyDevice()) {
			Debug.LogError(string.Format("CS:::Converting VIP Version from v{0} to v{1} ...", prevEcon, currentEcon));
		}

		int prevPoint = vipPoints;
		int currLevel = DefaultHandler<VipHandler>.Instance.GetVIPLevel(prevPoint, prevEcon);
		float t = 0.0f;

		// When IsMaxLevel reports true for the previous economy, progress counts as 0, so the
		// player lands at the start of the converted level.
		if (DefaultHandler<VipHandler>.Instance.IsMaxLevel(prevEcon)) {
			t = 0;
		} else {
			t = DefaultHandler<VipHandler>.Instance.GetLevelProgressPercent(currLevel, prevPoint, prevEcon);
		}

		// Convert current level to another econ version
		int otherEconLevel = DefaultHandler<VipHandler>.Instance.GetConvertedVIPLevel(currLevel, prevEcon, currentEcon);
		// Convert current level to other econ level point
		int otherEconPoint = DefaultHandler<VipHandler>.Instance.GetTotalPointsToEarnThisLevel(otherEconLevel, currentEcon);
		
		int pointsCost = Mathf.RoundToInt(t * otherEconPoint);
		int otherEconPoints = pointsCost + DefaultHandler<VipHandler>.Instance.GetRequiredPointsByIndex(otherEconLevel - 1, currentEcon);
		
		vipPoints = otherEconPoints;

		
		// Points and version are written and flushed at once, so the conversion is not repeated on
		// the next load even if no full save follows.
		PlayerPrefs.SetInt("player_vip_points", vipPoints);
		
		vip_econ = currentEcon;
		PlayerPrefs.SetInt("vip_econ", vip_econ);
		PlayerPrefs.Save();

		if (AllowedDevices.CompanyDevice()) {
			Debug.LogError(string.Format("CS:::Successfully converted VIP Version from v{0} to v{1}, VIP Level from {2} to {3}, VIP Points from {4} to {5}, VIP Level Progress from {6}% to {7}%",
				prevEcon, currentEcon,
				currLevel, otherEconLevel,
				prevPoint, vipPoints,
				(t * 100).ToString("0.00"), (DefaultHandler<VipHandler>.Instance.GetLevelProgressPercent(otherEconLevel, vipPoints, currentEcon) * 100).ToString("0.00")));
		}
	}

	public int VipPonts {
		get { 
			return vipPoints; 
		} 
		set {
			vipPoints = value; 
		}
	}
	#endregion

	public int AdsCount{
		get{
			return  adsCount;
		} 
		set {
			adsCount = value;
		}
	}

	public bool IsHacker {
		get {
			return isHacker;
		} 
		set {
			isHacker = value;
		}
	}

	public string HackerType{
		get { 
			return hackerType; 
		} 
		set { 
			hackerType = value; 
		}
	}
	public PlayerProperties Properties{
		get { 
			return properties; 
		} 
		set {
			properties = value; 
		}
	}
}
