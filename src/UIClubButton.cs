/*
 * Drives a club status button. The button disables itself when the player is below the CLUBS
 * feature level. Once data is ready, it starts a ClubManager sync every five minutes. callback
 * then toggles the reward, no-reward and no-club objects and fills the MVP and club rank labels.
 * Awake registers for the OnDataReady notification and shows the failure state until a result
 * arrives.
 */
using UnityEngine;

public class UIClubButton : MonoBehaviour {
    [SerializeField]
    private GameObject RewardsAvailableStuff;
    [SerializeField]
    private UILabel mvpLabel;
    [SerializeField]
    private UILabel clubLabel;
    [SerializeField]
    private GameObject NoRewardsAvailableStuff;
    [SerializeField]
    private bool keepClubInfoShown;
    [SerializeField]
    private GameObject NoClubsAvailableStuff;
    bool _dataReady = false;
    System.DateTime _lastSync;

    private bool firstTimeEnabled = true;

    private void Awake()
    {
        NotificationCenter.DefaultCenter.AddObserver(this, "OnDataReady");

        // Shows the no-club view, or the no-rewards view when no such object is assigned.
        callback(false, false);
    }

    private void OnEnable()
    {
        if(App.Player.level < FeatureLocker.Instance.getFeatureLevel("CLUBS", 8))
        {
            gameObject.SetActive(false);
        }

        // The first enable does not start syncing; that waits for OnDataReady. Later re-enables
        // start it directly.
        if (firstTimeEnabled)
        {
            firstTimeEnabled = false;
            return;
        }

        _dataReady = true;
    }

    void Update()
    {
        if (_dataReady)
        {
            // _lastSync starts at its default, the earliest DateTime, so the first frame after
            // data is ready syncs at once.
            if ((System.DateTime.UtcNow - _lastSync).TotalMinutes >= 5)
            {
                _lastSync = System.DateTime.UtcNow;
                ClubManager.sync(null, this, false);
            }
        }
    }

    void OnDataReady()
    {
        _dataReady = true;
    }

    public void callback(bool success, bool rewards)
    {
        if (success)
        {
            ShowSuccessfulResults(rewards);
        }
        else if (null != NoClubsAvailableStuff)
        {
            NGUITools.SetActive(NoClubsAvailableStuff, true);

            NGUITools.SetActive(RewardsAvailableStuff, false);
            NGUITools.SetActive(NoRewardsAvailableStuff, false);
        }
        else
        {
            // Without a no-club object, failure falls back to the no-rewards view.
            ShowSuccessfulResults(false);
        }
    }

    private void ShowSuccessfulResults(bool rewards)
    {
        if (null != NoClubsAvailableStuff)
        {
            NGUITools.SetActive(NoClubsAvailableStuff, false);
        }

        NGUITools.SetActive(RewardsAvailableStuff, rewards);
        if (!keepClubInfoShown)
        {
            // With keepClubInfoShown set, the no-rewards object is left as it was.
            NGUITools.SetActive(NoRewardsAvailableStuff, !rewards);
        }
        // A rank of 0 leaves the value after the label blank.
        mvpLabel.text = Localization.Localize("mvp_colon_upper", "MVP:") + " " + ((ClubManager.clubUserRank == 0) ? string.Empty : ClubManager.clubUserRank.ToString());
        clubLabel.text = Localization.Localize("club_rank", "Club Rank:") + " " + ((ClubManager.clubRank == 0) ? string.Empty : ClubManager.clubRank.ToString());
    }
}
