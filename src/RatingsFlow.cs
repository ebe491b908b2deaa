/*
 * Each time its object is enabled, decides whether to show the rating prompt, the invite prompt or
 * nothing, and then drives the windows of the chosen flow. The rating prompt is checked before the
 * invite prompt. The checks read state kept in PlayerPrefs (done flags, cancel counts and
 * last-prompt dates) along with network reachability and feature unlocks. Showing a prompt records
 * the current time and player level. The later action methods record the outcome, such as rated,
 * invited or canceled, and then hide the object. CurrentFlow, set when a prompt is shown, tells
 * cancel which counter to raise.
 */
using UnityEngine;
using System;
using pririto.plugins;
using RKAPIBuilder;


/*
 *  
 *  Ask if the user is loving the app. If they say yes, ask them to rate the app
 *  If they say no, ask them what they didn't love
 *  
 *  Respond with a thank you
 *  Grant the player credits to say thanks for improvement
 *  
 */

[AddComponentMenu("Common/Ratings/Flow Manager")]
public class RatingsFlow : MonoBehaviour
{
	/// <summary>
	/// Minimum gap in days between two prompts of the same kind; a prompt is allowed only once more
	/// than this many days have passed.
	/// </summary>
	public const int DaysBetweenPrompts = 3;
	#region state switching windows
	[SerializeField] private GameObject WouldYouRecommendWindow; 
	[SerializeField] private GameObject RecommendWindow;
	[SerializeField] private GameObject AreYouEnjoyingWindow;
	[SerializeField] private GameObject ImprovementWindow;
	[SerializeField] private GameObject ImprovementReceipt;
	[SerializeField] private GameObject RateUsPrompt;
	[SerializeField] private GameObject PlusOneBackstop;
	
	[SerializeField] private UILabel ReceiptThankYou;
	[SerializeField] private UILabel ReceiptAmount;

	/// <summary>
	/// Which prompt is on screen; cancel uses it to choose which cancel counter to raise.
	/// </summary>
	private enum Flow{ RATING, INVITE }
	private Flow CurrentFlow;

	private static RatingsFlow _Instance;
	/// <summary>
	/// Fetched from ConnectionlessPopupManager on first use and then cached. It is fetched again if
	/// the cached object has been destroyed, because Unity's null check treats destroyed objects as
	/// null.
	/// </summary>
	public static RatingsFlow Instance
	{
		get
		{
			if (_Instance == null)
			{
				_Instance = ConnectionlessPopupManager.GetWindow<RatingsFlow>();
			}
			return _Instance;
		}
	}
	
	public int ThankYouCreditsAmount
	{
		get
		{
			int iRat;
			// The thank-you reward is 20% of the credits in the first credits package, truncated
			// toward zero. Example: with 1000 credits, which is also the fallback passed to
			// getInt, the reward is 200.
			iRat = (int)(PackagesManager.GetPackageByIndex("credits",0).getInt("credits", 1000) * 0.2f);
			return iRat;
		}
	}
	#endregion

	#region is allowed
	[SerializeField] private int levelsBetweenRateAndRecommend = 5;
	[SerializeField] private int levelsBetweenRecommendAndPlusOne = 5;
	private string s = string.Empty;
	public static string RecommendPromptDebug = "uninitialized invite - try leveling up!\n.\n.\n.\n.\n.\n.\n.";
	/// <summary>
	/// The conditions are checked in order and the first failure returns false: a way to send
	/// invites, server and internet reachability, not yet invited, never canceled, feature
	/// unlocked, and finally the day gap.
	/// </summary>
	public static bool CanShowInviterPrompt
	{
		get
		{
			// On company devices the debug string is rebuilt on every check, so it always shows
			// the latest result for each condition.
			if(AllowedDevices.CompanyDevice()){RecommendPromptDebug = PrintRecommendPromptDebug();}
			// Fails only when neither a message dialog nor device contacts are available; either
			// one is enough.
			if(!(FacebookPlugin.CanMessageDialog())
				&& !(ContactsPlugin.ContactsExist()))
			{return false;}
			
			if(!(App.ApiRequester.Reachable()))
			{return false;}
			if(Application.internetReachability == NetworkReachability.NotReachable)
			{return false;}
			if(HasInvited)
			{return false;}
			// A single cancel blocks the invite prompt for good, since nothing in this class
			// lowers the count.
			if(TimesCanceledInviter >= 1)
			{return false;}
			if(!FeatureLocker.IsFeatureUnlocked("INVITER PROMPT", 13)){return false;}
			TimeSpan timeSinceLastPrompt = DateTimeCheat.UtcNow - LastPromptedInviter;
			// Example: a last prompt 2 days ago gives 3 - 2 = 1, so no prompt is shown; 4 days ago
			// gives -1, so the prompt may show. With no saved date the getter reports 15 days
			// back, which gives -12.
			double daysAgo = DaysBetweenPrompts - timeSinceLastPrompt.TotalDays;
			return (daysAgo < 0);	
		}
	}
	/// <summary>
	/// Builds a report with one line per condition of CanShowInviterPrompt, each line starting with
	/// that condition's boolean result.
	/// </summary>
	public static string PrintRecommendPromptDebug()
	{
		string s = "RECOMMEND LAST CHECK ("+
			DateTimeCheat.UtcNow.ToShortDateString()+
				", "+
			DateTimeCheat.UtcNow.ToShortTimeString()+
				") RESULTS:\n";
		s = s+((FacebookPlugin.CanMessageDialog()
			|| ContactsPlugin.ContactsExist()))+" :: FacebookPlugin.CanMessageDialog()["+FacebookPlugin.CanMessageDialog()+"] || ContactsPlugin.ContactsExist()["+ContactsPlugin.ContactsExist()+"] \n";
		s = s+(ContactsPlugin.ContactsExist())+" :: ContactsPlugin.ContactsExist()\n";
		s = s+(App.ApiRequester.Reachable())+" :: App.ApiRequester.Reachable()\n";
		s = s+((Application.internetReachability != NetworkReachability.NotReachable))+" :: internetReachability != NotReachable\n";
		s = s+((!HasInvited))+" :: !HasInvited\n";
		s = s+((TimesCanceledInviter < 1))+" :: TimesCanceledInviter < 1\n";
		s = s+(FeatureLocker.IsFeatureUnlocked("INVITER PROMPT", 13))+" :: Feature Unlocked\n";
		TimeSpan timeSinceLastPrompt = DateTimeCheat.UtcNow - LastPromptedInviter;
		double daysAgo = DaysBetweenPrompts - timeSinceLastPrompt.TotalDays;
		s = s+((daysAgo < 0))+" :: (DaysBetweenPrompts ["+DaysBetweenPrompts+"] - timeSinceLastPrompt.TotalDays) < 0";
		return s;
	}
	public static string RatingPromptDebug = "uninitialized rate - try leveling up!\n.\n.\n.\n.\n.\n.\n.";
	/// <summary>
	/// Same gate order as the invite check but without the contact test: reachability, not yet
	/// rated, never canceled, feature unlocked, then the day gap.
	/// </summary>
	public static bool CanShowRatingPrompt
	{
		get
		{
			if(AllowedDevices.CompanyDevice()){RatingPromptDebug = PrintRatingPromptDebug();}
			if(!(App.ApiRequester.Reachable()))
			{return false;}
			if(Application.internetReachability == NetworkReachability.NotReachable)
			{return false;}
			if(HasRatedApp)
			{return false;}
			// One cancel is enough to stop the rating prompt for good.
			if(TimesCanceledRating >= 1)
			{return false;}
			if(!FeatureLocker.IsFeatureUnlocked("RATING PROMPT", 8)){return false;}
			TimeSpan timeSinceLastPrompt = DateTimeCheat.UtcNow - LastPromptedRating;
			double daysAgo = DaysBetweenPrompts - timeSinceLastPrompt.TotalDays;
			return (daysAgo < 0);
		}
	}
	/// <summary>
	/// Report for CanShowRatingPrompt with one line per condition, built the same way as the invite
	/// report.
	/// </summary>
	public static string PrintRatingPromptDebug()
	{
		string s = "RATE LAST CHECK ("+
			DateTimeCheat.UtcNow.ToShortDateString()+
				", "+
			DateTimeCheat.UtcNow.ToShortTimeString()+
				") RESULTS:\n";
		s = s+(App.ApiRequester.Reachable())+" :: App.ApiRequester.Reachable()\n";
		s = s+((Application.internetReachability != NetworkReachability.NotReachable))+" :: internetReachability != NotReachable\n";
		s = s+((!HasRatedApp))+" :: !HasRatedApp\n";
		s = s+((TimesCanceledRating < 1))+" :: TimesCanceledRating < 1\n";
		s = s+(FeatureLocker.IsFeatureUnlocked("RATING PROMPT", 8))+" :: Feature Unlocked\n";
		TimeSpan timeSinceLastPrompt = DateTimeCheat.UtcNow - LastPromptedRating;
		double daysAgo = DaysBetweenPrompts - timeSinceLastPrompt.TotalDays;
		s = s+((daysAgo < 0))+" :: (DaysBetweenPrompts ["+DaysBetweenPrompts+"] - timeSinceLastPrompt.TotalDays) < 0";
		return s;
	}
	
	public static bool CanShowPlusOnePrompt
	{
		get
		{
			return false;
		}
	}
	#endregion

	#region preferences
	/// <summary>
	/// Stored as 1 or 0 under a PlayerPrefs int key; any positive stored value reads as true.
	/// </summary>
	public static bool HasRatedApp
	{
		get
        {
            return PlayerPrefs.GetInt("ratings_has_rated", 0) > 0;
        }
        set
        {
            int intval = value ? 1 : 0;
            PlayerPrefs.SetInt("ratings_has_rated", intval);
            Debug.LogWarning("set HasRatedApp to " + value + " " + intval);
        }
	}
	public static bool HasInvited
	{
		get 
		{
			return PlayerPrefs.GetInt("inviter_has_rated", 0) > 0;
		}
		set
		{
			int intval = value ? 1 : 0;
			PlayerPrefs.SetInt("inviter_has_rated", intval);
			Debug.LogWarning("set HasInvited to " + value + " " + intval);
		}
	}

	public static bool HasPlusOned
	{
		get 
		{
			return PlayerPrefs.GetInt("google_has_plusOned", 0) > 0;
		}
		set
		{
			int intval = value ? 1 : 0;
			PlayerPrefs.SetInt("google_has_plusOned", intval);
			Debug.LogWarning("set HasPlusOned to " + value + " " + intval);
		}
	}
	
	/// <summary>
	/// No saved date yields a time 15 days back, which passes the 3-day gap at once. The stored
	/// string is written and read with the current culture; one that no longer parses, after a
	/// change of culture, counts as no saved date.
	/// </summary>
	private static DateTime LastPromptedRating
	{
		get
		{
			string datefallback = PlayerPrefs.GetString("ratings_last_prompted", string.Empty);
			if (string.IsNullOrEmpty(datefallback))
			{
				return DateTimeCheat.UtcNow.AddDays(-15);
			}
			else
			{
				DateTime returnedTime;
				if (!DateTime.TryParse(datefallback, out returnedTime))
				{
					returnedTime = DateTimeCheat.UtcNow.AddDays(-15);
				}
				return returnedTime;
			}
		}
		set
		{
			PlayerPrefs.SetString("ratings_last_prompted", value.ToString());
		}
	}
	
	/// <summary>
	/// Uses the same empty-or-unparsable fallback as LastPromptedRating, under its own key.
	/// </summary>
	private static DateTime LastPromptedInviter
	{
		get
		{
			string datefallback = PlayerPrefs.GetString("inviter_last_prompted", string.Empty);
			if (string.IsNullOrEmpty(datefallback))
			{
				return DateTimeCheat.UtcNow.AddDays(-15);
			}
			else
			{
				DateTime returnedTime;
				if (!DateTime.TryParse(datefallback, out returnedTime))
				{
					returnedTime = DateTimeCheat.UtcNow.AddDays(-15);
				}
				return returnedTime;
			}
		}
		set
		{
			PlayerPrefs.SetString("inviter_last_prompted", value.ToString());
		}
	}

	private static DateTime LastPromptedPlusOne
	{
		get
		{
			string datefallback = PlayerPrefs.GetString("plusOne_last_prompted", string.Empty);
			if (string.IsNullOrEmpty(datefallback))
			{
				return DateTimeCheat.UtcNow.AddDays(-15);
			}
			else
			{
				return DateTime.Parse(datefallback);
			}
		}
		set
		{
			PlayerPrefs.SetString("plusOne_last_prompted", value.ToString());
		}
	}
	
	private static int TimesCanceledRating
	{
		get 
		{
			return PlayerPrefs.GetInt("ratings_times_canceled", 0);
		}
		set
		{
			PlayerPrefs.SetInt("ratings_times_canceled", value);
		}
	}
	private static int TimesCanceledInviter
	{
		get 
		{
			return PlayerPrefs.GetInt("inviter_times_canceled", 0);
		}
		set
		{
			PlayerPrefs.SetInt("inviter_times_canceled", value);
		}
	}

	private static int TimesCanceledPlusOne
	{
		get 
		{
			return PlayerPrefs.GetInt("plusOne_times_canceled", 0);
		}
		set
		{
			PlayerPrefs.SetInt("plusOne_times_canceled", value);
		}
	}
	
	/// <summary>
	/// Reads -1 when no prompt has been shown yet; each prompt writes the player level here.
	/// </summary>
	private static int LastLevelShowedSomething
	{
		get 
		{
			return PlayerPrefs.GetInt("last_lvl_shown", -1);
		}
		set
		{
			PlayerPrefs.SetInt("last_lvl_shown", value);
		}
	}
	#endregion
	
	/// <summary>
	/// Runs on every enable, so the choice is made each time the popup opens. If no prompt is
	/// allowed, the object disables itself at once.
	/// </summary>
	void OnEnable()
	{
		if(CanShowRatingPrompt)
		{
			PromptRating();
		}
		else if(CanShowInviterPrompt)
		{
			PromptInviter();
		}
		else if (CanShowPlusOnePrompt)
		{
			PromptPlusOne();
		}
		else
		{
			NGUITools.SetActive(gameObject, false);
		}
	}
	
	/// <summary>
	/// Shows only the "are you enjoying" window and hides the others. It also stamps the rating
	/// prompt time, so the next rating prompt has to wait DaysBetweenPrompts days.
	/// </summary>
	private void PromptRating()
	{
		NGUITools.SetActive(WouldYouRecommendWindow, false);
		NGUITools.SetActive(AreYouEnjoyingWindow, true);
		NGUITools.SetActive(ImprovementWindow, false);
		NGUITools.SetActive(ImprovementReceipt, false);
		NGUITools.SetActive(RateUsPrompt, false);
		NGUITools.SetActive(RecommendWindow, false);
		LastPromptedRating = DateTimeCheat.UtcNow;
		LastLevelShowedSomething = App.Player.level;
		CurrentFlow = Flow.RATING;
	}
	
	/// <summary>
	/// Shows only the "would you recommend" window and stamps the invite prompt time.
	/// </summary>
	private void PromptInviter()
	{
		NGUITools.SetActive(WouldYouRecommendWindow, true);
		NGUITools.SetActive(AreYouEnjoyingWindow, false);
		NGUITools.SetActive(ImprovementWindow, false);
		NGUITools.SetActive(ImprovementReceipt, false);
		NGUITools.SetActive(RateUsPrompt, false);
		NGUITools.SetActive(RecommendWindow, false);
		LastPromptedInviter = DateTimeCheat.UtcNow;
		LastLevelShowedSomething = App.Player.level;
		CurrentFlow = Flow.INVITE;
	}

	private void PromptPlusOne()
	{
		NGUITools.SetActive(WouldYouRecommendWindow, false);
		NGUITools.SetActive(AreYouEnjoyingWindow, false);
		NGUITools.SetActive(ImprovementWindow, false);
		NGUITools.SetActive(ImprovementReceipt, false);
		NGUITools.SetActive(RateUsPrompt, false);
		NGUITools.SetActive(RecommendWindow, false);
		LastPromptedPlusOne = DateTimeCheat.UtcNow;
		LastLevelShowedSomething = App.Player.level;
		GooglePlusOnePlugin.Show(App.Configuration.appConfig.Key("marketUrl"));
	}
	#region main menu actions
	/// <summary>
	/// Sets HasRatedApp before leaving, so the rating prompt never comes back, even if the player
	/// leaves the store without rating. The pause intent is set before OpenURL so that it is
	/// already in place if the app pauses.
	/// </summary>
	private void openStore()
	{
		HasRatedApp = true;
		TrackingComponent.CurrentIntent = TrackingComponent.AppPauseIntent.Ratings;
		Application.OpenURL(App.Configuration.appConfig.Key("marketUrl"));
	}
	/// <summary>
	/// CurrentFlow starts as RATING, the first value of the enum, until a prompt sets it.
	/// </summary>
	void cancel()
	{
		if(CurrentFlow == Flow.RATING)
		{
			CancelRating();
		}
		if(CurrentFlow == Flow.INVITE)
		{
			CancelInviter();
		}
	}
	private void CancelRating()
	{
		TimesCanceledRating++;
		NGUITools.SetActive(gameObject, false);
	}
	private void CancelInviter()
	{
		TimesCanceledInviter++;
		NGUITools.SetActive(gameObject, false);
	}
	#endregion
	
	#region improvement actions
	/// <summary>
	/// Switches to the receipt window and builds the thank-you text: the first localized part
	/// formatted with the reward amount, then the currency name, then the second localized part.
	/// </summary>
	void submittedFeedback()
	{
		NGUITools.SetActive(AreYouEnjoyingWindow, false);
		NGUITools.SetActive(ImprovementWindow, false);
		NGUITools.SetActive(ImprovementReceipt, true);
		NGUITools.SetActive(RateUsPrompt, false);
		NGUITools.SetActive(RecommendWindow, false);
		ReceiptThankYou.text = 
			string.Format(Localization.Localize("thankyou_feedback_1", string.Empty, false), ThankYouCreditsAmount) 
				+ 
			" " 
				+ 
			App.Configuration.storeConfig.CurrencyTheme.MainCurrencyPrettyName
				+ 
			" " 
				+ Localization.Localize("thankyou_feedback_2", string.Empty, false);
		ReceiptAmount.text = ThankYouCreditsAmount.ToString();
	}
	/// <summary>
	/// The reward is granted here, when the receipt is collected, and not when the feedback is
	/// sent. ThankYouCreditsAmount is read again at this point, and UpdatePlayerStats is then
	/// posted to observers.
	/// </summary>
	void collectedReceipt()
	{
		PlayerScore.Instance.AddCredits(ThankYouCreditsAmount, 0.3f, false, true);
		NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");		
		NGUITools.SetActive(gameObject, false);
	}
	#endregion
	#region recommend actions
	/// <summary>
	/// Marks the player as invited, which stops CanShowInviterPrompt for good, then closes the
	/// popup.
	/// </summary>
	void clickedRecommend()
	{
		HasInvited = true;
		NGUITools.SetActive(gameObject, false);
	}
	#endregion
	
	#region Rate Us
	public void ClickedGooglePlusOne(string message = "")
	{
		Debug.LogWarning("PLUS ONE CLICKED! - " + message);
		HasPlusOned = true;
		NGUITools.SetActive(gameObject, false);
	}
	
	public void CanceledGooglePlusOne(string message = "")
	{
		// A missing plugin is logged and closes the popup without counting as a cancel.
		if (message == "Plugin Not Found")
		{
			D.LogClientError ("CanceledGooglePlusOne() aborted GooglePlusOne with message: " + message);
			NGUITools.SetActive(gameObject, false);
			return;
		}
	
		TimesCanceledPlusOne++;
		Debug.LogWarning("TIMES CANCELED PLUSONE: " + TimesCanceledPlusOne + " - " + message);
		NGUITools.SetActive(gameObject, false);
	}
	#endregion
	
	/// <summary>
	/// On company devices, draws a box with the current flow name on every GUI pass.
	/// </summary>
	void OnGUI()
	{
		if(AllowedDevices.CompanyDevice())
		{
			s = "(Debug Devices Only)\nRatingsFlow: "+CurrentFlow.ToString();
			GUILayout.Box(s);
		}
	}
}
