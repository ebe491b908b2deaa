/*
 * Opens a popup window when clicked, choosing the window's component type from the serialized
 * windowType. DetermineTypeAndOpen maps each enum value to a type and passes it to DoPopup.
 * DoPopup either queues the window through ConnectionlessPopupManager with a priority or fetches
 * it and activates it at once, depending on queueTheWindow. Two values open nothing and only pass
 * an error message on, and values without a case do nothing.
 */
using UnityEngine;

public class ConnectionlessPopupButton : MonoBehaviour
{
    /// <summary>
    /// Selects which popup type a click opens; see the switch in DetermineTypeAndOpen.
    /// </summary>
    [SerializeField] private ConnectionlessWindowType windowType;
    /// <summary>
    /// True sends the window through the manager's queue with a priority; false shows it at once,
    /// and any priority is then ignored.
    /// </summary>
    [SerializeField] private bool queueTheWindow = true;

    void OnClick()
    {
        DetermineTypeAndOpen();
    }

    private void DetermineTypeAndOpen()
    {
        switch (windowType)
        {
            // MoreGamesWindow and DailyTresure open no window here; the click only produces an
            // error message.
            case ConnectionlessWindowType.MoreGamesWindow:
                {
                    D.LogClientError(windowType.ToString() + " not supported");
                    break;
                }
            case ConnectionlessWindowType.WatchVideosPopupStandalone:
                {
                    this.DoPopup<WatchVideosPopupStandalone>();
                    break;
                }
            case ConnectionlessWindowType.SettingsWindow:
                {
                    this.DoPopup<SettingsWindow>();
                    break;
                }
            case ConnectionlessWindowType.DailyGoals:
                {
                    this.DoPopup<DailyGoalsPopup>();
                    break;
                }
            case ConnectionlessWindowType.DoubleUp:
                {
                    this.DoPopup<DoubleUpManager>();
                    break;
                }
            case ConnectionlessWindowType.DailyTresure:
                {
                    Debug.LogError("RIP Daily Treasure Window. 17 October 2014 - 6 June 2016. You will be missed.");
                    break;
                }
            case ConnectionlessWindowType.SecretGift:
                {
                    // Passes priority 127 instead of the default 128, so the queue ranks this
                    // window differently from the others.
                    this.DoPopup<SecretGiftWindow>(127);
                    break;
                }
            case ConnectionlessWindowType.LimitedTimePerks:
                {
                    this.DoPopup<LimitedTimePerksWindow>();
                    break;
                }
            case ConnectionlessWindowType.BonusCollect:
                {
                    // The window depends on the app configuration: Login opens LoginBonusPopup,
                    // BonusWheel opens BonusWheelWindow, and any other collect type opens nothing.
                    if (App.Configuration.appConfig.bonusCollectType == ApplicationConfig.BonusCollectType.Login)
                        this.DoPopup<LoginBonusPopup>();
                    else if (App.Configuration.appConfig.bonusCollectType == ApplicationConfig.BonusCollectType.BonusWheel)
                        this.DoPopup<BonusWheelWindow>();
                    break;
                }
            case ConnectionlessWindowType.BonusPerkInfo:
                {
                    this.DoPopup<BonusPerkInfoWindow>();
                    break;
                }
            case ConnectionlessWindowType.ClubsHowToPlay:
                {
                    this.DoPopup<ClubsHowToWindow>();
                    break;
                }
            case ConnectionlessWindowType.ConfirmJoinClub:
                {
                    this.DoPopup<ConfirmJoinClub>();
                    break;
                }
            case ConnectionlessWindowType.PlayerProfile:
                {
                    this.DoPopup<UIPlayerProfileHandler>();
                    break;
                }
            case ConnectionlessWindowType.ClubsDailyReport:
                {
                    this.DoPopup<UIClubsDailyReport>();
                    break;
                }
            case ConnectionlessWindowType.OnlinePlayers:
                {
                    this.DoPopup<OnlinePlayersPopup>();
                    break;
                }
            case ConnectionlessWindowType.DonateFlyout:
                {
                    this.DoPopup<DonateListFlyout>();
                    break;
                }
            case ConnectionlessWindowType.DonorsFlyout:
                {
                    this.DoPopup<TopDonorsFlyout>();
                    break;
                }
            case ConnectionlessWindowType.AchvFlyout:
                {
                    this.DoPopup<AchievementFlyout>();
                    break;
                }
            case ConnectionlessWindowType.AchvToast:
                {
                    this.DoPopup<AchievementToast>();
                    break;
                }
            case ConnectionlessWindowType.JackpotTooltip:
                {
                    this.DoPopup<ProgressiveJackpotTooltip>();
                    break;
                }
            case ConnectionlessWindowType.TheVault:
                {
                    this.DoPopup<TheVaultWindow>();
                    break;
                }
            case ConnectionlessWindowType.RebuyWindow:
                {
                    this.DoPopup<RebuyBonusWindow>();
                    break;
                }
            // Enum values with no case above are silently ignored.
            default:
                {
                    break;
                }
        }
    }

    /// <summary>
    /// T is the window's component type, and the manager uses its type name to locate both the
    /// prefab and the instance. Example: a SettingsWindow button with queueTheWindow true calls
    /// EnableWindow&lt;SettingsWindow&gt;(128), which queues that window with OtherWindowsManager
    /// at priority 128.
    /// </summary>
    private void DoPopup<T>(int priority = 128) where T : Component
    {
        if (queueTheWindow)
        {
            ConnectionlessPopupManager.EnableWindow<T>(priority);
        }
        else
        {
            // GetWindow loads the prefab if needed and returns the matching component; activating
            // it here skips the queue.
            Component rootPopup = ConnectionlessPopupManager.GetWindow<T>();
            NGUITools.SetActive(rootPopup.gameObject, true);
        }
    }
}
