/*
 * Runs the VIP program. It turns each accepted purchase into bonus credits, VIP points and a
 * friend gift entry, and it answers level and percentage queries from the table that VipEconomy
 * returns. Points live on App.Player.VipPonts. A level is the count of leading table rows whose
 * req_points the points reach, and level N reads row N-1, so level 0 gets zero bonuses. Two
 * collections persist as JSON in PlayerPrefs: the gift history and the per-member rewarded points.
 * Each loads lazily on first read and is rewritten whole by its setter, so in-place edits are
 * followed by self-assignment to save them.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;
using System;
using System.Linq;


public class VipHandler : DefaultHandler<VipHandler>
{
	public const bool isEnabled = true;

	/// <summary>
	/// Each notification name equals the name of the handler method below that reacts to it; Awake
	/// subscribes this object to all three.
	/// </summary>
	public const string OnDeleteVipGiftNotification = "OnDeleteVipGift";
	public const string OnReadVipGiftNotification = "OnReadVipGift";
	public const string OnClaimVipPointsNotification = "OnClaimVipPoints";

	/// <summary>
	/// PlayerPrefs keys holding the JSON of the gift history and of the per-member rewarded points.
	/// </summary>
	const string VipGiftsHistoryKey = "vip_gifts_queue";
	const string VipPointsRewardedKey = "vip_gifts_rewarded";
	const string COUPON_BONUS = "coupon_bonus";


	/// <summary>
	/// Cache for the gift history; it stays null until the getter first runs, which then loads or
	/// creates it.
	/// </summary>
	List<VipFriendGift> vipGiftsHistory = null;
	public List<VipFriendGift> VipGiftsHistory
	{
		get
		{
			if(vipGiftsHistory == null)
			{
				// With no stored key, an empty list is written at once, so later reads take the
				// load branch.
				if(!PlayerPrefs.HasKey(VipGiftsHistoryKey))
				{					
					vipGiftsHistory = new List<VipFriendGift>();	
					PlayerPrefs.SetString(VipGiftsHistoryKey, Json.Serialize(vipGiftsHistory));
					PlayerPrefs.Save();	
				}
				else
				{
					// The foreach casts every stored element to string, and VipFriendGift.Decode
					// turns each string back into a gift.
					List<object> historyData = Json.Deserialize(PlayerPrefs.GetString(VipGiftsHistoryKey, "[]")) as List<object>;				

					vipGiftsHistory = new List<VipFriendGift>();

					foreach(string entryString in historyData)
					{
						vipGiftsHistory.Add( VipFriendGift.Decode(entryString) );
					}
				}
			}
			
			return vipGiftsHistory;
		}
		set
		{
			// Replaces the cache and rewrites the whole list to PlayerPrefs; callers that mutate
			// the list in place assign it to itself to reach this save.
			vipGiftsHistory = value;
			PlayerPrefs.SetString(VipGiftsHistoryKey, Json.Serialize(vipGiftsHistory));
			PlayerPrefs.Save();				
		}
	}

	public int UnreadVipGiftHistoryCount
	{
		get
		{
			// Counts entries whose Read flag is false, loading the history first if it is not yet
			// cached.
			return VipGiftsHistory.Count(sentGiftNotification => sentGiftNotification.Read == false);
		}
	}

	/// <summary>
	/// Cache of points rewarded by other members, keyed by member id; it is loaded lazily like the
	/// gift history.
	/// </summary>
	Dictionary<string, int> vipPointsRewarded = null;
	public Dictionary<string, int> VipPointsRewarded
	{
		get
		{
			if(vipPointsRewarded == null)
			{
				if(!PlayerPrefs.HasKey(VipPointsRewardedKey))
				{					
					vipPointsRewarded = new Dictionary<string, int>();					
					PlayerPrefs.SetString(VipPointsRewardedKey, Json.Serialize(vipPointsRewarded));
					PlayerPrefs.Save();	
				}
				else
				{
					Dictionary<string, object> pointsRewarded = Json.Deserialize(PlayerPrefs.GetString(VipPointsRewardedKey)) as Dictionary<string, object>;	
					
					// Parsed JSON numbers come back as object values, so each is converted to int;
					// a stored 15 reads back as 15.
					vipPointsRewarded = pointsRewarded.ToDictionary(entry => entry.Key, entry => Convert.ToInt32(entry.Value));					
				}
			}

			return vipPointsRewarded;
		}
		set
		{
			vipPointsRewarded = value;
			PlayerPrefs.SetString(VipPointsRewardedKey, Json.Serialize(vipPointsRewarded));
			PlayerPrefs.Save();	
		}
	}

	/// <summary>
	/// Only purchases of these consumable types go through ProcessPurchase; any other type returns
	/// before credits or points are granted.
	/// </summary>
	public static List<Consumable> AcceptedVipPurchaseTypes = new List<Consumable>()
	{
		Consumable.credits,
		Consumable.sale,
		Consumable.subscription,
		Consumable.special,
		Consumable.special_ticket_01,
		Consumable.special_ticket_02
	};


	/// <summary>
	/// Subscribes to the three notifications; OnDestroy removes the same three, so a destroyed
	/// handler is no longer called.
	/// </summary>
	void Awake()
	{
		NotificationCenter.DefaultCenter.AddObserver(this, OnDeleteVipGiftNotification);
		NotificationCenter.DefaultCenter.AddObserver(this, OnClaimVipPointsNotification);
		NotificationCenter.DefaultCenter.AddObserver(this, OnReadVipGiftNotification);
	}

	void OnDestroy()
	{
		NotificationCenter.DefaultCenter.RemoveObserver(this, OnDeleteVipGiftNotification);
		NotificationCenter.DefaultCenter.RemoveObserver(this, OnClaimVipPointsNotification);
		NotificationCenter.DefaultCenter.RemoveObserver(this, OnReadVipGiftNotification);
	}

	public static bool IsFirstQualifyingPurchase
	{
		get
		{
			// True when the player has spent nothing yet, or when the total is exactly 4.99 and a
			// bonus wheel manager exists and reports the jackpot wedge bought. Either case earns
			// the flat 2.0 purchase rate in GetPurchasePercentByLevel.
			return 
				((App.Player.TotalPurchase == 4.99f && BonusWheelManager.Instance != null && BonusWheelManager.Instance.HasPurchasedJackpotWedge) 
				 || App.Player.TotalPurchase <= 0);
		}
	}

	public static bool IsNonBuyerWithReminderSale
	{
		get
		{
			// Needs a live SalesHandler whose non-purchase sale is active; a missing instance
			// yields false.
			return
				DefaultHandler<SalesHandler>.Instance != null && DefaultHandler<SalesHandler>.Instance.IsNonPurchaseSaleActive();
		}
	}

	public int TotalPlayerPoints 
	{
		get 
		{
			return App.Player.VipPonts;
		}
	}

	/// <summary>
	/// Maps a level in economy version 1 to the matching level in version 2; the keys cover 1
	/// through 25, so old level 16 becomes 32.
	/// </summary>
	static Dictionary<int, int> LevelConversion_v01_to_v02 = new Dictionary<int, int> 
	{
		{1, 1}, {2, 2}, {3, 4}, {4, 6}, {5, 8}, {6, 10}, {7, 12}, {8, 14}, {9, 16}, {10, 18}, {11, 20}, {12, 22}, 
		{13, 24}, {14, 26}, {15, 28}, {16, 32}, {17, 36}, {18, 40}, {19, 44}, {20, 48}, {21, 52}, {22, 56}, {23, 60}, 
		{24, 70}, {25, 80}
	};

	/// <summary>
	/// Legacy level table read by GetVIPLevelOld. Entry i describes level i+1, and dollars_required
	/// rises from 15 to 5500, so the count of rows met is the level.
	/// </summary>
	private static List<Dictionary<string, int>> oldVIPBonuses = new List<Dictionary<string, int>>()
	{
		new Dictionary<string, int>(){                                                                       /*	Level:	*/
			{ "dollars_required", 15 },       	/*	level 1		*/
			{ COUPON_BONUS,  20 },            
			{ "club_points", 10 },
		},								   	
		new Dictionary<string, int>(){
			{ "dollars_required", 40 }, 		/*	level 2		*/
			{ COUPON_BONUS,  30 },
			{ "club_points",   15},
		},								   	
		new Dictionary<string, int>(){
			{ "dollars_required",   65 }, 		/*	level 3		*/
			{ COUPON_BONUS,  40 },
			{ "club_points",  20},
		},								   	
		new Dictionary<string, int>(){
			{ "dollars_required",  100 }, 		/*	level 4		*/
			{ COUPON_BONUS,  50 },
			{ "club_points",  25},
		},								   	 
		new Dictionary<string, int>(){
			{ "dollars_required",   135 }, 		/*	level 5		*/
			{ COUPON_BONUS,  55 },
			{ "club_points",  35},
		},								    
		new Dictionary<string, int>(){
			{ "dollars_required",  185 }, 		/*	level 6		*/
			{ COUPON_BONUS,  60 },
			{ "club_points",  45},
		},								   
		new Dictionary<string, int>(){
			{ "dollars_required",  250 }, 		/*	level 7		*/
			{ COUPON_BONUS,  65 },
			{ "club_points",  55},
		},								   
		new Dictionary<string, int>(){
			{ "dollars_required",  325 }, 		/*	level 8		*/
			{ COUPON_BONUS,  70 },
			{ "club_points",  65},
		},								  
		new Dictionary<string, int>(){
			{ "dollars_required",  400 }, 		/*	level 9		*/
			{ COUPON_BONUS,  80 },
			{ "club_points",  75},
		},								   
		new Dictionary<string, int>(){
			{ "dollars_required",  500 }, 		/*	level 10	*/
			{ COUPON_BONUS,  90 },
			{ "club_points", 100},
		},								  
		new Dictionary<string, int>(){
			{ "dollars_required",  600 }, 		/*	level 11	*/
			{ COUPON_BONUS, 100 },
			{ "club_points", 125},
		},								   
		new Dictionary<string, int>(){
			{ "dollars_required",  700 }, 		/*	level 12	*/
			{ COUPON_BONUS, 110 },
			{ "club_points", 150},
		},								   
		new Dictionary<string, int>(){
			{ "dollars_required",  800 }, 		/*	level 13	*/
			{ COUPON_BONUS, 120 },
			{ "club_points", 175},
		},								   
		new Dictionary<string, int>(){
			{ "dollars_required",  900 }, 		/*	level 14	*/
			{ COUPON_BONUS, 130 },
			{ "club_points", 200},
		},								   
		new Dictionary<string, int>(){
			{ "dollars_required",  1000 }, 		/*	level 15	*/
			{ COUPON_BONUS, 140 },
			{ "club_points", 225},
		},								   
		new Dictionary<string, int>(){
			{ "dollars_required", 1250 }, 		/*	level 16	*/
			{ COUPON_BONUS, 160 },
			{ "club_points", 275},
		},								   
		new Dictionary<string, int>(){
			{ "dollars_required",  1500 }, 		/*	level 17	*/
			{ COUPON_BONUS,  180 },
			{ "club_points",  325},
		},								  
		new Dictionary<string, int>(){
			{ "dollars_required",  1750 }, 		/*	level 18	*/
			{ COUPON_BONUS,  200 },
			{ "club_points",  375},
		},								   
		new Dictionary<string, int>(){
			{ "dollars_required",  2000 }, 		/*	level 19	*/
			{ COUPON_BONUS,  220 },
			{ "club_points",  425},
		},								   
		new Dictionary<string, int>(){
			{ "dollars_required",   2500 }, 		/*	level 20	*/
			{ COUPON_BONUS,   250 },
			{ "club_points",  500},
		},								   
		new Dictionary<string, int>(){
			{ "dollars_required",   3000 }, 		/*	level 21	*/
			{ COUPON_BONUS,   300 },
			{ "club_points",  575},
		},
		new Dictionary<string, int>(){
			{ "dollars_required",   3500 }, 		/*	level 22	*/
			{ COUPON_BONUS,   350 },
			{ "club_points",  650},
		},								   
		new Dictionary<string, int>(){
			{ "dollars_required",   4000 }, 		/*	level 23	*/
			{ COUPON_BONUS,   400 },
			{ "club_points",  725},
		},								   
		new Dictionary<string, int>(){
			{ "dollars_required",   4500 }, 		/*	level 24	*/
			{ COUPON_BONUS,   450 },
			{ "club_points",  800},
		},								   
		new Dictionary<string, int>(){
			{ "dollars_required",   5500 }, 		/*	level 25	*/
			{ COUPON_BONUS,   500 },
			{ "club_points",  1000},
		},
	};
	
	/// <summary>
	/// Returns the shared list itself, so a caller that edits it changes the table for every later
	/// reader.
	/// </summary>
	public static List<Dictionary<string, int>> GetOldVipValues()
	{
		return oldVIPBonuses;
	}

	/// <summary>
	/// Gifting points for prices above 999.99, the highest step.
	/// </summary>
	private static int MaxVipGiftingReward = 53;

	/// <summary>
	/// Steps through price ceilings in ascending order and returns the first match. A price of
	/// 12.00 passes 9.99 and stops at 14.99, giving 7; zero or negative prices give 1.
	/// </summary>
	public static int VipGiftingPointsFromPrice(float price)
	{			
		if(price <= 0.99f) { return 1; }
		if(price <= 1.99f) { return 1; }
		if(price <= 2.99f) { return 2; }
		if(price <= 3.99f) { return 2; }
		if(price <= 4.99f) { return 2; }
		if(price <= 5.99f) { return 3; }
		if(price <= 6.99f) { return 3; }
		if(price <= 7.99f) { return 4; }
		if(price <= 8.99f) { return 4; }
		if(price <= 9.99f) { return 5; }
		if(price <= 14.99f) { return 7; }
		if(price <= 19.99f) { return 9; }
		if(price <= 24.99f) { return 9; }
		if(price <= 29.99f) { return 12; }
		if(price <= 34.99f) { return 13; }
		if(price <= 39.99f) { return 15; }
		if(price <= 49.99f) { return 18; }
		if(price <= 59.99f) { return 21; }
		if(price <= 69.99f) { return 25; }
		if(price <= 79.99f) { return 30; }
		if(price <= 89.99f) { return 32; }
		if(price <= 99.99f) { return 35; }
		if(price <= 149.99f) { return 37; }
		if(price <= 199.99f) { return 41; }
		if(price <= 499.99f) { return 47;}
		if(price <= 999.99f) { return 53; }
		
		return MaxVipGiftingReward;
	}

	/// <summary>
	/// Logs an unread gift stamped with the current UTC time and records the amount on the
	/// purchase. This happens only when SocialManager is available and the player has at least one
	/// friend; otherwise the purchase is left untouched.
	/// </summary>
	void AddVipGift(int amount, ref PurchaseModel currentPurchase)
	{
		if(!FD.IsAvailable<SocialManager>())
			return;
		if(FD.Execute<SocialManager, int>("FriendsCount", 0) == 0)
			return;

		VipGiftsHistory.Add (new VipFriendGift(amount, DateTime.UtcNow, false));
		// Self-assignment runs the setter, which saves the updated list to PlayerPrefs.
		VipGiftsHistory = VipGiftsHistory;

		currentPurchase.VipFriendsGiftAmount = amount;
	}

	public void ClearReadVipGifts()
	{
		// Drops every read gift, then saves through the setter.
		VipGiftsHistory.RemoveAll(gift => gift.Read == true);
		VipGiftsHistory = VipGiftsHistory;
	}
	
	void OnDeleteVipGift(Notification notification) 
	{
		// Removal matches the gift carried in the notification's "gift" entry by VipFriendGift
		// equality; when nothing matches, the list is saved unchanged. Afterwards a profile update
		// notice is posted.
		VipGiftsHistory.Remove((VipFriendGift)notification.data["gift"]);
		VipGiftsHistory = VipGiftsHistory;
		NotificationCenter.DefaultCenter.PostNotification(this, "OnPlayerProfileUpdate");
	}

	void OnReadVipGift(Notification notification) 
	{
		int index = VipGiftsHistory.IndexOf((VipFriendGift)notification.data["gift"]);

		// When the notified gift is not in the history nothing is written; otherwise the list is
		// saved back to PlayerPrefs.
		if(index == -1) return;

		VipGiftsHistory = VipGiftsHistory;
	}
	
	/// <summary>
	/// Grants no points itself, because OnClaimVipPoints adds them first. This step reports the
	/// claim to analytics with a running total and forgets the member's stored amount. Unknown
	/// members are ignored.
	/// </summary>
	void ClaimVipPointGift(string memberId)
	{
		if(!VipPointsRewarded.ContainsKey(memberId))
		{
			return;
		}
				  
		int amount = VipPointsRewarded[memberId];

		// The aggregate calculator keeps a running sum under this event name, and that sum is sent
		// alongside the single amount.
		AggregateEventCalculator aec = new AggregateEventCalculator("Vip Points Collected");
		aec.Calculate(amount, true);
		App.Tracker.track ("Vip Points Collected", new Dictionary<string, object> {
			{"Amount Collected", amount},
			{"Total Running Sumation", aec.Aggregate}
		});

		VipPointsRewarded.Remove(memberId);
		VipPointsRewarded = VipPointsRewarded;
	}

	/// <summary>
	/// Accumulates rewarded points per member and saves them. Calls are ignored when SocialManager
	/// is unavailable, the id is null or empty, or the amount is not positive. Adding 5 to a stored
	/// 10 leaves 15.
	/// </summary>
	public void SetVipPointsRewarded(string memberId, int vipPointsRewarded)
	{
		if(!FD.IsAvailable<SocialManager>())
			return;
		if(string.IsNullOrEmpty(memberId))
		{
			return;
		}
		
		if(vipPointsRewarded <= 0) 
		{
			return;
		}
			
		
		bool toUpdate = false;
		
		if(VipPointsRewarded.ContainsKey(memberId))
		{
			VipPointsRewarded[memberId] = VipPointsRewarded[memberId] + vipPointsRewarded;
			toUpdate = true;
		}
		else 
		{
			VipPointsRewarded.Add(memberId, vipPointsRewarded);
			toUpdate = true;
		}
		
		if(toUpdate)
		{
			VipPointsRewarded = VipPointsRewarded;
		}
	}

	/// <summary>
	/// Returns 0 when SocialManager is unavailable or the member has no entry. The ContainsKey call
	/// through the property loads the cache before the field is read.
	/// </summary>
	public int GetVipPointsRewarded(string memberId)
	{
		if(!FD.IsAvailable<SocialManager>())
			return 0;
		
		if(!VipPointsRewarded.ContainsKey(memberId)) 
		{
			return 0;
		}
		
		return vipPointsRewarded[memberId];
	}

	/// <summary>
	/// Applies the VIP program to a purchase and writes the results back into the passed model.
	/// Credits come first, then the friend gift, then points. VipLevel is stored before
	/// AddVipPoints runs, so it is the level held before this purchase counted.
	/// </summary>
	public void ProcessPurchase(ref PurchaseModel currentPurchase)
	{
		// Check if the purchase will considered

		if(!AcceptedVipPurchaseTypes.Contains(currentPurchase.PurchaseType))
			return;

		// Add base credits to purchased amount
		decimal addedCredits = GetAdditionalAmountByAmount(currentPurchase.Credits);

		if(currentPurchase.ContainsInstruction(PurchaseCommands.Do_Not_Add_VIP_Bonus)) // Special Commands
			addedCredits = 0;
		
		// Runs even when the command zeroed the bonus, in which case it is passed 0.
		RewardPlayer(Consumable.credits, addedCredits);



		AddVipGift(VipGiftingPointsFromPrice(currentPurchase.SalePrice), ref currentPurchase);
		int vipPointsFromPurchase = CalculateVIPPointsFromPrice(currentPurchase.SalePrice);

		// The level bonus is truncated to int. At vip_pct 25, a 4.99 purchase gives 455 points
		// plus (int)(0.25 × 455) = 113, for 568 in total.
		int vipPointBonus = (int) (GetVIPPercentBonus() * vipPointsFromPurchase);
		int totalVipPointsFromPurchase = vipPointsFromPurchase + vipPointBonus;

		// An active VIP fast-track timed sale doubles the total after the bonus is added; this
		// reads TimedSalesHandler's instance without a null check.
		if(DefaultHandler<TimedSalesHandler>.Instance.IsTimedSaleActive(SaleType.TimedSale6_VipFastTrack))
		{
			totalVipPointsFromPurchase *= 2;
		}

		currentPurchase.VipLevel = GetVIPLevel();
		currentPurchase.VipContribution = totalVipPointsFromPurchase;
		currentPurchase.VipApplied = true;
		currentPurchase.VipAddedCredits = addedCredits;

		AddVipPoints(totalVipPointsFromPurchase); 
		
		// Machine button states are rechecked once points change; the step is skipped when no
		// state manager instance exists.
		if(MachineStateManager_03.Instance != null)
		{
			MachineStateManager_03.Instance.OnCheckMachineButtonStates();
		}

		// Track the 200% Club VIP Purchase Enticement Packs
		if(IsFirstQualifyingPurchase
		   || IsNonBuyerWithReminderSale)
		{
			// Marks the purchase with the 200 percent tracking instruction when either qualifying
			// condition holds.
			currentPurchase.AddInstruction(PurchaseCommands.Track_200_Percent_Sale);
		}
	}

	/// <summary>
	/// Predicts the point total after a purchase using the same base-plus-level-bonus math as
	/// ProcessPurchase, without the fast-track doubling and without changing any state.
	/// </summary>
	public int HypothesizeTotalVIPPointsFromPurchase(PurchaseModel hypotheticalPurchase)
	{
		int vipPointsFromPurchase = CalculateVIPPointsFromPrice(hypotheticalPurchase.SalePrice);
		
		int vipPointBonus = (int) (GetVIPPercentBonus() * vipPointsFromPurchase);
		int totalVipPointsFromPurchase = vipPointsFromPurchase + vipPointBonus;

		return TotalPlayerPoints + totalVipPointsFromPurchase;
	}

	/// <summary>
	/// Level the player would reach with that predicted total.
	/// </summary>
	public int HypothesizeVIPLevelFromPurchase(PurchaseModel hypotheticalPurchase)
	{
		int newTotalVipPoints = HypothesizeTotalVIPPointsFromPurchase(hypotheticalPurchase);

		return GetVIPLevel(newTotalVipPoints);
	}

	/// <summary>
	/// Uses the player's current level. Row level-1 holds vip_pct as a whole percent, so 25 returns
	/// 0.25, and level 0 returns 0.
	/// </summary>
	public float GetVIPPercentBonus()
	{		
		int currentLevel = GetVIPLevel();
		currentLevel--;
		int totalVipBonus = (currentLevel >= 0) 
			? GetVIPConfiguration()[currentLevel]["vip_pct"] 
				: 0;

		return totalVipBonus/100.0f;
	}

	/// <summary>
	/// Adds the member's rewarded points carried in the notification, then clears that member's
	/// stored entry and reports the claim.
	/// </summary>
	public void OnClaimVipPoints(Notification notification) 
	{
		PlayerMember member = (PlayerMember)notification.data["member"];
		AddVipPoints(member.vipPointsRewarded);
		ClaimVipPointGift(member.MemberId);
	}
	
	/// <summary>
	/// Levels before and after are compared so the challenge tracker hears of a level-up only when
	/// the level rose; it hears of the points every time.
	/// </summary>
	public void AddVipPoints(int points)
	{
		int previousVipLevel = GetVIPLevel();
		App.Player.VipPonts += points;
		
		int newVipLevel = GetVIPLevel();

		MonoSingletonSelfGenerating<ChallengeTracker>.Instance.VIPPointsEarned(points);
		
		if(newVipLevel > previousVipLevel)
			MonoSingletonSelfGenerating<ChallengeTracker>.Instance.VIPLeveledUp(newVipLevel);
	}

	/// <summary>
	/// Returns the points for the first price ceiling reached. Above 199.99 it adds 93000 to the
	/// points for the price minus 999.99, recursing while that remainder stays above 199.99.
	/// CalculateTotalVipPointsFromPrice cuts large totals into 999.99 chunks before calling this.
	/// </summary>
	public int CalculateVIPPointsFromPrice(float price)
	{
		if (price <= 0.99f)
			return 90;
		
		if (price <= 1.99f)
			return 180;
		
		if (price <= 2.99f)
			return 272;
		
		if (price <= 3.99f)
			return 363;
		
		if (price <= 4.99f)
			return 455;
		
		if (price <= 5.99f)
			return 546;
		
		if (price <= 6.99f)
			return 638;
		
		if (price <= 7.99f)
			return 730;
		
		if (price <= 8.99f)
			return 822;
		
		if (price <= 9.99f)
			return 915;
		
		if (price <= 14.99f)
			return 1376;
		
		if (price <= 19.99f)
			return 1840;
		
		if (price <= 24.99f)
			return 2301;
		
		if (price <= 29.99f)
			return 2762;
		
		if (price <= 34.99f)
			return 3224;
		
		if (price <= 39.99f)
			return 3685;
		
		if (price <= 49.99f)
			return 4610;
		
		if (price <= 59.99f)
			return 5533;
		
		if (price <= 69.99f)
			return 6456;
		
		if (price <= 79.99f)
			return 7379;
		
		if (price <= 99.99f)
			return 9225;
		
		if (price <= 149.99f)
			return 13850;
		
		if (price <= 199.99f)
			return 18500;
		
		return 93000 + CalculateVIPPointsFromPrice(price - 999.99f);
	}

	/// <summary>
	/// Totals up to 999.99 go straight to the price table. Larger totals are cut into whole 999.99
	/// chunks plus a remainder, and each chunk is scored as one 999.99 price. For example, 2500
	/// gives 2 chunks and a remainder near 500.02.
	/// </summary>
	public int CalculateTotalVipPointsFromPrice(float totalPurchase)
	{
		float maxPriceForVIP = 999.99f;
		if(totalPurchase <= maxPriceForVIP)
			return CalculateVIPPointsFromPrice(totalPurchase);

		int totalVipPoints = 0;

		float priceToCalculate = totalPurchase / maxPriceForVIP;
		int numberOfFullCalculations = Mathf.FloorToInt(priceToCalculate);
		float leftOverPurchase = totalPurchase;

		for(int i = 1; i <= numberOfFullCalculations; i++)
		{
			totalVipPoints += CalculateVIPPointsFromPrice(maxPriceForVIP);
			leftOverPurchase -= maxPriceForVIP;
		}

		totalVipPoints += CalculateVIPPointsFromPrice(leftOverPurchase);

		return totalVipPoints;
	}

	/// <summary>
	/// Bonus credits are the amount times the level percent, with or without the first-purchase and
	/// reminder-sale rules. At purchase_pct 10, 1000 credits give 100, or 2000 on a first
	/// qualifying purchase.
	/// </summary>
	public decimal GetAdditionalAmountByAmount(decimal amount, bool considerFirstPurchase = true)
	{
		if(considerFirstPurchase)
			return amount * (decimal) GetPurchasePercentByLevel();
		
		return amount * (decimal) GetPurchasePercentWithoutFirst();
	}

	/// <summary>
	/// A first qualifying purchase returns a flat 2.0 whatever the level. A reminder sale adds 2.0
	/// to the level's percent, so purchase_pct 10 gives 2.1.
	/// </summary>
	public float GetPurchasePercentByLevel(int level = -1)
	{
		if(IsFirstQualifyingPurchase) return 2.0f;

		if (IsNonBuyerWithReminderSale) return 2.0f + GetPurchasePercentWithoutFirst(level);

		return GetPurchasePercentWithoutFirst(level);
	}

	/// <summary>
	/// A level of -1 means the player's current level. Level N reads row N-1, and level 0 yields 0.
	/// </summary>
	public float GetPurchasePercentWithoutFirst(int level = -1)
	{
		if(level == -1)
			level = GetVIPLevel();
		level--;
		int percent = (level >= 0) ? GetVIPConfiguration()[level]["purchase_pct"] : 0;
		
		return percent / 100.0f;
	}

	/// <summary>
	/// Same level-to-row rule as the purchase percent, reading login_pct.
	/// </summary>
	public float GetLoginBonusPercentByLevel(int cardLevel = -1)
	{
		if(cardLevel == -1)
			cardLevel = GetVIPLevel();
		cardLevel--;	
		int percent = (cardLevel >= 0) 
			? GetVIPConfiguration()[cardLevel]["login_pct"] 
				: 0;
		
		return percent / 100.0f;
	}

	/// <summary>
	/// Same as GetVIPPercentBonus but for any level, reading vip_pct.
	/// </summary>
	public float GetVipPercentByLevel(int cardLevel = -1)
	{
		if(cardLevel == -1)
			cardLevel = GetVIPLevel();
		cardLevel--;	
		int percent = (cardLevel >= 0) 
			? GetVIPConfiguration()[cardLevel]["vip_pct"] 
				: 0;

		return percent / 100.0f;
	}

	/// <summary>
	/// Returns the raw club_points of the level's row rather than a fraction; level 0 gives 0.
	/// </summary>
	public int GetClubPointsByLevel(int level = -1)
	{
		if(level == -1)
			level = GetVIPLevel();
		level--;	
		int percent = (level >= 0) 
			? GetVIPConfiguration()[level]["club_points"] 
				: 0;
		
		return percent;
	}

	/// <summary>
	/// Fraction of the current level already earned; at max level it returns 1 without dividing.
	/// The max-level check uses the player's own points, not totalVipPoints. With thresholds 1000
	/// and 3000 and 1300 points, it gives 300 / 2000 = 0.15.
	/// </summary>
	public float GetLevelProgressPercent(int level = -1, int totalVipPoints = -1, int econVersion = 2)
	{
		if(level == -1)
			level = GetVIPLevel(totalVipPoints, econVersion);

		if(IsMaxLevel(econVersion))
			return 1f;

		float pointsEarnedThisLevel = GetPointsEarnedThisLevel(totalVipPoints, econVersion);
		float totalPointsToEarnThisLevel = GetTotalPointsToEarnThisLevel(level, econVersion);

	return pointsEarnedThisLevel / totalPointsToEarnThisLevel;
	}

	/// <summary>
	/// Points past the last threshold reached: at level L, row L-1's req_points is subtracted.
	/// Level 0 subtracts nothing, and the result never drops below 0.
	/// </summary>
	public int GetPointsEarnedThisLevel(int totalPlayerPoints = -1, int econVersion = 2)
	{
		if(totalPlayerPoints == -1)
			totalPlayerPoints = TotalPlayerPoints;

		int currentLevel = GetVIPLevel(totalPlayerPoints, econVersion);

		int previousLevelPoints = (currentLevel > 0) 
			? GetRequiredPointsByIndex(currentLevel - 1, econVersion)
				: 0;
		
		int pointsEarnedThisLevel = Mathf.Max(totalPlayerPoints - previousLevelPoints, 0);

		return pointsEarnedThisLevel;
	}

	/// <summary>
	/// Span from the threshold reached to the next one, as row L minus row L-1. An index past the
	/// table is capped to the last req_points, so the span is 0 at max level.
	/// </summary>
	public int GetTotalPointsToEarnThisLevel(int level = -1, int econVersion = 2)
	{
		if(level == -1)
			level = GetVIPLevel(econVersion: econVersion);
		
		int currentLevelPoints = GetRequiredPointsByIndex(level, econVersion);
		
		int previousLevelPoints = (level > 0) 
			? GetRequiredPointsByIndex(level - 1, econVersion)
				: 0;
		
		int necessaryPointsForThisLevel = currentLevelPoints - previousLevelPoints;
		
		return necessaryPointsForThisLevel;
	}

	/// <summary>
	/// Compares the player's current level with the number of table rows.
	/// </summary>
	public bool IsMaxLevel(int econVersion = 2)
	{
		return GetVIPLevel(econVersion: econVersion) >= GetMaxVIPLevel(econVersion);
	}

	public int GetMaxVIPLevel(int econVersion = 2)
	{
		return GetVIPConfiguration(econVersion).Count;
	}

	/// <summary>
	/// Legacy level from money spent. A stored free-item flag adds 1.99, the sum is rounded up, and
	/// rows are counted until one is not met. Spending 39.50 becomes 40 (42 with the flag), which
	/// meets 15 and 40 but not 65, so the level is 2.
	/// </summary>
	public static int GetVIPLevelOld(float playerTotalPurchased)
	{
		
		var freeSlotsBonus = PlayerPrefs.GetInt("player_got_free_item", 0) > 0 ? 1.99f : 0;
		var total = playerTotalPurchased + freeSlotsBonus;
		var playerMoneySpent = (int)Mathf.Ceil(total);
		var level = 0;
		foreach (var vipInfo in GetOldVipValues())
		{
			if (playerMoneySpent >= vipInfo["dollars_required"])
			{
				level++;
				continue;
			}
			
			return level;
		}
		
		return level;
	}

	/// <summary>
	/// Counts table rows from the start whose req_points the points reach, stopping at the first
	/// one missed; -1 means the player's points. Meeting every row returns the row count, which is
	/// the max level.
	/// </summary>
	public int GetVIPLevel(int fromPoints = -1, int econVersion = 2)
	{				

		int pointsToConsider = (fromPoints == -1)
			? 	TotalPlayerPoints
				: fromPoints;
		
		int level = 0;
		foreach (var vipInfo in GetVIPConfiguration(econVersion))
		{
			if (pointsToConsider >= vipInfo["req_points"])
			{
				level++;
				continue;
			}
			
			return level;
		}
		
		return level;
	}

	/// <summary>
	/// Only the version 1 to version 2 conversion is defined; other version pairs return the level
	/// unchanged. Levels outside the table's keys make the lookup throw KeyNotFoundException.
	/// </summary>
	public int GetConvertedVIPLevel(int oldLevel, int oldEconVersion = 1, int newEconVersion = 2)
	{
		if(oldEconVersion == 1 && newEconVersion == 2)
		{
			return LevelConversion_v01_to_v02[oldLevel];
		}

		return oldLevel;
	}
	
	
	/// <summary>
	/// Every table read goes through here. Callers read rows for req_points, purchase_pct,
	/// login_pct, vip_pct and club_points.
	/// </summary>
	public static List<Dictionary<string, int>> GetVIPConfiguration(int econVersion = 2)
	{
		return VipEconomy.GetVipConfiguration(econVersion);
	}


	/// <summary>
	/// The index getters read the given row directly with no level adjustment, so index 0 is level
	/// 1, and they always use the default version.
	/// </summary>
	public int GetClubPointsByIndex(int index)
	{
		return GetVIPConfiguration()[index]["club_points"];
	}
	
	public int GetVIPPurchasePercentByIndex(int index)
	{	
		return GetVIPConfiguration()[index]["purchase_pct"];
	}

	public int GetLoginBonusPercentByIndex(int index)
	{	
		return GetVIPConfiguration()[index]["login_pct"];
	}
	
	public int GetVipPercentByIndex(int index)
	{	
		return GetVIPConfiguration()[index]["vip_pct"];
	}

	/// <summary>
	/// Indexes past the table are capped to the last row's req_points, which keeps the level-span
	/// math defined at max level.
	/// </summary>
	public int GetRequiredPointsByIndex(int index, int econVersion = 2)
	{
		if(index >= GetVIPConfiguration(econVersion).Count)
		{
			return GetMaxRequiredPoints(econVersion);
		}

		return GetVIPConfiguration(econVersion)[index]["req_points"];
	}

	public int GetMaxRequiredPoints(int econVersion = 2)
	{
		return GetVIPConfiguration(econVersion)[GetVIPConfiguration(econVersion).Count - 1]["req_points"];
	}

	public int GetMaxBonus()
	{
		return GetVIPConfiguration()[GetVIPConfiguration().Count - 1]["purchase_pct"];
	}

	public int GetMaxClubPoints()
	{
		
		return GetVIPConfiguration()[GetVIPConfiguration().Count - 1]["club_points"];
	}

	/// <summary>
	/// The Achievable getters read the second-to-last row, so the table needs at least two rows.
	/// </summary>
	public int GetMaxAmountAchievable()
	{
		return GetVIPConfiguration()[GetVIPConfiguration().Count - 2]["req_points"];
	}
	
	public int GetMaxBonusAchievable()
	{
		return GetVIPConfiguration()[GetVIPConfiguration().Count - 2]["purchase_pct"];
	}

	public int GetMaxClubPointsAchievable()
	{
		return GetVIPConfiguration()[GetVIPConfiguration().Count - 2]["club_points"];
	}
}
