/*
 * Tracks the more-games bonus: how many listed partner games are installed, the credits they are
 * worth, and whether the daily collection is due. RefreshSlowly rebuilds the static counters, and
 * OpportuneRefresh restarts it on start, on resume and on the installed-apps notification. The
 * refreshRatio event then tells displays to reread the counters. CanCollect compares the stored
 * last-collection time with a 24-hour interval, and setting it to false stamps the current time
 * and saves. Instance is the most recently awakened component; buttons and HardReset reach the
 * manager through it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using pririto.plugins;

public class MoreGamesBonusManager : MonoBehaviour {

	private const string old_can_show_key = "CanShowBonusBonus";

	/// <summary>
	/// 24 * 3600 = 86400 seconds.
	/// </summary>
	public const double collectInterval = 24 * 3600.0f;

	public delegate void RefreshBonusRatio();
	public static event RefreshBonusRatio refreshRatio;

	public static int amountPerInstall = 50;
	
	static int totalBonus = 0;
	static int totalPossible = 0;
	static int gamesInstalled = 0;
	static int gamesPossible = 0;
	
	public static bool hasCollectLoginBonus;
	public static bool ShowOnNextLobbyLoad = false;
	private bool readyToShow = false;

	public static MoreGamesBonusManager Instance;
	private bool increaseBonusClicked = false;

	public static string BonusRatioString {
		get {
			return "$" + totalBonus.ToString() + " / $" + totalPossible.ToString();
		}
	}

	public static string GamesInstalledRatio {
		get {
			return MoreGamesBonusManager.gamesInstalled.ToString() + " / " + MoreGamesBonusManager.gamesPossible.ToString();
		}
	}

	public static bool AllInstalled {
		get {
			if (gamesPossible == 0) {
				return false;
			}

			// Integer division: 3 of 4 gives 0, so this is true only once every listed game is
			// installed.
			return (gamesInstalled / gamesPossible) >= 1;
		}
	}

	public static bool CanShowMoreGames {
		get {
			if (!FeatureLocker.IsFeatureUnlocked("BONUS BONUS", 5)) {
				return false;
			}
			
			if (SlotsApp.game == GlobalGameNames.GameNames.MAJOR_MOOLAH) {
				return false;
			}

			return true;
		}
	}

	public static bool CanCollect {
		get {
			if (!CanShowMoreGames) {
				return false;
			}
			
			DeleteOldKey();
			
			double secondsSinceLastCollection = (DateTimeCheat.UtcNow - App.Player.Properties.last_more_games_bonus).TotalSeconds;

			// The comparison is strict, so collection opens only after more than 86400 s have
			// passed since the last one.
			return secondsSinceLastCollection > collectInterval;
		}

		set {
			DeleteOldKey();
			
			// Assigning true changes nothing beyond removing the old key. Only false stamps the
			// time and saves.
			if (value == false) {
				App.Player.Properties.last_more_games_bonus = DateTimeCheat.UtcNow;
				App.Player.SaveState();
			}
		}
	}

	public static int GetTotalBonus() {
		return totalBonus;
	}

	private static void DeleteOldKey()
	{
		if (PlayerPrefs.HasKey(old_can_show_key))
		{
			PlayerPrefs.DeleteKey(old_can_show_key);
		}
	}

	public static void HardReset()
	{
		App.Player.Properties.ResetLastMoreGames();
		
		if ( Instance != null )	{
			Instance.readyToShow = true;
		}
	}

	void Awake() {
		Instance = this;
	}
	
	void Start() {
		readyToShow = true;

		if ( CanShowMoreGames ) {
			OpportuneRefresh();
		}
		
		NotificationCenter.DefaultCenter.AddObserver(this, "OnInstalledAppsResponded");
	}

	public void OpportuneRefresh() {
		// Stopping first keeps a single RefreshSlowly running when refreshes are triggered in
		// quick succession.
		this.StopAllCoroutines();
		DelayedRefresh();
	}

	void DelayedRefresh() {
		this.StartCoroutine(RefreshSlowly());

		// readyToShow is consumed once here, and HardReset can arm it again.
		if (readyToShow && CanShowMoreGames ) {
			readyToShow = false;
			ShowOnNextLobbyLoad = false;
		}
	}
		
	void OnApplicationPause(bool pauseState) {
		if ( pauseState == false ) {
			OpportuneRefresh();
		}
	}
	
	public IEnumerator RefreshSlowly()	{

		InstalledAppsPlugin.UpdateInstalledApps();

		gamesInstalled = 0;
		totalBonus = 0;
		
		amountPerInstall = Economy.moreGamesAmountPerInstall;
		
		// Example: 4 packages at 50 each gives a possible total of 200.
		totalPossible = (InstalledAppsPlugin.PackagesToCheck.Length) * amountPerInstall;
		gamesPossible = InstalledAppsPlugin.PackagesToCheck.Length;

		if ( InstalledAppsPlugin.PackagesToCheck.Length <= 0 )
		{
			if (refreshRatio != null)
			{
				refreshRatio();
			}
			// With no packages, execution continues after this yield through an empty loop, so
			// refreshRatio fires a second time below.
			yield return null;
		}

		for ( int i = 0; i < InstalledAppsPlugin.PackagesToCheck.Length; i++ ) {
			bool isInstalled = InstalledAppsPlugin.PackagesToCheck[i].isInstalled;
			
			if (isInstalled) {
				gamesInstalled += 1;
				totalBonus += amountPerInstall;
			}
		}
		
		if ( refreshRatio != null )	{
			refreshRatio();
		}

		yield return null;
	}
	
	public static void AwardPlayer() {
		// This pays totalBonus but does not reset the daily timer. That happens only through the
		// CanCollect setter.
		App.Player.AddCredits(totalBonus);
		NotificationCenter.DefaultCenter.PostNotification(null, "UpdatePlayerStats");
	}
	
	public void ShowNetworkBonus() {
		// Opens the bonus popup, at priority 113, only when collection is due and the configured
		// collect type is neither Login nor BonusWheel.
		if ( CanCollect == true && App.Configuration.appConfig.bonusCollectType != ApplicationConfig.BonusCollectType.Login && App.Configuration.appConfig.bonusCollectType != ApplicationConfig.BonusCollectType.BonusWheel ) {
			ConnectionlessPopupManager.EnableWindow<UIMoreGamesBonus>(113, true);
		}
	}
	
	public void ShowNetworkBonusPrompt() {
		if ( CanShowMoreGames == true ) {
			ConnectionlessPopupManager.EnableWindow<MoreGamesPopup>(0, true);
		}
	}
	
	public void GoIncreaseBonus(bool fromBonusPopup = true)	{
		if ( fromBonusPopup ) {
			increaseBonusClicked = true;
		}

		GameObject theMoreGamesButton = GameObject.FindGameObjectWithTag("MoreGamesButton") as GameObject;

		if ( theMoreGamesButton != null ) {
			// Reuses the More Games button's click handler by sending it OnClick, rather than
			// opening the popup here.
			theMoreGamesButton.SendMessage("OnClick");
		}
	}
	
	public void ReturnToLobby() {
		// Reopens the bonus popup only after GoIncreaseBonus was reached from the bonus popup, and
		// then clears the flag.
		if ( increaseBonusClicked ) {
			ShowNetworkBonus();
			increaseBonusClicked = false;
		}
	}

	private void OnInstalledAppsResponded()
	{
		OpportuneRefresh();
	}
}
