/*
 * Shows the login-time bonus a second and a half after Start. ShowLogin branches on the configured
 * bonus collect type. Bonus wheel shows the taps HUD, then the wheel if a free spin is available
 * outside the first session. Login shows the login bonus popup when anything is collectable. Other
 * types grant taps and show the network bonus directly. SimulateStart reruns this with forceShow,
 * which substitutes 65 taps.
 */
using System;
using UnityEngine;

public class LoginManager : MonoBehaviour
{
	private static DateTime benchmark = DateTime.UtcNow;
	public static bool firstSession = false;

	/// <summary>
	/// Holds the first live instance; a later LoginManager replaces it only once the first one's
	/// object is gone.
	/// </summary>
	public static LoginManager _instance = null;

	private static bool simulateForceShow = false;
	public static void SimulateStart(bool forceShow = false)
	{
		if (LoginManager._instance == null)
		{
			Debug.LogWarning("CS:::null");
			return;
		}
		simulateForceShow = forceShow;
		LoginManager._instance.DoAsync();
	}

	void Awake()
	{
		if (LoginManager._instance == null || LoginManager._instance.gameObject == null)
		{
			LoginManager._instance = this;
		}
	}
	
	void Start()
	{
		DoAsync();
	}

	private void DoAsync()
	{
        MonoSingletonSelfGenerating<AsyncExecution>.Instance.Async(ShowLogin, 1.5f);
	}

	public static void TryShowLogin()
	{
		if (LoginManager._instance != null && LoginManager._instance.gameObject != null)
		{
			LoginManager._instance.ShowLogin();
		}
	}

	protected void ShowLogin()
	{
		switch(App.Configuration.appConfig.bonusCollectType)
		{
			case ApplicationConfig.BonusCollectType.BonusWheel:
			{
				TryShowTapsHud();
				// && binds tighter than ||, so simulateForceShow alone is enough to show the
				// wheel.
				if (!LoginManager.firstSession && BonusWheelManager.Instance.FreeSpinAvailable || simulateForceShow)
				{
					DoShowLogin();
				}
			}
			break;
			case ApplicationConfig.BonusCollectType.Login:
			{
				if(MoreGamesBonusManager.CanCollect || BonusCollect.CanCollect() || NativeCallbacks.getTaps() > 0 || simulateForceShow)
				{
					DoShowLogin();
				}
			}
			break;
			default:
			{
				if (NativeCallbacks.getTaps() > 0 || simulateForceShow)
				{
                    int numTaps = (simulateForceShow) ? 65 : NativeCallbacks.getTaps();

					ItemsGrantedWindow.Show("YOU HAVE EARNED", numTaps, 0, 0, 0, 0, false, false, 90);
                    NativeCallbacks.tapsCollected = true;
				}
				if (null != MoreGamesBonusManager.Instance)
				{
					ShowMoreGamesBonus();
				}
			}
			break;
		}
		// The force flag applies to a single run and is cleared here, after TryShowTapsHud and
		// DoShowLogin have read it.
		simulateForceShow = false;
	}

	protected void DoShowLogin()
	{
		switch (App.Configuration.appConfig.bonusCollectType)
		{
			case ApplicationConfig.BonusCollectType.BonusWheel:
			{
				BonusWheelManager.Instance.ShowWindow(100);
			}
			break;
			case ApplicationConfig.BonusCollectType.Login:
			{
				// In the login path the taps HUD appears only together with the popup, while the
				// wheel path shows it before the availability check.
				TryShowTapsHud();
				ConnectionlessPopupManager.EnableWindow<LoginBonusPopup>(100, true);
			}
			break;
			default:
			{
				if (NativeCallbacks.getTaps() > 0)
				{
                    int numTaps = NativeCallbacks.getTaps();

					ItemsGrantedWindow.Show("YOU HAVE EARNED", numTaps, 0, 0, 0, 0, false, false, 90);
                    NativeCallbacks.tapsCollected = true;
				}
				if (null != MoreGamesBonusManager.Instance)
				{
					ShowMoreGamesBonus();
				}
			}
			break;
		}
	}

	private void TryShowTapsHud()
	{
		if (NativeCallbacks.getTaps() > 0 || simulateForceShow)
		{
			ConnectionlessPopupSingleton<CreditsGainedFrictionless>.Instance.Show(Localization.Localize("tap_for_chips", "TAP FOR CHIPS"), simulateForceShow ? 65 : NativeCallbacks.getTaps());
			NativeCallbacks.tapsCollected = true;
		}
	}

	private void ShowMoreGamesBonus()
	{
		MoreGamesBonusManager.Instance.ShowNetworkBonus();
	}
}
