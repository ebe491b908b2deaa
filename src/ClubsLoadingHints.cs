/*
 * Rotates a label through six localized clubs hints, picking one at random every 4.5 seconds while
 * the object is enabled.
 */
using System.Collections.Generic;
using UnityEngine;

public class ClubsLoadingHints : MonoBehaviour {

	List<string> hints;
	UILabel thisLabel;
	bool init = false;

	void Start () {

		hints = new List<string>();

		hints.Add(Localization.Localize("clubs_loading_hint_1", "Clubs reset every 24 hours. Reach those Milestones!"));
		hints.Add(Localization.Localize("clubs_loading_hint_2", "The top 10 Club Point earners\nin your club earn MVP rewards."));
		hints.Add(Localization.Localize("clubs_loading_hint_3", "Claim the Club Rank Rewards\nby earning more Club Points than other Clubs."));
		hints.Add(Localization.Localize("clubs_loading_hint_4", "Each unlocked Milestone will\ngive rewards to the entire Club."));
		hints.Add(Localization.Localize("clubs_loading_hint_5", "To earn Club Points: collect Login Bonuses,\nget Big Wins, Level Up, and make purchases."));
		hints.Add(Localization.Localize("clubs_loading_hint_6", "Club not cutting it?\nFind another Club and hit the Join button."));

		thisLabel = GetComponent<UILabel>();
		ShowHint();
		init = true;
		// The first repeat waits 4.5 seconds because a hint was just shown.
		InvokeRepeating( "ShowHint", 4.5f, 4.5f);
	}

	void OnEnable () {
		// The first enable runs before Start has loaded the hints, so Start begins rotation
		// that time.
		if (init)
		{
			ShowHint();
			InvokeRepeating( "ShowHint", 0, 4.5f);
		}
	}

	/// <summary>
	/// Cancelling on disable stops the hint timer while the label is hidden; OnEnable restarts it.
	/// </summary>
	void OnDisable () {
		CancelInvoke("ShowHint");
	}

	void ShowHint () {
		// Every hint index goes into the set with the same value of 1. A roll may return the hint
		// that is already shown.
		RandomSet rs = new RandomSet();
		for (int i = 0; i < hints.Count; i++)
		{
			rs.add(i, 1);
		}
		thisLabel.text = hints[rs.roll()];
	}

}
