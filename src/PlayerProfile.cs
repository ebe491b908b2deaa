// A player's social profile: who they are (the member data), where they are, their level and
// experience, their friends, followers, followings and blocked players, their wall and the players
// who donated to them this month and ever.
using System.Collections;
using System.Collections.Generic;
using pririto.storage;

public class PlayerProfile : PlayerMember
{
	public string Location { get; set; }
	public int level { get; set; }
	public decimal experience { get; set; }

	public List<PlayerMember> friends = new List<PlayerMember>();
	public List<PlayerMember> followers = new List<PlayerMember>();
	public List<PlayerMember> following = new List<PlayerMember>();
	public List<PlayerMember> blocked = new List<PlayerMember>();
	public List<WallPost> WallPosts = new List<WallPost>();
	public List<Donor> MonthlyDonors = new List<Donor>();
	public List<Donor> LifeTimeDonors = new List<Donor>();

	public decimal monthlyDonationReceivedByPlayer { get; set; }
	public decimal lifetimeDonationReceivedByPlayer { get; set; }

	// Set when the cached copy is known to be out of date, so the next look asks the server again.
	public bool needToUpdate { get; set; }

	public PlayerProfile()
	{
		Location = string.Empty;
	}

	public override void LoadData(JsonDictionary data)
	{
		base.LoadData(data);
		Location = data.getString("location", string.Empty);
		level = data.getInt("level", 1);
		experience = data.getDecimal("experience", 0m);
		friends = Members<PlayerMember>(data, "friends");
		followers = Members<PlayerMember>(data, "followers");
		following = Members<PlayerMember>(data, "following");
		blocked = Members<PlayerMember>(data, "blocked");
		WallPosts = Members<WallPost>(data, "wall_posts");
		LoadDonations(data);
		needToUpdate = false;
	}

	// Reads the donors lists and totals of a profile or of a donations reply.
	public void LoadDonations(JsonDictionary data)
	{
		if (data.Contains("monthly_donors"))
		{
			MonthlyDonors = Members<Donor>(data, "monthly_donors");
		}
		if (data.Contains("lifetime_donors"))
		{
			LifeTimeDonors = Members<Donor>(data, "lifetime_donors");
		}
		monthlyDonationReceivedByPlayer = data.getDecimal("monthly_received", monthlyDonationReceivedByPlayer);
		lifetimeDonationReceivedByPlayer = data.getDecimal("lifetime_received", lifetimeDonationReceivedByPlayer);
	}

	public bool IsFriend(string memberId)
	{
		return friends.Exists(m => m.MemberId == memberId);
	}

	public bool IsFollowingMember(string memberId)
	{
		return following.Exists(m => m.MemberId == memberId);
	}

	// How this player stands to another, for tracking: "friend", "following", "follower" or "none".
	public string GetRelation(string memberId)
	{
		if (IsFriend(memberId))
		{
			return "friend";
		}
		if (IsFollowingMember(memberId))
		{
			return "following";
		}
		if (followers.Exists(m => m.MemberId == memberId))
		{
			return "follower";
		}
		return "none";
	}

	private static List<T> Members<T>(JsonDictionary data, string key) where T : PlayerMember, new()
	{
		List<T> result = new List<T>();
		IList list = data.getList(key);
		if (list == null)
		{
			return result;
		}
		foreach (object entry in list)
		{
			IDictionary dict = entry as IDictionary;
			if (dict != null)
			{
				T member = new T();
				member.LoadData(new JsonDictionary(dict));
				result.Add(member);
			}
		}
		return result;
	}
}
