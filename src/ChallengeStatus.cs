/*
 * Styles a challenge row as winning or losing through colour, localized text and the direction of
 * an arrow, and opens the challenge popup from an optional button.
 */
using System;
using UnityEngine;

public class ChallengeStatus : MonoBehaviour 
{
	[SerializeField] private GameObject progressArrow;
	[SerializeField] private UISprite background;
	[SerializeField] private UILabel statusLabel;
	[SerializeField] private GameObject openChallengeButton;
	[SerializeField] private bool changeStatusLabelColor = true;
	[SerializeField] private Color winningColor = new Color(0f, 0.682f, 0.937f, 1f);
	[SerializeField] private Color losingColor = new Color(0.969f, 0.58f, 0.114f, 1f);

	void Awake()
	{
		if (openChallengeButton)
		{
			UIEventListener.Get(openChallengeButton).onClick += OpenChallengePopup;
		}
	}

	public void ChangeStatusUI(bool winning)
	{
		if (winning)
		{
			background.color = winningColor; 
			statusLabel.text = Localization.Localize("winning_upper", "WINNING");
			
			// When this is off, the label keeps its own colour while the background still changes.
			if (changeStatusLabelColor)
			{
				statusLabel.color = winningColor;
			}

			// Abs makes the result independent of the arrow's current sign: winning sets y
			// positive and losing sets it negative, so repeated calls never flip it back. For
			// example, y = -1 stays -1 after a second losing call.
			progressArrow.transform.localScale = new Vector3(progressArrow.transform.localScale.x, Math.Abs(progressArrow.transform.localScale.y));
		}
		else
		{
			background.color = losingColor;
			statusLabel.text = Localization.Localize("losing_upper", "LOSING");
			
			if (changeStatusLabelColor)
			{
				statusLabel.color = losingColor;
			}

			progressArrow.transform.localScale = new Vector3(progressArrow.transform.localScale.x, Math.Abs(progressArrow.transform.localScale.y) * -1);
		}
	}

	private void OpenChallengePopup(GameObject sender)
	{
		ConnectionlessPopupManager.EnableWindow<ClubsChallengePopup>(AbstractWindowsManager.WINDOW.CLUBS_CHALLENGE);
	}
}
