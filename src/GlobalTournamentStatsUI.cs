// The in-game tournament HUD: the running tournament's name, the player's place and score, its prize, the time left and the
// standings around the player's place; it folds away when the player leaves the tournament.
using System;
using System.Collections;
using UnityEngine;

public class GlobalTournamentStatsUI : MonoBehaviour
{
	public UILabel nameLabel;
	public UILabel placeLabel;
	public UILabel scoreLabel;
	public UILabel prizeLabel;
	public UILabel timeLabel;
	/// <summary>The part that folds away; the object itself when unset.</summary>
	public GameObject menuRoot;
	public float collapseSeconds = 0.3f;
	/// <summary>The standings rows, top to bottom: from the place above the player's down.</summary>
	public GlobalTournamentUIPlayer[] players = new GlobalTournamentUIPlayer[0];
	private decimal shownScore = -1;
	private decimal shownPrize;
	private int shownPlace;

	private BYOCTournament Tournament
	{
		get { return MonoSingleton<UIBYOCTournamentHandler>.Instance != null ? MonoSingleton<UIBYOCTournamentHandler>.Instance.currentTornament : null; }
	}

	void Awake()
	{
		InstantiatorManager.RegisterInstance("GlobalTournamentStatsUI", this, false, false);
	}

	public void RefreshUITournament()
	{
		BYOCTournament tournament = Tournament;
		if (tournament == null)
		{
			return;
		}
		if (menuRoot != null)
		{
			NGUITools.SetActive(menuRoot, true);
		}
		SetText(nameLabel, tournament.name);
		SetText(placeLabel, tournament.getPlayerPlace() + Ordinal.AddOrdinal(tournament.getPlayerPlace()));
		SetText(scoreLabel, tournament.playerScore.ToString("#,##0"));
		SetText(prizeLabel, tournament.prize.ToString("#,##0"));
		UpdateTime(tournament);
		shownScore = tournament.playerScore;
		shownPrize = tournament.prize;
		shownPlace = tournament.getPlayerPlace();
		int first = Math.Max(1, shownPlace - 1);
		for (int i = 0; i < players.Length; i++)
		{
			players[i].updateStats(first + i, first + i == shownPlace, tournament.getPlayerPayout());
		}
	}

	void Update()
	{
		BYOCTournament tournament = Tournament;
		if (tournament != null && (tournament.playerScore != shownScore || tournament.prize != shownPrize || tournament.getPlayerPlace() != shownPlace))
		{
			RefreshUITournament();
		}
		else if (tournament != null)
		{
			UpdateTime(tournament);
		}
	}

	private void UpdateTime(BYOCTournament tournament)
	{
		TimeSpan left = TimeSpan.FromSeconds(Math.Max(0, tournament.getSecondsLeft()));
		SetText(timeLabel, string.Format("{0:00}:{1:00}", (int)left.TotalMinutes, left.Seconds));
	}

	private static void SetText(UILabel label, string text)
	{
		if (label != null)
		{
			label.text = text;
		}
	}

	/// <summary>Folds the HUD away; with hide the whole HUD is switched off afterwards.</summary>
	public IEnumerator CollapseMenu(bool hide)
	{
		GameObject target = menuRoot != null ? menuRoot : gameObject;
		TweenScale.Begin(target, collapseSeconds, new Vector3(1f, 0f, 1f));
		yield return new WaitForSeconds(collapseSeconds);
		if (hide)
		{
			NGUITools.SetActive(gameObject, false);
		}
	}
}
