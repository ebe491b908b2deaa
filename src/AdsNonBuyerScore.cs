/*
 * Keeps a persistent singleton score that in-game actions move by their enum value. Once the score
 * passes the threshold, ShowAnAd answers yes and DisplayPopup may open a one-time no-ads window.
 * Every change is written to PlayerPrefs and reloaded when the instance is first created.
 */
using UnityEngine;
using System;

public class AdsNonBuyerScore {

	private const  bool logEnabled = true;
	private const   string TAG = "GB:[AdsNonBuyerScore] ";

	private int threshold ;
	private int score;
	private Actions currentAction; //the action that made score change during the last call
	private bool showPopup; // this seems to be used to know only if our first popup was shown
	private bool hackEnabled; // to allow editor hacking.
	public decimal CurrentBet {get;set;}

	private static AdsNonBuyerScore instance; //singleton

	public enum Actions
	{
		/// <summary>
		/// Each value is the delta that Call adds to the score. From the default 100, one
		/// Tap_4_Credits_Locked gives 150. Two give 200, still not above the threshold of 200; a
		/// third gives 250, and ShowAnAd returns true.
		/// </summary>
		Visit_Store = -30,
		Tap_4_Credits_Locked = 50,
		Increasing_Bet = -5,
		Decreasing_Bet = 2,
		Close_Sale = 2
	}



	private AdsNonBuyerScore ()
	{
		Log("Creating new instance");

		threshold = 200;
		showPopup = true;
		score = 100;

		if (savedOnLocal ()) {
			LoadState();
		}

		LogScore ();
	}

	public int Score
	{
		get
		{
			return score;
		}
		set
		{
			// Writes are silently ignored unless HackEnabled is true. That flag is not saved, so
			// it starts false with every new instance.
			if (hackEnabled)
			{
				score = value;
				SaveState ();
			}
		}
	}

	public bool HackEnabled
	{
		set
		{
			hackEnabled = value;
		}
		get
		{
			return hackEnabled;
		}
	}

	public Actions CurrentAction
	{
		get
		{
			return currentAction;
		}
	}

	public static AdsNonBuyerScore Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new AdsNonBuyerScore ();
			}

			return instance;
		}
	}

	public bool ShowAnAd ()
	{
		bool showAd = score > threshold;
		Log ("showAnAd? " + showAd);
		return showAd;
	}

	public void Call (Actions action)
	{
		Log ("Call > action:" + action.ToString());
		currentAction = action;
		score += (int)action;
		SaveState ();
		LogScore ();
	}

	public bool DisplayPopup ()
	{
		if (showPopup && ShowAnAd () && !AdsWrapper.IsPurchaser ())
		{
			NoAdsPopup popup = ConnectionlessPopupManager.EnableWindow<NoAdsPopup> (128,true);
			// The one-time flag is cleared only when a window actually opened. If EnableWindow
			// returns null, showPopup stays true and a later call tries again.
			if (popup != null)
			{
				showPopup = false;
				SaveState ();
				return true;
			}
		}

		return false;
	}

	private void SaveState ()
	{
		Log ("SaveState");
		PlayerPrefs.SetInt ("score", score);
		PlayerPrefs.SetInt ("currentAction", (int)currentAction);
		PlayerPrefs.SetString ("showPopup", showPopup.ToString ());
		PlayerPrefs.Save ();
	}

	private void LoadState ()
	{
		score = PlayerPrefs.GetInt ("score", 100);
		// This read has no default, so a missing key gives 0, which is cast to Actions as it is.
		currentAction = (Actions)PlayerPrefs.GetInt ("currentAction");
		// Parses the "True" or "False" text that bool.ToString wrote in SaveState.
		showPopup = Boolean.Parse (PlayerPrefs.GetString ("showPopup", "True"));
		Log ("LoadState > currentAction: " + currentAction);
	}

	private bool savedOnLocal ()
	{
		Log ("savedOnLocal");
		return PlayerPrefs.HasKey ("score");
	}

	public void LogScore ()
	{
	}

	private void Log (string log)
	{
	}
}
