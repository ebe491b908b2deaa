/*
 * Fills one tournament history row. The rank gets a fixed "(100)" suffix, and the payout and
 * experience get thousands separators.
 */
using UnityEngine;

public class HistoryPlate : MonoBehaviour
{
	public UILabel nameLabel;
	public UILabel dateLabel;
	public UILabel rankLabel;
	public UILabel prizeLabel;
	public UILabel expLabel;

	public void SetInfo(string tournamentName, string date, int rank, int payout, decimal exp)
	{
		nameLabel.text = tournamentName;
		dateLabel.text = date;
		rankLabel.text = rank.ToString() + "(100)";
		prizeLabel.text = payout.ToString("#,##0");
		expLabel.text = exp.ToString("#,##0");
	}
}
