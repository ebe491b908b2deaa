/*
 * Holds the game's runtime data. This covers the tournament history stored through DataStoring,
 * tournament definitions loaded from resources, and a list of newly unlocked locations persisted
 * as JSON in PlayerPrefs. It also applies location purchase and unlock rules using App.Player and
 * LevelManager. The constructor loads all three sources and catches and logs tournament failures,
 * so construction still completes. A nested key map turns the string keys used by label binders
 * into display text. History is cut to its newest 20 entries both when loaded and when saved.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using pririto.storage;
using pririto.logging;
using MiniJSON;
using System.Globalization;

namespace pririto.bslots
{
    // Class that handles action on the game's in-memory data 
    public class BSlotsDataHandler
    {
        // storage key for the user's tournament history
        private static string tournamentPath = "tournament_history";
        
        // definition for what tournaments should look like
        private static string tournamentDefPath = "tournaments";
        /// <summary>
        /// Holds a map of the user's tournament history
        /// </summary>
        public List<Dictionary<string, object>> tournamentHistory;
        /// <summary>
        /// Holds a map of the tournament definitions to be used
        /// with game at runtime, e.g. name/entry fee
        /// </summary>
        public List<Dictionary<string, object>> tournaments;
        /// <summary>
        /// Answers getDataForKey requests and keeps a back reference to this handler.
        /// </summary>
        private BSlotsDataKeysMap dataMap;
        /// <summary>
        /// Source for getKnobs.
        /// </summary>
        private StorageManager manager;
		
		/// <summary>
		/// Mirrors the player_newlyUnlockedLocations JSON array in PlayerPrefs. Each mutator below
		/// rewrites that entry.
		/// </summary>
		public List<string> newlyUnlockedLocations;
        
        public BSlotsDataHandler(StorageManager manager, Dictionary<string, object> gameConfig = null)
        {
            dataMap = new BSlotsDataKeysMap(this);
            this.manager = manager;
		
			// The stored value is a JSON array of ids. When the key is absent, "[]" gives an empty
			// list.
			processNewlyUnlockedLocations(Json.Deserialize(PlayerPrefs.GetString("player_newlyUnlockedLocations", "[]")) as IList);
            // initialize tournaments
            tournamentHistory = new List<Dictionary<string, object>>();
            tournaments = new List<Dictionary<string, object>>();
            
            try
            {
                // The static path is prefixed in place, so from here on it holds the full
                // resources path.
                tournamentDefPath = App.Configuration.appConfig.ResourcesDataPath + "/" + tournamentDefPath;
                // parse default tournaments
                try
                {
                    // A history failure is logged and loading continues with the definitions.
                    // Entries parsed before the failure stay in tournamentHistory.
                    ParseTournament();
                }
                catch (Exception)
                {
                    UnityEngine.Debug.LogError("Error parsing tournament history, but app is fine");
                }
                // A definitions failure falls to the outer catch, leaving tournaments with
                // whatever entries were already added.
                ParseTournamentsDefinition();
            }
            catch (Exception)
            {
                UnityEngine.Debug.LogError("Error parsing tournaments, but app is fine");
            }
        }
        
        public void SaveTournaments()
        {
            Dictionary<string, object> saveFile = new Dictionary<string, object>();
            // Saves only the newest 20 entries. With 25 entries, GetRange(5, 20) keeps indexes 5
            // to 24. The in-memory list itself is not trimmed here.
            saveFile.Add("tournaments", (tournamentHistory.Count > 20 ? 
                    tournamentHistory.GetRange(tournamentHistory.Count - 20, 20) : tournamentHistory));
            DataStoring storing = new DataStoring();
            // Records that a tournament was played. PlayerPrefs.Save writes it out at once, which
            // the location methods in this class do not do.
            PlayerPrefs.SetInt("player_tournament_played", 2);
            PlayerPrefs.Save();
            // Removes the "free" flag from the first tournament after one is played, when
            // definitions were loaded.
            if(tournaments.Count > 0 && tournaments[0].ContainsKey("free"))
            {
                tournaments[0].Remove("free");
            }
            storing.SaveData(saveFile, tournamentPath);
        }
        
        #region tournament
        private void ParseTournament()
        {
            // first load history if any
            DataStoring storing = new DataStoring();
            // A null result means there is no history file yet. The still-empty list is then
            // written to create it.
            IDictionary data = storing.LoadData(tournamentPath);
            if (data == null)
            {
                // first loading tournaments
                storing.SaveData(new Dictionary<string, object>() {
                    {"tournaments", tournamentHistory}
                }, tournamentPath);
            }
            else
            {
                populateTournamentStatistics(data);
            }
        }
        
        private void ParseTournamentsDefinition()
        {
            DataStoring storing = new DataStoring();
            // Definitions come from bundled resources, not from the saved data.
            IDictionary data = storing.LoadFromResources(tournamentDefPath);
            if (data == null)
            {
                Debug.LogError("could not parse tournaments definition " + tournamentDefPath);
                return;
            }
            IList list = data["tournaments"] as IList;
            // The 1-based position of each definition in the file, stored as order.
            int order = 1;
            int playCount = PlayerPrefs.GetInt("player_tournament_played", 0);
            foreach (IDictionary tournament in list)
            {
                JsonDictionary t = new JsonDictionary(tournament);
                Dictionary<string,object> d = new Dictionary<string,object>();
                d.Add("name", t.getString("name", string.Empty));
                d.Add("fee", t.getString("fee", string.Empty));
                d.Add("icon", t.getString("icon", string.Empty));
                d.Add("order", order);
                // An explicit exp takes precedence; otherwise exp comes from rank. For example, a
                // definition with rank 3 and no exp stores (int)Game.getTournamentExp(3).
                d.Add("exp", t.getData().Contains("exp") ? t.getInt("exp", 0) : (int) Game.getTournamentExp(t.getInt("rank", 0)));
                tournaments.Add(d);
                order++;
            }
            // Cuts the history loaded by ParseTournament to its newest 20 entries.
            if (tournamentHistory.Count > 20)
            {
                tournamentHistory = tournamentHistory.GetRange(tournamentHistory.Count - 20, 20);
            }
        }
        
        private void populateTournamentStatistics(IDictionary data)
        {
            // Each stored entry is rebuilt with typed values: date as DateTime, payout as double,
            // and rank and exp as int with 0 as the default.
            IList list = data["tournaments"] as IList;            
            foreach (IDictionary tournament in list)
            {
                JsonDictionary t = new JsonDictionary(tournament);
                Dictionary<string, object> d = new Dictionary<string, object>();
                d.Add("name", t.getString("name", string.Empty));
                // A missing or badly formed date or payout throws, and that aborts the history load
                // in the constructor's catch.
                d.Add("date", DateTime.Parse(t.getString("date", string.Empty)));
                d.Add("rank", t.getInt("rank", 0));
                d.Add("exp", t.getInt("exp", 0));
                // Parses with NumberStyles.Any in the current culture, as the date parse above
                // also does.
                d.Add("payout", double.Parse(t.getString("payout", string.Empty), NumberStyles.Any));                
                tournamentHistory.Add(d);
            }
        }
        #endregion
        
		private void processNewlyUnlockedLocations(IList locs)
		{
		  newlyUnlockedLocations = new List<string>();
			foreach (var loc in locs)
			{
				// Each element is stored through ToString, so non-string JSON values become their
				// text form.
				newlyUnlockedLocations.Add(loc.ToString());
			}
		}
		
		public void AddNewlyUnlockedLocations(string newLoc)
		{
			// Ids already in the list are ignored, and nothing is written for them.
			if(!newlyUnlockedLocations.Contains(newLoc))
			{
				newlyUnlockedLocations.Add(newLoc);
				PlayerPrefs.SetString("player_newlyUnlockedLocations", Json.Serialize(newlyUnlockedLocations));
			}
		}
		
		public void ClearNewlyUnlockedLocations()
		{
			newlyUnlockedLocations.Clear();
            PlayerPrefs.SetString("player_newlyUnlockedLocations", Json.Serialize(newlyUnlockedLocations));
		}
		
		public void RemoveNewlyUnlockedLocation(string rmLoc)
		{
		    // Rewrites PlayerPrefs even when the id was not in the list.
		    newlyUnlockedLocations.Remove(rmLoc);
            PlayerPrefs.SetString("player_newlyUnlockedLocations", Json.Serialize(newlyUnlockedLocations));
		}
		
		public string getDataForKey(string key, string index, string innerIndex)
		{
			// Provides text for BSlotsDataBind labels. Unknown keys yield a message string, not
			// null.
			return dataMap.findDataForKey(key, index, innerIndex);
		}
		
		public string getPlayerVirtualCurrencies()
        {
            // POKER_SLOTS also reports keys, for example "C=500 K= 3", while every other game
            // gives just "C=500".
            if (SlotsApp.game == GlobalGameNames.GameNames.POKER_SLOTS)
                return "C=" + App.Player.credits + " K= " + App.Player.Properties.keys;
            return "C=" + App.Player.credits;
		}
		
		public KnobsModel getKnobs()
		{
		    // Casts the stored "knobs" entry; a value of another type throws InvalidCastException.
		    return (KnobsModel)manager.getData("knobs");
		}
		
		/// <summary>
		/// Returns true for BELLA_VEGAS, and otherwise when the player level reaches the unlock level.
		/// </summary>
		public bool IsLocationUnlocked(string locationId)
        {
            if(SlotsApp.game == GlobalGameNames.GameNames.BELLA_VEGAS)
            {
                return true;
            }
            if(App.Player.level < LevelManager.Instance.GetLevelDefinition(locationId).unlockLevel)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Owned locations return true without charging. Otherwise the player needs at least 2500
        /// credits: with 3000 the purchase leaves 500, and with 2499 it fails with nothing changed.
        /// The new location and the new credit balance are saved together through SaveState.
        /// </summary>
        public bool PurchaseLocation(string locationId)
        {
            if(locationId == null)
            {
                return false;
            }
            if (App.Player.Properties.Locations.Contains(locationId))
            {
                return true;
            }
            if(App.Player.credits < 2500)
            {
                return false;
            }
            
            App.Player.AddCredits(-2500);
            App.Player.Properties.Locations.Add(locationId);
            App.Player.SaveState();
            return true;
        }
        
        public bool GameHasPowerups(GlobalGameNames.GameNames currGame)
        {
            if(currGame == GlobalGameNames.GameNames.POKER_SLOTS)
            {
                return true;
            }
            return false;
        }
        
        /// <summary>
        /// Returns the location id that playerLevel unlocks, when the game is POKER_SLOTS and the
        /// player does not own that location yet; otherwise returns null. The cut-off below tests
        /// App.Player.level, while the lookup uses the playerLevel argument. For example,
        /// playerLevel 10 with an unowned level definition whose unlockLevel is 10 returns that
        /// definition's levelName.
        /// </summary>
        public string IsNewMachineUnlocked(int playerLevel) 
        {
            if (SlotsApp.game != GlobalGameNames.GameNames.POKER_SLOTS) 
            {
                return null;
            }

            if (App.Player.level > 46)
            {
                Debug.LogWarning("Over level 46. Disabled the 'new locations' level unlocking, until we are ready to release them");
                return null;
            }
            
            if (App.Player.Properties.Locations.Contains(GetLocationUnlockedByLevel(playerLevel)))
            {
                return null;
            }
            
            return GetLocationUnlockedByLevel(playerLevel);
        }

        /// <summary>
        /// Gets a locationId from a player level
        /// </summary>
        /// <returns>locationId</returns>
        public string GetLocationUnlockedByLevel(int playerLevel)
        {
            // Needs an exact match on unlockLevel and returns the first match in array order.
            // Levels that unlock nothing return null.
            for(int i=0; i < LevelManager.Instance.levels.Length; i++)
            {
                if (LevelManager.Instance.levels[i].unlockLevel == playerLevel)
                {
                    return LevelManager.Instance.levels[i].levelName;
                }
            }
            return null;
        }

        public bool isLocationPurchased(string locationId)
        {
            Player player = App.Player;
            if(player.Properties.Locations.Contains(locationId))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Maps binder keys to display text, reading live player, economy and package values on
        /// every call.
        /// </summary>
        protected class BSlotsDataKeysMap
        {
            private BSlotsDataHandler dataHandler;
	
	        public BSlotsDataKeysMap (BSlotsDataHandler dataHandler)
	        {
		        this.dataHandler = dataHandler;
	        }

            private static Dictionary<string, int> amg;

	        public String findDataForKey(string key, string index, string innerIndex)
	        {
		        String nData;
		        switch (key)
                {
                    case "player_level":
                        nData = "" + App.Player.level;
                        break;
                    case "player_coins":
                        nData = "" + App.Player.Properties.coins;
                        break;
                    case "player_credits":
                        nData = "" + App.Player.credits;
                        break;
                    case "player_keys":
                        nData = "" + App.Player.Properties.keys;
                        break;
                    case "player_experience":
                        nData = "" + App.Player.experience;
                        break;
                    case "level_credits":
                        // Shown with a leading plus, for example "+500".
                        nData = "+"+Economy.levelCreditBonus;
                        break;
                    case "level_coins":
                        nData = "" + Economy.levelCoinBonus;
                        break;
                    case "level_keys":
                        nData = "" + Economy.levelKeyBonus;
                        break;
                    case "credit_store_price":
                    {
                        // The index is 1-based, so "1" reads package 0. Int32.Parse throws on a
                        // null or non-numeric index, so these keys need the index set.
                        int idx = Int32.Parse(index) -1;
                        nData = "" + PackagesManager.GetPriceByIndex("credits", idx);
                    }
                        break;
                    case "credit_store_sale_price":
                    {
                        int idx = Int32.Parse(index) -1;
                        nData = "" + PackagesManager.GetSalePriceByIndex("credits", idx);
                    }
                        break;
                    case "credit_store_credits":
                    {
                        int idx = Int32.Parse(index) -1;
                        nData = "" + PackagesManager.GetCreditsAmountByIndex("credits", idx);
                    }
                        break;          
                    case "credit_store_id":
                    {
                        int idx = Int32.Parse(index) -1;
                        nData = "" + PackagesManager.GetIdByIndex("credits", idx);
                    }
                        break;
                    case "slots_payout":
                        nData = "SLOTS 2.0--this-needs-implmentation-if-its-even-used";
                        break;

                    case "contact_email":
                        // TotalPurchase is cast to int before the support address is chosen.
                        nData = App.Configuration.appConfig.GetSupportEmail((int)App.Player.TotalPurchase);
                        break;
                    case "player_powerups":
                        System.Collections.Generic.Dictionary<string, int> playerPowerups = App.Player.Properties.powerups;
                        // Shows how many distinct powerup entries exist, not their amounts, with
                        // group separators, for example "1,200" in an English culture.
                        nData = "" + playerPowerups.Count.ToString("n0");
                        break;
                    default:
                        // Unknown keys return this message, which the label then shows.
                        nData = "DataHandler. No data for key " + key;
                        break;
                }
		        return nData;		
	        }
        }
    }
}
