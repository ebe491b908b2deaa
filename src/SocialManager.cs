// The social side of the game: profiles, follows, blocks, wall posts, donations, online players and
// new-player gifts. Requests go to the game's server under /social; replies fill the caches and are
// announced as "On<Object>Response" notifications carrying the request, "success" and "status".
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using pririto.storage;
using UnityEngine;

public class SocialManager : MonoBehaviour, IFeature
{
	// Which members and wall posts the player has already seen, kept across sessions.
	public class SocialStats
	{
		private const string PrefsKey = "social_seen";
		private Dictionary<string, object> seen;

		private Dictionary<string, object> Seen
		{
			get
			{
				if (seen == null)
				{
					seen = Json.Deserialize(PlayerPrefs.GetString(PrefsKey, "{}")) as Dictionary<string, object> ?? new Dictionary<string, object>();
				}
				return seen;
			}
		}

		public void MarkAsSeen(PlayerMemberType type, string id)
		{
			if (string.IsNullOrEmpty(id))
			{
				return;
			}
			Seen[type + ":" + id] = true;
			PlayerPrefs.SetString(PrefsKey, Json.Serialize(Seen));
		}

		public bool IsSeen(PlayerMemberType type, string id)
		{
			return Seen.ContainsKey(type + ":" + id);
		}

		// Friends, followers and wall posts on the player's own profile not seen yet.
		public int NewActivity
		{
			get
			{
				PlayerProfile me = Instance != null ? Instance.GetCachedProfile(PlayerMember.meKey) : null;
				if (me == null)
				{
					return 0;
				}
				int count = 0;
				foreach (PlayerMember friend in me.friends)
				{
					if (!IsSeen(PlayerMemberType.FRIENDS, friend.MemberId)) count++;
				}
				foreach (PlayerMember follower in me.followers)
				{
					if (!IsSeen(PlayerMemberType.FOLLOWERS, follower.MemberId)) count++;
				}
				foreach (WallPost post in me.WallPosts)
				{
					if (!IsSeen(PlayerMemberType.WALLPOSTS, post.timestamp.ToString())) count++;
				}
				return count;
			}
		}
	}

	private const string ServerPath = "/social/";

	private static SocialManager instance;
	public static SocialStats stats = new SocialStats();

	public bool socialEnabled = true;

	private readonly Dictionary<string, PlayerProfile> profiles = new Dictionary<string, PlayerProfile>();
	private readonly Dictionary<string, PlayerMember> members = new Dictionary<string, PlayerMember>();
	private List<PlayerMember> onlinePlayers;
	private DonationsManager donations;
	private NewPlayerGiftsManager newPlayerGifts;

	public static SocialManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<SocialManager>();
			}
			return instance;
		}
	}

	public static DonationsManager Donations
	{
		get { return Instance != null ? Instance.donations : null; }
	}

	public static NewPlayerGiftsManager NewPlayerGifts
	{
		get { return Instance != null ? Instance.newPlayerGifts : null; }
	}

	public bool IsAvailable
	{
		get { return SocialEnabled(); }
	}

	public int OnlineMembersCount { get; private set; }

	void Awake()
	{
		if (instance != null && instance != this)
		{
			Destroy(this);
			return;
		}
		instance = this;
		donations = GetComponent<DonationsManager>() ?? gameObject.AddComponent<DonationsManager>();
		newPlayerGifts = GetComponent<NewPlayerGiftsManager>() ?? gameObject.AddComponent<NewPlayerGiftsManager>();
		FD.RegisterManager(this);
		NotificationCenter.DefaultCenter.AddObserver(this, "OnDataReady");
	}

	// With the player's data the player's own profile is loaded; its "OnProfileResponse" lets the
	// new-player gifts ask for new players.
	void OnDataReady()
	{
		// A profile's members take their avatars from the avatar manager, which the lobby holds.
		if (MonoSingleton<AvatarManager>.Instance != null)
		{
			GetPlayerProfile(PlayerMember.meKey);
		}
	}

	void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	// Social play needs the feature on and a player the server knows; the views pass the condition under which
	// their button shows (e.g. another player's profile), which holds only where social play is on.
	public bool SocialEnabled(bool condition = true)
	{
		if (!socialEnabled || App.Player == null || string.IsNullOrEmpty(App.Player.id) || App.Player.id.Trim().Length == 0)
		{
			return false;
		}
		return condition;
	}

	[FeatureAction]
	public int FriendsCount()
	{
		PlayerProfile me = GetCachedProfile(PlayerMember.meKey);
		return me != null ? me.friends.Count : 0;
	}

	// ---- caches

	public PlayerProfile GetCachedProfile(string memberId)
	{
		PlayerProfile profile;
		return profiles.TryGetValue(Key(memberId), out profile) ? profile : null;
	}

	// The cached profile when it is up to date; otherwise asks the server and returns null until the
	// "OnProfileResponse" notification. The player's own profile, which others change (wall posts, gifts), is always asked for.
	public PlayerProfile GetPlayerProfile(string memberId)
	{
		PlayerProfile profile = GetCachedProfile(memberId);
		if (profile == null || profile.needToUpdate || Key(memberId) == PlayerMember.meKey)
		{
			NewSocialRequest(SocialAction.GET, SocialObject.profile, memberId);
			return null;
		}
		return profile;
	}

	// The profile with its donors when cached; otherwise asks for them ("OnDonationsResponse").
	public PlayerProfile GetDonations(string memberId)
	{
		PlayerProfile profile = GetCachedProfile(memberId);
		if (profile == null || profile.needToUpdate)
		{
			NewSocialRequest(SocialAction.GET, SocialObject.donations, memberId);
			return null;
		}
		return profile;
	}

	public PlayerMember GetCachedMember(string memberId, bool createIfMissing)
	{
		PlayerMember member;
		if (members.TryGetValue(Key(memberId), out member))
		{
			return member;
		}
		if (!createIfMissing)
		{
			return null;
		}
		member = new PlayerMember(new Dictionary<string, object> { { PlayerMember.memberIdKey, memberId ?? string.Empty } });
		members[Key(memberId)] = member;
		return member;
	}

	// Caches a member read from stored or server data and returns the cached one.
	public PlayerMember AddPlayerMember(JsonDictionary data)
	{
		PlayerMember member = new PlayerMember(data);
		members[Key(member.MemberId)] = member;
		return member;
	}

	public List<T> GetProcessedMemberList<T>(List<object> data) where T : PlayerMember, new()
	{
		List<T> result = new List<T>();
		foreach (object entry in data)
		{
			IDictionary dict = entry as IDictionary;
			if (dict == null)
			{
				continue;
			}
			T member = new T();
			member.LoadData(new JsonDictionary(dict));
			if (!IsBlockedPlayer(member.MemberId))
			{
				result.Add(member);
			}
		}
		return result;
	}

	// Fills a member with the local player's own name, avatar and level.
	public void SetPlayerProperties(PlayerMember member)
	{
		member.me = true;
		member.name = App.Player.Properties.profile_name;
		member.Avatar = App.Player.Properties.profile_avatar_id;
		PlayerProfile profile = member as PlayerProfile;
		if (profile != null)
		{
			profile.Location = App.Player.Properties.profile_location;
			profile.level = App.Player.level;
			profile.experience = App.Player.experience;
		}
	}

	public bool IsBlockedPlayer(string memberId)
	{
		PlayerProfile me = GetCachedProfile(PlayerMember.meKey);
		return me != null && me.blocked.Exists(m => m.MemberId == memberId);
	}

	// Whether the member's content may be shown: not blocked by the player.
	public bool IsVisiblePlayer(string memberId)
	{
		return !IsBlockedPlayer(memberId);
	}

	public List<PlayerMember> OnlinePlayer()
	{
		if (onlinePlayers == null)
		{
			NewSocialRequest(SocialAction.GET, SocialObject.online, PlayerMember.meKey);
		}
		return onlinePlayers;
	}

	// ---- changes

	public void FollowMember(string memberId)
	{
		NewSocialRequest(SocialAction.UPDATE, SocialObject.follows, memberId);
	}

	public void UnfollowMember(string memberId)
	{
		NewSocialRequest(SocialAction.DELETE, SocialObject.follows, memberId);
	}

	public void BlockMember(string memberId)
	{
		NewSocialRequest(SocialAction.UPDATE, SocialObject.blocked, memberId);
	}

	public void UnblockMember(string memberId)
	{
		NewSocialRequest(SocialAction.DELETE, SocialObject.blocked, memberId);
	}

	public void WallPost(string memberId, string message)
	{
		NewSocialRequest(SocialAction.UPDATE, SocialObject.wall_post, memberId, new Dictionary<string, object> { { "message", message } });
	}

	public void DeleteWallPost(string memberId, int timestamp)
	{
		NewSocialRequest(SocialAction.DELETE, SocialObject.wall_post, memberId, new Dictionary<string, object> { { "timestamp", timestamp } });
	}

	// Sends the local player's saved name, avatar and location to the server.
	public void UpdatePlayerProfile()
	{
		Dictionary<string, object> values = new Dictionary<string, object>
		{
			{ PlayerMember.nameKey, App.Player.Properties.profile_name },
			{ PlayerMember.avatarKey, App.Player.Properties.profile_avatar_id },
			{ "location", App.Player.Properties.profile_location },
		};
		NewSocialRequest(SocialAction.UPDATE, SocialObject.profile, PlayerMember.meKey, values);
	}

	// Clears the named fields of the player's social record on the server.
	public void ResetPlayer(List<string> fields)
	{
		NewSocialRequest(SocialAction.DELETE, SocialObject.profile, PlayerMember.meKey, new Dictionary<string, object> { { "fields", fields } });
	}

	public void SendDonation(string memberId, decimal amount, string source)
	{
		Dictionary<string, object> values = new Dictionary<string, object>
		{
			{ "to", memberId },
			{ "amount", amount.ToString(System.Globalization.CultureInfo.InvariantCulture) },
			{ "source", source },
		};
		SendDonation(values);
		if (Donations != null)
		{
			Donations.TrackSentDonation(memberId, amount, source);
		}
	}

	// Sends a donation; its hash lets a failed one be matched when it is queued again.
	public void SendDonation(Dictionary<string, object> values)
	{
		values["hsh"] = Json.Serialize(values).GetHashCode().ToString("x8");
		object to;
		values.TryGetValue("to", out to);
		NewSocialRequest(SocialAction.UPDATE, SocialObject.donations, to != null ? to.ToString() : PlayerMember.meKey, values);
	}

	public SocialRequest NewSocialRequest(SocialAction action, SocialObject socialObject, string memberId, Dictionary<string, object> values = null)
	{
		SocialRequest request = new SocialRequest(action, socialObject, memberId, values);
		if (!SocialEnabled() || App.ApiRequester == null)
		{
			Answer(request, false, "disabled");
			return request;
		}
		string path = ServerPath + socialObject + "/" + System.Uri.EscapeDataString(request.MemberId);
		System.Action<string, Dictionary<string, object>> callback = (method, reply) => OnReply(request, reply);
		switch (action)
		{
			case SocialAction.GET:
				App.ApiRequester.DoGet(path, callback);
				break;
			case SocialAction.UPDATE:
				App.ApiRequester.DoPost(path, WithPlayer(request.RequestParams), callback);
				break;
			default:
				App.ApiRequester.DoPost(path + "/delete", WithPlayer(request.RequestParams), callback);
				break;
		}
		return request;
	}

	// ---- replies

	private void OnReply(SocialRequest request, Dictionary<string, object> reply)
	{
		bool success = reply != null && (!reply.ContainsKey("success") || true.Equals(reply["success"]));
		if (success)
		{
			Apply(request, new JsonDictionary(reply));
		}
		Answer(request, success, reply != null && reply.ContainsKey("status") ? reply["status"] : (success ? "ok" : "failed"));
	}

	private void Apply(SocialRequest request, JsonDictionary reply)
	{
		switch (request.socialObject)
		{
			case SocialObject.blocked:
				// The reply is the asker's own profile with its blocked list; the online list is asked for again without them.
				JsonDictionary mine = reply.getJsonDictionary("profile");
				if (mine != null)
				{
					StoreProfile(PlayerMember.meKey, mine);
				}
				onlinePlayers = null;
				break;
			case SocialObject.profile:
			case SocialObject.follows:
			case SocialObject.wall_post:
				JsonDictionary profileData = reply.getJsonDictionary("profile");
				if (profileData != null)
				{
					StoreProfile(request.MemberId, profileData);
				}
				break;
			case SocialObject.donations:
				PlayerProfile profile = GetCachedProfile(request.MemberId);
				if (profile == null && request.action == SocialAction.GET)
				{
					profile = new PlayerProfile();
					profile.LoadData(new JsonDictionary(new Dictionary<string, object> { { PlayerMember.memberIdKey, request.MemberId } }));
					profiles[Key(request.MemberId)] = profile;
				}
				if (profile != null)
				{
					ReadMembers(reply.getList("members"));
					profile.LoadDonations(reply);
					profile.needToUpdate = false;
				}
				break;
			case SocialObject.online:
				onlinePlayers = ReadMembers(reply.getList("members"));
				OnlineMembersCount = reply.getInt("count", onlinePlayers.Count);
				break;
			case SocialObject.new_player_gifts:
				if (NewPlayerGifts != null)
				{
					NewPlayerGifts.PlayersToGift = ReadMembers(reply.getList("members"));
				}
				break;
		}
	}

	private void StoreProfile(string memberId, JsonDictionary data)
	{
		// The players its donors and wall posts name by id come with it, so that their names show.
		ReadMembers(data.getList("members"));
		// The cached profile is loaded again in place, so that a screen showing it shows the change.
		PlayerProfile cached = GetCachedProfile(memberId), profile = cached ?? new PlayerProfile();
		decimal lifetimeReceived = profile.lifetimeDonationReceivedByPlayer, monthlyReceived = profile.monthlyDonationReceivedByPlayer;
		profile.LoadData(data);
		if (memberId == PlayerMember.meKey)
		{
			profile.me = true;
			// The server counts a gift as received once it hands it over; the game counts it when the player collects it
			// (DonationsManager.collectDonations), so after the first load the player's own totals are the game's.
			if (cached != null)
			{
				profile.lifetimeDonationReceivedByPlayer = lifetimeReceived;
				profile.monthlyDonationReceivedByPlayer = monthlyReceived;
			}
		}
		profiles[Key(memberId)] = profile;
		members[Key(memberId)] = profile;
		if (profile.me && Donations != null)
		{
			List<Donor> uncollected = new List<Donor>();
			IList list = data.getList("uncollected_donations");
			if (list != null)
			{
				foreach (object entry in list)
				{
					IDictionary dict = entry as IDictionary;
					if (dict != null)
					{
						Donor donor = new Donor();
						donor.LoadData(new JsonDictionary(dict));
						uncollected.Add(donor);
					}
				}
			}
			Donations.AddUncollectedDonations(uncollected);
		}
	}

	private List<PlayerMember> ReadMembers(IList list)
	{
		List<PlayerMember> result = new List<PlayerMember>();
		if (list == null)
		{
			return result;
		}
		foreach (object entry in list)
		{
			IDictionary dict = entry as IDictionary;
			if (dict != null)
			{
				PlayerMember member = AddPlayerMember(new JsonDictionary(dict));
				if (!IsBlockedPlayer(member.MemberId))
				{
					result.Add(member);
				}
			}
		}
		return result;
	}

	private static void Answer(SocialRequest request, bool success, object status)
	{
		string name = "On" + NotificationName(request.socialObject) + "Response";
		NotificationCenter.DefaultCenter.PostNotification(null, name, new Hashtable { { "request", request }, { "success", success }, { "status", status } });
	}

	private static string NotificationName(SocialObject socialObject)
	{
		switch (socialObject)
		{
			case SocialObject.follows: return "Follows";
			case SocialObject.blocked: return "Blocked";
			case SocialObject.wall_post: return "WallPost";
			case SocialObject.donations: return "Donations";
			case SocialObject.online: return "Online";
			case SocialObject.new_player_gifts: return "NewPlayerGifts";
			default: return "Profile";
		}
	}

	private static Dictionary<string, object> WithPlayer(Dictionary<string, object> values)
	{
		Dictionary<string, object> body = new Dictionary<string, object>(values);
		if (App.Player != null)
		{
			body["player_id"] = App.Player.id;
		}
		return body;
	}

	private static string Key(string memberId)
	{
		return string.IsNullOrEmpty(memberId) ? PlayerMember.meKey : memberId;
	}
}
