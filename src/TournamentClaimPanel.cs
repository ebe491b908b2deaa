/*
 * Shows one finished tournament's name, the player's place and the prize, and pays the prize when
 * the collect button is clicked. SetUpPrize stores the tournament and the prize, so it must run
 * before a click. The claim credits the player, contributes the amount to the tournament-winnings
 * challenge, posts "UpdatePlayerStats", clears the tournament from the manager and saves. It then
 * removes this panel from the results list and the scene.
 */
using UnityEngine;

public class TournamentClaimPanel : MonoBehaviour
{
    public UILabel tournamentNameLabel;
    public UILabel placeLabel;
    public UILabel prizeAmountLabel;
    public Collider collectButton;
    private decimal playerPrize = 0;

    private BYOCTournament byocTournament;

    public void SetUpPrize(BYOCTournament tournament)
    {
        byocTournament = tournament;

        tournamentNameLabel.text = tournament.name;
        playerPrize = tournament.getPlayerPayout();

        placeLabel.text = tournament.getPlayerPlace() + Ordinal.AddOrdinal(tournament.getPlayerPlace())
            + " " + Localization.Localize("tournament_results_place", "Place", false);

        bool perkOn = tournament.prizeDoubledFromPerk;
        if (perkOn)
        {
            // The label shows the base amount with "x2" while the stored prize is doubled; for
            // example, a payout of 1500 shows "1,500 x2" and pays 3000.
            prizeAmountLabel.text = playerPrize.ToString("#,##0") + " x2";
            playerPrize *= 2;
        }
        else
        {
            prizeAmountLabel.text = playerPrize.ToString("#,##0");
        }
    }

    void ClaimPrize()
    {
        Debug.LogWarning("TournamentClaimPanel] " + playerPrize + " prize claimed.");
        App.Player.AddCredits(playerPrize);
        ChallengeManager.Contribute(ClubChallengeType.TOURNAMENT_WINNINGS, playerPrize, true);
        NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
        MonoSingleton<BYOCTournamentManager>.Instance.clearFinishedTourney(byocTournament);
        App.Player.SaveState();

        Destroy();
    }

    void Destroy()
    {
        // The reposition is delayed 0.1 seconds so the grid is laid out after this object is gone.
        MonoSingleton<GlobalTournamentResults>.Instance.yieldRepositionGrid(.1f);
        MonoSingleton<GlobalTournamentResults>.Instance.RemoveClaimPanel(this);
        NGUITools.Destroy(gameObject);
    }

    void OnCollectButtonClick()
    {
        ClaimPrize();
    }
}
