/*
 * Builds a pool of configured messages whose conditions the player currently meets, then on each
 * enable shows one of them at random on this object's label. The message text is localized and
 * filled with one number: the biggest tournament prize, the VIP points left this level, or the
 * high roller jackpot base value, depending on its flags. The pool is rebuilt on every enable, so
 * state changes since the last showing are picked up.
 */
using UnityEngine;
using System.Collections.Generic;

public class RandomMessageDisplay : MonoBehaviour {
    [System.Serializable]
    public class Conditions
    {
        public string featureName;
        public int levelUnlocked;
    }

    [System.Serializable]
    public class Message
    {
        public string localizationKey;
        public bool noCondition;
        public bool clubUnlocked;
        public Conditions clubUnlockedConditions;
        public bool tournamentUnlocked;
        public Conditions tournamentUnlockedConditions;
        public bool highRollerUnlocked;
        public Conditions highRollerUnlockedConditions;
        public bool isPurchaser;
        public bool isNotPurchaser;
        public string displayNumberFormat = "#,##0";
    }

    public Message[] listOfMessages;

    private List<Message> messagesPool = new List<Message>();


    void OnEnable ()
    {
        CreateMessagesPool();

        if (messagesPool.Count == 0)
            return;

        // Integer Random.Range excludes the upper bound, so the index stays within the pool.
        int index = Random.Range(0, messagesPool.Count);
        decimal amountNumeric = 0m;
        // The amount source follows the first set flag among tournament, purchaser and high
        // roller; any other message formats 0.
        if (messagesPool[index].tournamentUnlocked) {
            List<BYOCTournament> list =  MonoSingleton<BYOCTournamentManager>.Instance.getTournamentList();
            for(int i = 0 ; i < list.Count; i++) {
                if (list[i].prize > amountNumeric) {
                    amountNumeric = list[i].prize;
                }
            }
        }
        else if (messagesPool[index].isPurchaser) {
            // Points still needed this level, rounded to a whole number with decimal's default
            // to-even rounding, so 12.5 becomes 12.
            amountNumeric = System.Math.Round((decimal)DefaultHandler<VipHandler>.Instance.GetTotalPointsToEarnThisLevel(-1, 2) - (decimal)DefaultHandler<VipHandler>.Instance.GetPointsEarnedThisLevel(-1, 2));
        }
        else if (messagesPool[index].highRollerUnlocked) {
            amountNumeric = JackPots.GetJackpotFromLevelName("HighRollerJackpot", 1234567, false).BaseValue;
        }

        UILabel label = GetComponent<UILabel>();
        // With format #,##0 and a comma-grouping culture, 25000 is shown as 25,000 in place of
        // {0}.
        if (label != null)
            label.text = string.Format(Localization.Localize(messagesPool[index].localizationKey, string.Empty, false), amountNumeric.ToString(messagesPool[index].displayNumberFormat));
    }        

    private void CreateMessagesPool ()
    {
        messagesPool.Clear();

        // Flags are checked in a fixed order and only the first set one decides; isNotPurchaser
        // counts only when the club, tournament, high roller and purchaser flags are all unset.
        for(int i = 0;  i < listOfMessages.Length; i++) {
            if (listOfMessages[i].noCondition) {
                messagesPool.Add(listOfMessages[i]);
                continue;
            }

            bool addMessage = false;
            if (listOfMessages[i].clubUnlocked) {
                if (FeatureLocker.IsFeatureUnlocked(listOfMessages[i].clubUnlockedConditions.featureName, listOfMessages[i].clubUnlockedConditions.levelUnlocked))
                    addMessage = true;
            }else if (listOfMessages[i].tournamentUnlocked) {
                if (MonoSingleton<BYOCTournamentManager>.Instance != null && MonoSingleton<BYOCTournamentManager>.Instance.getTournamentList().Count > 0)
                    addMessage = true;
            }else if (listOfMessages[i].highRollerUnlocked) {
                if (FeatureLocker.IsFeatureUnlocked(listOfMessages[i].highRollerUnlockedConditions.featureName, listOfMessages[i].highRollerUnlockedConditions.levelUnlocked) &&
                    Game.currentJackpot != null) {
                    addMessage = true;
                }
            }else if (listOfMessages[i].isPurchaser) {
                if (AdsWrapper.IsPurchaser())
                    addMessage = true;
            }else if (listOfMessages[i].isNotPurchaser && AdsWrapper.IsPurchaser() == false){
                addMessage = true;
            }

            if (addMessage)
                messagesPool.Add(listOfMessages[i]);
        }
    }
}
