// The player's club as the game's server knows it: syncs the club, its ranks and rewards, sends club point contributions and wall posts, and fetches the leaderboards.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class ClubManager : MonoSingletonSelfGenerating<ClubManager>
{
	public const string ClubsRoute = "/api/clubs";

	public const int ClubPointsEarned_BigWin = 25;
	public const int ClubPointsEarned_LevelUp = 50;
	public const int ClubPointsEarned_CollectBonus = 10;

	/// <summary>Club points at which each daily milestone is reached, and what it pays.</summary>
	private static readonly decimal[] milestoneScores = { 5000, 15000, 30000, 50000, 80000 };
	private static readonly decimal[] milestoneRewards = { 5000, 10000, 20000, 35000, 50000 };
	/// <summary>Credits paid to the clubs ranked first, second... in yesterday's leaderboard.</summary>
	private static readonly decimal[] rankRewards = { 100000, 75000, 50000, 30000, 20000, 15000, 10000, 7500, 5000, 2500 };

	public static ClubInfo userClubInfo;
	public static int clubRank;
	public static int clubUserRank;
	public static int numRewards;
	public static bool hasRolledOver;

	public List<ClubStat> leaderboard;
	public List<ClubStat> leaderboardPrev;
	public int clubPrevLeaderboardRank;
	public int clubUserPrevRank;
	public decimal curr_total_milestone;
	public DateTime syncTime = DateTime.MinValue;
	/// <summary>Club points this player has given today, counted here before the server confirms them.</summary>
	public decimal LocalClubContribution;

	private DateTime clubDayEnd = DateTime.MinValue;
	private decimal welcomeBonus;

	/// <summary>Players outside a club see no club point notifications.</summary>
	public static bool UserIsClubsNoob
	{
		get { return userClubInfo == null; }
	}

	/// <summary>Welcome bonus when the server gives none: a fifth of the first credit pack.</summary>
	public static decimal EconomyBasedWelcomeBonusAmount
	{
		get { return Math.Round(Game.base199CreditPackSize / 5m); }
	}

	public decimal WelcomeBonusAmount
	{
		get { return welcomeBonus > 0 ? welcomeBonus : EconomyBasedWelcomeBonusAmount; }
	}

	/// <summary>Time left in the club day; zero once it has ended or before the first sync.</summary>
	public TimeSpan clubDayCountdown
	{
		get
		{
			TimeSpan left = clubDayEnd - DateTime.UtcNow;
			return left > TimeSpan.Zero ? left : TimeSpan.Zero;
		}
	}

	// The club's ranks and leaderboards are kept across scene loads, as the clubs scene and its report read them.
	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	private static bool ServerReachable()
	{
		return App.ApiRequester != null && App.ApiRequester.Reachable();
	}

	/// <summary>Adds club points for this player and reports them to the server.</summary>
	public static void contribute(int points, ContributionCondition condition)
	{
		if (points <= 0)
		{
			return;
		}
		if (Instance != null)
		{
			Instance.LocalClubContribution += points;
		}
		if (userClubInfo == null || !ServerReachable())
		{
			return;
		}
		Dictionary<string, object> body = new Dictionary<string, object>();
		body.Add("points", points);
		body.Add("condition", condition.ToString());
		body.Add("player_id", App.Player.id);
		App.ApiRequester.DoPost(ClubsRoute + "/" + Uri.EscapeDataString(userClubInfo.publicId) + "/contributions", body, null);
	}

	/// <summary>Syncs and then tells the club button whether it worked and whether rewards wait.</summary>
	public static void sync(Action<bool> onComplete, UIClubButton button, bool force)
	{
		Instance.DoSync(force, success =>
		{
			if (onComplete != null)
			{
				onComplete(success);
			}
			if (button != null)
			{
				button.callback(success, numRewards > 0);
			}
		});
	}

	public void sync(bool force)
	{
		DoSync(force, null);
	}

	/// <summary>Syncs after the given delay in seconds.</summary>
	public void sync(bool force, float delay)
	{
		if (delay <= 0f)
		{
			DoSync(force, null);
			return;
		}
		StartCoroutine(DelayedSync(force, delay));
	}

	private IEnumerator DelayedSync(bool force, float delay)
	{
		yield return new WaitForSeconds(delay);
		DoSync(force, null);
	}

	private void DoSync(bool force, Action<bool> done)
	{
		if (!force && (DateTime.UtcNow - syncTime).TotalSeconds < 10)
		{
			if (done != null) done(userClubInfo != null);
			return;
		}
		if (!ServerReachable())
		{
			SyncFinished(false, done);
			return;
		}
		Action<string, Dictionary<string, object>> reply = (method, response) =>
		{
			if (response == null)
			{
				SyncFinished(false, done);
				return;
			}
			ApplySync(response);
			SyncFinished(true, done);
		};
		// Winnings counted toward a club challenge other than club points go with the sync.
		Dictionary<string, object> body = new Dictionary<string, object> { { "player_id", App.Player.id } };
		MonoSingletonSelfGenerating<ChallengeManager>.Instance.AddChallengeContribution(ref body);
		if (body.ContainsKey("challenge_wins"))
		{
			App.ApiRequester.DoPost(ClubsRoute + "/mine", body, reply);
			return;
		}
		App.ApiRequester.DoGet(ClubsRoute + "/mine", reply);
	}

	private void SyncFinished(bool success, Action<bool> done)
	{
		if (success)
		{
			syncTime = DateTime.UtcNow;
		}
		NotificationCenter.DefaultCenter.PostNotification(this, "OnClubSyncResponse", new Hashtable { { "success", success } });
		if (done != null)
		{
			done(success);
		}
	}

	private static decimal Number(Dictionary<string, object> data, string key)
	{
		object value;
		return data.TryGetValue(key, out value) && value != null ? Convert.ToDecimal(value, CultureInfo.InvariantCulture) : 0m;
	}

	private void ApplySync(Dictionary<string, object> response)
	{
		Dictionary<string, object> club = response.ContainsKey("club") ? response["club"] as Dictionary<string, object> : null;
		userClubInfo = club != null ? new ClubInfo(club) : null;
		if (userClubInfo != null)
		{
			userClubInfo.isUserClub = true;
		}
		numRewards = (int)Number(response, "rewards");
		clubPrevLeaderboardRank = (int)Number(response, "previous_rank");
		curr_total_milestone = userClubInfo != null ? userClubInfo.score : 0;
		welcomeBonus = Number(response, "welcome_bonus");
		if (response.ContainsKey("rolled_over") && Convert.ToBoolean(response["rolled_over"], CultureInfo.InvariantCulture))
		{
			hasRolledOver = true;
		}
		clubDayEnd = DateTime.UtcNow.AddSeconds((double)Number(response, "seconds_left"));

		clubRank = userClubInfo != null ? userClubInfo.rank : 0;
		ClubMember me = userClubInfo != null ? userClubInfo.userMemberInfo : null;
		clubUserRank = me != null ? me.rank : 0;
		clubUserPrevRank = me != null ? me.prevRank : 0;
		LocalClubContribution = me != null ? me.contribution : 0;
		if (response.ContainsKey("challenge") && response["challenge"] is Dictionary<string, object>)
		{
			MonoSingletonSelfGenerating<ChallengeManager>.Instance.UpdateData((Dictionary<string, object>)response["challenge"], hasRolledOver, false);
		}
	}

	/// <summary>Fetches today's and yesterday's club leaderboards; posts OnClubLeaderboardResponse.</summary>
	public void GetLeaderboards()
	{
		if (!ServerReachable())
		{
			NotificationCenter.DefaultCenter.PostNotification(this, "OnClubLeaderboardResponse", new Hashtable { { "success", false } });
			return;
		}
		App.ApiRequester.DoGet(ClubsRoute + "/leaderboards", (method, response) =>
		{
			bool success = response != null;
			if (success)
			{
				leaderboard = ReadLeaderboard(response, "current", false);
				leaderboardPrev = ReadLeaderboard(response, "previous", true);
			}
			NotificationCenter.DefaultCenter.PostNotification(this, "OnClubLeaderboardResponse", new Hashtable { { "success", success } });
		});
	}

	private List<ClubStat> ReadLeaderboard(Dictionary<string, object> response, string key, bool withRewards)
	{
		List<ClubStat> list = new List<ClubStat>();
		List<object> entries = response.ContainsKey(key) ? response[key] as List<object> : null;
		if (entries == null)
		{
			return list;
		}
		foreach (object entry in entries)
		{
			Dictionary<string, object> data = entry as Dictionary<string, object>;
			if (data == null)
			{
				continue;
			}
			string publicId = data.ContainsKey("public_id") ? data["public_id"].ToString() : string.Empty;
			string name = data.ContainsKey("name") ? data["name"].ToString() : string.Empty;
			int rank = list.Count + 1;
			bool mine = userClubInfo != null && userClubInfo.publicId == publicId;
			list.Add(new ClubStat(publicId, rank, name, Number(data, "score"), mine, withRewards ? getClubRankReward(rank) : 0));
		}
		return list;
	}

	/// <summary>Posts a message on a club's wall; posts OnClubWallPostResponse.</summary>
	public void ClubWallPost(string clubPublicId, string message)
	{
		if (!ServerReachable())
		{
			NotificationCenter.DefaultCenter.PostNotification(this, "OnClubWallPostResponse", new Hashtable { { "success", false }, { "error", "unreachable" } });
			return;
		}
		Dictionary<string, object> body = new Dictionary<string, object>();
		body.Add("message", message);
		body.Add("player_id", App.Player.id);
		App.ApiRequester.DoPost(ClubsRoute + "/" + Uri.EscapeDataString(clubPublicId) + "/posts", body, (method, response) =>
		{
			bool success = response != null;
			if (success && userClubInfo != null && userClubInfo.publicId == clubPublicId && response.ContainsKey("club_posts"))
			{
				userClubInfo.ProcessClubPosts(response);
			}
			Hashtable data = new Hashtable { { "success", success } };
			if (!success)
			{
				data.Add("error", "failed");
			}
			NotificationCenter.DefaultCenter.PostNotification(this, "OnClubWallPostResponse", data);
		});
	}

	/// <summary>Number of milestones (1-based) that the club score has reached.</summary>
	public int getMilestoneFromClubsScore(decimal score)
	{
		int reached = 0;
		while (reached < milestoneScores.Length && score >= milestoneScores[reached])
		{
			reached++;
		}
		return reached + 1;
	}

	/// <summary>Reward of the milestone with that 0-based index; the last one past the end.</summary>
	public decimal getRewardForMilestone(int index)
	{
		return milestoneRewards[Mathf.Clamp(index, 0, milestoneRewards.Length - 1)];
	}

	public decimal getClubRankReward(int rank)
	{
		return rank >= 1 && rank <= rankRewards.Length ? rankRewards[rank - 1] : 0;
	}
}
