/*
 * Builds the catalog of slot goals by calling AddGoal once per definition, grouped under slot
 * levels 1 to 9. Each GoalInfo carries a key, slot level, lock time in minutes, starting progress,
 * three credit rewards, a description string and a UI type. Rewards and most thresholds are
 * multipliers applied to credit package sizes from PackagesManager. CreateRewardArray and
 * SmallPackRange scale by the first "credits" package, and MaxPackRange scales by the last. Both
 * sizes are cached lazily in static fields, so every instance and every later load share them. VIP
 * goals ask VipHandler how many points a hypothetical purchase adds, and are added only while the
 * player's VIP level, read once at the start, is below the maximum.
 */
using System;
using UnityEngine;

/// <summary>
/// A GoalSet whose definitions all come from LoadDefinition. The constants are the keys passed to
/// GoalInfo, and one key can appear many times: once per slot level, and twice within slot 1 for
/// the login bonus.
/// </summary>
public class SlotsGameplayGoalSet : GoalSet
{
	// Goal keys
	public const string GOAL_COLLECT_LOGIN_BONUS = "goal_collect_login_bonus";
	public const string GOAL_SPIN_NUM_TIMES = "goal_spin_num_times";
	public const string GOAL_SPIN_NUM_TIMES_ON_MACHINE = "goal_spin_num_times_on_machine";
	/// <summary>
	/// The stored value differs from the constant's name, so anything that matches goals by raw
	/// string must use this value, not something built from the name.
	/// </summary>
	public const string GOAL_PLAY_NUM_MACHINES = "goal_play_any_machine";
	/// <summary>
	/// As with GOAL_PLAY_NUM_MACHINES, the value text and the constant name differ; match on the
	/// value.
	/// </summary>
	public const string GOAL_UNLOCK_AND_PLAY_MACHINE = "goal_play_first_locked_machine";
	public const string GOAL_GET_NUM_BIG_WINS = "goal_get_num_big_wins";
	public const string GOAL_BET_ABOVE_NUM = "goal_bet_above_num"; 
	public const string GOAL_WIN_ABOVE_NUM = "goal_win_above_num";
	public const string GOAL_BIG_WIN_ABOVE_NUM = "goal_big_win_above_num";
	public const string GOAL_WIN_NUM_FREE_SPINS = "goal_win_num_free_spins";	
	public const string GOAL_WIN_ABOVE_NUM_IN_FREE_SPINS = "goal_win_above_num_in_free_spins";
	public const string GOAL_EARN_NUM_VIP_POINTS = "goal_earn_num_vip_points";	
	public const string GOAL_PLACE_NUM_IN_TOURNAMENT = "goal_place_num_in_tournament";
	public const string GOAL_WIN_NUM_DOUBLE_UPS = "goal_win_num_double_ups";	
	public const string GOAL_RETRY_FREE_SPINS_NUM_TIMES = "goal_retry_free_spins_num_times";
	public const string GOAL_LEVEL_UP_NUM_TIMES = "goal_level_up_num_times";
	public const string GOAL_GAIN_NUM_VIP_LEVELS = "goal_gain_num_vip_levels";
	public const string GOAL_WIN_JACKPOT = "goal_win_jackpot";
	/// <summary>
	/// The value lacks the "_num" part of the constant name; only the value reaches GoalInfo.
	/// </summary>
	public const string GOAL_REACH_LEVEL_NUM = "goal_reach_level";
	public const string GOAL_SMS_INVITE = "goal_sms_invite";
	public const string GOAL_SUBSCRIBE_BY_EMAIL = "goal_subscribe_by_email";
	public const string GOAL_DO_FACEBOOK_ACTION = "goal_do_facebook_action";
	/// <summary>
	/// The value is "goal_post_tweet", not a form derived from the constant name.
	/// </summary>
	public const string GOAL_POST_A_TWEET = "goal_post_tweet";
	public static string TwitterPathToImage = null;
	
	public const string KEY_FACEBOOK_LOADING = "goal_facebook_loading";
	public const string KEY_FACEBOOK_CONNECT = "goal_facebook_connect";
	public const string KEY_FACEBOOK_INVITE = "goal_facebook_invite";
	
	/// <summary>
	/// Cache for the credit amount of the "credits" package at index 0. A value of zero or less
	/// means not loaded yet. Because the field is public, setting it back to zero makes
	/// base199CreditPackSize query PackagesManager again on its next read.
	/// </summary>
	public static decimal _base199CreditPackSize = 0.00M;
	/// <summary>
	/// Cache for the credit amount at the last index of the "credits" list. It follows the same
	/// zero-means-unloaded rule as _base199CreditPackSize and is filled by maxCreditPackSize.
	/// </summary>
	public static decimal _maxCreditPackSize = 0.00M;
	
	/// <summary>
	/// Appends goals in a fixed order, slot 1 first, and does nothing to clear earlier entries.
	/// Rewards and thresholds are computed at call time from the cached pack sizes and the player's
	/// current VIP and purchase state, so they reflect the moment of loading, not later changes.
	/// </summary>
	public override void LoadDefinition()
	{	
		
		// The level and ceiling are read once. Every conditional VIP goal below compares against
		// these snapshots, so a level gained later in the session does not change which goals this
		// call added.
		int currentVIPLevel = DefaultHandler<VipHandler>.Instance.GetVIPLevel();
		int maxVIPLevel = DefaultHandler<VipHandler>.Instance.GetMaxVIPLevel();

		// Reassigned at the top of each slot region and passed as the second GoalInfo argument. A
		// block takes whatever value was assigned last, so moving a block across a region boundary
		// silently changes its slot.
		int slot_level = 1;
		
		#region SLOT_1	
				
		#region GOAL_COLLECT_LOGIN_BONUS
		
		// *** GOAL COLLECT LOGIN BONUS ***
		// collect login bonus at least once
		decimal[] rewardList = CreateRewardArray(new decimal(1,0,0,false,2), new decimal(125,0,0,false,4), new decimal(15,0,0,false,3));
		
		// decimal(lo, mid, high, negative, scale) builds lo divided by 10^scale. The three rewards
		// here are therefore 0.01, 0.0125 and 0.015 times the first credit pack. With a
		// 10000-credit pack they become 100, 125 and 150 credits.
		this.AddGoal(new GoalInfo(
			SlotsGameplayGoalSet.GOAL_COLLECT_LOGIN_BONUS, 		// goal key
			slot_level,															// slot level
			40,											// goal lock time in minutes
			0.0M,																// progress
			rewardList,							// rewards for the three packages
			"1",																// goal description string/s
			false,																// is it a test case
			GoalUIType.Text													// goal ui type	
		));
	
		// second version
		rewardList = CreateRewardArray(new decimal(1,0,0,false,2), new decimal(125,0,0,false,4), new decimal(15,0,0,false,3));
		
		// A second definition under the same key, flagged as a test case and locked for 10 minutes
		// instead of 40. Both are added, so slot 1 holds two login-bonus goals that differ only in
		// those two values.
		this.AddGoal(new GoalInfo(
			SlotsGameplayGoalSet.GOAL_COLLECT_LOGIN_BONUS, 		// goal key
			slot_level,															// slot level
			10,									    // goal lock time in minutes
			0.0M,																// progress
			rewardList,							// rewards for the three packages
			"1",																// goal description string/s
			true,																// is it a test case
			GoalUIType.Text													// goal ui type	
		));

		#endregion
		
		#region GOAL_SPIN_NUM_TIMES
		
		// *** GOAL SPIN*** 
		// spin on machines in total goal
		rewardList = CreateRewardArray(new decimal(1,0,0,false,2), new decimal(125,0,0,false,4), new decimal(15,0,0,false,3));
		
		// The description "10,15,20" is a comma list of spin counts. Other goals use hyphen ranges
		// such as "2-3" or a single value. The string is passed through unparsed, so its format
		// must match whatever reads GoalInfo descriptions.
		this.AddGoal(new GoalInfo(
			SlotsGameplayGoalSet.GOAL_SPIN_NUM_TIMES, 						
			slot_level,															
			10,
			0.0M,																
			rewardList,							
			"10,15,20",																
			false,																	
			GoalUIType.Text												
		));


		
		#endregion
		
		#region GOAL_SPIN_NUM_TIMES_ON_MACHINE
		
		// spin on machine  goal
		rewardList = CreateRewardArray(new decimal(1,0,0,false,2), new decimal(125,0,0,false,4), new decimal(15,0,0,false,3));
		
		// MachineButton goals pass an extra string array as the ninth argument. The email and
		// Twitter goals pass null there and put their array in the tenth, so keep the position
		// when copying a block.
		this.AddGoal(new GoalInfo (
			SlotsGameplayGoalSet.GOAL_SPIN_NUM_TIMES_ON_MACHINE, 								
			slot_level,															
			10,											
			0.0M,																
			rewardList,							
			"10,15,20",															
			false,																
			GoalUIType.MachineButton,
			new string[]{"machine"}
		));
		
		#endregion		

		#region GOAL_GET_NUM_BIG_WINS
		
		// win "big" test goal 
		rewardList = CreateRewardArray(new decimal(1,0,0,false,2), new decimal(125,0,0,false,4), new decimal(15,0,0,false,3));
		
		// A single threshold "2" in slot 1. Later slots give the same key ranges that climb with
		// slot level: "2-3", "3-5", "5-10", "10-15", "15-20", "20-25" and "30-40".
		this.AddGoal(new GoalInfo(
			SlotsGameplayGoalSet.GOAL_GET_NUM_BIG_WINS, 									
			slot_level,															
			10,									
			0.0M,																
			rewardList,							
			"2",																
			false,																
			GoalUIType.Text													
		));

		#endregion
				
		#endregion
		
		#region SLOT_2

		// Slot 2 rewards rise to 0.015, 0.0175 and 0.02 of the first credit pack. Most goals in
		// this slot use that triple, except the email and tweet goals.
		slot_level = 2;

		#region GOAL_PLAY_NUM_MACHINES
		
		// play 2 machines test goal (now = more than x machines)
		rewardList = CreateRewardArray(new decimal(15,0,0,false,3), new decimal(175,0,0,false,4), new decimal(2,0,0,false,2));
		
		// Flagged as a test case. Its description "1,2" is a two-value list, the smallest list in
		// the set.
		this.AddGoal(new GoalInfo(
			SlotsGameplayGoalSet.GOAL_PLAY_NUM_MACHINES, 					
			slot_level,															
			10,										
			0.0M,																
			rewardList,							
			"1,2",																
			true,																
			GoalUIType.Text												
		));

		#endregion
		
		#region GOAL_SPIN_NUM_TIMES_ON_MACHINE
		
		// spin x times on machine goal
		rewardList = CreateRewardArray(new decimal(15,0,0,false,3), new decimal(175,0,0,false,4), new decimal(2,0,0,false,2));
		
		// The same key as in slot 1, with counts raised to 20, 25 and 30.
		this.AddGoal(new GoalInfo (
			SlotsGameplayGoalSet.GOAL_SPIN_NUM_TIMES_ON_MACHINE, 						
			slot_level,															
			10,											
			0.0M,																
			rewardList,							
			"20,25,30",																
			false,																
			GoalUIType.MachineButton,
			new string[]{"machine"}											
		));
	
		#endregion		
		
		#region GOAL_GET_NUM_BIGWINS
		
		// win "big" test goal 
		rewardList = CreateRewardArray(new decimal(15,0,0,false,3), new decimal(175,0,0,false,4), new decimal(2,0,0,false,2));
		
		// A hyphen range here, "2-3", where slot 1 used the single value "2" for this key.
		this.AddGoal(new GoalInfo(
			SlotsGameplayGoalSet.GOAL_GET_NUM_BIG_WINS, 										
			slot_level,															
			10,
			0.0M,																
			rewardList,							
			"2-3",																
			false,
			GoalUIType.Text													
		));

		#endregion		
		
		#region GOAL_BET_ABOVE_NUM
		
		// bet above goal
		string rewardRangeString = SmallPackRange(new decimal(5,0,0,false,2), new decimal(75,0,0,false,3));
		// SmallPackRange turns the multipliers 0.05 and 0.075 into a "min,max" credit string. With
		// a 10000-credit first pack that gives "500,750". The goal's description is this computed
		// string, not a literal.
		rewardList = CreateRewardArray(new decimal(15,0,0,false,3), new decimal(175,0,0,false,4), new decimal(2,0,0,false,2));
	
		this.AddGoal(new GoalInfo (
			SlotsGameplayGoalSet.GOAL_BET_ABOVE_NUM, 									
			slot_level,															
			10,											
			0.0M,																
			rewardList,							
			rewardRangeString,															
			false,																
			GoalUIType.Text													
		));	

		#endregion		

		#region GOAL_WIN_ABOVE_NUM				
		// win above goal
		rewardRangeString = SmallPackRange(new decimal(5,0,0,false,2), new decimal(75,0,0,false,3));
		// Recomputes the same 0.05 to 0.075 range as the bet goal instead of reusing the earlier
		// string, so editing one block does not affect the other.
		rewardList = CreateRewardArray(new decimal(15,0,0,false,3), new decimal(175,0,0,false,4), new decimal(2,0,0,false,2));
	
		this.AddGoal(new GoalInfo (
			SlotsGameplayGoalSet.GOAL_WIN_ABOVE_NUM, 									
			slot_level,															
			10,											
			0.0M,																
			rewardList,							
			rewardRangeString,															
			false,																
			GoalUIType.Text													
		));
				
		#endregion
		
		#region GOAL_BIG_WIN_ABOVE_NUM		
		
		// big win above goal
		rewardRangeString = SmallPackRange(new decimal(1,0,0,false,1), new decimal(1,0,0,false,1));
		// Both ends are 0.1, so the range collapses to one value written twice. A 10000-credit
		// pack gives "1000,1000".
		rewardList = CreateRewardArray(new decimal(15,0,0,false,3), new decimal(175,0,0,false,4), new decimal(2,0,0,false,2));
	
		this.AddGoal(new GoalInfo (
			SlotsGameplayGoalSet.GOAL_BIG_WIN_ABOVE_NUM, 										
			slot_level,															
			10,
			0.0M,																
			rewardList,					
			rewardRangeString,															
			false,																
			GoalUIType.Text												
		));

		#endregion
		
		#region GOAL_WIN_NUM_FREE_SPINS
		
		// win free spins goal
		rewardList = CreateRewardArray(new decimal(15,0,0,false,3), new decimal(175,0,0,false,4), new decimal(2,0,0,false,2));
	
		// The free-spin counts are the list "5,10". The closing parenthesis placement differs from
		// other blocks but the arguments are the same eight.
		this.AddGoal(new GoalInfo (
			SlotsGameplayGoalSet.GOAL_WIN_NUM_FREE_SPINS, 									
			slot_level,															
			10,									
			0.0M,																
			rewardList,							
			"5,10",																
			false,																
			GoalUIType.Text
			));
		#endregion

		#region GOAL_LEVEL_UP_NUM_TIMES
	
		// level up goal
		rewardList = CreateRewardArray(new decimal(15,0,0,false,3), new decimal(175,0,0,false,4), new decimal(2,0,0,false,2));
	
		// A single level-up is required here. Slot 3 asks for "2,3", and later slots use ranges up
		// to "7-10".
		this.AddGoal(new GoalInfo (
			SlotsGameplayGoalSet.GOAL_LEVEL_UP_NUM_TIMES, 									
			slot_level,															
			10, 
			0.0M,																
			rewardList,							
			"1",																
			false,																
			GoalUIType.Text
		));	
		
		#endregion

		
		#region GOAL_SUBSCRIBE_BY_EMAIL			
		
		// email goal
		rewardList = CreateRewardArray(new decimal(5,0,0,false,2), new decimal(5,0,0,false,2), new decimal(5,0,0,false,2));
	
		// Pays a flat 0.05 of the first pack for all three rewards, unlike the rising triples
		// elsewhere. It passes null as the ninth argument and its array as the tenth.
		this.AddGoal(new GoalInfo(
			SlotsGameplayGoalSet.GOAL_SUBSCRIBE_BY_EMAIL, 									
			slot_level,															
			10,										
			0.0M,																
			rewardList,							
			"1",																
			false,																
			GoalUIType.DefaultButton,
			null,
			new string[]{"email"}
		));
		
		#endregion
		
		#region GOAL_POST_A_TWEET
		
		// post a tweet goal
		rewardList = CreateRewardArray(new decimal(5,0,0,false,2), new decimal(5,0,0,false,2), new decimal(5,0,0,false,2));
	
		// Same flat 0.05 rewards and the same null-then-array arguments as the email goal, but
		// with the TwitterButton UI type.
		this.AddGoal(new GoalInfo (
			SlotsGameplayGoalSet.GOAL_POST_A_TWEET,
			slot_level,															
			10,
			0.0M,																
			rewardList,								
			"1",																	
			false,																	
			GoalUIType.TwitterButton,
			null,
			new string[]{"twitter"}											
		));	
		
		#endregion
		
		#endregion
		
		#region SLOT_3		
		
		// Slot 3 rewards are 0.02, 0.0225 and 0.025 of the first pack for every goal in this
		// region.
		slot_level = 3;
		
		#region GOAL_REACH_LEVEL_NUM
		
		// reach level goal
		rewardList = CreateRewardArray(new decimal(2,0,0,false,2), new decimal(225,0,0,false,4), new decimal(25,0,0,false,3));
	
		// A test-case goal with the fixed target "9". It is the only goal for this key in the set.
		this.AddGoal(new GoalInfo (
			SlotsGameplayGoalSet.GOAL_REACH_LEVEL_NUM, 									
			slot_level,															
			10,											
			0.0M,																
			rewardList,							
			"9",																
			true,																
			GoalUIType.Text													
		));
		
		#endregion

		#region GOAL_SPIN_NUM_TIMES_ON_MACHINE
		
		// spin x times on machine
		rewardList = CreateRewardArray(new decimal(2,0,0,false,2), new decimal(225,0,0,false,4), new decimal(25,0,0,false,3));
		
		// Counts 25, 30 and 35, five above the slot 2 list at its low end.
		this.AddGoal(new GoalInfo (
			SlotsGameplayGoalSet.GOAL_SPIN_NUM_TIMES_ON_MACHINE, 						
			slot_level,															
			10,											
			0.0M,																
			rewardList,							
			"25,30,35",																
			false,																
			GoalUIType.MachineButton,
			new string[]{"machine"}											
		));
	
		#endregion		
		
		#region GOAL_GET_NUM_BIG_WINS
		
		// win big n times
		rewardList = CreateRewardArray(new decimal(2,0,0,false,2), new decimal(225,0,0,false,4), new decimal(25,0,0,false,3));
		
		// Range "3-5", continuing the climb from "2-3" in slot 2.
		this.AddGoal(new GoalInfo (
			SlotsGameplayGoalSet.GOAL_GET_NUM_BIG_WINS, 								
			slot_level,															
			10,											
			0.0M,																
			rewardList,														
			"3-5",																
			false,																
			GoalUIType.Text													
		));

		#endregion		
		
		#region GOAL_BET_ABOVE_NUM		
		
		// bet above goal
		rewardList = CreateRewardArray(new decimal(2,0,0,false,2), new decimal(225,0,0,false,4), new decimal(25,0,0,false,3));
		
		// Here the reward array is built before the range string, the reverse of slot 2. Both read
		// the cached base pack size, so the order does not change either value.
		rewardRangeString = SmallPackRange(new decimal(1,0,0,false,1), new decimal(125,0,0,false,3));  
		
		this.AddGoal(new GoalInfo (
			SlotsGameplayGoalSet.GOAL_BET_ABOVE_NUM, 									
			slot_level,															
			10,											
			0.0M,																
			rewardList,						
			rewardRangeString,															
			false,																
			GoalUIType.Text													
		));

		#endregion
				
		#region GOAL_WIN_ABOVE_NUM
		
		// win above goal
		rewardList = CreateRewardArray(new decimal(2,0,0,false,2), new decimal(225,0,0,false,4), new decimal(25,0,0,false,3));
		
		// The same 0.1 to 0.125 range as the slot 3 bet goal; with a 20000-credit pack it gives
		// "2000,2500".
		rewardRangeString = SmallPackRange(new decimal(1,0,0,false,1), new decimal(125,0,0,false,3));
	
		this.AddGoal(new GoalInfo (
			SlotsGameplayGoalSet.GOAL_WIN_ABOVE_NUM, 									
			slot_level,															
			10,											
			0.0M,																
			rewardList,							
			rewardRangeString,															
			false,																
			GoalUIType.Text													
		));
		
		#endregion
			
		#region GOAL_BIG_WIN_ABOVE_NUM
		
		// big win abive goal
		rewardList = CreateRewardArray(new decimal(2,0,0,false,2), new decimal(225,0,0,false,4), new decimal(25,0,0,false,3));
		
		// Both ends are 0.125, so as in slot 2 the string repeats one value.
		rewardRangeString = SmallPackRange(new decimal(125,0,0,false,3), new decimal(125,0,0,false,3));
	
		this.AddGoal(new GoalInfo (
			SlotsGameplayGoalSet.GOAL_BIG_WIN_ABOVE_NUM, 									
			slot_level,															
			10,										
			0.0M,																
			rewardList,							
			rewardRangeString,															
			false,																
			GoalUIType.Text													
		));

		#endregion
		
		#region GOAL_WIN_NUM_FREE_SPINS
		
		// win n free spins 
		rewardList = CreateRewardArray(new decimal(2,0,0,false,2), new decimal(225,0,0,false,4), new decimal(25,0,0,false,3));
	
		// Counts 15, 20 and 25 for free spins won.
		this.AddGoal(new GoalInfo (
			SlotsGameplayGoalSet.GOAL_WIN_NUM_FREE_SPINS, 									
			slot_level,															
			10,
			0.0M,																
			rewardList,							
			"15,20,25",																
			false,																
			GoalUIType.Text													
		));
		
		#endregion

		#region GOAL_WIN_ABOVE_NUM_IN_FREE_SPINS
			
		// win above goal in free spins
		rewardList = CreateRewardArray(new decimal(2,0,0,false,2), new decimal(225,0,0,false,4), new decimal(25,0,0,false,3));
		
		// The range runs from 0.075 to 0.1 of the first pack, so this threshold sits below the
		// plain win-above threshold of the same slot.
		rewardRangeString = SmallPackRange(new decimal(75,0,0,false,3), new decimal(1,0,0,false,1));
	
		this.AddGoal(new GoalInfo (
		    SlotsGameplayGoalSet.GOAL_WIN_ABOVE_NUM_IN_FREE_SPINS, 									
			slot_level,															
			10,											
			0.0M,																
			rewardList,							
			rewardRangeString,
			false,
			GoalUIType.Text													
		));
		
		#endregion
		
		#region GOAL_LEVEL_UP_NUM_TIMES
		
		// level up goal
		rewardList = CreateRewardArray(new decimal(2,0,0,false,2), new decimal(225,0,0,false,4), new decimal(25,0,0,false,3));
	
		// A two-value list "2,3", with the same closing-parenthesis layout as slot 2's level-up
		// block.
		this.AddGoal(new GoalInfo (
			SlotsGameplayGoalSet.GOAL_LEVEL_UP_NUM_TIMES, 									
			slot_level,															
			10, 
			0.0M,																
			rewardList,							
			"2,3",																
			false,																
			GoalUIType.Text
			));
		
		#endregion
		
		#endregion		
		
		#region SLOT_4
		
		// From slot 4 on, the bet, win and big-win thresholds use MaxPackRange. It yields a single
		// number scaled by the last credits package, instead of a "min,max" pair from the first.
		slot_level= 4;

		#region GOAL_SPIN_NUM_TIMES_ON_MACHINE
		
		// spin x times
		rewardList = CreateRewardArray(new decimal(2,0,0,false,2), new decimal(25,0,0,false,3), new decimal(3,0,0,false,2));
		
		// Count-based goals in slot 4 reward 0.02, 0.025 and 0.03 of the first pack.
		this.AddGoal(new GoalInfo (
			SlotsGameplayGoalSet.GOAL_SPIN_NUM_TIMES_ON_MACHINE, 										
			slot_level,															
			10,											
			0.0M,																
			rewardList,							
			"40,45,50",															
			false,																
			GoalUIType.MachineButton,
			new string[]{"machine"}											
		));
		
		#endregion		

		#region GOAL_GET_NUM_BIG_WINS
		
		// win big n times
		rewardList = CreateRewardArray(new decimal(2,0,0,false,2), new decimal(25,0,0,false,3), new decimal(3,0,0,false,2));
		
		// A hyphen range "5-10" of big wins.
		this.AddGoal(new GoalInfo (
			SlotsGameplayGoalSet.GOAL_GET_NUM_BIG_WINS, 							
			slot_level,															
			10,											
			0.0M,																
			rewardList,							
			"5-10",																
			false,																
			GoalUIType.Text													
		));
		
		#endregion		
		
		#region GOAL_BET_ABOVE_NUM
		
		// bet above goal
		rewardRangeString = MaxPackRange(new decimal(2,0,0,false,1));  
		// MaxPackRange(0.2) with a 50000-credit largest pack gives "10000". Pack-scaled goals here
		// pay 0.045, 0.05 and 0.055, more than the 0.02 to 0.03 of the count goals in this slot.
		rewardList = CreateRewardArray(new decimal(45,0,0,false,3), new decimal(5,0,0,false,2), new decimal(55,0,0,false,3));
	
		this.AddGoal(new GoalInfo (
			SlotsGameplayGoalSet.GOAL_BET_ABOVE_NUM, 									
			slot_level,															
			10,											
			0.0M,																
			rewardList,							
			rewardRangeString,															
			false,																
			GoalUIType.Text													
		));
		
		#endregion		

		#region GOAL_WIN_ABOVE_NUM				
		// win above goal
		rewardRangeString = MaxPackRange(new decimal(2,0,0,false,1));
		// The same 0.2 threshold and reward triple as the bet goal just above.
		rewardList = CreateRewardArray(new decimal(45,0,0,false,3), new decimal(5,0,0,false,2), new decimal(55,0,0,false,3));
	
		this.AddGoal(new GoalInfo (
			SlotsGameplayGoalSet.GOAL_WIN_ABOVE_NUM, 									
			slot_level,															
			10,											
			0.0M,																
			rewardList,							
			rewardRangeString,															
			false,																
			GoalUIType.Text													
		));
		#endregion
		
		#region GOAL_BIG_WIN_ABOVE_NUM
		
		// big win above goal
		rewardRangeString = MaxPackRange(new decimal(25,0,0,false,2));
		// Big-win goals use a higher multiplier, 0.25 of the largest pack.
		rewardList = CreateRewardArray(new decimal(45,0,0,false,3), new decimal(5,0,0,false,2), new decimal(55,0,0,false,3));
	
		this.AddGoal(new GoalInfo (
			SlotsGameplayGoalSet.GOAL_BIG_WIN_ABOVE_NUM, 									
			slot_level,															
			10,											
			0.0M,																
			rewardList,							
			rewardRangeString,															
			false,																
			GoalUIType.Text													
		));
		
		#endregion
		
		#region GOAL_WIN_NUM_FREE_SPINS

		
		// win free spins n times
		rewardList = CreateRewardArray(new decimal(2,0,0,false,2), new decimal(25,0,0,false,3), new decimal(3,0,0,false,2));
	
		// Free-spin counts 25, 30 and 35 with the lower count-goal rewards.
		this.AddGoal(new GoalInfo (
			SlotsGameplayGoalSet.GOAL_WIN_NUM_FREE_SPINS, 									
			slot_level,															
			10,									
			0.0M,																
			rewardList,							
			"25,30,35",															
			false,																
			GoalUIType.Text													
		));
		
		#endregion

		#region GOAL_WIN_ABOVE_NUM_IN_FREE_SPINS	
	
		// win above goal in free spins
		rewardRangeString = MaxPackRange(new decimal(25,0,0,false,2));
		rewardList = CreateRewardArray(new decimal(45,0,0,false,3), new decimal(5,0,0,false,2), new decimal(55,0,0,false,3));
		
		// The same 0.25 threshold as the slot 4 big-win goal.
		this.AddGoal(new GoalInfo (
			SlotsGameplayGoalSet.GOAL_WIN_ABOVE_NUM_IN_FREE_SPINS, 									
			slot_level,															
			10,											
			0.0M,																
			rewardList,							
			rewardRangeString,															
			false,																
			GoalUIType.Text													
		));
		
		#endregion
			
		#region GOAL_PLACE_NUM_IN_TOURNAMENT
		
		// place in top 20-25% in tournaments goal
		rewardList = CreateRewardArray(new decimal(2,0,0,false,2), new decimal(25,0,0,false,3), new decimal(3,0,0,false,2));
	
		// Tournament goals lock for 20 minutes, twice the usual 10. Smaller numbers in later
		// slots' ranges ("15-20", "10-15", "5-10", "1-5") mark the harder targets.
		this.AddGoal(new GoalInfo (
			SlotsGameplayGoalSet.GOAL_PLACE_NUM_IN_TOURNAMENT, 									
			slot_level,															
			20, 
			0.0M,																
			rewardList,							
			"20-25",																
			false,																
			GoalUIType.Text
		));	
		
		#endregion
		
		#region GOAL_WIN_NUM_DOUBLE_UPS
	
		// Double-up goals use the pack-scaled triple 0.045, 0.05 and 0.055 and a 20-minute lock.
		rewardList = CreateRewardArray(new decimal(45,0,0,false,3), new decimal(5,0,0,false,2), new decimal(55,0,0,false,3));
	
		this.AddGoal(new GoalInfo (
			SlotsGameplayGoalSet.GOAL_WIN_NUM_DOUBLE_UPS, 									
			slot_level,															
			20, 
			0.0M,																
			rewardList,							
			"5-7",																
			false,																
			GoalUIType.Text
		));

		#endregion
		
		#region GOAL_RETRY_FREE_SPINS_NUM_TIMES	
		
		// - retry free spins goal
		// we don't want to reward the user for retying a free spins round..
		// so we are rewarding packages that are not enough
		rewardList = CreateRewardArray(new decimal(9,0,0,false,2), new decimal(1,0,0,false,1), new decimal(11,0,0,false,2));
	
		// Rewards are 0.09, 0.1 and 0.11 of the first pack, with a single-retry target "1".
		this.AddGoal(new GoalInfo (
			SlotsGameplayGoalSet.GOAL_RETRY_FREE_SPINS_NUM_TIMES, 									
			slot_level,															
			10,									
			0.0M,																
			rewardList,							
			"1",																
			false,																
			GoalUIType.Text
		));			
		
		#endregion
		
		#endregion
		
		#region SLOT 5
		
		// Slot 5 count goals reward 0.025, 0.0375 and 0.05 of the first pack.
		slot_level = 5;

		#region GOAL_SPIN_NUM_TIMES_ON_MACHINE
		
		// spin n times
		rewardList = CreateRewardArray(new decimal(25,0,0,false,3), new decimal(375,0,0,false,4), new decimal(5,0,0,false,2));
		
		
		// Spin counts 50, 55 and 60.
		this.AddGoal(new GoalInfo (
			SlotsGameplayGoalSet.GOAL_SPIN_NUM_TIMES_ON_MACHINE, 										
			slot_level,															
			10,											
			0.0M,																
			rewardList,							
			"50,55,60",															
			false,																
			GoalUIType.MachineButton,
			new string[]{"machine"}											
		));
		
		#endregion		

		#region GOAL_GET_NUM_BIG_WINS
		
		// win big n times
		rewardList = CreateRewardArray(new decimal(25,0,0,false,3), new decimal(375,0,0,false,4), new decimal(5,0,0,false,2));
		
		// A range of "10-15" big wins.
		this.AddGoal(new GoalInfo (
			SlotsGameplayGoalSet.GOAL_GET_NUM_BIG_WINS, 										
			slot_level,															
			10,											
			0.0M,																
			rewardList,							
			"10-15",																
			false,																
			GoalUIType.Text													
		));
		
		#endregion
				
		#region GOAL_BET_ABOVE_NUM
		
		// bet above goal
		rewardRangeString = MaxPackRange(new decimal(25,0,0,false,2));  
		// The threshold is 0.25 of the largest pack, matching slot 4's big-win multiplier; rewards
		// are 0.045, 0.05 and 0.055.
		rewardList = CreateRewardArray(new decimal(45,0,0,false,3), new decimal(5,0,0,false,2), new decimal(55,0,0,false,3));
	
		this.AddGoal(new GoalInfo (
			SlotsGameplayGoalSet.GOAL_BET_ABOVE_NUM, 									
			slot_level,															
			10,											
			0.0M,																
			rewardList,							
			rewardRangeString,															
			false,																
			GoalUIType.Text													
		));	
		
		#endregion		

		#region GOAL_WIN_ABOVE_NUM		
		
		// win above goal
		rewardRangeString = MaxPackRange(new decimal(25,0,0,false,2));
		// The same 0.25 threshold and rewards as the slot 5 bet goal.
		rewardList = CreateRewardArray(new decimal(45,0,0,false,3), new decimal(5,0,0,false,2), new decimal(55,0,0,false,3));
	
		this.AddGoal(new GoalInfo (
			SlotsGameplayGoalSet.GOAL_WIN_ABOVE_NUM, 									
			slot_level,															
			10,											
			0.0M,																
			rewardList,							
			rewardRangeString,															
			false,																
			GoalUIType.Text													
		));
		
		#endregion
		
		#region GOAL_BIG_WIN_ABOVE_NUM
		
		// big win above goal
		rewardRangeString = MaxPackRange(new decimal(4,0,0,false,1));
		// Big-win and free-spin win thresholds step up to 0.4 of the largest pack in slot 5.
		rewardList = CreateRewardArray(new decimal(45,0,0,false,3), new decimal(5,0,0,false,2), new decimal(55,0,0,false,3));
	
		this.AddGoal(new GoalInfo (
			SlotsGameplayGoalSet.GOAL_BIG_WIN_ABOVE_NUM, 									
			slot_level,															
			10,											
			0.0M,																
			rewardList,							
			rewardRangeString,															
			false,																
			GoalUIType.Text													
		));
		
		#endregion
		
		#region GOAL_WIN_NUM_FREE_SPINS

		// win free spins n times
		rewardList = CreateRewardArray(new decimal(25,0,0,false,3), new decimal(375,0,0,false,4), new decimal(5,0,0,false,2));
	
		// Free-spin counts 35, 40 and 45.
		this.AddGoal(new GoalInfo (
			SlotsGameplayGoalSet.GOAL_WIN_NUM_FREE_SPINS, 									
			slot_level,															
			10,
			0.0M,																
			rewardList,							
			"35,40,45",															
			false,																
			GoalUIType.Text													
		));
		
		#endregion

		#region GOAL_WIN_ABOVE_NUM_IN_FREE_SPINS	
	
		// win above goal in free spins
		rewardRangeString = MaxPackRange(new decimal(4,0,0,false,1));
		rewardList = CreateRewardArray(new decimal(45,0,0,false,3), new decimal(5,0,0,false,2), new decimal(55,0,0,false,3));
		
		// The same 0.4 threshold as the slot 5 big-win goal.
		this.AddGoal(new GoalInfo (
			SlotsGameplayGoalSet.GOAL_WIN_ABOVE_NUM_IN_FREE_SPINS, 									
			slot_level,															
			10,											
			0.0M,																
			rewardList,							
			rewardRangeString,															
			false,																
			GoalUIType.Text													
		));
		
		#endregion
		
		#region GOAL_PLACE_NUM_IN_TOURNAMENT
		
		// place in top 15-20% in tournaments goal
		rewardList = CreateRewardArray(new decimal(25,0,0,false,3), new decimal(375,0,0,false,4), new decimal(5,0,0,false,2));
	
		// Targets the "15-20" range with a 20-minute lock, as in slot 4.
		this.AddGoal(new GoalInfo (
			SlotsGameplayGoalSet.GOAL_PLACE_NUM_IN_TOURNAMENT, 									
			slot_level,															
			20, 
			0.0M,																
			rewardList,							
			"15-20",																
			false,																
			GoalUIType.Text
		));	
		
		#endregion
		
		#region GOAL_WIN_NUM_DOUBLE_UPS
	
		rewardList = CreateRewardArray(new decimal(45,0,0,false,3), new decimal(5,0,0,false,2), new decimal(55,0,0,false,3));
	
		// A range of "7-12" double-ups.
		this.AddGoal(new GoalInfo (
			SlotsGameplayGoalSet.GOAL_WIN_NUM_DOUBLE_UPS, 									
			slot_level,															
			20, 
			0.0M,																
			rewardList,							
			"7-12",																
			false,																
			GoalUIType.Text
		));

		#endregion
		
		
		#region GOAL_RETRY_FREE_SPINS_NUM_TIMES		

		// - retry free spins goal
		// we don't want to reward the user for retying a free spins round..
		// so we are rewarding packages that are not enough
		rewardList = CreateRewardArray(new decimal(9,0,0,false,2), new decimal(1,0,0,false,1), new decimal(11,0,0,false,2));
	
		// A retry range "2-3" with the 0.09 to 0.11 rewards used in slot 4.
		this.AddGoal(new GoalInfo (
			SlotsGameplayGoalSet.GOAL_RETRY_FREE_SPINS_NUM_TIMES, 									
			slot_level,															
			10,									
			0.0M,																
			rewardList,							
			"2-3",																
			false,																
			GoalUIType.Text
		));			
		
		#endregion

		#region GOAL_LEVEL_UP_NUM_TIMES
		
		// level up goal
		rewardList = CreateRewardArray(new decimal(25,0,0,false,3), new decimal(375,0,0,false,4), new decimal(5,0,0,false,2));
	
		// A level-up range "3-5" with the slot's count-goal rewards.
		this.AddGoal(new GoalInfo (
			SlotsGameplayGoalSet.GOAL_LEVEL_UP_NUM_TIMES, 									
			slot_level,															
			10, 
			0.0M,																
			rewardList,							
			"3-5",																
			false,																
			GoalUIType.Text
		));
		
		#endregion
		
		#endregion		

		#region SLOT_6
		
		// Slot 6 count goals reward 0.09, 0.1 and 0.11 of the first pack.
		slot_level = 6;
		
		#region GOAL_GET_NUM_BIG_WINS
		
		// win big n times
		rewardList = CreateRewardArray(new decimal(9,0,0,false,2), new decimal(1,0,0,false,1), new decimal(11,0,0,false,2));
		
		// A range of "15-20" big wins.
		this.AddGoal(new GoalInfo (
			SlotsGameplayGoalSet.GOAL_GET_NUM_BIG_WINS, 										
			slot_level,															
			10,											
			0.0M,																
			rewardList,							
			"15-20",																
			false,																
			GoalUIType.Text													
		));
		
		#endregion		
		
		#region GOAL_BET_ABOVE_NUM
		
		// bet above goal
		rewardRangeString = MaxPackRange(new decimal(4,0,0,false,1));  
		// All four pack-scaled goals in slot 6 use 0.4 of the largest pack, and reward 0.05, 0.075
		// and 0.1 of the first pack.
		rewardList = CreateRewardArray(new decimal(5,0,0,false,2), new decimal(75,0,0,false,3), new decimal(1,0,0,false,1));
	
		this.AddGoal(new GoalInfo (
			SlotsGameplayGoalSet.GOAL_BET_ABOVE_NUM, 									
			slot_level,															
			10,											
			0.0M,																
			rewardList,							
			rewardRangeString,															
			false,																
			GoalUIType.Text													
		));		
		
		#endregion		

		#region GOAL_WIN_ABOVE_NUM		
		
		// win above goal
		rewardRangeString = MaxPackRange(new decimal(4,0,0,false,1));
		// Same threshold and rewards as the slot 6 bet goal.
		rewardList = CreateRewardArray(new decimal(5,0,0,false,2), new decimal(75,0,0,false,3), new decimal(1,0,0,false,1));
	
		this.AddGoal(new GoalInfo (
			SlotsGameplayGoalSet.GOAL_WIN_ABOVE_NUM, 									
			slot_level,															
			10,											
			0.0M,																
			rewardList,							
			rewardRangeString,															
			false,																
			GoalUIType.Text													
		));

		#endregion
		
		#region GOAL_BIG_WIN_ABOVE_NUM
		
		// big win above goal
		rewardRangeString = MaxPackRange(new decimal(4,0,0,false,1));
		// The big-win threshold no longer rises above the bet threshold here; both are 0.4.
		rewardList = CreateRewardArray(new decimal(5,0,0,false,2), new decimal(75,0,0,false,3), new decimal(1,0,0,false,1));
	
		this.AddGoal(new GoalInfo (
			SlotsGameplayGoalSet.GOAL_BIG_WIN_ABOVE_NUM, 									
			slot_level,															
			10,											
			0.0M,																
			rewardList,							
			rewardRangeString,															
			false,																
			GoalUIType.Text													
		));
		
		#endregion
		
		#region GOAL_WIN_NUM_FREE_SPINS

		// win free spins n times
		rewardList = CreateRewardArray(new decimal(9,0,0,false,2), new decimal(1,0,0,false,1), new decimal(11,0,0,false,2));
	
		// Free-spin counts 45, 50 and 55.
		this.AddGoal(new GoalInfo (
			SlotsGameplayGoalSet.GOAL_WIN_NUM_FREE_SPINS, 									
			slot_level,															
			10,
			0.0M,																
			rewardList,							
			"45,50,55",															
			false,																
			GoalUIType.Text													
		));
		
		#endregion

		#region GOAL_WIN_ABOVE_NUM_IN_FREE_SPINS

		// win above goal in free spins
		rewardRangeString = MaxPackRange(new decimal(4,0,0,false,1));
		rewardList = CreateRewardArray(new decimal(5,0,0,false,2), new decimal(75,0,0,false,3), new decimal(1,0,0,false,1));
		
		// The same 0.4 threshold as the other pack-scaled slot 6 goals.
		this.AddGoal(new GoalInfo (
			SlotsGameplayGoalSet.GOAL_WIN_ABOVE_NUM_IN_FREE_SPINS, 									
			slot_level,															
			10,											
			0.0M,																
			rewardList,							
			rewardRangeString,															
			false,																
			GoalUIType.Text													
		));
		
		#endregion
		
		#region GOAL_EARN_NUM_VIP_POINTS		
		
		// bought some one time packages goal
		if(currentVIPLevel < maxVIPLevel)
		{
			// Reached only while the player can still gain a VIP level. The description is the
			// number of VIP points the player's highest purchase would add, so it depends on
			// purchase history at load time.
			rewardRangeString = VIPHighestPurchaseRange();
			// These multipliers have scales 1, 3 and 2, giving 0.1, 0.125 and 0.15 of the first
			// pack. That is slightly above this slot's count-goal rewards.
			rewardList = CreateRewardArray(new decimal(1,0,0,false,1), new decimal(125,0,0,false,3), new decimal(15,0,0,false,2));
		
			this.AddGoal(new GoalInfo (
				SlotsGameplayGoalSet.GOAL_EARN_NUM_VIP_POINTS, 									
				slot_level,															
				10,											
				0.0M,																
				rewardList,							
				rewardRangeString,															
				false,																
				GoalUIType.StoreButton													
			));	
		}
		
		#endregion		

		#region GOAL_PLACE_NUM_IN_TOURNAMENT
		
		// place in top 10-15% in tournaments goal
		rewardList = CreateRewardArray(new decimal(5,0,0,false,2), new decimal(75,0,0,false,3), new decimal(1,0,0,false,1));
	
		// The lock is 10 minutes here, while the tournament goals of slots 4, 5, 7 and 8 lock for
		// 20.
		this.AddGoal(new GoalInfo (
			SlotsGameplayGoalSet.GOAL_PLACE_NUM_IN_TOURNAMENT, 									
			slot_level,															
			10, 
			0.0M,																
			rewardList,							
			"10-15",																
			false,																
			GoalUIType.Text
		));	
		
		#endregion
		
		#region GOAL_WIN_NUM_DOUBLE_UPS
	
		rewardList = CreateRewardArray(new decimal(5,0,0,false,2), new decimal(75,0,0,false,3), new decimal(1,0,0,false,1));
	
		// Also a 10-minute lock, while double-up goals in slots 4, 5, 7 and 8 use 20. The target
		// is "15-20".
		this.AddGoal(new GoalInfo (
			SlotsGameplayGoalSet.GOAL_WIN_NUM_DOUBLE_UPS, 									
			slot_level,															
			10, 
			0.0M,																
			rewardList,							
			"15-20",																
			false,																
			GoalUIType.Text
		));

		#endregion
		
		#region GOAL_RETRY_FREE_SPINS_NUM_TIMES		

		// - retry free spins goal
		// we don't want to reward the user for retying a free spins round..
		// so we are rewarding packages that are not enough
		rewardList = CreateRewardArray(new decimal(1,0,0,false,1), new decimal(125,0,0,false,3), new decimal(15,0,0,false,2));
	
		// Retry rewards are 0.1, 0.125 and 0.15 of the first pack, with the fixed target "2".
		this.AddGoal(new GoalInfo (
			SlotsGameplayGoalSet.GOAL_RETRY_FREE_SPINS_NUM_TIMES, 									
			slot_level,															
			10,									
			0.0M,																
			rewardList,							
			"2",																
			false,																
			GoalUIType.Text
		));			
		
		#endregion

		#region GOAL_LEVEL_UP_NUM_TIMES
		
		// level up goal
		rewardList = CreateRewardArray(new decimal(5,0,0,false,2), new decimal(75,0,0,false,3), new decimal(1,0,0,false,1));
	
		// A level-up range "4-6".
		this.AddGoal(new GoalInfo (
			SlotsGameplayGoalSet.GOAL_LEVEL_UP_NUM_TIMES, 									
			slot_level,															
			10, 
			0.0M,																
			rewardList,							
			"4-6",																
			false,																
			GoalUIType.Text
		));
		
		#endregion
		
		#endregion
		
		#region SLOT 7

		// Slot 7 count goals reward 0.075, 0.1 and 0.125 of the first pack.
		slot_level = 7;
		
		#region GOAL_SPIN_NUM_TIMES_ON_MACHINE
		
		// spin n times
		rewardList = CreateRewardArray(new decimal(75,0,0,false,3), new decimal(1,0,0,false,1), new decimal(125,0,0,false,3));
		
		// "70,80,90,100" is the only four-value list in the set.
		this.AddGoal(new GoalInfo (
			SlotsGameplayGoalSet.GOAL_SPIN_NUM_TIMES_ON_MACHINE, 										
			slot_level,															
			10,											
			0.0M,																
			rewardList,							
			"70,80,90,100",															
			false,																
			GoalUIType.MachineButton,
			new string[]{"machine"}											
		));
		
		#endregion		

		#region GOAL_GET_NUM_BIG_WINS
		
		// win big n times
		rewardList = CreateRewardArray(new decimal(75,0,0,false,3), new decimal(1,0,0,false,1), new decimal(125,0,0,false,3));
		
		// A range of "20-25" big wins.
		this.AddGoal(new GoalInfo (
			SlotsGameplayGoalSet.GOAL_GET_NUM_BIG_WINS, 										
			slot_level,															
			10,											
			0.0M,																
			rewardList,							
			"20-25",																
			false,																
			GoalUIType.Text													
		));

		#endregion
		
		#region GOAL_BET_ABOVE_NUM
		
		// bet above goal
		rewardRangeString = MaxPackRange(new decimal(5,0,0,false,1));  
		// The threshold is 0.5 of the largest pack, and the rewards are 0.2, 0.25 and 0.3 of the
		// first pack.
		rewardList = CreateRewardArray(new decimal(2,0,0,false,1), new decimal(25,0,0,false,2), new decimal(3,0,0,false,1));
	
		this.AddGoal(new GoalInfo (
			SlotsGameplayGoalSet.GOAL_BET_ABOVE_NUM, 							
			slot_level,															
			10,											
			0.0M,																
			rewardList,							
			rewardRangeString,															
			false,																
			GoalUIType.Text													
		));
		
		#endregion		

		#region GOAL_WIN_ABOVE_NUM		

		// win above goal
		rewardRangeString = MaxPackRange(new decimal(5,0,0,false,1));
		rewardList = CreateRewardArray(new decimal(2,0,0,false,1), new decimal(25,0,0,false,2), new decimal(3,0,0,false,1));
	
		// The same 0.5 threshold and rewards as the slot 7 bet goal.
		this.AddGoal(new GoalInfo (
			SlotsGameplayGoalSet.GOAL_WIN_ABOVE_NUM, 									
			slot_level,															
			10,											
			0.0M,																
			rewardList,							
			rewardRangeString,															
			false,																
			GoalUIType.Text													
		));
		
		#endregion
		
		#region GOAL_BIG_WIN_ABOVE_NUM		

		// big win above goal
		rewardRangeString = MaxPackRange(new decimal(8,0,0,false,1));
		rewardList = CreateRewardArray(new decimal(2,0,0,false,1), new decimal(25,0,0,false,2), new decimal(3,0,0,false,1));
	
		// The big-win threshold rises to 0.8 of the largest pack.
		this.AddGoal(new GoalInfo (
			SlotsGameplayGoalSet.GOAL_BIG_WIN_ABOVE_NUM, 									
			slot_level,															
			10,											
			0.0M,																
			rewardList,							
			rewardRangeString,															
			false,																
			GoalUIType.Text													
		));
		
		#endregion
		
		#region GOAL_WIN_NUM_FREE_SPINS

		// win free spins n times
		rewardList = CreateRewardArray(new decimal(75,0,0,false,3), new decimal(1,0,0,false,1), new decimal(125,0,0,false,3));
	
		// Free-spin counts 60, 70 and 80.
		this.AddGoal(new GoalInfo (
			SlotsGameplayGoalSet.GOAL_WIN_NUM_FREE_SPINS, 									
			slot_level,															
			10,
			0.0M,																
			rewardList,							
			"60,70,80",															
			false,																
			GoalUIType.Text													
		));
		
		#endregion

		#region GOAL_WIN_ABOVE_NUM_IN_FREE_SPINS	

		// win above goal in free spins
		rewardRangeString = MaxPackRange(new decimal(8,0,0,false,1));
		rewardList = CreateRewardArray(new decimal(2,0,0,false,1), new decimal(25,0,0,false,2), new decimal(3,0,0,false,1));
		
		// The same 0.8 threshold as the slot 7 big-win goal.
		this.AddGoal(new GoalInfo (
			SlotsGameplayGoalSet.GOAL_WIN_ABOVE_NUM_IN_FREE_SPINS, 									
			slot_level,															
			10,											
			0.0M,																
			rewardList,							
			rewardRangeString,															
			false,																
			GoalUIType.Text													
		));
		
		#endregion
		
		#region GOAL_PLACE_NUM_IN_TOURNAMENT
		
		// top 5-10 in tournaments goal
		rewardList = CreateRewardArray(new decimal(2,0,0,false,1), new decimal(25,0,0,false,2), new decimal(3,0,0,false,1));
	
		// A target range of "5-10".
		this.AddGoal(new GoalInfo (
			SlotsGameplayGoalSet.GOAL_PLACE_NUM_IN_TOURNAMENT, 									
			slot_level,															
			20, 
			0.0M,																
			rewardList,							
			"5-10",																
			false,																
			GoalUIType.Text
		));	
		
		#endregion
		
		#region GOAL_WIN_NUM_DOUBLE_UPS
	
		rewardList = CreateRewardArray(new decimal(2,0,0,false,1), new decimal(25,0,0,false,2), new decimal(3,0,0,false,1));
	
		// A range of "25-35" double-ups with a 20-minute lock.
		this.AddGoal(new GoalInfo (
			SlotsGameplayGoalSet.GOAL_WIN_NUM_DOUBLE_UPS, 									
			slot_level,															
			20, 
			0.0M,																
			rewardList,							
			"25-35",																
			false,																
			GoalUIType.Text
		));

		#endregion
		
		#region GOAL_RETRY_FREE_SPINS_NUM_TIMES		

		// - retry free spins goal
		// we don't want to reward the user for retying a free spins round..
		// so we are rewarding packages that are not enough
		rewardList = CreateRewardArray(new decimal(2,0,0,false,1), new decimal(25,0,0,false,2), new decimal(3,0,0,false,1));
	
		// Retry rewards match this slot's pack-scaled goals, 0.2 to 0.3, with a "3-5" range.
		this.AddGoal(new GoalInfo (
			SlotsGameplayGoalSet.GOAL_RETRY_FREE_SPINS_NUM_TIMES, 									
			slot_level,															
			10,									
			0.0M,																
			rewardList,							
			"3-5",																
			false,																
			GoalUIType.Text
		));			
		
		#endregion

		#region GOAL_LEVEL_UP_NUM_TIMES
		
		// level up goal
		rewardList = CreateRewardArray(new decimal(75,0,0,false,3), new decimal(1,0,0,false,1), new decimal(125,0,0,false,3));
	
		// The only level-up goal with a 20-minute lock; its target is "7-10".
		this.AddGoal(new GoalInfo (
			SlotsGameplayGoalSet.GOAL_LEVEL_UP_NUM_TIMES, 									
			slot_level,															
			20, 
			0.0M,																
			rewardList,							
			"7-10",																
			false,																
			GoalUIType.Text
		));
		
		#endregion
		
		#region GOAL_GAIN_NUM_VIP_LEVELS	
		
		// *** GOAL GAIN VIP LEVELS***
		// - goal is one time.. gain a VIP level
		if(currentVIPLevel < maxVIPLevel)
		{
			// Rewards are 0.375, 0.5 and 0.625 of the first pack with a 30-minute lock. The guard
			// matches slot 6's VIP-points goal, so a player below max gets both.
			rewardList = CreateRewardArray(new decimal(375,0,0,false,3), new decimal(5,0,0,false,1), new decimal(625,0,0,false,3));
			
			this.AddGoal(new GoalInfo (
				SlotsGameplayGoalSet.GOAL_GAIN_NUM_VIP_LEVELS, 		// goal key
				slot_level,															// slot level
				30,											// goal lock time in minutes
				0.0M,																// progress
				rewardList,							// rewards for the three packages
				"1",																// goal description string/s
				false,																// is it a test case
				GoalUIType.StoreButton													// goal ui type	
			));
		}

		#endregion
		
		#endregion
		
		#region SLOT 8	

		// Slot 8 count goals reward 0.175, 0.2 and 0.225 of the first pack.
		slot_level = 8;
		
		#region GOAL_GET_NUM_BIG_WINS
		
		// win big n times
		rewardList = CreateRewardArray(new decimal(175,0,0,false,3), new decimal(2,0,0,false,1), new decimal(225,0,0,false,3));
		
		// A range of "30-40", the highest big-win range in the set.
		this.AddGoal(new GoalInfo (
			SlotsGameplayGoalSet.GOAL_GET_NUM_BIG_WINS, 									
			slot_level,															
			10,										
			0.0M,																
			rewardList,							
			"30-40",															
			false,																
			GoalUIType.Text													
		));
		
		#endregion		
		
		#region GOAL_BET_ABOVE_NUM
		
		// bet above goal
		rewardRangeString = MaxPackRange(new decimal(1));  
		// decimal(1) is exactly 1, so the threshold equals the largest credit pack, rounded to a
		// whole number.
		rewardList = CreateRewardArray(new decimal(375,0,0,false,3), new decimal(5,0,0,false,1), new decimal(625,0,0,false,3));
	
		this.AddGoal(new GoalInfo (
			SlotsGameplayGoalSet.GOAL_BET_ABOVE_NUM, 									
			slot_level,															
			10,										
			0.0M,																
			rewardList,							
			rewardRangeString,															
			false,																
			GoalUIType.Text													
		));
		
		#endregion		

		#region GOAL_WIN_ABOVE_NUM		

		// win above goal
		rewardRangeString = MaxPackRange(new decimal(1));
		// The same threshold of one largest pack as the slot 8 bet goal.
		rewardList = CreateRewardArray(new decimal(375,0,0,false,3), new decimal(5,0,0,false,1), new decimal(625,0,0,false,3));

		this.AddGoal(new GoalInfo (
			SlotsGameplayGoalSet.GOAL_WIN_ABOVE_NUM, 									
			slot_level,															
			10,											
			0.0M,																
			rewardList,							
			rewardRangeString,															
			false,																
			GoalUIType.Text													
		));

		#endregion
		
		#region GOAL_BIG_WIN_ABOVE_NUM		

		// big win above goal
		rewardRangeString = MaxPackRange(new decimal(15,0,0,false,1));
		// The big-win threshold is 1.5 times the largest pack.
		rewardList = CreateRewardArray(new decimal(375,0,0,false,3), new decimal(5,0,0,false,1), new decimal(625,0,0,false,3));
		
		this.AddGoal(new GoalInfo (
			SlotsGameplayGoalSet.GOAL_BIG_WIN_ABOVE_NUM, 									
			slot_level,															
			10,											
			0.0M,																
			rewardList,							
			rewardRangeString,															
			false,																
			GoalUIType.Text													
		));
		
		#endregion
		
		#region GOAL_WIN_NUM_FREE_SPINS
		
		// win free spins n times
		rewardList = CreateRewardArray(new decimal(175,0,0,false,3), new decimal(2,0,0,false,1), new decimal(225,0,0,false,3));
	
		// Free-spin counts 80, 90 and 100.
		this.AddGoal(new GoalInfo (
			SlotsGameplayGoalSet.GOAL_WIN_NUM_FREE_SPINS, 									
			slot_level,															
			10,
			0.0M,																
			rewardList,							
			"80,90,100",															
			false,																
			GoalUIType.Text													
		));
		
		#endregion
		
		#region GOAL_WIN_ABOVE_NUM_IN_FREE_SPINS	

		// win above goal in free spins
		rewardRangeString = MaxPackRange(new decimal(15,0,0,false,1));
		rewardList = CreateRewardArray(new decimal(375,0,0,false,3), new decimal(5,0,0,false,1), new decimal(625,0,0,false,3));
		
		// The same 1.5 threshold as the slot 8 big-win goal.
		this.AddGoal(new GoalInfo (
			SlotsGameplayGoalSet.GOAL_WIN_ABOVE_NUM_IN_FREE_SPINS, 									
			slot_level,															
			10,											
			0.0M,																
			rewardList,							
			rewardRangeString,															
			false,																
			GoalUIType.Text													
		));
		
		#endregion
		
		#region GOAL_PLACE_NUM_IN_TOURNAMENT
		
		// top 1-5 in tournaments goal
	
		rewardList = CreateRewardArray(new decimal(375,0,0,false,3), new decimal(5,0,0,false,1), new decimal(625,0,0,false,3));
	
		// The top range "1-5" with the slot's higher rewards of 0.375 to 0.625.
		this.AddGoal(new GoalInfo (
			SlotsGameplayGoalSet.GOAL_PLACE_NUM_IN_TOURNAMENT,									
			slot_level,															
			20, 
			0.0M,																
			rewardList,							
			"1-5",																
			false,																
			GoalUIType.Text
		));	
		
		#endregion
		
		#region GOAL_WIN_NUM_DOUBLE_UPS
	
		rewardList = CreateRewardArray(new decimal(375,0,0,false,3), new decimal(5,0,0,false,1), new decimal(625,0,0,false,3));
	
		// A range of "35-50" double-ups.
		this.AddGoal(new GoalInfo (
			SlotsGameplayGoalSet.GOAL_WIN_NUM_DOUBLE_UPS, 									
			slot_level,															
			20, 
			0.0M,																
			rewardList,							
			"35-50",																
			false,																
			GoalUIType.Text
		));

		#endregion
		
		#region GOAL_RETRY_FREE_SPINS_NUM_TIMES	

		// - retry free spins goal
		// we don't want to reward the user for retying a free spins round..
		// so we are rewarding packages that are not enough
		rewardList = CreateRewardArray(new decimal(375,0,0,false,3), new decimal(5,0,0,false,1), new decimal(625,0,0,false,3));
	
		// Retry rewards here equal the slot's pack-scaled rewards, 0.375, 0.5 and 0.625 of the
		// first pack.
		this.AddGoal(new GoalInfo (
			SlotsGameplayGoalSet.GOAL_RETRY_FREE_SPINS_NUM_TIMES, 									
			slot_level,															
			10,									
			0.0M,																
			rewardList,							
			"5-7",																
			false,																
			GoalUIType.Text
		));			
		
		#endregion
		
		#region GOAL_GAIN_NUM_VIP_LEVELS	
		
		// *** GOAL GAIN VIP LEVELS***
		// - goal is one time.. gain a VIP level
		
		if(currentVIPLevel < maxVIPLevel)
		{ 
			// Same guard as in slot 7, so a player below the maximum VIP level is given this key
			// in both slot 7 and slot 8.
			rewardList = CreateRewardArray(new decimal(375,0,0,false,3), new decimal(5,0,0,false,1), new decimal(625,0,0,false,3));
			this.AddGoal(new GoalInfo (
				SlotsGameplayGoalSet.GOAL_GAIN_NUM_VIP_LEVELS, 		// goal key
				slot_level,															// slot level
				30,											// goal lock time in minutes
				0.0M,																// progress
				rewardList,							// rewards for the three packages
				"1",																// goal description string/s
				false,																// is it a test case
				GoalUIType.StoreButton													// goal ui type	
			));
		}
		
		#endregion
		
		#endregion
	
		#region SLOT_9
		
		// Slot 9 multipliers are whole or half pack multiples. The goals below reward 1, 1.5 and 2
		// times the first pack, and thresholds use 2 or 3 times the largest.
		slot_level = 9;
				
		#region GOAL_BET_ABOVE_NUM
		
		// bet above goal
		rewardRangeString = MaxPackRange(new decimal(2));  
		rewardList = CreateRewardArray(new decimal(1), new decimal(15,0,0,false,1), new decimal(2));
	
		// A threshold of twice the largest pack; with 50000 credits that is "100000".
		this.AddGoal(new GoalInfo (
			SlotsGameplayGoalSet.GOAL_BET_ABOVE_NUM, 									
			slot_level,															
			10,										
			0.0M,																
			rewardList,							
			rewardRangeString,															
			false,																
			GoalUIType.Text													
		));
		
		#endregion		

		#region GOAL_WIN_ABOVE_NUM		

		// win above goal
		rewardRangeString = MaxPackRange(new decimal(2));
		rewardList = CreateRewardArray(new decimal(1), new decimal(15,0,0,false,1), new decimal(2));
	
		// The same 2x threshold and rewards as the slot 9 bet goal.
		this.AddGoal(new GoalInfo (
			SlotsGameplayGoalSet.GOAL_WIN_ABOVE_NUM, 									
			slot_level,															
			10,										
			0.0M,																
			rewardList,							
			rewardRangeString,															
			false,																
			GoalUIType.Text													
		));

		#endregion
		
		#region GOAL_BIG_WIN_ABOVE_NUM		

		// big win abive goal
		rewardRangeString = MaxPackRange(new decimal(3));
		rewardList = CreateRewardArray(new decimal(1), new decimal(15,0,0,false,1), new decimal(2));
		
		// The threshold is three times the largest pack.
		this.AddGoal(new GoalInfo (
			SlotsGameplayGoalSet.GOAL_BIG_WIN_ABOVE_NUM, 									
			slot_level,															
			10,										
			0.0M,																
			rewardList,							
			rewardRangeString,															
			false,																
			GoalUIType.Text													
		));

		#endregion
	
		#region GOAL_WIN_ABOVE_NUM_IN_FREE_SPINS

		// win above goal in free spins
		rewardRangeString = MaxPackRange(new decimal(3));
		rewardList = CreateRewardArray(new decimal(1), new decimal(15,0,0,false,1), new decimal(2));
		
		// The same 3x threshold as the slot 9 big-win goal.
		this.AddGoal(new GoalInfo (
			SlotsGameplayGoalSet.GOAL_WIN_ABOVE_NUM_IN_FREE_SPINS, 									
			slot_level,															
			10,											
			0.0M,																
			rewardList,							
			rewardRangeString,															
			false,																
			GoalUIType.Text													
		));
		
		#endregion
		
		#region GOAL_EARN_VIP_POINTS		
		
		// bought some one time packages goal
		if(currentVIPLevel < (maxVIPLevel - 1) )
		{ 
			// calculate reward range for specific users
			rewardRangeString = VIPBigPurchaseRange();
			
			// This stricter guard needs a level at least two below max. With a maximum of 10, a
			// level-8 player qualifies and a level-9 player does not. Rewards are 2.5, 5 and 7.5
			// times the first pack, and the range string holds two point counts.
			rewardList = CreateRewardArray(new decimal(25,0,0,false,1), new decimal(5), new decimal(75,0,0,false,1));
			this.AddGoal(new GoalInfo(
				SlotsGameplayGoalSet.GOAL_EARN_NUM_VIP_POINTS, 								
				slot_level,															
				10,										
				0.0M,																
				rewardList,							
				rewardRangeString,															
				false,																
				GoalUIType.StoreButton													
			));	
		}
		
		#endregion		

		#region GOAL_GAIN_NUM_VIP_LEVELS	
		
		// *** GOAL GAIN VIP LEVELS***
		// - goal is one time.. gain a VIP level
		
		if(currentVIPLevel < (maxVIPLevel - 1))
		{ 
			// The same two-levels-below guard as the VIP-points goal above. The lock is 10 minutes
			// here, against 30 in slots 7 and 8.
			rewardList = CreateRewardArray(new decimal(375,0,0,false,3), new decimal(5,0,0,false,1), new decimal(625,0,0,false,3));
			this.AddGoal(new GoalInfo(
				SlotsGameplayGoalSet.GOAL_GAIN_NUM_VIP_LEVELS, 		// goal key
				slot_level,															// slot level
				10,											// goal lock time in minutes
				0.0M,																// progress
				rewardList,							// rewards for the three packages
				"1",																// goal description string/s
				false,																// is it a test case
				GoalUIType.StoreButton													// goal ui type	
			));
		}
		
		#endregion
		
		#region GOAL_WIN_JACKPOT
		
		// jackpot win goal 
		rewardList = CreateRewardArray(new decimal(25), new decimal(50), new decimal(75));
		
		// The largest rewards in the set, 25, 50 and 75 times the first pack, paired with the
		// shortest lock.
		this.AddGoal(new GoalInfo (
			SlotsGameplayGoalSet.GOAL_WIN_JACKPOT, 									
			slot_level,															
			5,																	// goal lock time in minutes
			0.0M,																
			rewardList,							
			"1",
			false,																
			GoalUIType.Text													
		));

		#endregion

		#endregion	
		
	}
	
	/// <summary>
	/// Reads the credit amount of the package at index 0 of the "credits" list on first use and
	/// keeps it in _base199CreditPackSize. A result of zero or less is not treated as loaded, so
	/// each later read asks PackagesManager again until a positive amount comes back.
	/// </summary>
	public static decimal base199CreditPackSize
	{
		get
		{
			if (_base199CreditPackSize <= 0.00M)
			{
				_base199CreditPackSize = PackagesManager.GetCreditsAmountByIndex("credits", 0);		
			}
			return _base199CreditPackSize;
		}
	}
	
	/// <summary>
	/// Takes the package at the last index, Count - 1, of the "credits" list and caches its credit
	/// amount. It uses the same lazy rule as base199CreditPackSize: the lookup repeats while the
	/// cached value is zero or less.
	/// </summary>
	public static decimal maxCreditPackSize
	{
		get
		{
			if (_maxCreditPackSize <= 0.00M)
			{
				_maxCreditPackSize = PackagesManager.GetCreditsAmountByIndex("credits", PackagesManager.GetPackages("credits").Count - 1);
			}
			return _maxCreditPackSize;
		}
	}
	
	/// <summary>
	/// Returns three credit amounts, each a multiplier times base199CreditPackSize. Math.Round on a
	/// decimal rounds to the nearest whole number and sends exact halves to the even neighbour. For
	/// example, 62.5 becomes 62 and 63.5 becomes 64.
	/// </summary>
	public static decimal[] CreateRewardArray(decimal rewardMult1_99, decimal rewardMult2_99, decimal rewardMult2_99_max)
	{
		// The array length is fixed at three, matching the three reward entries each GoalInfo
		// receives.
		decimal[] rewardArray = new decimal[3];
		rewardArray[0] = Math.Round(rewardMult1_99 * base199CreditPackSize);
		rewardArray[1] = Math.Round(rewardMult2_99 * base199CreditPackSize);
		// the number of the player's largest package...use 1.99 instead because in the tutorial case when players don't have access to store packages..
		// we can still return a sensible number
		rewardArray[2] = Math.Round(rewardMult2_99_max * base199CreditPackSize);
			
		return rewardArray;
	}

	/// <summary>
	/// Formats two scaled, rounded amounts as "start,end" with no spaces. The pair is not checked
	/// or reordered, so a larger start gives a descending pair. Multipliers 0.1 and 0.125 with a
	/// 20000-credit pack give "2000,2500".
	/// </summary>
	public static string SmallPackRange(decimal start, decimal end)
	{
		string min = string.Empty;
		// Both ends scale by the first pack, not the largest, which keeps slots 2 and 3 tied to
		// the smallest purchase.
		min += Math.Round(start * base199CreditPackSize).ToString() + "," + Math.Round(end * base199CreditPackSize).ToString();
		return min;
	}
	
	/// <summary>
	/// Returns one rounded number with no comma. With a 40000-credit largest pack,
	/// MaxPackRange(0.25) returns "10000".
	/// </summary>
	public static string MaxPackRange(decimal mult)
	{
		string min = string.Empty;
		min += Math.Round(mult * maxCreditPackSize).ToString();
		return min;
	}
	
	/// <summary>
	/// Returns as text the VIP points the player would gain from a purchase like their highest one:
	/// the total after the hypothetical purchase minus the current total.
	/// </summary>
	public static string VIPHighestPurchaseRange()
	{
		string rewardString = string.Empty;
		PurchaseModel purchase = new PurchaseModel();
		// The Id comes from MaxItemPurchased while the price comes from LastPurchasePrice. The two
		// may describe different purchases.
		purchase.Id = App.Player.MaxItemPurchased;
		// Assignment inside the condition: SalePrice takes LastPurchasePrice first. If that is
		// below 1.99, both Id and price are replaced with the first credits package at 1.99.
		// Otherwise the MaxItemPurchased Id is kept with the last purchase price.
		if ((purchase.SalePrice = App.Player.LastPurchasePrice) < 1.99f)
		{
			purchase.Id = PackagesManager.GetPackageByIndex("credits", 0).getString("id", string.Empty);
			purchase.SalePrice = 1.99f;
		}
		
		// The difference between the hypothetical total and TotalPlayerPoints is appended as a
		// plain number. The result has no comma, unlike VIPBigPurchaseRange.
		long points = DefaultHandler<VipHandler>.Instance.HypothesizeTotalVIPPointsFromPurchase(purchase) - DefaultHandler<VipHandler>.Instance.TotalPlayerPoints;
		rewardString += points;

		return rewardString;
	}
	
	
	/// <summary>
	/// Builds "a,b", the VIP points gained from buying package i and from package i + 1. Here i is
	/// the highest index, from Count - 2 downward, whose sale price is at most 49.99. Starting at
	/// Count - 2 keeps i + 1 a valid index.
	/// </summary>
	public static string VIPBigPurchaseRange()
	{
		string rewardString = string.Empty;
		// find the most expensive package priced at most 49.99
		int i = PackagesManager.GetPackages("credits").Count - 2;
		// With fewer than two credit packages, the fixed string is returned without consulting
		// VipHandler or reading any price.
		if (i < 0)
		{
			return "4610";
		}
		// The loop stops at 1, so if no package from Count - 2 down to 1 costs 49.99 or less, i
		// ends at 0 and index 0 is used unchecked. With prices 1.99, 4.99, 19.99, 49.99, 99.99 and
		// 199.99, index 4 fails and index 3 matches, so packages 3 and 4 are used.
		for (; i > 0; i--) 
		{
			// A package with no "sale_price" reads as 0.0, which passes the 49.99 test and stops
			// the search there.
			float package = PackagesManager.GetPackageByIndex("credits", i).getFloat("sale_price", 0.0f);
			if (package <= 49.99f)
			{
				break;
			}
		}
		
		// One PurchaseModel serves both lookups. Its Id and SalePrice are overwritten before the
		// second call, so the first result must be appended before that happens.
		PurchaseModel packageToCheck = new PurchaseModel();
		packageToCheck.Id = PackagesManager.GetPackageByIndex("credits", i).getString("id", string.Empty);
		packageToCheck.SalePrice = PackagesManager.GetPackageByIndex("credits", i).getFloat("sale_price", 0.0f);
		
		long points = DefaultHandler<VipHandler>.Instance.HypothesizeTotalVIPPointsFromPurchase(packageToCheck) - DefaultHandler<VipHandler>.Instance.TotalPlayerPoints;
		// The comma after the first count gives the "lower,upper" shape that SmallPackRange also
		// produces.
		rewardString += points + ",";

		packageToCheck.Id = PackagesManager.GetPackageByIndex("credits", i + 1).getString("id", string.Empty);
		packageToCheck.SalePrice = PackagesManager.GetPackageByIndex("credits", i + 1).getFloat("sale_price", 0.0f);
		
		// The second count is measured from the same TotalPlayerPoints as the first, so each value
		// is the gain from one purchase alone, not the two combined.
		points = DefaultHandler<VipHandler>.Instance.HypothesizeTotalVIPPointsFromPurchase(packageToCheck) - DefaultHandler<VipHandler>.Instance.TotalPlayerPoints;
		rewardString += points;
		
		return rewardString;
	}
}
