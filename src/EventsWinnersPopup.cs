/*
 * Lists the winners for each reward tier of the current event. `OnEnable` sets up the tier
 * buttons, with the last pressed one selected, and sets the title, description and four tier
 * labels. An `EventButtonTrigger` notification carries a button index. The handler then rebuilds
 * the grid with one plate per winner of that reward and scrolls back to the top.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class EventsWinnersPopup : MonoBehaviour
{
	[SerializeField] UILabel titleLabel;
	[SerializeField] UILabel descLabel;
	[SerializeField] UILabel[] levelLabels;
	[SerializeField] UIGrid winnersListGrid;
	[SerializeField] GameObject winnerPlatePrefab;
	[SerializeField] EventsModeButton[] eventModeBtn;
	[SerializeField] UIScrollBar scrollBar;
	[SerializeField] GameObject dividerBar;
	/// <summary>
	/// Only appears in the description text. The grid holds one plate per entry in the winners
	/// list.
	/// </summary>
	[SerializeField] int displayAmountOfWinners = 50; //might change if number of winners expand in the future
	/// <summary>
	/// Defaults to 0, so the first tier button starts selected.
	/// </summary>
	int currBtnPressed;
	List<GameObject> winnerList;
	string titleKey = "event_winner_title";
	string eventNameKey = "{0}_name";
	string levelKey = "{0}_{1}_id";

	void Awake()
	{
		NotificationCenter.DefaultCenter.AddObserver(this, "EventButtonTrigger");
	}

	void OnEnable()
	{

		for(int i = 0; i < eventModeBtn.Length; i++)
		{
			eventModeBtn[i].SetupButton(i, i == currBtnPressed);
		}

		dividerBar.SetActive(false);
		
		if(SlotsEngine.Instance.currentGameEvent.type == GameEvent.Type.WinningsTarget)
		{
			// The divider is shown only for `WinningsTarget` events.
			dividerBar.SetActive(true);
		}

		UpdateLabel();

	}

	void UpdateLabel()
	{
		//Title
		titleLabel.text = string.Format(Localization.Localize(titleKey), Localization.Localize(string.Format(eventNameKey,SlotsEngine.Instance.currentGameEvent.type)));

		//DescLabel
		descLabel.text = string.Format(Localization.Localize("first_x_winners", "First {0} Winners"), displayAmountOfWinners.ToString()); 

		//Level Labels
		levelLabels[0].text = Localization.Localize(string.Format(levelKey,SlotsEngine.Instance.currentGameEvent.type,"Bronze"));
		// `levelLabels` needs at least four entries, filled in tier order Bronze to Platinum.
		levelLabels[1].text = Localization.Localize(string.Format(levelKey,SlotsEngine.Instance.currentGameEvent.type,"Silver"));
		levelLabels[2].text = Localization.Localize(string.Format(levelKey,SlotsEngine.Instance.currentGameEvent.type,"Gold"));
		levelLabels[3].text = Localization.Localize(string.Format(levelKey,SlotsEngine.Instance.currentGameEvent.type,"Platinum"));
	}

	void EventButtonTrigger(Notification n)
	{
		// The notification data must hold an int under "modeButton", used as an index into both
		// `eventModeBtn` and the event's `rewards`.
		int btnIdx = (int)n.data["modeButton"];

		eventModeBtn[currBtnPressed].IsSelected(false);
		eventModeBtn[btnIdx].IsSelected(true);
		currBtnPressed = btnIdx;

		List<string> winners = SlotsEngine.Instance.currentGameEvent.rewards[btnIdx].winners;
		// Winner names and avatar indices are read as parallel lists at the same index `i`.
		List<decimal> avatarIndice = SlotsEngine.Instance.currentGameEvent.rewards[btnIdx].avatars;
		
		winnersListGrid.gameObject.transform.DestroyChildren();
		for (int i = 0; i < winners.Count; i++)
		{
			GameObject nPlate = NGUITools.AddChild(winnersListGrid.gameObject,winnerPlatePrefab);
			// Ranks are 1-based, so the first winner is shown as "1.".
			PlayerRank pRank = new PlayerRank(i+1, winners[i], AvatarAtlasLoader.Instance.GetSpriteFromIndex(avatarIndice[i]));
			// Plates are named "WinnerPlate00", "WinnerPlate01" and so on.
			nPlate.name = "WinnerPlate"+i.ToString("00");
			nPlate.GetComponent<PlayerPlate>().SetProfileData(pRank);
		}
		
		scrollBar.scrollValue = 0;
		StartCoroutine(RepositionGridNextFrame());
	}
	
	IEnumerator RepositionGridNextFrame()
	{
		// Waits one frame before `Reposition`, so the layout is done after this frame's child
		// changes.
		yield return null;
		winnersListGrid.Reposition();
	}
}
