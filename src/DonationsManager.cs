/*
 * Tracks the player's running donation to one other member: a share of each credit payout is taken
 * from the player's credits into a pending amount, which UpdateCurrentDonation or
 * SendCurrentDonation later sends through SocialManager, capped by a monthly limit that grows with
 * VIP level. It also holds donations received from others until collectDonations pays them out as
 * credits, keeps the last ten recipients, and records which members the player donated to and
 * received from. State is kept as JSON strings in PlayerPrefs, loaded in Start and rewritten after
 * changes. Through NotificationCenter, a failed donation update is queued and resent after the
 * player's own profile next loads, and a loaded profile of the current recipient refreshes the
 * local leaderboard.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using pririto.storage;

public class DonationsManager : MonoBehaviour {

	/// <summary>
	/// Notification name posted when a donation starts or stops or the recipient's profile
	/// refreshes; DoneePlate observes it with a handler method of this same name.
	/// </summary>
	public const string OnUpdateDonationStatus = "OnUpdateDonationStatus";
	
	public bool isDonationEnabled { get; private set; }
	public PlayerMember currentDonation { get; private set; }
	public int monthlyRank { get; private set; }
	public List<Donor> uncollectedDonations;
	public List<PlayerMember> recentDonations;
	/// <summary>
	/// The base pack's credits are looked up once and cached in basePackAmount, where 0 means not
	/// looked up yet. VIP level is 1 when there is no VipHandler, and levels past the table's end
	/// use its last multiplier. Example: VIP level 3 picks MaxDonationMultiplier[2] = 0.5, so a
	/// base pack of 1000 credits gives a limit of 500.
	/// </summary>
	public decimal MonthlyDonationLimit {
		get{
			if(basePackAmount.Equals(0))
			{

				basePackAmount = StoreController.GetNearestPackagesToPrice(Consumable.credits, 1.99f, 1)[0].Credits;
			}
			int vipLevel = (DefaultHandler<VipHandler>.Instance!=null)?DefaultHandler<VipHandler>.Instance.GetVIPLevel(-1, 2):1;
			float multiplier = MaxDonationMultiplier[Mathf.Min(vipLevel-1, MaxDonationMultiplier.Length-1)];
			return (decimal)multiplier*basePackAmount;
		}
	}
	
	private decimal lifetimeDonation;
	/// <summary>
	/// Amount already received by the current recipient this month, seeded from their profile and
	/// raised by UpdateCurrentDonation.
	/// </summary>
	private decimal monthlyDonation;
	/// <summary>
	/// Credits already taken from the player but not yet sent to the recipient.
	/// </summary>
	private decimal pendingDonation;
	public decimal TotalDonateAmount
	{
		// This sum is what ContributeCurrentDonation checks against MonthlyDonationLimit and what
		// the player's monthly leaderboard entry shows.
		get {return monthlyDonation+pendingDonation;}
	}
	private Donor monthlyDonationPlayer;
	private Donor lifetimeDonationPlayer;
	private PlayerProfile currentDonationProfile;
	/// <summary>
	/// Only the latest free-spin contribution is held, so RetryFreeSpinDonation can refund at most
	/// that one amount.
	/// </summary>
	private decimal totalFreeSpinWinning;
	/// <summary>
	/// -1 means "not read from PlayerPrefs yet". Any value of 0 or more is the cached total. It is
	/// saved with the current culture; Player.ParseSavedDecimal reads it, after a change of culture too.
	/// </summary>
	private decimal totalAmountDonatedOverTime = -1;
	private decimal basePackAmount;
	/// <summary>
	/// On first read with no saved key it writes "0", so later reads find the key; the setter
	/// writes through to PlayerPrefs without calling Save.
	/// </summary>
	public decimal TotalAmountDonatedOverTime {
		get {
			if (totalAmountDonatedOverTime >= 0) {
				return totalAmountDonatedOverTime;
			}
			if (!PlayerPrefs.HasKey(totalAmountDonatedOverTimeKey)) {
				totalAmountDonatedOverTime = 0;
				PlayerPrefs.SetString(totalAmountDonatedOverTimeKey, totalAmountDonatedOverTime.ToString());
			} else {
				totalAmountDonatedOverTime = Player.ParseSavedDecimal(totalAmountDonatedOverTimeKey);
			}
			
			return totalAmountDonatedOverTime;
		}
		private set {
			totalAmountDonatedOverTime = value;
			PlayerPrefs.SetString(totalAmountDonatedOverTimeKey, totalAmountDonatedOverTime.ToString());
		}
	}

	public static readonly decimal DonationAmount = 0.25M;
	/// <summary>
	/// Indexed by VIP level minus one in MonthlyDonationLimit.
	/// </summary>
	private float[] MaxDonationMultiplier = new float[] {0.1f, 0.25f,0.5f,0.75f,1.0f,1.5f,2.5f,5.0f,7.5f,10f,12.5f,15f,17.5f,20.0f,25f,30f,35f,40f,45f,50f,60f,70f,80f,90f,100f};

	private Dictionary<string, object> peopleDonatedTo = null;
	/// <summary>
	/// Lazily loaded set of member ids stored as keys with the value true; callers change this same
	/// instance and re-serialize it under its key.
	/// </summary>
	public Dictionary<string, object> PeopleDonatedTo {
		get {
			if(peopleDonatedTo == null) {
				if (!PlayerPrefs.HasKey(peopleDonatedToKey)) {
					peopleDonatedTo = new Dictionary<string, object>();
					PlayerPrefs.SetString(peopleDonatedToKey, Json.Serialize(peopleDonatedTo));
				} else {
					peopleDonatedTo = Json.Deserialize(PlayerPrefs.GetString(peopleDonatedToKey)) as Dictionary<string, object>;
				}			
			}
			return peopleDonatedTo;
		}
	}

	private Dictionary<string, object> peopleDonatedFrom = null;
	public Dictionary<string, object> PeopleDonatedFrom {
		get {
			if(peopleDonatedFrom == null) {
				if (!PlayerPrefs.HasKey(peopleDonatedFromKey)) {
					peopleDonatedFrom = new Dictionary<string, object>();
					PlayerPrefs.SetString(peopleDonatedFromKey, Json.Serialize(peopleDonatedFrom));
				} else {
					peopleDonatedFrom = Json.Deserialize(PlayerPrefs.GetString(peopleDonatedFromKey)) as Dictionary<string, object>;
				}			
			}
			return peopleDonatedFrom;
		}
	}
	
	private const string UncollectedDonationsKey = "uncollected_donations";
	private const string CurrentDonationKey = "current_donation";
	private const string RecentDonationsKey = "recent_donations";
	private const string totalAmountDonatedOverTimeKey = "total_amount_donated_overtime";
	private const string peopleDonatedToKey = "people_i_have_donated_to";
	private const string peopleDonatedFromKey = "people_who_donated_to_me";
	private const string PendingDonationRequestKey = "pending_donation_request";
	
	
	
	/// <summary>
	/// Comparison for List.Sort that orders donors from highest to lowest donation.
	/// </summary>
	public static int SortByDonation(Donor a, Donor b)
	{
		return b.donation.CompareTo(a.donation);
	}
	/// <summary>
	/// Predicate matching the donor entry that stands for the local player.
	/// </summary>
	public static bool FindMe(Donor a)
	{
		return a.me;
	}

	// Use this for initialization
	void Awake () {
		// The observed names match the handler methods OnDonationsResponse and OnProfileResponse
		// below, so renaming either side breaks delivery.
		NotificationCenter.DefaultCenter.AddObserver(this, "OnDonationsResponse");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnProfileResponse");
	}
	
	void Start() {
		// LoadSavedDonations creates uncollectedDonations and recentDonations; the methods below
		// use those lists without null checks, so they need Start to have run.
		LoadSavedDonations();
	}
	
	/// <summary>
	/// Merges by MemberId: an uncollected entry from the same member adds the amount (50 plus a new
	/// 20 gives 70); a collected entry is reused and reset to the new amount; an unknown member is
	/// appended and recorded in PeopleDonatedFrom. It saves even when the input is null or empty.
	/// </summary>
	public void AddUncollectedDonations(List<Donor> donations)
	{
		if(donations != null && donations.Count > 0)
		{
	    	foreach(Donor donation in donations)
			{
				Donor duplicatedDonation = uncollectedDonations.Find(delegate(Donor x) {return x.MemberId == donation.MemberId;});
				if(duplicatedDonation != null)
				{
					if(!duplicatedDonation.isCollected){
						duplicatedDonation.donation += donation.donation;
					} else {
						duplicatedDonation.isCollected = false;
						duplicatedDonation.donation = donation.donation;
					}
				}
				else	//new donor add to uncollect
				{
					uncollectedDonations.Add(donation);

					if(!PeopleDonatedFrom.ContainsKey(donation.MemberId)) {
						PeopleDonatedFrom.Add(donation.MemberId, true);
						// Serializes the backing field, which the PeopleDonatedFrom getter on the
						// previous lines has already loaded.
						PlayerPrefs.SetString(peopleDonatedFromKey, Json.Serialize(peopleDonatedFrom));
					}
				}

	    	}
    	}
    	SaveDonations();
	}
	
	/// <summary>
	/// Amounts were saved with ToString and are read back with decimal.Parse; the current donation
	/// is restored only when a playerMember entry exists, and only then is isDonationEnabled set.
	/// </summary>
	private void LoadSavedDonations()
	{
		uncollectedDonations = new List<Donor>();

		if(PlayerPrefs.HasKey(UncollectedDonationsKey))
		{
			List<object> stored = (List<object>)Json.Deserialize(PlayerPrefs.GetString(UncollectedDonationsKey, "[]"));
			foreach(object s in stored) 
			{
				Donor one = new Donor();
				one.LoadFromLocal(new JsonDictionary(s as System.Collections.IDictionary));
				uncollectedDonations.Add(one);
			}
		}

		if(PlayerPrefs.HasKey(CurrentDonationKey))
		{
			Dictionary<string, object> stored = (Dictionary<string, object>)Json.Deserialize(PlayerPrefs.GetString(CurrentDonationKey, "{}"));
			if(stored.ContainsKey("playerMember"))
			{
				JsonDictionary storedDonation = new JsonDictionary(stored["playerMember"] as Dictionary<string, object>);
				currentDonation = SocialManager.Instance.AddPlayerMember(storedDonation);
			}
			
			if(stored.ContainsKey("monthlyDonation")) {
				monthlyDonation = decimal.Parse(stored["monthlyDonation"].ToString());
			}

			if(stored.ContainsKey("pendingDonation")) {
				pendingDonation = decimal.Parse(stored["pendingDonation"].ToString());
			}
			
			if(currentDonation != null) {
				isDonationEnabled = true;
			}
		}
		
		// recent donations
		recentDonations = new List<PlayerMember>();
		if(PlayerPrefs.HasKey(RecentDonationsKey))
		{
			List<object> stored = (List<object>)Json.Deserialize(PlayerPrefs.GetString(RecentDonationsKey, "[]"));
			foreach(object s in stored) 
			{
				PlayerMember one = new PlayerMember();
				one.LoadData(s as Dictionary<string, object>);
				recentDonations.Add(one);
			}
		}

		// pending social request
		if(PlayerPrefs.HasKey(PendingDonationRequestKey))
		{
			List<object> stored = (List<object>)Json.Deserialize(PlayerPrefs.GetString(PendingDonationRequestKey, "[]"));
			foreach(object s in stored) 
			{
				// Entries are appended to the list created at field initialization, not to a fresh
				// one.
				pendingDonationsRequests.Add(s as Dictionary<string, object>);
			}
		}
	}
	
	/// <summary>
	/// With no active donation the key is deleted, so the next load leaves isDonationEnabled false;
	/// the recent list is rewritten either way.
	/// </summary>
	private void SaveCurrentDonations()
	{
		if(isDonationEnabled && currentDonation != null) {
			Dictionary<string, object> storage = new Dictionary<string, object>();
			storage.Add("pendingDonation", pendingDonation.ToString());
			storage.Add("monthlyDonation", monthlyDonation.ToString());
			storage.Add("playerMember", currentDonation.encode());
			
			PlayerPrefs.SetString(CurrentDonationKey, Json.Serialize(storage));
		} else {
			PlayerPrefs.DeleteKey(CurrentDonationKey);
		}
		
		List<Dictionary<string, object>> storage2 = new List<Dictionary<string, object>>();
		foreach(PlayerMember member in recentDonations) {
			storage2.Add(member.encode());
		}		
		PlayerPrefs.SetString(RecentDonationsKey, Json.Serialize(storage2));
		PlayerPrefs.Save();
	}
	
	private void SaveDonations()
	{
		// Only uncollected entries are stored, so collected entries kept in memory for merging do
		// not survive a reload.
		List<Dictionary<string, object>> storage = new List<Dictionary<string, object>>();
		foreach(Donor donation in uncollectedDonations) {
			if(!donation.isCollected)
			{
				Dictionary<string, object> encodedDonation = donation.encode();
				storage.Add(encodedDonation);
			}
		}
		PlayerPrefs.SetString(UncollectedDonationsKey, Json.Serialize(storage));
		PlayerPrefs.Save();
	}

	private void SavePendingDonationRequests()
	{
		PlayerPrefs.SetString(PendingDonationRequestKey, Json.Serialize(pendingDonationsRequests));
		PlayerPrefs.Save();
	}
	
	public int DonationsReceivedCount {
		get {
			// Counts one entry per member, since AddUncollectedDonations merges by MemberId;
			// returns 0 before the list exists.
			int count = 0;
			if(uncollectedDonations == null) return 0;
			foreach(Donor donation in uncollectedDonations) {
				if(!donation.isCollected) {
					count++;
				}
			}
			return count;
		}
	}
	public decimal TotalReceivedDonationsAmount {
		get {
			decimal amount = 0;
			foreach(Donor donation in uncollectedDonations) {
				if(!donation.isCollected) {
					amount += donation.donation;
				}
			}
			return amount;
		}
	}
	
	/// <summary>
	/// Marks every uncollected entry collected and adds their sum to credits; the entries stay in
	/// the list so AddUncollectedDonations can reuse them. With a sum of 0 it returns before
	/// touching profile, notification or storage.
	/// </summary>
	public void collectDonations()
	{
		decimal total = 0;
		foreach(Donor donation in uncollectedDonations) {
			if(donation.isCollected) continue;

			total += donation.donation;
			donation.isCollected = true;
		}
		
		if(total <= 0) return;
		
		App.Player.AddCredits(total);
		PlayerProfile myProfile = SocialManager.Instance.GetCachedProfile("me");
		if(myProfile != null)
			myProfile.lifetimeDonationReceivedByPlayer += total;
		NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
		App.Player.SaveState();
		
		// Nothing uncollected remains, so the stored list is removed rather than rewritten.
		PlayerPrefs.DeleteKey(UncollectedDonationsKey);
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// These static entry points route to the instance at SocialManager.Donations and do nothing
	/// when there is none.
	/// </summary>
	public static void ContributeDonation(decimal creditsPayout, bool isFreesSpin = false) {		
		if(creditsPayout <=0) return;
		if(SocialManager.Donations == null) return;
		SocialManager.Donations.ContributeCurrentDonation(creditsPayout, isFreesSpin);
	}
	public static void RetryFreeSpins() {
		if(SocialManager.Donations == null) return;
		SocialManager.Donations.RetryFreeSpinDonation();
	}
	public static bool isDonating{
		get{
			if(SocialManager.Donations == null) return false;
			return SocialManager.Donations.isDonationEnabled && SocialManager.Donations.currentDonation != null;
		}
	}
	public bool IsBenefactor(string memberId) {
		if(isDonationEnabled && currentDonation!=null) {
			return currentDonation.MemberId==memberId;
		}
		return false;
	}
	
	/// <summary>
	/// An active donation is first sent and closed without a notification, so one
	/// OnUpdateDonationStatus is posted for the switch. If the recipient's profile is not available
	/// yet, the amounts stay 0 until OnProfileResponse for that member fills them.
	/// </summary>
	public void StartDonation(PlayerMember member) {
		if(isDonationEnabled && currentDonation != null){
			SendCurrentDonation(false);
		}
		
		currentDonation = member;
		pendingDonation = 0;
		monthlyDonation = 0;
		isDonationEnabled = true;

		currentDonationProfile = SocialManager.Instance.GetPlayerProfile(member.MemberId);
		if(currentDonationProfile!=null) {
			monthlyDonation = currentDonationProfile.monthlyDonationReceivedByPlayer;
			lifetimeDonation = currentDonationProfile.lifetimeDonationReceivedByPlayer;
			UpdateDonationLeaderBoard();
		}
		
		SaveCurrentDonations();
		NotificationCenter.DefaultCenter.PostNotification(this, OnUpdateDonationStatus);
	}
	
	public void ContributeCurrentDonation(decimal creditsPayout, bool isFreesSpin) {
		if(!isDonationEnabled || currentDonation == null) return;

		// Takes a quarter of the payout, rounded with decimal banker's rounding (payout 10 gives
		// 2.5, rounded to 2), then clips it to the room left under the limit. Example: payout 1000
		// gives 250; with limit 500, monthly 200 and pending 100 the sum 550 is over, so 200 is
		// taken.
		decimal contribution = System.Math.Round(creditsPayout*DonationAmount);
		if( monthlyDonation+pendingDonation+contribution > MonthlyDonationLimit )
		{
			contribution = System.Math.Max(MonthlyDonationLimit-pendingDonation-monthlyDonation, 0);
		}
		if(contribution == 0)
			return;

		if(isFreesSpin)
			totalFreeSpinWinning = contribution;

		
		App.Player.AddCredits(-contribution);
		
		pendingDonation += contribution;
		
		// Records the payout minus the part taken for the donation.
		Game.DubZilch.last_awarded_amount = creditsPayout-contribution;
		
		UpdateDonationLeaderBoard();
		SaveCurrentDonations();
	}
	
	/// <summary>
	/// Refunds the last free-spin contribution and removes it from pending, clamped at 0; clearing
	/// totalFreeSpinWinning stops a second refund.
	/// </summary>
	private void RetryFreeSpinDonation() {
		if(!isDonationEnabled || currentDonation == null) return;
				
		if(totalFreeSpinWinning <= 0 || pendingDonation <= 0) return;
		
		App.Player.AddCredits(totalFreeSpinWinning);
		pendingDonation -= totalFreeSpinWinning;
		pendingDonation = System.Math.Max(0, pendingDonation);
		totalFreeSpinWinning = 0;		
	}
	
	/// <summary>
	/// Unity calls this after each scene load, so pending amounts are sent whenever the scene
	/// changes.
	/// </summary>
	void OnLevelWasLoaded(int level) {
		UpdateCurrentDonation();
	}
	/// <summary>
	/// Sends the pending amount but keeps the donation active: pending is folded into the monthly
	/// total, capped at the limit, and reset to 0.
	/// </summary>
	public void UpdateCurrentDonation() {
		if(!isDonationEnabled || currentDonation == null) return;
		
		if(pendingDonation > 0 && !App.Player.Properties.PurchaseHackUser)
		{
			SocialManager.Instance.SendDonation(currentDonation.MemberId, pendingDonation, "default");
			PlayerProfile profile = SocialManager.Instance.GetCachedProfile(SocialManager.Donations.currentDonation.MemberId);
			if(profile != null)
				profile.needToUpdate = true;
		}
		
		monthlyDonation = (monthlyDonation+pendingDonation > MonthlyDonationLimit)?MonthlyDonationLimit:(monthlyDonation+pendingDonation);
		pendingDonation = 0;		
		SaveCurrentDonations();
	}
	
	public void SendCurrentDonation(bool sendNotification = true) {
		if(!isDonationEnabled || currentDonation == null) return;

		// Amount and id are copied first because StopCurrentDonation clears them before the send.
		decimal thisDonation = pendingDonation;
		string memberId = currentDonation.MemberId;
		
		StopCurrentDonation(sendNotification);

		if (thisDonation <= 0 || App.Player.Properties.PurchaseHackUser)
			return;

		SocialManager.Instance.SendDonation(memberId, thisDonation, "default");
	}
	
	/// <summary>
	/// Moves the recipient to the front of the recent list, dropping their older entry and keeping
	/// at most ten, then clears all donation state and saves, which deletes the stored current
	/// donation.
	/// </summary>
	private void StopCurrentDonation(bool sendNotification = true) {	
		// record donation history

		recentDonations.RemoveAll(x=>x.MemberId==currentDonation.MemberId);
		recentDonations.Insert(0, currentDonation);
		if(recentDonations.Count > 10) {
			recentDonations.RemoveAt(10);
		}

		if(currentDonationProfile != null) {
			currentDonationProfile.needToUpdate = true;
		}

		currentDonation = null;
		currentDonationProfile = null;
		// Clearing the cached leaderboard entries makes UpdateDonationLeaderBoard look them up
		// again for the next recipient.
		monthlyDonationPlayer = null;
		lifetimeDonationPlayer = null;
		pendingDonation = 0;
		monthlyDonation = 0;
		isDonationEnabled = false;
		
		SaveCurrentDonations();
		
		if(sendNotification) {
			NotificationCenter.DefaultCenter.PostNotification(this, OnUpdateDonationStatus);
		}
	}
	
	/// <summary>
	/// Finds or inserts the local player's entry in the recipient's monthly and lifetime donor
	/// lists. A found entry's amount replaces the local base amount, then the entry is set to the
	/// base plus pending, the list is re-sorted, and monthlyRank is the entry's 1-based position.
	/// </summary>
	public void UpdateDonationLeaderBoard() {
		if(currentDonationProfile == null) return;
		if(monthlyDonationPlayer == null) {
			monthlyDonationPlayer = currentDonationProfile.MonthlyDonors.Find(FindMe);
			if(monthlyDonationPlayer == null) {		
				monthlyDonationPlayer = new Donor();
				monthlyDonationPlayer.me = true;
				SocialManager.Instance.SetPlayerProperties(monthlyDonationPlayer);
				currentDonationProfile.MonthlyDonors.Add(monthlyDonationPlayer);
			} else {
				monthlyDonation = monthlyDonationPlayer.donation;
			}
		}
		monthlyDonationPlayer.donation = TotalDonateAmount;
		currentDonationProfile.MonthlyDonors.Sort(SortByDonation);
		monthlyRank = currentDonationProfile.MonthlyDonors.IndexOf(monthlyDonationPlayer)+1;
		
		if(lifetimeDonationPlayer == null) {		
			lifetimeDonationPlayer = currentDonationProfile.LifeTimeDonors.Find(FindMe);
			if(lifetimeDonationPlayer == null) {
				lifetimeDonationPlayer = new Donor();
				lifetimeDonationPlayer.me = true;
				SocialManager.Instance.SetPlayerProperties(lifetimeDonationPlayer);
				currentDonationProfile.LifeTimeDonors.Add(lifetimeDonationPlayer);
			} else {
				lifetimeDonation = lifetimeDonationPlayer.donation;
			}
		}		
		// Pending credits are included so the lifetime list shows amounts not yet sent.
		lifetimeDonationPlayer.donation = lifetimeDonation+pendingDonation;
		currentDonationProfile.LifeTimeDonors.Sort(SortByDonation);
	}
	
	/// <summary>
	/// Needs the player's own cached profile: without it nothing is tracked and the totals and
	/// recipient set stay unchanged.
	/// </summary>
	public void TrackSentDonation(string memberId, decimal donation, string source) {
		PlayerProfile player = SocialManager.Instance.GetCachedProfile("me");
		if(player == null) {
			return;
		}
		App.Tracker.track(Events.PROFILE_DONATION, new Dictionary<string, object>{
			{"Donating", donation.ToString()},
			{"Donating to", memberId},
			{"relationship", player.GetRelation(memberId)},
			{"Newbie Gift", (source == "new_gift").ToString()}
		});		
		if(TotalAmountDonatedOverTime + donation <= decimal.MaxValue) {
			TotalAmountDonatedOverTime += donation;
		} else {
			TotalAmountDonatedOverTime = donation;
		}
		if(!PeopleDonatedTo.ContainsKey(memberId)) {
			PeopleDonatedTo.Add(memberId, true);
			PlayerPrefs.SetString(peopleDonatedToKey, Json.Serialize(peopleDonatedTo));
		}
	}

	// Social
	private bool pendingRequestSent;
	private List<Dictionary<string, object>> pendingDonationsRequests = new List<Dictionary<string, object>>();

	public void OnDonationsResponse(Notification notification)
	{
		// Only an UPDATE that failed is queued, once per distinct "hsh" value; the active donation
		// is then stopped and the queue saved.
		if(!notification.data.Contains("request") || !notification.data.Contains("status")) return;
		SocialRequest request = (SocialRequest)notification.data["request"];
		bool success = (bool)notification.data["success"];

		if (request.action == SocialAction.UPDATE && !success) {
			string requestHsh = request.HashParameter;
			if(requestHsh == null)
				return;

			foreach(Dictionary<string, object> hsh in pendingDonationsRequests){
				if(hsh["hsh"].ToString() == requestHsh)
					return;
			}

			pendingDonationsRequests.Add(request.RequestParams);
			// Clearing the flag lets the next successful load of the player's own profile resend
			// the queue.
			pendingRequestSent = false;
			
			if(isDonationEnabled) {
				StopCurrentDonation();
			}
			
			SavePendingDonationRequests();
		}
	}
	
	/// <summary>
	/// A successful load of the player's own profile triggers one resend of the queue; a successful
	/// GET for the current recipient refreshes the amounts and leaderboard.
	/// </summary>
	public void OnProfileResponse(Notification notification)
	{
		if(!notification.data.Contains("success")) return;
		if(!(bool)notification.data["success"]) return;
		SocialRequest request = (SocialRequest)notification.data["request"];
		if(request.MemberId == "me" && !pendingRequestSent)
			SendPendingRequests();
		
		if(request.action != SocialAction.GET) return;
		
		if(currentDonation == null) return;
		if(currentDonation.MemberId != request.MemberId) return;
		
		currentDonationProfile = SocialManager.Instance.GetCachedProfile(currentDonation.MemberId);
		if(currentDonationProfile == null) return;
		
		monthlyDonation = currentDonationProfile.monthlyDonationReceivedByPlayer;
		lifetimeDonation = currentDonationProfile.lifetimeDonationReceivedByPlayer;
		
		UpdateDonationLeaderBoard();
		NotificationCenter.DefaultCenter.PostNotification(this, OnUpdateDonationStatus);
	}
	
	/// <summary>
	/// Drains the queue front to back, strips "ser" and "hsh" before each resend, and saves the now
	/// empty queue; pendingRequestSent blocks another resend until a new failure clears it.
	/// </summary>
	private void SendPendingRequests()
	{
		if(pendingRequestSent || pendingDonationsRequests.Count == 0)
			return;
		
		while(pendingDonationsRequests.Count > 0) {
			Dictionary<string, object> reqParams = pendingDonationsRequests[0];
			pendingDonationsRequests.RemoveAt(0);
			
			if(reqParams.ContainsKey("ser"))
			{
				reqParams.Remove("ser");
			}
			if(reqParams.ContainsKey("hsh"))
			{
				reqParams.Remove("hsh");
			}
			SocialManager.Instance.SendDonation(reqParams);
		}
		pendingRequestSent = true;
		SavePendingDonationRequests();
	}
}
