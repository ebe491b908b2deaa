/*
 * Queues a popup that shows how many club points were earned and why, reusing the single popup
 * instance.
 */
using UnityEngine;

public class ClubScoreNotificationManager : ConnectionlessPopupSingleton<ClubScoreNotificationManager> {

    [SerializeField] private UILabel clubGainContext;
    [SerializeField] private UILabel clubPointsAmount;

    public static void ClubContribution( int clubPoints, ContributionCondition clubContext ) {

        // If the user is under muffled protection, don't show the notification
        if( ClubManager.UserIsClubsNoob ) { return; }

        string productionPrefix = string.Empty;

        // When AllowedDevices.CompanyDevice() is true, a fixed suffix is appended to the reason
        // text.
        if( AllowedDevices.CompanyDevice() ) {
            productionPrefix = " (PROD BLKLST)";
        }

        ConnectionlessPopupSingleton<ClubScoreNotificationManager>.Instance.clubGainContext.text = GetLocalizedStringFromContext(clubContext) + productionPrefix;
		// The localized add_club_points text serves as a format template, with the points as its
		// argument.
		ConnectionlessPopupSingleton<ClubScoreNotificationManager>.Instance.clubPointsAmount.text = string.Format(Localization.Localize("add_club_points"), clubPoints.ToString());
        AbstractWindowsManager.Instance.AddToQueue(ConnectionlessPopupSingleton<ClubScoreNotificationManager>.Instance.gameObject, AbstractWindowsManager.WINDOW.BONUS_COLLECT_POPUP );
    }

    private static string GetLocalizedStringFromContext( ContributionCondition clubContext ) {

		switch( clubContext ) {

			case ContributionCondition.SESSION:
				return Localization.Localize("LEVEL_UP");

			case ContributionCondition.PURCHASE_PACKAGE:
				return Localization.Localize("made_purchase");

			case ContributionCondition.BONUS_COLLECT:
				return Localization.Localize("bonus_collected");

			case ContributionCondition.BIG_WIN:
				// The big-win text may contain line breaks; they become spaces so the reason fits
				// on one line.
				return Localization.Localize("big_win!").Replace("\n", " ");
				
			// Unhandled contexts show a diagnostic string with the enum name instead of localized
			// text.
			default: 
				return "ClubScoreNotificationManager.GetLocalizedStringFromContext failed on " + clubContext.ToString();
        }


    }

}
