// The classic in-game tournament's screens: the tournament HUD shown while it runs and the winnings
// panel at its end.
using System;
using UnityEngine;

public class TournamentManager : MonoSingleton<TournamentManager>
{
	// The panel that tells the player what the tournament paid.
	[Serializable]
	public class WinPanel
	{
		public GameObject root;
		public UISprite icon;
		public UILabel payoutLabel;
		public UILabel placeLabel;
		public UILabel expLabel;

		public void SetIcon(string spriteName)
		{
			if (icon != null)
			{
				icon.spriteName = spriteName;
			}
		}

		public void SetInfo(int payout, int place, decimal exp)
		{
			if (payoutLabel != null)
			{
				payoutLabel.text = payout.ToString("#,##0");
			}
			if (placeLabel != null)
			{
				placeLabel.text = Ordinal.GetOrdinalFormat(place);
			}
			if (expLabel != null)
			{
				expLabel.text = exp.ToString("#,##0");
			}
		}
	}

	public GameObject tournamentHUD;
	public WinPanel tournamentWin = new WinPanel();

	public void ShowTournamentMode(bool show)
	{
		NGUITools.SetActive(tournamentHUD, show);
	}

	public void ShowTournamentWinnings(bool show)
	{
		NGUITools.SetActive(tournamentWin.root, show);
		if (show)
		{
			NGUITools.SetActive(tournamentHUD, false);
		}
	}
}
