/*
 * Holds the player's club-challenge state. UpdateData sorts the server block into a result, a
 * running challenge or neither, and keeps two contribution counters in PlayerPrefs. Play code
 * reports progress through the static Contribute, which counts only for the running challenge's
 * type. AddChallengeContribution later moves the unsent total into a sync request and zeroes it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class ChallengeManager : MonoSingletonSelfGenerating<ChallengeManager>
{
	/// <summary>
	/// Static, so the challenge popup opens at most once per app run.
	/// </summary>
	private static bool shownOnAppStart = false;
	public static bool created = false;
	public static string CHALLENGE_ACCUMULATED = "challenge_accumulated";
	public static string CHALLENGE_CONTRIBUTION = "challenge_contribution";
	public static string CHALLENGE_REWARD = "challenge_reward";
	public static string CHALLENGE_REWARD_COLLECTED_DATE = "challenge_reward_date";
	
	private Challenge currentChallenge;
	private ChallengerResult challengeResult;
	private bool currentChallengeShown = false;
	private int rewardCollected = 0;
	
	public decimal contributionTotal { get; private set; }
	public decimal accumulatedContribution { get; private set; }
	public decimal cachedPreviousContribution { get; private set; }

	/// <summary>
	/// A winner key takes priority over a type key unless newClubMember is set. The last branch
	/// stamps today's date, so a result received later that UTC day counts as collected.
	/// </summary>
	public void UpdateData(Dictionary<string, object> serverChallengeData, bool rolledOver, bool newClubMember)
	{
		if (serverChallengeData.ContainsKey("winner") && !newClubMember)
		{
			challengeResult = new ChallengerResult(serverChallengeData);

			SaveChallengeContribution(0);
		}
		else if (serverChallengeData.ContainsKey ("type"))
		{
			currentChallenge = new Challenge(serverChallengeData);

			if (rolledOver)
			{
				// reset contributions
				SaveChallengeContribution(0, true);
			}
			else
			{
				// load saved contributions from memory
				LoadChallengeContribution();
			}

			// Until the popup has actually opened, each update that carries a challenge schedules
			// another attempt through AsyncExecution.
			if (!currentChallengeShown)
			{
				AsyncExecution.Instance.Async(ShowClubChallenge, 2.9f);	
			}
		}
		else
		{
			challengeResult = null;
			currentChallenge = null;
			
			SaveChallengeRewardCollected();
		}
	}

	private void ShowClubChallenge() 
	{
		if (shownOnAppStart) {
			return;
		}

		// Outside the main menu the attempt ends without setting either flag, so a later update
		// can retry.
		if (!Application.loadedLevelName.ToLower().Contains("mainmenu"))
		{
			return;
		}

		ConnectionlessPopupManager.EnableWindow<ClubsChallengePopup>(AbstractWindowsManager.WINDOW.CLUBS_CHALLENGE);
		currentChallengeShown = true;
		shownOnAppStart = true;
	}
	
	public ChallengerResult getChallengeResult()
	{
		return challengeResult;
	}
	
	public Challenge GetCurrentChallenge()
	{
		return currentChallenge;	
	}

	/// <summary>
	/// True when there is no result, or when the stored date is today or later. A date stored
	/// yesterday gives a one-day diff and returns false.
	/// </summary>
	public bool getChallengerRewardCollected()
	{
		if (challengeResult == null)
		{
			return true;
		}

		// The stored date is written and parsed with the current culture; one that no longer parses,
		// after a change of culture, counts as no stored date.
		DateTime lastCollectedDate = Player.ParseSavedDate (CHALLENGE_REWARD_COLLECTED_DATE, DateTime.MinValue);
		TimeSpan diff = DateTime.UtcNow.Date - lastCollectedDate;

		return !(diff.TotalDays > 0);
	}

	public void SaveChallengeRewardCollected()
	{
		PlayerPrefs.SetString (CHALLENGE_REWARD_COLLECTED_DATE, DateTime.UtcNow.Date.ToString ());
		PlayerPrefs.Save ();
	}
	
	private void LoadChallengeContribution()
	{
		accumulatedContribution = Player.ParseSavedDecimal(CHALLENGE_ACCUMULATED);
		contributionTotal = Player.ParseSavedDecimal(CHALLENGE_CONTRIBUTION);
	}
	
	private void SaveChallengeContribution(decimal contribution, bool resetAccumulated = false)
	{
		// Read before the write, so cachedPreviousContribution keeps the prior stored figure. A
		// reset writes 0 to storage only; the accumulatedContribution property keeps its value.
		cachedPreviousContribution = Player.ParseSavedDecimal(CHALLENGE_ACCUMULATED);
		PlayerPrefs.SetString(CHALLENGE_ACCUMULATED, resetAccumulated ? "0" : accumulatedContribution.ToString());
		PlayerPrefs.SetString(CHALLENGE_CONTRIBUTION, contribution.ToString());
		PlayerPrefs.Save();
	}

	public static void Contribute(ClubChallengeType clubChallengeType, decimal amount, bool forceSync = false) {

		if (ChallengeManager.Instance == null) {
			return;
		}

		ChallengeManager.Instance.ContributeChallenge(clubChallengeType, amount, forceSync);
	}

	private void ContributeChallenge(ClubChallengeType clubChallengeType, decimal amount, bool forceSync)
	{
		// Amounts of another type, or with no running challenge, are dropped. For example, totals
		// of 100 and 300 plus 50 become 150 and 350 and are saved at once.
		if (this.currentChallenge == null || clubChallengeType != this.currentChallenge.challengeType)
		{
			return;
		}

		contributionTotal += amount;
		accumulatedContribution += amount;
		
		SaveChallengeContribution(contributionTotal);
		
		if(forceSync) { ClubManager.Instance.sync(true); }
	}
	/// <summary>
	/// Nests the total under the lowercased enum name, so CLUB_POINTS gives club_points, then
	/// zeroes and saves it; accumulatedContribution keeps growing. Nothing is added for a total of
	/// zero or less. parameters must not already hold challenge_wins, because Dictionary.Add throws
	/// on a duplicate key.
	/// </summary>
	public void AddChallengeContribution(ref Dictionary<string, object> parameters )
	{
		if (contributionTotal <= 0 || currentChallenge == null)
		{
			return;
		}
		
		Dictionary<string, object> challengeParams = new Dictionary<string, object>();
		challengeParams.Add(currentChallenge.challengeType.ToString().ToLower(), contributionTotal);
		parameters.Add("challenge_wins", challengeParams);
		
		contributionTotal = 0;
		SaveChallengeContribution(contributionTotal);
	}

	void Awake()
	{
		// created is static, so a copy from a reloaded scene is destroyed and the first instance
		// survives scene loads.
		if (!ChallengeManager.created)
		{
			// this is the first instance - make it persist
			ChallengeManager.created = true;
			DontDestroyOnLoad(this.gameObject);
		} else {

		    // this must be a duplicate from a scene reload - DESTROY!
		    Destroy(this.gameObject);
		}
	}
}
