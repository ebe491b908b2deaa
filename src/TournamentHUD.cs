// The standings of the classic tournament: each row shows a player and their chips, the player's
// own place and chips, and the hands played.
using UnityEngine;

public class TournamentHUD : MonoBehaviour
{
	public UILabel[] nameLabels = new UILabel[0];
	public UILabel[] chipLabels = new UILabel[0];
	public UILabel playerPlaceLabel;
	public UILabel playerChipsLabel;
	public UILabel handsLabel;

	// ids are the players of each row by standing (0 is the player), with their scores.
	public void SetEveryPositionAndChips(int[] ids, decimal[] scores, int playerPlace, int playerChips)
	{
		for (int row = 0; row < nameLabels.Length; row++)
		{
			if (nameLabels[row] != null)
			{
				nameLabels[row].text = row < ids.Length ? (ids[row] == 0 ? Localization.Localize("you_upper", "YOU") : "Player " + ids[row]) : string.Empty;
			}
		}
		for (int row = 0; row < chipLabels.Length; row++)
		{
			if (chipLabels[row] != null)
			{
				chipLabels[row].text = row < scores.Length ? scores[row].ToString("#,##0") : string.Empty;
			}
		}
		if (playerPlaceLabel != null)
		{
			playerPlaceLabel.text = Ordinal.GetOrdinalFormat(playerPlace);
		}
		if (playerChipsLabel != null)
		{
			playerChipsLabel.text = playerChips.ToString("#,##0");
		}
	}

	public void SetHands(int hands)
	{
		if (handsLabel != null)
		{
			handsLabel.text = hands.ToString();
		}
	}
}
