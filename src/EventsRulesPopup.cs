/*
 * Rules popup for the current event. On enable it picks a rule count by event type, builds the
 * title from the localized event name, shows the restart cost, and fills the first numberOfRules
 * rows from keys built from the type and a 1-based index; the remaining rows are hidden.
 * RestartEvent opens the ticket store when tickets fall short of the cost. Otherwise it restarts
 * the event, refreshes the lobby popup or queues it, posts two notifications and closes.
 */
using UnityEngine;

public class EventsRulesPopup : MonoBehaviour
{
	[SerializeField]
	UILabel titleLabel;
	[SerializeField]
	UILabel resetCostLabel;
	[SerializeField]
	UILabel[] indexes;
	[SerializeField]
	UILabel[] descriptions;
	
	[SerializeField]
	GameObject resetGroup;

	/// <summary>
	/// KOTH has no assignment, so it keeps whatever value was set last, starting from 7.
	/// </summary>
	int numberOfRules = 7;

	string rulesTitleKey = "event_rule_title";
	string eventNameKey = "{0}_name";
	string rulesKey = "event_rule_{0}_{1}";

	void OnEnable()
	{
		switch(MonoSingletonSelfGenerating<SlotsEngine>.Instance.currentGameEvent.type)
		{
			case GameEvent.Type.WinningsTarget:
				numberOfRules = 7;
				break;
			case GameEvent.Type.BigWins:
				numberOfRules = 6;
				break;
			case GameEvent.Type.KOTH:
				break;
		}
		
		titleLabel.text = string.Format(Localization.Localize(rulesTitleKey), Localization.Localize(string.Format(eventNameKey, MonoSingletonSelfGenerating<SlotsEngine>.Instance.currentGameEvent.type)));

		resetCostLabel.text = Localization.Localize("cost", "COST") + ":   " + MonoSingletonSelfGenerating<SlotsEngine>.Instance.currentGameEvent.restartCost;

		for(int i=0; i<indexes.Length; ++i)
		{
			if(i < numberOfRules)
			{
				indexes[i].transform.parent.gameObject.SetActive(true);
				indexes[i].gameObject.SetActive(true);
				descriptions[i].gameObject.SetActive(true);
				
				indexes[i].text = (i+1).ToString() + ".";
				// For example, type WinningsTarget with i = 0 builds the key
				// "event_rule_WinningsTarget_1".
				descriptions[i].text = Localization.Localize(string.Format(rulesKey, MonoSingletonSelfGenerating<SlotsEngine>.Instance.currentGameEvent.type, i+1));
			}
			else 
			{
				// Hiding the parent hides the whole row, which is why shown rows reactivate the
				// parent as well as both labels.
				indexes[i].transform.parent.gameObject.SetActive(false);
			}
		}			
	}
	
	void RestartEvent()
	{
		// Only strictly fewer tickets than the cost opens the store; holding exactly the cost is
		// enough to restart.
		if(MonoSingletonSelfGenerating<SlotsEngine>.Instance.currentGameEvent.hardCurrencyAmount < MonoSingletonSelfGenerating<SlotsEngine>.Instance.currentGameEvent.restartCost)
		{
			EventsTicketStorePopup purchaseWindow = ConnectionlessPopupManager.GetWindow<EventsTicketStorePopup>();
			purchaseWindow.gameObject.SetActive(true);
		}
		else
		{
			MonoSingletonSelfGenerating<SlotsEngine>.Instance.currentGameEvent.restartEvent();
			
			EventsLobbyPopup lobbyPopup = ConnectionlessPopupManager.GetWindow<EventsLobbyPopup>();
			// An open lobby popup is refreshed in place; a closed one is queued through
			// OtherWindowsManager to open later.
			if(lobbyPopup.gameObject.activeSelf)
			{
				lobbyPopup.ResetDisplay();
			}
			else
			{
				OtherWindowsManager.Instance.AddToQueue(lobbyPopup.gameObject);
			}

			NotificationCenter.DefaultCenter.PostNotification(this, "CheckEventStatus");
			NotificationCenter.DefaultCenter.PostNotification(this, "ReachDestination");
			gameObject.SetActive(false);
		}
	}
}
