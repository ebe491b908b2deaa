/*
 * Data models for clubs, built from server dictionaries: members, wall posts, a club with its
 * member list and previous-day top ten, leaderboard entries, and a running challenge or its
 * result. Parsing uses two styles. Optional fields use JsonDictionary getters with defaults.
 * Required fields use direct indexing with Parse, which throws when a field is absent or
 * malformed. Challenge contributors are ranked by contribution, and club members by server order.
 */
using System.Collections.Generic;
using UnityEngine;
using pririto.storage;

public class ClubsDataModels : MonoBehaviour
{
}

public class ClubWallPost : WallPost
{
	public override void LoadData(JsonDictionary data)
	{
		memberId = data.getString(posterKey, string.Empty);
		// A post without a name key shows as unknown.
		name = data.Contains(nameKey) ? data.getString(nameKey, string.Empty) : "unknown";
		message = data.getString(messageKey, string.Empty);
		timestamp = data.getInt(timestampKey, 0);
	}
}

public class ClubMember : PlayerMember
{
	public const string contributionKey = "contribution";
	public const string prevContributionKey = "previous_contribution";
	public const string mvpBonusKey = "mvp_bonus";
	public const string prevMvpBonusKey = "previous_mvp_bonus";
	public const string prevRankKey = "previous_rank";

	public const decimal MAX_DAILY_CONT = 20000;

	public decimal contribution;
	public int prevContribution;
	public int rank;
	public decimal mvpBonus;
	public decimal prevMvpBonus;
	public int prevRank;

	public override void LoadData(JsonDictionary data)
	{
		base.LoadData(data);

		// Contribution is required: when the key is missing, the empty default makes decimal.Parse
		// throw.
		contribution = decimal.Parse(data.getString(contributionKey, string.Empty));
		prevContribution = data.getInt(prevContributionKey, 0);

		// The MVP and previous-rank fields are read only for the entry marked as the current
		// player; for everyone else they stay 0.
		if (me)
		{
			mvpBonus = data.getDecimal(mvpBonusKey, 0);
			prevMvpBonus = data.getDecimal(prevMvpBonusKey, 0);
			prevRank = data.getInt(prevRankKey, 0);
		}
	}
}

public class ClubInfo
{
	public string name { get; set; }
	public string publicId { get; set; }
	public decimal score { get; set; }
	public decimal prevScore { get; set; }
	public int rank { get; set; }
	public int vacancies { get; set; }

	public int MembersCount
	{
		get
		{
			return members.Count;
		}
	}

	public bool isUserClub { get; set; }
	public ClubMember userMemberInfo { get; set; }
	public List<ClubMember> members { get; set; }
	public List<ClubMember> topPrevoiusDay { get; set; }
	public List<ClubWallPost> wallPosts { get; set; }

	public ClubInfo()
	{
	}

	public ClubInfo(Dictionary<string, object> dataInput)
	{
		JsonDictionary data = new JsonDictionary(dataInput);

		name = data.getString("name", string.Empty);
		publicId = data.getString("public_id", string.Empty);
		score = data.getDecimal("score", 0);
		rank = data.getInt("leaderboard_rank", 0);
		vacancies = data.getInt("vacancies", 0);
		prevScore = data.getDecimal("previous_score", 0);

		// Without a members key the club keeps only its summary fields, and members, wallPosts and
		// userMemberInfo stay null.
		if (!dataInput.ContainsKey("members"))
		{
			return;
		}

		List<object> membersData = (List<object>)dataInput["members"];
		members = new List<ClubMember>();
		wallPosts = new List<ClubWallPost>();

		if (dataInput.ContainsKey("club_posts"))
		{
			List<object> postsData = (List<object>)dataInput["club_posts"];
			// Posts are reversed in place before processing, which also changes the list held in
			// dataInput.
			postsData.Reverse();
			wallPosts = SocialManager.Instance.GetProcessedMemberList<ClubWallPost>(postsData);
		}

		foreach (object memberData in membersData)
		{
			ClubMember member = new ClubMember();
			member.LoadData((Dictionary<string, object>)memberData);

			// Blocked players are skipped before ranking, so ranks stay consecutive in server
			// order: A, blocked B, C gives A rank 1 and C rank 2.
			if (SocialManager.Instance.IsBlockedPlayer(member.MemberId))
			{
				continue;
			}

			member.rank = MembersCount + 1;
			members.Add(member);

			if (member.me)
			{
				userMemberInfo = member;
			}
		}

		// The previous-day list is built only when the player belongs to this club. It is a copy
		// of members sorted by prevContribution and cut to the first 10.
		if (userMemberInfo != null)
		{
			topPrevoiusDay = new List<ClubMember>(members);
			topPrevoiusDay.Sort(SortByPrevContribution);

			if (topPrevoiusDay.Count > 10)
			{
				topPrevoiusDay.RemoveRange(10, members.Count - 10);
			}
		}
	}

	/// <summary>
	/// Descending order, so the day's top contributors come first.
	/// </summary>
	public static int SortByPrevContribution(ClubMember a, ClubMember b)
	{
		return b.prevContribution.CompareTo(a.prevContribution);
	}

	/// <summary>
	/// Sorts by contribution in descending order and is used to rank challenge contributors.
	/// </summary>
	public static int SortByHighestContribution(ClubMember a, ClubMember b)
	{
		if (a.contribution > b.contribution)
		{
			return -1;
		}

		if (a.contribution < b.contribution)
		{
			return 1;
		}

		return 0;
	}

	/// <summary>
	/// Replaces the wall posts from a refreshed payload. Unlike the constructor, it keeps the
	/// server order, and it needs the club_posts key.
	/// </summary>
	public void ProcessClubPosts(Dictionary<string, object> dataInput)
	{
		List<object> postsData = (List<object>)dataInput["club_posts"];
		wallPosts = SocialManager.Instance.GetProcessedMemberList<ClubWallPost>(postsData);
	}
}

public class ClubStat
{
	public int rank;
	public string name;
	public decimal points;
	public bool myClub;
	public decimal prizePoints;
	public string publicId;

	public ClubStat(string publicId, int rank, string name, decimal points, bool myClub, decimal prizePoints = 0)
	{
		this.publicId = publicId;
		this.rank = rank;
		this.name = name;
		this.points = points;
		this.myClub = myClub;
		this.prizePoints = prizePoints;
	}
}

public class Challenge
{
	public ClubChallengeType challengeType;
	public decimal clubScore;
	public decimal oppoClubScore;
	public string oppoClubPublicId;
	public string oppoClubName;

	public List<ClubMember> challengeContributors { get; set; }
	public List<ClubMember> oppoChallengeContributors { get; set; }

	/// <summary>
	/// An unrecognised type leaves challengeType at its default value. my_club needs score and
	/// leaderboard, and other_club also needs public_id and name; a missing key throws.
	/// </summary>
	public Challenge(Dictionary<string, object> dataInput)
	{
		string type = dataInput["type"].ToString();

		if (type == "club_points")
		{
			challengeType = ClubChallengeType.CLUB_POINTS;
		}
		else if (type == "winnings_from_big_wins")
		{
			challengeType = ClubChallengeType.WINNINGS_FROM_BIG_WINS;
		}
		else if (type == "bonus_wheel_winnings")
		{
			challengeType = ClubChallengeType.BONUS_WHEEL_WINNINGS;
		}
		else if (type == "tournament_winnings")
		{
			challengeType = ClubChallengeType.TOURNAMENT_WINNINGS;
		}

		Dictionary<string, object> myClub = (Dictionary<string, object>)dataInput["my_club"];
		clubScore = decimal.Parse(myClub["score"].ToString());
		challengeContributors = LoadContributors((List<object>)myClub["leaderboard"]);

		Dictionary<string, object> otherClub = (Dictionary<string, object>)dataInput["other_club"];
		oppoClubPublicId = otherClub["public_id"].ToString();
		oppoClubName = otherClub["name"].ToString();
		oppoClubScore = decimal.Parse(otherClub["score"].ToString());
		oppoChallengeContributors = LoadContributors((List<object>)otherClub["leaderboard"]);
	}

	private static List<ClubMember> LoadContributors(List<object> leaderboard)
	{
		List<ClubMember> contributors = new List<ClubMember>();

		for (int i = 0; i < leaderboard.Count; i++)
		{
			ClubMember member = new ClubMember();
			member.LoadData((Dictionary<string, object>)leaderboard[i]);
			contributors.Add(member);
		}

		// Contributors are sorted first and then numbered: contributions of 5, 20 and 10 get ranks
		// 3, 1 and 2.
		contributors.Sort(ClubInfo.SortByHighestContribution);

		for (int i = 0; i < contributors.Count; i++)
		{
			contributors[i].rank = i + 1;
		}

		return contributors;
	}
}

public class ChallengerResult
{
	public bool win;
	public string oppoClubName;
	public decimal reward;

	public ChallengerResult(Dictionary<string, object> dataInput)
	{
		// winner is parsed from its text, so both true and True are accepted. opponent and reward
		// must also be present.
		win = bool.Parse(dataInput["winner"].ToString());
		oppoClubName = dataInput["opponent"].ToString();
		reward = decimal.Parse(dataInput["reward"].ToString());
	}
}
