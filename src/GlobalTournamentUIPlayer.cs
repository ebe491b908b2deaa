/*
 * Fills one leaderboard row for a place in the handler's current tournament, either as the user or
 * as the bot at that place. A place outside 1 to totalPlayers clears the labels and hides the row.
 * A valid place writes place, score, name and ordinal and shows the row. For the user's row, the
 * place label, ordinal and background are recolored only when the payout differs from the one last
 * applied.
 */
using UnityEngine;

public class GlobalTournamentUIPlayer : MonoBehaviour
{
    public UILabel placeLabel;
    public UILabel pointLabel;
    public UILabel nameLabel;
    public Ordinal placeOrdinal;
    public UISprite coloredBackground;
    [SerializeField]
    private Color noPayoutPlaceColor;
    [SerializeField]
    private Color payoutPlaceColor;
    decimal lastPayout = 0;

    public void updateStats(int playerPlace, bool userPlayer = false, decimal payout = 0)
    {
        // With no handler instance or no current tournament, the row is left unchanged.
        if (MonoSingleton<UIBYOCTournamentHandler>.Instance == null)
        {
            return;
        }

        BYOCTournament tournament = MonoSingleton<UIBYOCTournamentHandler>.Instance.currentTornament;
        if (tournament == null)
        {
            return;
        }

        if (playerPlace <= 0 || playerPlace > tournament.totalPlayers)
        {
            placeLabel.text = string.Empty;
            pointLabel.text = string.Empty;
            nameLabel.text = string.Empty;
            placeOrdinal.SetOrdinalString(0);
            if (gameObject.activeSelf)
                NGUITools.SetActive(gameObject, false);
        }
        else
        {
            placeLabel.text = playerPlace.ToString();
            if (userPlayer)
            {
                pointLabel.text = tournament.playerScore.ToString("#,##0");
                nameLabel.text = Localization.Localize("tournament_you", "YOU", false);
            }
            else
            {
                pointLabel.text = tournament.getBotAtPlace(playerPlace).score.ToString("#,##0");

                int name = tournament.getBotAtPlace(playerPlace).botNumber;
                // Below the last bot place, the shown number is replaced by a value from
                // RandomSet.singleInRange with the bot number and twice it as bounds; for example,
                // bot 7 gives bounds 7 and 14.
                if (playerPlace < tournament.botList.Count)
                    name = RandomSet.singleInRange(name, name * 2);

                nameLabel.text = Localization.Localize("player_lower", string.Empty, false) + " " + name;
            }
            placeOrdinal.SetOrdinalString(playerPlace);
            if (!gameObject.activeSelf)
                NGUITools.SetActive(gameObject, true);
        }

        // lastPayout starts at 0, so a first payout of 0 keeps the current colors, and a payout of
        // 500 given twice recolors only once.
        if (userPlayer && lastPayout != payout)
        {
            bool won = payout > 0;
            placeLabel.color = won ? payoutPlaceColor : noPayoutPlaceColor;
            placeLabel.effectColor = won ? Color.black : Color.white;
            placeOrdinal.ordinalLabel.color = won ? payoutPlaceColor : noPayoutPlaceColor;
            placeOrdinal.ordinalLabel.effectColor = won ? Color.black : Color.white;
            coloredBackground.color = won ? payoutPlaceColor : noPayoutPlaceColor;

            lastPayout = payout;
        }
    }
}
