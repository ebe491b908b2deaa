/*
 * Each time it is enabled, fills in the player's place, ordinal, payout and place bracket from the
 * current tournament, or logs an error and hides itself when there is none. The leave button asks
 * the tournament handler to leave the tournament.
 */
using UnityEngine;

public class TournamentLeavePopUp : MonoBehaviour
{
	[SerializeField] private UILabel placeLabel;
	[SerializeField] private Ordinal placeOrdinalLabel;
	[SerializeField] private UILabel rangePlaceLabel;
	[SerializeField] private UILabel prizeAmountLabel;
	[SerializeField] private GameObject leaveButton;

	void Awake()
	{
		UIEventListener.Get(leaveButton).onClick += OnLeaveClicked;
	}

	void OnEnable()
	{
		BYOCTournament currTourney = UIBYOCTournamentHandler.Instance.currentTornament;
        if(currTourney == null)
        {
            Debug.LogError("[TournamentResultsPopup (BYOCTournament)] - A tournament just completed while the player is in the game scene, but the currentTournament reference is null.");
            CloseWindow();
            return;
        }

		int pos = currTourney.getPlayerPlace();
		placeLabel.text = pos.ToString();
		placeOrdinalLabel.SetOrdinalString(pos);

		decimal placePayout = currTourney.getPlayerPayout();
		prizeAmountLabel.text = placePayout.ToString("#,##0");
		// Places 4 and 5, and anything above 50, match no bracket and show no range
		// text.
		if (pos >= 1 && pos <= 3)
		{
			// Each of the top three places shows its own number, so place 2 shows "2", while place
			// 17 falls in "11 - 25".
			rangePlaceLabel.text = pos.ToString();
		}
		else if (pos >= 6 && pos <= 10)
		{
			rangePlaceLabel.text = "6 - 10";
		}
		else if (pos >= 11 && pos <= 25)
		{
			rangePlaceLabel.text = "11 - 25";
		}
		else if (pos >= 26 && pos <= 50)
		{
			rangePlaceLabel.text = "26 - 50";
		}
		else
		{
			// A place of 0 or below also lands here and clears the text.
			rangePlaceLabel.text = string.Empty;
		}
	}

	void CloseWindow()
	{
		NGUITools.SetActive(gameObject, false);
	}

	void OnLeaveClicked(GameObject obj)
	{
		UIBYOCTournamentHandler.Instance.LeaveTournament();
	}
}
