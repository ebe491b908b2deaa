// The referral ("ambassador") feature: the player's share link, the credits each recruit level pays, inviting friends from the contacts, and the count of new recruit rewards shown on the profile badge.
using UnityEngine;

public class AmbassadorManager : MonoBehaviour, IFeature
{
	private const string NEW_RECRUITS_KEY = "ambassador_new_recruits";

	/// <summary>Credits for a recruit who reaches level 1, 2, 3...; the last applies past the end.</summary>
	private static readonly decimal[] rewardsByLevel = { 10000, 25000, 50000, 100000, 250000 };

	public static AmbassadorManager Instance { get; private set; }

	/// <summary>Recruit rewards the player has not looked at yet.</summary>
	public static int StatsCount
	{
		get { return PlayerPrefs.GetInt(NEW_RECRUITS_KEY, 0); }
	}

	public bool IsAvailable
	{
		get { return FeatureLocker.FeatureExists("AMBASSADOR"); }
	}

	/// <summary>The store link carrying this player's id as the referrer.</summary>
	public string urlShare
	{
		get { return App.Configuration.appConfig.Key("marketUrl") + "&referrer=" + System.Uri.EscapeDataString(App.Player.id ?? string.Empty); }
	}

	void Awake()
	{
		if (Instance != null && Instance != this)
		{
			Destroy(this);
			return;
		}
		Instance = this;
		FD.RegisterManager(this);
	}

	void OnDestroy()
	{
		if (Instance == this)
		{
			Instance = null;
			FD.DeRegisterManager<AmbassadorManager>();
		}
	}

	public decimal GetRewardByLevel(int level)
	{
		if (level < 1)
		{
			return 0;
		}
		return rewardsByLevel[Mathf.Min(level, rewardsByLevel.Length) - 1];
	}

	/// <summary>Opens the contact picker to invite friends with the share link.</summary>
	public void FindRecruits()
	{
		string message = string.Format(Localization.Localize("ambassador_invite", "Play with me! {0}"), urlShare);
		pririto.plugins.ContactsPlugin.SelectContacts(true, 1, rewardsByLevel.Length, "credits", message, message, Localization.Localize("ambassador_invite_subject", "Join me"), message);
	}
}
