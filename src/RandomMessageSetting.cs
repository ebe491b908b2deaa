/*
 * Holds the configured list of random messages as an asset loaded from Resources and picks one for
 * a screen set. A caller gets the lazily loaded asset from currentSetting. GetRandomMessageInSet
 * then filters the list by set and by each entry's unlock condition through isAvailable, may drop
 * one key, and picks an entry. The chosen entry localizes its key and, for purchaser, tournament
 * and high roller conditions, formats in a live number. In the editor or on company devices the
 * pick cycles through the list instead of being random.
 */
using UnityEngine;
using System.Collections.Generic;

public class RandomMessageSetting : ScriptableObject {
    [System.Serializable]
    public class RMInfo {
        public RMCondition condition;
        public RMSet set;
        public string localizationKey;
        public string featureName;
        public int unlockLevel;
        public string displayNumberFormat = "#,##0";

        public string GetLocalizedText() {
            string localized = Localization.Localize(localizationKey, string.Empty, false);

            // The number fills {0} of the localized text; the other conditions return the text
            // unformatted.
            if (condition == RMCondition.Purchaser) {
                return string.Format(localized, GetPurchaserToken());
            } else if (condition == RMCondition.TournamentUnlocked) {
                return string.Format(localized, GetTournamentToken());
            } else if (condition == RMCondition.HighRollerUnlocked) {
                return string.Format(localized, GetHighRollerToken());
            }            
            return localized;
        }

        public string defaultFeatureName {
            get {
                // Club and high roller conditions use these fixed feature names, which take
                // precedence over the featureName field.
                if (condition == RMCondition.ClubUnlocked) {
                    return "CLUBS";
                } else if (condition == RMCondition.HighRollerUnlocked) {
                    return "HIGH ROLLER";
                }
                return string.Empty;
            }
        }
        
        public bool isAvailable() {
            if (condition == RMCondition.None) {
                return true;
            } else if (condition == RMCondition.Purchaser){
                return AdsWrapper.IsPurchaser();
            } else if (condition == RMCondition.NonPurchaser) {
                return !AdsWrapper.IsPurchaser();
            } else if (condition == RMCondition.TournamentUnlocked) {
                if (MonoSingleton<BYOCTournamentManager>.Instance == null || MonoSingleton<BYOCTournamentManager>.Instance.getTournamentList() == null) {
                    Debug.LogWarning("BYOCTournament is null, Tournament messgages would not be available ... ");
                    return false;
                }

                return MonoSingleton<BYOCTournamentManager>.Instance.getTournamentList().Count > 0;
            } 
            
            // ClubUnlocked, HighRollerUnlocked and Custom reach this point; only Custom falls back
            // to the featureName field.
            string featureNameUsed =  string.IsNullOrEmpty(defaultFeatureName) ? featureName : defaultFeatureName;

            if (condition == RMCondition.HighRollerUnlocked && Game.currentJackpot == null) {
                Debug.Log("Game.currentJackpot is null ! HighRoller messages would not be available ... ");
                return false;
            }

            // An empty name here means a Custom entry with no featureName set, which is never
            // shown.
            if (string.IsNullOrEmpty(featureNameUsed)) {
                Debug.LogWarning("Unhandled feature condition " + condition);
                return false;
            }
            // The feature must both exist and be unlocked at unlockLevel.
            return FeatureLocker.FeatureExists(featureNameUsed) && FeatureLocker.IsFeatureUnlocked(featureNameUsed, unlockLevel);
        }        

        private object GetTournamentToken() {
            // Starts at zero, so with no tournaments or no positive prizes the token is 0.
            decimal biggestPrize = 0.0m;
            
            if (MonoSingleton<BYOCTournamentManager>.Instance == null) {
                Debug.LogWarning("BYOCTournamentManager.Instance should not be null !");
                return string.Empty;
            }
            
            List<BYOCTournament> list =  MonoSingleton<BYOCTournamentManager>.Instance.getTournamentList();
            
            for(int i = 0; i < list.Count; i++) {
                if (list[i].prize > biggestPrize) {
                    biggestPrize = list[i].prize;
                }
            }

            return biggestPrize;
        }

        private object GetPurchaserToken() {
            VipHandler vipHandler = DefaultHandler<VipHandler>.Instance;
            if (vipHandler == null) {
                Debug.LogWarning("VipHandler.Instance should not be null !");
                // An empty token leaves {0} blank in the text instead of a number.
                return string.Empty;
            }
            return vipHandler.GetTotalPointsToEarnThisLevel(-1, 2) - vipHandler.GetPointsEarnedThisLevel(-1, 2);
        }

        private string GetHighRollerToken() {            
            return JackPots.GetJackpotFromLevelName("HighRollerJackpot", 1234567, false).BaseValue.ToString();
        }
    }

    /// <summary>
    /// Flag values: Lobby 1, GamePlay 2, and ALL 3, which combines both.
    /// </summary>
    [System.Flags]
    public enum RMSet{
        Lobby = 0x1,
        GamePlay = 0x2,
        ALL = Lobby|GamePlay
    };

    public enum RMCondition {
        None,
        Purchaser,
        NonPurchaser,
        ClubUnlocked,
        TournamentUnlocked,
        HighRollerUnlocked,
        Custom
    }

    /// <summary>
    /// Stays null while the asset is missing, so each access retries the Resources load and logs
    /// again.
    /// </summary>
    private static RandomMessageSetting _cache;

    public static RandomMessageSetting currentSetting { 
        get {
            if (_cache != null) {
                return _cache;
            }
            _cache = (RandomMessageSetting)Resources.Load(prefabPath, typeof(RandomMessageSetting));
            
            if (_cache == null) {
                Debug.LogWarning("RandomMessageSetting.asset not found at <" + prefabPath + ">");
            }

            return _cache;
        }
    }
    private static string prefabPath {
        get {
            return "RandomMessageSetting";
        }
    }

    public List<RMInfo> listOfMessages;

    /// <summary>
    /// Per-set cursors for the cycling pick; lobby and non-lobby sets advance independently.
    /// </summary>
    private int randomOtherSets = 0;
    private int randomLobbySet = 0;

    public List<RMInfo> GetListMessageInSet(RMSet set) {
        List<RMInfo> availableMessages = new List<RMInfo>();
        for(int i = 0 ; i< listOfMessages.Count; i++) {
            RMInfo info = listOfMessages[i];
            // Entries tagged ALL match any requested set; requesting ALL itself matches only
            // entries tagged ALL, since a Lobby entry differs from both.
            if (info.set != set && info.set != RMSet.ALL) {
                continue;
            }

            if (info.isAvailable()) {
                availableMessages.Add(info);
            }
        }
        return availableMessages;
    }

    //Exclude messages or messages according to current game here
    public string GetRandomMessageInSet(RMSet set) {       

        List<RMInfo> availableMessages = GetListMessageInSet(set);
        
        if (availableMessages.Count == 0) {
            Debug.LogWarning("There are no valid message available in set <" + set + "> ");
            return string.Empty;
        }

        // In the WPTGD game, the first entry with this key is removed after filtering.
        if (SlotsApp.game == GlobalGameNames.GameNames.WPTGD) {
            ExcludeMessageInSet(ref availableMessages, "credit_purchase_free_scratch");
        }
        
        // A single entry is returned directly, skipping both pick paths.
        if (availableMessages.Count == 1) {
            return availableMessages[0].GetLocalizedText();
        }

        if (AllowedDevices.CompanyDevice() || Application.isEditor) {
            if(set == RMSet.Lobby) {
                // Pre-increment then wrap: with 3 entries and cursor 0 this yields 1, then 2, then
                // 0; if the list shrank, the cursor is wrapped back into range.
                randomLobbySet = (int)Mathf.Repeat(++randomLobbySet, availableMessages.Count);
                return availableMessages[randomLobbySet].GetLocalizedText();
            }
            else {
                randomOtherSets = (int)Mathf.Repeat(++randomOtherSets, availableMessages.Count);
                return availableMessages[randomOtherSets].GetLocalizedText();
            }
        }
        
        // Random.Range(0,100000) gives 0 to 99999, and the modulo maps it onto a valid index.
        return availableMessages[Random.Range(0,100000) % availableMessages.Count].GetLocalizedText();
    }

    private void ExcludeMessageInSet(ref List<RMInfo> list, string localizationKey) {
        int indexRemove = -1;
        for (int i = 0; i < list.Count; i++) {
            RMInfo info = list[i];
            // Only the first matching entry is removed; later duplicates stay.
            if (info.localizationKey == localizationKey) {
                indexRemove = i;
                break;
            }
        }

        if (indexRemove >= 0) {
            list.Remove(list[indexRemove]);
        }
    }
}
