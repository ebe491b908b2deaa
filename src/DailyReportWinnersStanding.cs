// The winners' podium of the clubs daily report: yesterday's top three clubs of the leaderboard, each with its prize.
using System.Collections.Generic;
using UnityEngine;

public class DailyReportWinnersStanding : MonoBehaviour
{
	/// <summary>First, second and third place.</summary>
	public UILabel[] clubNameLabels = new UILabel[3];
	public UILabel[] clubPointsLabels = new UILabel[3];
	public UILabel[] prizeLabels = new UILabel[3];

	public void SetupWinnerPlate()
	{
		ClubManager clubManager = MonoSingletonSelfGenerating<ClubManager>.Instance;
		List<ClubStat> standing = clubManager != null ? clubManager.leaderboardPrev : null;
		for (int i = 0; i < clubNameLabels.Length; i++)
		{
			ClubStat club = standing != null && i < standing.Count ? standing[i] : null;
			SetText(clubNameLabels, i, club != null ? club.name : string.Empty);
			SetText(clubPointsLabels, i, club != null ? club.points.ToString("#,##0") : string.Empty);
			SetText(prizeLabels, i, club != null ? club.prizePoints.ToString("#,##0") : string.Empty);
		}
	}

	private static void SetText(UILabel[] labels, int index, string text)
	{
		if (index < labels.Length && labels[index] != null)
		{
			labels[index].text = text;
		}
	}
}
