/*
 * Holds one player's saved game state and moves it between memory, PlayerPrefs and server JSON.
 * That state covers bonus timers, treasure chests, powerups, machine scores and totals, profile
 * fields and play statistics. The constructor either fills defaults through CreateNew or reads
 * stored values through LoadFromLocal, which also rescales the economy and reloads the two bonus
 * dates. Save writes these values back and ends with PlayerPrefs.Save. Encode adds a subset of
 * fields to an outgoing dictionary, while Update and UpdateData apply server diffs. The two bonus
 * dates accept a server value only while they still hold the Unix-zero sentinel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

using MiniJSON;
using pririto.storage;

[Serializable]
public class PlayerProperties
{
	/// <summary>
	/// CreateNew gives new players this location, but LoadFromLocal falls back to an empty string,
	/// so a returning player with no stored location gets "" rather than this text.
	/// </summary>
	public const string DefaultProfileLocation = "Slotsville, USA";
	
	#region json(!) with unusual names
	#region treasure
	public DateTime last_treasure = DateTime.UtcNow;
	public int treasure_chances = 0;
	#endregion
	#region wheel
	public DateTime last_wheel_spin = DateTime.UtcNow;
	public int wheel_spins = 0;
	#endregion
	/// <summary>
	/// Both start at 10, then CreateNew replaces them with Economy values. On load, coins falls
	/// back to its current value and keys falls back to a literal 10. UpgradePlayerEconVersion also
	/// compares keys against Economy version constants and raises it to them.
	/// </summary>
	public int coins = 10;
	public int keys = 10;
	#endregion
	
	/// <summary>
	/// Nine chest slots; ParseChestValues and CreateNew always allocate arrays of this length,
	/// while SaveTreasures stores whatever arrays the caller passes.
	/// </summary>
	public int[] chest_values = new int[9];
	public int[] chest_states = new int[9];
	
	/// <summary>
	/// Sent and stored as "second_jackpot"; Update accepts only a server value above zero, so a
	/// diff cannot bring it back to zero.
	/// </summary>
	public int twoJackpotWedges = 0;
	
	public int queensFavorLevel = 1;
	
	/// <summary>
	/// Maps a powerup id to a count; AddPowerUps adds one per sampled key and RemovePowerup takes
	/// one away.
	/// </summary>
	public Dictionary<string, int> powerups = new Dictionary<string, int>();
	
	/// <summary>
	/// -1 means no avatar chosen; both CreateNew and the PlayerPrefs fallback use it.
	/// </summary>
	[SerializeField] public int profile_avatar_id = -1;
	/// <summary>
	/// One key name serves three roles: the Encode field, the diff field and the PlayerPrefs key
	/// for last_more_games_bonus.
	/// </summary>
	private const string last_more_games_key = "last_more_games";
	
	public bool receivedHDAward = false;
	
	public string offline_fb_id = string.Empty;
		
	[SerializeField] List<string> locations = new List<string>();
	
	/// <summary>
	/// Exposed read-only through Eggs, which hands out this same instance, so callers change it in
	/// place.
	/// </summary>
	private Dictionary<int, DateTime> eggs = new Dictionary<int, DateTime>();
	
	private string _profile_name = string.Empty;
	
	/// <summary>
	/// Maps a machine id to a dictionary holding exactly "level" and "xp". Encode sends it as a
	/// JSON string, and ParseMachineScores merges incoming scores, keeping the higher level.
	/// </summary>
	[SerializeField] public Dictionary<string, Dictionary<string, int>> machine_scores = new Dictionary<string, Dictionary<string, int>>();

	
	#region UX properties
	/// <summary>
	/// Play statistics kept as decimals and persisted as strings under "pp_" keys by
	/// SaveUXProperties.
	/// </summary>
	private decimal total_spins = new decimal(0);
	private decimal paid_spins = new decimal(0);
	private decimal total_spent = new decimal(0);
	private decimal total_won = new decimal(0);
	private decimal freespin_won = new decimal(0);
	private decimal big_wins = new decimal(0);
	private decimal freespin_feature_hits = new decimal(0);
	private decimal jackpot_wins = new decimal(0);
	private decimal tournaments_wins = new decimal(0);
	private decimal average_normalized_bet = new decimal(0);
	private decimal doubleup_2x_total = new decimal(0);
	private decimal doubleup_4x_total = new decimal(0);
	private decimal doubleup_2x_wins = new decimal(0);
	private decimal doubleup_4x_wins = new decimal(0);
	#endregion

	[SerializeField] private List<string> vip_unlocked_machines = new List<string>();
	/// <summary>
	/// Update only ever raises this value, so a lower server value never reduces it.
	/// </summary>
	public int SeasonGift = 1;
	/// <summary>
	/// Counters persisted under their own names by Save and LoadFromLocal; nothing in this class
	/// increments them.
	/// </summary>
	public int timesBlack = 0;
	public int timesRed = 0;
	public int timesClub = 0;
	public int timesSpade = 0;
	public int timesHeart = 0;
	public int timesDiamond = 0;

	public int resultsBlack = 0;
	public int resultsRed = 0;	
	public int resultsClub = 0;
	public int resultsSpade = 0;
	public int resultsHeart = 0;
	public int resultsDiamond = 0;
	
	/// <summary>
	/// -1 is the "nothing to send" sentinel. Encode sends any other value once and then resets it
	/// to -1.
	/// </summary>
	public decimal SyncJackpot = new decimal(-1);
	
	/// <summary>
	/// Maps a machine name to cumulative winnings. The first entry for a name is what
	/// AddWinningToMachine treats as a newly played machine.
	/// </summary>
	private Dictionary<string, decimal> _machineTotals = new Dictionary<string, decimal>();

	/// <summary>
	/// UnixTimeZero marks "not set yet", which is the only state in which the FromDiff setters
	/// accept a server date.
	/// </summary>
	public DateTime last_more_games_bonus = JsonDictionary.UnixTimeZero;

	public DateTime last_vip_gift_collected = JsonDictionary.UnixTimeZero;
	private const string LAST_VIP_GIFT_COLLECTED = "last_vip_gift_collected";

	/// <summary>
	/// A new player gets defaults in memory only; nothing reaches PlayerPrefs until Save is called.
	/// </summary>
	public PlayerProperties(bool isPlayerNew)
	{
		if (isPlayerNew)
		{
			CreateNew();
		}
		else
		{
			LoadFromLocal();
		}
	}
	
	/// <summary>
	/// Uses Dictionary.Add, so jsonPlayer must not already hold any of these keys or Add throws
	/// ArgumentException. Dates are written with the current culture's ToString. The call also
	/// clears SyncJackpot.
	/// </summary>
	public void Encode(ref Dictionary<string, object> jsonPlayer)
	{			
		jsonPlayer.Add("queensFavorLevel", queensFavorLevel);
				
		jsonPlayer.Add("season_gift", SeasonGift);
        // The scores are nested as a JSON string rather than an object; Update turns the received
        // value back into text with ToString and hands it to ParseMachineScores.
        if (machine_scores.Keys.Count > 0) { jsonPlayer.Add("machine_scores", Json.Serialize(machine_scores)); }
        // Example: SyncJackpot 5000 adds "jackpot":"5000" and resets the field to -1, so the next
        // Encode leaves the key out until a new value is set.
        if (SyncJackpot != -1) { jsonPlayer.Add("jackpot", SyncJackpot.ToString()); SyncJackpot = -1; }
        jsonPlayer.Add("second_jackpot", twoJackpotWedges);
		
		jsonPlayer.Add(last_more_games_key, last_more_games_bonus.ToString());
		jsonPlayer.Add("vip_unlocked_machines", vip_unlocked_machines);
		jsonPlayer.Add(LAST_VIP_GIFT_COLLECTED, last_vip_gift_collected.ToString());
		jsonPlayer.Add("profile_name", profile_name);
		jsonPlayer.Add("profile_avatar_id", profile_avatar_id);
		
	}
	
	/// <summary>
	/// Only fills the two bonus dates, and only while each still holds the sentinel; all other
	/// fields are left alone.
	/// </summary>
	public void UpdateData(IDictionary diff)
	{
		SetLastMoreGamesFromDiff(diff);
		SetLastVipGiftFromDiff(diff);
	}

	/// <summary>
	/// Reads keys with the non-generic indexer, which returns null for a missing key on Dictionary
	/// and Hashtable, so absent fields keep their current values.
	/// </summary>
	public void Update(IDictionary diff)
	{
		if (diff["machine_scores"] != null) { ParseMachineScores(diff["machine_scores"].ToString());	}
		if (diff["vip_unlocked_machines"] != null) { ParseVipUnlockMachines(diff["vip_unlocked_machines"] as IList); }
		// Replaced outright whenever present, even by a lower level, unlike season_gift.
		queensFavorLevel = diff["queensFavorLevel"] != null ? int.Parse(diff["queensFavorLevel"].ToString()) : queensFavorLevel;
		if (diff.Contains("season_gift")) {
            // Example: local 3 and server 2 keeps 3; server 5 sets 5.
            int value = int.Parse(diff["season_gift"].ToString());
            if (value > SeasonGift) { SeasonGift = value; }}
        if (diff.Contains("second_jackpot")) { if (int.Parse(diff["second_jackpot"].ToString()) > 0) { twoJackpotWedges = int.Parse(diff["second_jackpot"].ToString()); } }
        
		SetLastMoreGamesFromDiff(diff);
		SetLastVipGiftFromDiff(diff);
		
		// Posted after every field has been applied; any exception thrown during the post is
		// logged rather than rethrown, so Update still returns normally.
		try {
            NotificationCenter.DefaultCenter.PostNotification(null, "OnServerDataReceived"); }
        catch(Exception ex) {
            D.LogClientError("PlayerProperties.Update : " + ex.Message + ", " + ex.StackTrace);
        }
	}

	/// <summary>
	/// Read-and-clear flag: returns true once per time receivedHDAward is set, then false until it
	/// is set again.
	/// </summary>
	public bool ReceivedHDGift()
	{
		if (receivedHDAward)
		{
			receivedHDAward = false;
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Changes memory only; the new values reach PlayerPrefs on the next Save.
	/// </summary>
	public void SaveWheelSpins(int spins, DateTime lastSpin)
	{
		last_wheel_spin = lastSpin;
		wheel_spins = spins;
	}
	
	public void SaveJackpotWedgePurchase(int binary)
	{
		twoJackpotWedges = binary;
	}
	
	/// <summary>
	/// Adds to the count instead of replacing it: 2 held plus 3 received gives 5.
	/// </summary>
	public void SaveTreasuresFromServer(int newChances)
	{
		treasure_chances += newChances;
	}
	
	/// <summary>
	/// Stores the caller's array references directly, so later writes to those arrays show up here
	/// and in the next Save.
	/// </summary>
	public void SaveTreasures(DateTime lastTreasure, int numChances, int[] values, int[] states)
	{
		last_treasure = lastTreasure;
		treasure_chances = numChances;
		chest_values = values;
		chest_states = states;
	}
	
	/// <summary>
	/// Rebuilds both chest arrays from the JSON strings that Save writes. It copies values and
	/// states by the same index, so states needs at least as many entries as values, and neither
	/// may exceed nine.
	/// </summary>
	private void ParseChestValues()
	{
		chest_values = new int[9];
		chest_states = new int[9];
		
		IList values = Json.Deserialize(PlayerPrefs.GetString("treasure_chest_values","[]")) as IList;
		IList states = Json.Deserialize(PlayerPrefs.GetString("treasure_chest_states","[]")) as IList;
		
		// A first value of zero or less resets the whole set. For example, stored values
		// [0,5,7,...] load as all zeros even though later slots are non-zero.
		if (values.Count == 0 || Convert.ToInt32(values[0]) <= 0)
		{
			//default values
			for (int i = 0; i < 9; i++)
			{
				chest_values[i] = 0;
				chest_states[i] = 0;
			}
		}
		else
		{
			for (int i = 0; i < values.Count; i++)
			{
				int val = Convert.ToInt32(values[i]);
				int state = Convert.ToInt32(states[i]);
				chest_values[i] = val;
				chest_states[i] = state;	
			}
		}		
	}
	
	
	/// <summary>
	/// The first amount recorded for a name, zero included, creates the entry and reports the
	/// machine to ChallengeTracker. For example, adding 100 then 50 to a new name yields 150 with
	/// one notification.
	/// </summary>
	public void AddWinningToMachine(string machineName, decimal amount)
	{
		if (MachineTotals.ContainsKey(machineName))
		{
			MachineTotals[machineName] += amount;
		}
		else
		{
			MachineTotals.Add(machineName, amount);

			// Check challenge to see if they have played all the games
			MonoSingletonSelfGenerating<ChallengeTracker>.Instance.PlayedNewMachine(machineName);
		}
	}
	
	/// <summary>
	/// Chooses one source in order: the JSON under "player_machine_totals", otherwise the per-level
	/// float keys, otherwise zeros. Both fallbacks pre-fill every LevelManager level, so
	/// AddWinningToMachine's first-play notification fires only for names outside that list.
	/// </summary>
	private void ParseMachineTotals()
	{
		_machineTotals = new Dictionary<string, decimal>();

		if (PlayerPrefs.HasKey("player_machine_totals"))
		{
			var machine_totals = Json.Deserialize(PlayerPrefs.GetString("player_machine_totals")) as Dictionary<string, object>;
			
			// Stored text that is not a JSON object leaves the totals empty.
			if (machine_totals == null)
			{
				return;
			}
			
			foreach(var value in machine_totals)
			{
				// Parsed with NumberStyles.Any in the current culture, matching the
				// culture-dependent ToString the values were written with.
				_machineTotals.Add(value.Key, decimal.Parse(value.Value.ToString(), NumberStyles.Any));
			}
		}
		else if (PlayerPrefs.HasKey("totalwon_"+LevelManager.Instance.levels[0].levelName))
		{
			foreach (LevelDefinition each in LevelManager.Instance.levels)
			{
				// Each float goes through ToString before decimal parsing, so the total keeps the
				// float's rounding. The old key is then deleted, and once Save writes
				// "player_machine_totals" the JSON branch takes over.
				_machineTotals.Add(each.levelName, decimal.Parse(PlayerPrefs.GetFloat("totalwon_"+each.levelName).ToString(), NumberStyles.Any));
				PlayerPrefs.DeleteKey("totalwon_"+each.levelName);
			}
		}
		else
		{
			foreach (LevelDefinition each in LevelManager.Instance.levels)
			{
				_machineTotals.Add(each.levelName, new decimal(0));
			}
		}
	}
	
	public void IncreaseQueensFavorLevel()
	{
		queensFavorLevel++;
	}
	
	/// <summary>
	/// Always starts from an empty dictionary, so null input means no powerups. Non-null input must
	/// be the Dictionary&lt;string, object&gt; that MiniJSON returns for objects.
	/// </summary>
	private void ParsePowerups(IDictionary diff)
	{
		powerups = new Dictionary<string, int>();
		
		if (diff == null) { return; }
		
		Dictionary<string, object> actualDiff = diff as Dictionary<string, object>;
		
		foreach(KeyValuePair<string, object> pow in actualDiff)
		{
			powerups.Add(pow.Key, int.Parse(pow.Value.ToString()));
		}
	}
	
	/// <summary>
	/// Unknown ids are ignored. A key whose count drops to zero stays in the dictionary and
	/// contributes 0 to the total.
	/// </summary>
	public void RemovePowerup(string id)
	{
		if (powerups.ContainsKey(id))
		{
			powerups[id]--;
		}
	}
	
	public void PurchasedPowerups(int amount)
	{
		AddPowerUps(amount);
	}

	/// <summary>
	/// Every occurrence of a key in the sample adds one, so a sample of [a, b, a] gives a +2 and b
	/// +1. The items must be strings for the foreach cast.
	/// </summary>
	private void AddPowerUps(int amount)
	{
		IList keys = PowerItemsModel.GetSample(amount);
						
		foreach(string key in keys)
		{
			if (powerups.ContainsKey(key))
			{
				int oldVal = powerups[key];
				oldVal++;
				powerups[key] = oldVal;		
			}
			else
			{
				powerups[key] = 1;					
			}
		}
	}
	
	public int GetPowerupQuantity(string id)
	{
		if (!powerups.ContainsKey(id))
		{
			return 0;
		}
		return powerups[id];
	}
	
	/// <summary>
	/// Sums every stored count, so it is the number of powerups held across all ids.
	/// </summary>
	public int GetPowerupTotalQuantity()
	{
		int output = 0;
		foreach(KeyValuePair<string, int> powerup in powerups)
		{
			output += powerup.Value;
		}
		return output;
	}

	/// <summary>
	/// Replaces the list with the string form of each element of locs.
	/// </summary>
	private void ParseLocations(IList locs)
	{
		locations = new List<string>();
		
		foreach(object loc in locs)
		{
			string name = loc.ToString();
			locations.Add(name);
		}
	}
	
	/// <summary>
	/// Replaces the whole list, so machines missing from the new input are no longer unlocked.
	/// </summary>
	private void ParseVipUnlockMachines(IList names)
	{
		vip_unlocked_machines = new List<string>();
		
		foreach(object machine in names)
		{
			string name = machine.ToString();
			vip_unlocked_machines.Add(name);
		}
	}
	
	/// <summary>
	/// Merges rather than replaces: an existing dictionary is reset only when null or empty. A new
	/// id is added, and an existing one is replaced only by a strictly higher level. For example,
	/// local {4, 900} ignores {4, 1200} but takes {5, 10}.
	/// </summary>
	private void ParseMachineScores(string jsonString)
	{
		if (machine_scores == null || machine_scores.Keys.Count == 0)
		{
			machine_scores = new Dictionary<string, Dictionary<string, int>>();
		}
		
		Dictionary<string, object> scores = Json.Deserialize(jsonString) as Dictionary<string, object>;
		
		// Text that is not a JSON object leaves the current scores unchanged.
		if (scores == null) { return; }
		
		foreach(KeyValuePair<string, object> score in scores)
		{
			// Each entry must be an object carrying "level" and "xp".
			Dictionary<string, object> entry = score.Value as Dictionary<string, object>;
			int level = int.Parse(entry["level"].ToString());
			int xp = int.Parse(entry["xp"].ToString());
			
			if (!machine_scores.ContainsKey(score.Key))
			{
				machine_scores.Add(score.Key, new Dictionary<string, int> { { "level", level }, { "xp", xp } });
			}
			else if (level > machine_scores[score.Key]["level"])
			{
				machine_scores[score.Key] = new Dictionary<string, int> { { "level", level }, { "xp", xp } };
			}
		}
	}
	
	/// <summary>
	/// Overwrites unconditionally, even with a lower level, and updates an existing inner
	/// dictionary in place rather than replacing it.
	/// </summary>
	public void SetMachineScore(string machineId, int level, int xp)
	{
		if (machine_scores.ContainsKey(machineId))
		{
			machine_scores[machineId]["level"] = level;
			machine_scores[machineId]["xp"] = xp;
		}
		else
		{
			machine_scores.Add(machineId, new Dictionary<string, int> { { "level", level }, { "xp", xp } });
		}
	}
	
	/// <summary>
	/// Machines never scored report MachineLeveling's default level, and the same holds for XP
	/// below.
	/// </summary>
	public int GetMachineScoreLevel(string machineId)
	{
		if (!machine_scores.ContainsKey(machineId))
		{
			return MachineLeveling.DEFAULT_LEVEL;
		}
		return machine_scores[machineId]["level"];
	}
	
	public int GetMachineScoreXP(string machineId)
	{
		if (!machine_scores.ContainsKey(machineId))
		{
			return MachineLeveling.DEFAULT_XP;
		}
		return machine_scores[machineId]["xp"];
	}

	public List<string> Locations {
        get { return locations; }
        set { locations = value; }
    }
	
	/// <summary>
	/// The setter swaps the list reference; the next Save persists whichever list is current.
	/// </summary>
	public List<string> VipUnlockedMachines {
        get { return vip_unlocked_machines; }
        set { vip_unlocked_machines = value; }
    }
	
	public string profile_name {
		get { return _profile_name; }
		set{ _profile_name = value; }
	}

	public string profile_location { get; set; }
	
	/// <summary>
	/// The setter replaces the whole map, including the entries that decide whether a machine
	/// counts as newly played.
	/// </summary>
	public Dictionary<string, decimal> MachineTotals {
		get { return _machineTotals; }
		set { _machineTotals = value; }
	}
	
	public decimal best_balance { get; set; }
	public decimal biggest_win { get; set; }
	
	/// <summary>
	/// Persisted as the bool's ToString text and read back with bool.Parse.
	/// </summary>
	public bool PurchaseHackUser { get; set; }


	/// <summary>
	/// Getter only, but callers receive the live dictionary and may change it.
	/// </summary>
	public Dictionary<int,DateTime> Eggs
	{
		get {return eggs;}
	}

	/// <summary>
	/// Rescales credits at most once per step. The field keys doubles as an economy version marker:
	/// each block whose game matches and whose marker lies below the target multiplies App.Player's
	/// credits and then raises keys to that target, so later loads skip it.
	/// </summary>
	public void UpgradePlayerEconVersion()
	{
		if (SlotsApp.game == GlobalGameNames.GameNames.Umbrella)
		{
			if (SlotsApp.umbrellaGame == UmbrellaGames.GameNames.ShowMeTheMoney && keys < Economy.bestEcon20ScaleVersion)
			{
				App.Player.SetCredits(App.Player.credits * 5);
				keys = Economy.bestEcon20ScaleVersion;
			}
			
			if (SlotsApp.umbrellaGame == UmbrellaGames.GameNames.Billionaire && keys < Economy.billionaireEcon100ScaleVersion)
			{
				App.Player.SetCredits(App.Player.credits * 100);
				// Experience grows ×100 but is capped at 99% of Economy.xpNeeded, truncated. For
				// example, with xpNeeded 1000 the cap is 990, so 15 becomes 990 rather than 1500.
				App.Player.experience = Math.Min(App.Player.experience * 100, Math.Truncate(Economy.xpNeeded * .99m));
				keys = Economy.billionaireEcon100ScaleVersion;
			}
			
			if (SlotsApp.umbrellaGame == UmbrellaGames.GameNames.SuperFreeSpins && keys < Economy.superFreeEcon10ScaleVersion)
			{
				App.Player.SetCredits(App.Player.credits * 10);
				keys = Economy.superFreeEcon10ScaleVersion;
			}
			
			if (SlotsApp.umbrellaGame == UmbrellaGames.GameNames.MegaDiamond && keys < Economy.megaDiamondEcon10ScaleVersion)
			{
				App.Player.SetCredits(App.Player.credits * 10);
				keys = Economy.megaDiamondEcon10ScaleVersion;
			}
			
			if (SlotsApp.umbrellaGame == UmbrellaGames.GameNames.NoLimits && keys < Economy.noLimitsEcon5ScaleVersion)
			{
				App.Player.SetCredits(App.Player.credits * 5);
				keys = Economy.noLimitsEcon5ScaleVersion;
			}

			// The second check reads keys after the first may have raised it. Whether both
			// multipliers apply, ×1500 in total, depends on how the two Economy constants compare.
			if (SlotsApp.umbrellaGame == UmbrellaGames.GameNames.FavoritesProgressive)
			{
				if (keys < Economy.favoritesEcon150ScaleVersion)
				{
					App.Player.SetCredits(App.Player.credits * 150);
					keys = Economy.favoritesEcon150ScaleVersion;
				}
				if (keys < Economy.favoritesEcon10ScaleVersion)
				{
					App.Player.SetCredits(App.Player.credits * 10);
					keys = Economy.favoritesEcon10ScaleVersion;
				}
			}

			if (SlotsApp.umbrellaGame == UmbrellaGames.GameNames.MegaDiamond && keys < Economy.megaDiamondEcon10ScaleVersion)
			{
				App.Player.SetCredits(App.Player.credits * 10);
				keys = Economy.megaDiamondEcon10ScaleVersion;
			}

			if (SlotsApp.umbrellaGame == UmbrellaGames.GameNames.HotLasVegas && keys < Economy.hotLasVegasEcon10ScaleVersion)
			{
				App.Player.SetCredits(App.Player.credits * 10);
				keys = Economy.hotLasVegasEcon10ScaleVersion;
			}
			
			if (SlotsApp.umbrellaGame == UmbrellaGames.GameNames.ObamaMonopoly && keys < Economy.obamaEcon200MScaleVersion)
			{
				// The largest step: credits grow 200,000-fold, so 3 credits become 600,000.
				App.Player.SetCredits(App.Player.credits * 200000);
				keys = Economy.obamaEcon200MScaleVersion;
			}
		}
	}

	/// <summary>
	/// Acts only while the date is unset. It uses the diff value when present, parsed in the
	/// current culture; otherwise it sets a time 24 hours before now.
	/// </summary>
	private void SetLastMoreGamesFromDiff(IDictionary diff)
	{
		if (last_more_games_bonus == JsonDictionary.UnixTimeZero)
		{
			if (diff.Contains(last_more_games_key))
			{
				last_more_games_bonus = DateTime.Parse(diff[last_more_games_key].ToString());
			}
			else
			{
				// 24*60*60 is 86,400 seconds, one day.
				last_more_games_bonus = DateTime.UtcNow.AddSeconds(-1*(24*60*60));
			}
		}
	}

	private void SaveLastMoreGamesToLocal()
	{
		PlayerPrefs.SetString(last_more_games_key, last_more_games_bonus.ToString());
	}

	private void LoadLastMoreGamesFromLocal()
	{
		// A date that no longer parses, after a change of culture, leaves the field as it is.
		last_more_games_bonus = Player.ParseSavedDate(last_more_games_key, last_more_games_bonus);
	}

	/// <summary>
	/// Writes the sentinel to PlayerPrefs without PlayerPrefs.Save; because the date is unset
	/// again, the next Update or UpdateData can refill it from the server.
	/// </summary>
	public void ResetLastMoreGames()
	{
		last_more_games_bonus = JsonDictionary.UnixTimeZero;
		SaveLastMoreGamesToLocal();
	}

	/// <summary>
	/// Unlike the more-games date, there is no fallback here: without the key in the diff the date
	/// stays at the sentinel.
	/// </summary>
	private void SetLastVipGiftFromDiff(IDictionary diff)
	{
		if (last_vip_gift_collected == JsonDictionary.UnixTimeZero)
		{
			if (diff.Contains(LAST_VIP_GIFT_COLLECTED))
			{
				last_vip_gift_collected = DateTime.Parse(diff[LAST_VIP_GIFT_COLLECTED].ToString());
			}
		}
	}

	private void SaveLastVipGiftToLocal()
	{
		PlayerPrefs.SetString(LAST_VIP_GIFT_COLLECTED, last_vip_gift_collected.ToString());
	}

	private void LoadLastVipGiftFromLocal()
	{
		// A date that no longer parses, after a change of culture, leaves the field as it is.
		last_vip_gift_collected = Player.ParseSavedDate(LAST_VIP_GIFT_COLLECTED, last_vip_gift_collected);
	}

	/// <summary>
	/// Like ResetLastMoreGames: after this, the next diff carrying the key sets the date again.
	/// </summary>
	public void ResetLastVipGift()
	{
		last_vip_gift_collected = JsonDictionary.UnixTimeZero;
		SaveLastVipGiftToLocal();
	}
	
	
	#region UX Properties
	/// <summary>
	/// Each missing key reads as "0". Values are parsed with NumberStyles.Any in the current
	/// culture, the counterpart of the ToString used in SaveUXProperties.
	/// </summary>
	private void LoadUXProperties()
	{
		total_spins = decimal.Parse(PlayerPrefs.GetString("pp_total_spins", "0"), NumberStyles.Any);
		paid_spins = decimal.Parse(PlayerPrefs.GetString("pp_paid_spins", "0"), NumberStyles.Any);
		total_spent = decimal.Parse(PlayerPrefs.GetString("pp_total_spent", "0"), NumberStyles.Any);
		total_won = decimal.Parse(PlayerPrefs.GetString("pp_total_won", "0"), NumberStyles.Any);
		freespin_won = decimal.Parse(PlayerPrefs.GetString("pp_freespin_won", "0"), NumberStyles.Any);
		big_wins = decimal.Parse(PlayerPrefs.GetString("pp_big_wins", "0"), NumberStyles.Any);
		freespin_feature_hits = decimal.Parse(PlayerPrefs.GetString("pp_freespin_feature_hits", "0"), NumberStyles.Any);
		jackpot_wins = decimal.Parse(PlayerPrefs.GetString("pp_jackpot_wins", "0"), NumberStyles.Any);
		tournaments_wins = decimal.Parse(PlayerPrefs.GetString("pp_tournaments_wins", "0"), NumberStyles.Any);
		average_normalized_bet = decimal.Parse(PlayerPrefs.GetString("pp_average_normalized_bet", "0"), NumberStyles.Any);
		doubleup_2x_total = decimal.Parse(PlayerPrefs.GetString("pp_doubleup_2x_total", "0"), NumberStyles.Any);
		doubleup_4x_total = decimal.Parse(PlayerPrefs.GetString("pp_doubleup_4x_total", "0"), NumberStyles.Any);
		doubleup_2x_wins = decimal.Parse(PlayerPrefs.GetString("pp_doubleup_2x_wins", "0"), NumberStyles.Any);
		doubleup_4x_wins = decimal.Parse(PlayerPrefs.GetString("pp_doubleup_4x_wins", "0"), NumberStyles.Any);
	}

	private void SaveUXProperties()
	{
		PlayerPrefs.SetString("pp_total_spins", total_spins.ToString());
		PlayerPrefs.SetString("pp_paid_spins", paid_spins.ToString());
		PlayerPrefs.SetString("pp_total_spent", total_spent.ToString());
		PlayerPrefs.SetString("pp_total_won", total_won.ToString());
		PlayerPrefs.SetString("pp_freespin_won", freespin_won.ToString());
		PlayerPrefs.SetString("pp_big_wins", big_wins.ToString());
		PlayerPrefs.SetString("pp_freespin_feature_hits", freespin_feature_hits.ToString());
		PlayerPrefs.SetString("pp_jackpot_wins", jackpot_wins.ToString());
		PlayerPrefs.SetString("pp_tournaments_wins", tournaments_wins.ToString());
		PlayerPrefs.SetString("pp_average_normalized_bet", average_normalized_bet.ToString());
		PlayerPrefs.SetString("pp_doubleup_2x_total", doubleup_2x_total.ToString());
		PlayerPrefs.SetString("pp_doubleup_4x_total", doubleup_4x_total.ToString());
		PlayerPrefs.SetString("pp_doubleup_2x_wins", doubleup_2x_wins.ToString());
		PlayerPrefs.SetString("pp_doubleup_4x_wins", doubleup_4x_wins.ToString());
	}

	/// <summary>
	/// Zeroes every statistic so that CreateNew leaves no earlier values behind.
	/// </summary>
	private void CreateUXProperties()
	{
		total_spins = new decimal(0);
		paid_spins = new decimal(0);
		total_spent = new decimal(0);
		total_won = new decimal(0);
		freespin_won = new decimal(0);
		big_wins = new decimal(0);
		freespin_feature_hits = new decimal(0);
		jackpot_wins = new decimal(0);
		tournaments_wins = new decimal(0);
		average_normalized_bet = new decimal(0);
		doubleup_2x_total = new decimal(0);
		doubleup_4x_total = new decimal(0);
		doubleup_2x_wins = new decimal(0);
		doubleup_4x_wins = new decimal(0);
	}
	#endregion

	private void CreateNew()
	{
		coins = Economy.initialCoins;
		queensFavorLevel = 1;
		keys = Economy.initialKeys;
		powerups = new Dictionary<string, int>();
		locations = new List<string>();
		machine_scores = new Dictionary<string, Dictionary<string, int>>();
		vip_unlocked_machines = new List<string>();
		
		wheel_spins = 0;
		// Dates the last spin one periodic interval back; with a 3600-second interval that is one
		// hour ago.
		last_wheel_spin = DateTime.UtcNow.AddSeconds(-Economy.getPeriodicIntervalSeconds());
		twoJackpotWedges = 0;
		
		// Treasure timer starts one day in the past.
		last_treasure = DateTime.UtcNow.AddDays(-1);
		treasure_chances = 0;
		chest_values = new int[9];
		chest_states = new int[9];
		for (int i = 0; i < 9; i++)
		{
			chest_values[i] = 0;
			chest_states[i] = 0;
		}
		
		// Both dates start unset so that the first server diff can supply them.
		last_more_games_bonus = JsonDictionary.UnixTimeZero;
		last_vip_gift_collected = JsonDictionary.UnixTimeZero;
		
		// New players get a generated name instead of an empty one.
		_profile_name = AvatarManager.getRandomName();
		profile_avatar_id = -1;
		profile_location = DefaultProfileLocation;
		biggest_win = new decimal(0);
		best_balance = new decimal(0);
		offline_fb_id = string.Empty;
		PurchaseHackUser = false;
		
		timesBlack = 0;
		timesRed = 0;
		timesClub = 0;
		timesSpade = 0;
		timesHeart = 0;
		timesDiamond = 0;
		resultsBlack = 0;
		resultsRed = 0;
		resultsClub = 0;
		resultsSpade = 0;
		resultsHeart = 0;
		resultsDiamond = 0;
		
		CreateUXProperties();
	}
	
	/// <summary>
	/// Order matters: keys must be read before UpgradePlayerEconVersion uses it as its version
	/// marker. ParseMachineTotals needs LevelManager's levels when no JSON totals exist yet.
	/// </summary>
	private void LoadFromLocal()
	{
		// Dates are written and read with the current culture's ToString and Parse. A culture
		// change between save and load can make them misread; one that no longer parses reads as now.
		last_treasure = Player.ParseSavedDate("player_last_treasure", DateTime.UtcNow);
		treasure_chances = PlayerPrefs.GetInt("player_treasure_chances", 0);
		coins = PlayerPrefs.GetInt("player_coins", coins);
		// Falls back to a literal 10 rather than Economy.initialKeys, so the econ upgrade sees 10
		// as the starting version.
		keys = PlayerPrefs.GetInt("player_keys", 10);
		ParseChestValues();
		
		wheel_spins = PlayerPrefs.GetInt("player_wheel_spins", 0);
		last_wheel_spin = Player.ParseSavedDate("player_last_wheel_spin", DateTime.UtcNow);
		twoJackpotWedges = PlayerPrefs.GetInt("second_jackpot", 0);
		
		_profile_name = PlayerPrefs.GetString("player_profile_name", string.Empty);
		profile_avatar_id = PlayerPrefs.GetInt("player_profile_avatar_id", -1);
		profile_location = PlayerPrefs.GetString("player_profile_location", string.Empty);
		// bool.Parse is case-insensitive, so the "True" or "False" text written by Save reads back
		// correctly.
		PurchaseHackUser = bool.Parse(PlayerPrefs.GetString("purchase_hack_user", "false"));
		best_balance = decimal.Parse(PlayerPrefs.GetString("player_best_balance", "0"), NumberStyles.Any);
		biggest_win = decimal.Parse(PlayerPrefs.GetString("player_biggest_win", "0"), NumberStyles.Any);
		
		ParseLocations(Json.Deserialize(PlayerPrefs.GetString("player_locations", "[]")) as IList);
		ParseVipUnlockMachines(Json.Deserialize(PlayerPrefs.GetString("player_vip_unlocked_machines", "[]")) as IList);
		ParseMachineScores(PlayerPrefs.GetString("player_machine_scores", "{}"));
		ParsePowerups(Json.Deserialize(PlayerPrefs.GetString("player_powerups", "{}")) as IDictionary);
		
		queensFavorLevel = PlayerPrefs.GetInt("queensFavorLevel", 1);
		SeasonGift = PlayerPrefs.GetInt("player_season_gift", 1);
		offline_fb_id = PlayerPrefs.GetString("player_offline_fb_id", string.Empty);
		
		timesBlack = PlayerPrefs.GetInt("timesBlack", 0);
		timesRed = PlayerPrefs.GetInt("timesRed", 0);
		timesClub = PlayerPrefs.GetInt("timesClub", 0);
		timesSpade = PlayerPrefs.GetInt("timesSpade", 0);
		timesHeart = PlayerPrefs.GetInt("timesHeart", 0);
		timesDiamond = PlayerPrefs.GetInt("timesDiamond", 0);
		resultsBlack = PlayerPrefs.GetInt("resultsBlack", 0);
		resultsRed = PlayerPrefs.GetInt("resultsRed", 0);
		resultsClub = PlayerPrefs.GetInt("resultsClub", 0);
		resultsSpade = PlayerPrefs.GetInt("resultsSpade", 0);
		resultsHeart = PlayerPrefs.GetInt("resultsHeart", 0);
		resultsDiamond = PlayerPrefs.GetInt("resultsDiamond", 0);
		
		ParseMachineTotals();
		UpgradePlayerEconVersion();
		LoadLastMoreGamesFromLocal();
		LoadLastVipGiftFromLocal();
		LoadUXProperties();
	}
	
	/// <summary>
	/// Writes the keys that LoadFromLocal reads, with decimals and dates as current-culture
	/// strings, and then flushes them with PlayerPrefs.Save.
	/// </summary>
	public void Save()
	{
		PlayerPrefs.SetInt("player_coins", coins);
		PlayerPrefs.SetInt("player_keys", keys);
		PlayerPrefs.SetString("player_locations", Json.Serialize(locations));
		PlayerPrefs.SetString("player_vip_unlocked_machines", Json.Serialize(vip_unlocked_machines));
		// Powerups are saved here and read back in LoadFromLocal.
		PlayerPrefs.SetString("player_powerups", Json.Serialize(powerups));
		PlayerPrefs.SetInt("queensFavorLevel", queensFavorLevel);
		
		PlayerPrefs.SetString("player_last_treasure", last_treasure.ToString());
		PlayerPrefs.SetInt("player_treasure_chances", treasure_chances);
		PlayerPrefs.SetString("treasure_chest_values", Json.Serialize(chest_values));
		PlayerPrefs.SetString("treasure_chest_states", Json.Serialize(chest_states));
		
		PlayerPrefs.SetInt("player_wheel_spins", wheel_spins);
		PlayerPrefs.SetString("player_last_wheel_spin", last_wheel_spin.ToString());
		PlayerPrefs.SetInt("second_jackpot", twoJackpotWedges);
		
		PlayerPrefs.SetString("player_profile_name", profile_name);
		PlayerPrefs.SetInt("player_profile_avatar_id", profile_avatar_id);
		PlayerPrefs.SetString("player_profile_location", profile_location);
		PlayerPrefs.SetString("player_best_balance", best_balance.ToString());
		PlayerPrefs.SetString("player_biggest_win", biggest_win.ToString());
		PlayerPrefs.SetString("purchase_hack_user", PurchaseHackUser.ToString());
		PlayerPrefs.SetString("player_machine_scores", Json.Serialize(machine_scores));
		PlayerPrefs.SetInt("player_season_gift", SeasonGift);
		// From this point ParseMachineTotals reads these totals as JSON instead of taking the
		// migration or zero branches.
		PlayerPrefs.SetString("player_machine_totals", Json.Serialize(MachineTotals));
		PlayerPrefs.SetString("player_offline_fb_id", offline_fb_id);
		
		PlayerPrefs.SetInt("timesBlack", timesBlack);
		PlayerPrefs.SetInt("timesRed", timesRed);
		PlayerPrefs.SetInt("timesClub", timesClub);
		PlayerPrefs.SetInt("timesSpade", timesSpade);
		PlayerPrefs.SetInt("timesHeart", timesHeart);
		PlayerPrefs.SetInt("timesDiamond", timesDiamond);
		PlayerPrefs.SetInt("resultsBlack", resultsBlack);
		PlayerPrefs.SetInt("resultsRed", resultsRed);
		PlayerPrefs.SetInt("resultsClub", resultsClub);
		PlayerPrefs.SetInt("resultsSpade", resultsSpade);
		PlayerPrefs.SetInt("resultsHeart", resultsHeart);
		PlayerPrefs.SetInt("resultsDiamond", resultsDiamond);
		
		SaveUXProperties();
		SaveLastMoreGamesToLocal();
		SaveLastVipGiftToLocal();
		PlayerPrefs.Save();
	}

	public decimal TotalSpins {
		get { return total_spins; }
		set { total_spins = value; }
	}
	
	public decimal PaidSpins {
		get { return paid_spins; }
		set { paid_spins = value; }
	}
	
	public decimal TotalSpent {
		get { return total_spent; }
		set { total_spent = value; }
	}
	
	public decimal TotalWon {
		get { return total_won; }
		set { total_won = value; }
	}
	
	public decimal FreespinWon {
		get { return freespin_won; }
		set { freespin_won = value; }
	}
	
	public decimal BigWins {
		get { return big_wins; }
		set { big_wins = value; }
	}
	
	public decimal FreespinFeatureHits {
		get { return freespin_feature_hits; }
		set { freespin_feature_hits = value; }
	}
	
	public decimal JackpotWins {
		get { return jackpot_wins; }
		set { jackpot_wins = value; }
	}
	
	public decimal TournamentWins {
		get { return tournaments_wins; }
		set { tournaments_wins = value; }
	}
	
	/// <summary>
	/// Spend per paid spin, rounded to one decimal with Math.Round's default to-even rule, and 0
	/// with no paid spins. Example: 1250 / 40 = 31.25, which rounds to 31.2.
	/// </summary>
	public decimal AverageBet {
		get { 
			if (paid_spins == 0) { return new decimal(0); }
			return Math.Round(total_spent / paid_spins, 1);
		}
	}
	
	public decimal AverageNormalizedBet {
		get { return average_normalized_bet; }
		set { average_normalized_bet = value; }
	}
	
	/// <summary>
	/// Return on spend to four decimals, and 0 before anything is spent. Example: 930 won on 1000
	/// spent gives 0.93.
	/// </summary>
	public decimal RTP {
		get { 
			if (total_spent == 0) { return new decimal(0); }
			return Math.Round(total_won / total_spent, 4);
		}
	}
	
	/// <summary>
	/// Also divides by all spend, so it gives the share of spend returned through free-spin wins
	/// alone. Example: 120 / 1000 = 0.12.
	/// </summary>
	public decimal FreespinRTP {
		get { 
			if (total_spent == 0) { return new decimal(0); }
			return Math.Round(freespin_won / total_spent, 4);
		}
	}
	
	public decimal DoubleUp2XTotal {
		get { return doubleup_2x_total; }
		set { doubleup_2x_total = value; }
	}
	
	public decimal DoubleUp4XTotal {
		get { return doubleup_4x_total; }
		set { doubleup_4x_total = value; }
	}
	
	public decimal DoubleUp2XWins {
		get { return doubleup_2x_wins; }
		set { doubleup_2x_wins = value; }
	}
	
	public decimal DoubleUp4XWins {
		get { return doubleup_4x_wins; }
		set { doubleup_4x_wins = value; }
	}
	
	/// <summary>
	/// Goes straight to PlayerPrefs on each access, reading "unknown" when the key is absent. The
	/// setter does not call PlayerPrefs.Save.
	/// </summary>
	public string LastSeenDateString {
		get { return PlayerPrefs.GetString("last_seen_date", "unknown"); }
		set { PlayerPrefs.SetString("last_seen_date", value); }
	}
}
