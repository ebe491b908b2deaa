// The server stand-in's clubs and social side: clubs, their members, points and wall posts, players' profiles, walls and blocks, kept in memory and built from what players sent.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace GameServer
{
	public partial class Server
	{
		public const int ClubSize = 30;

		class Club
		{
			public string id, name;
			public readonly List<string> members = new List<string>();
			public readonly Dictionary<string, decimal> points = new Dictionary<string, decimal>();
			// Points of the last club day, and the club this one is challenged by today.
			public readonly Dictionary<string, decimal> previous = new Dictionary<string, decimal>();
			public string opponent;
			// What today's challenge counts (club_points, or winnings: winnings_from_big_wins, bonus_wheel_winnings, tournament_winnings), and each member's winnings sent for it.
			public string challenge = "club_points";
			public readonly Dictionary<string, decimal> wins = new Dictionary<string, decimal>();
			public readonly List<Dictionary<string, object>> posts = new List<Dictionary<string, object>>();
			public decimal Score { get { return points.Values.Sum(); } }
			public decimal PreviousScore { get { return previous.Values.Sum(); } }
		}

		readonly List<Club> clubs = new List<Club>();
		bool socialSeeded;

		// Other players and clubs from the server content file: "players" [{id, profile_name, level, updated_at (last seen, else now), ...}] and
		// "clubs" [{id, name, members [ids], points {id: n}, previous_points {id: n}, challenge_opponent, challenge_type, challenge_wins {id: n}}],
		// "donations" [{from, to, amount}] and "wall_posts" [{from, to, message}].
		void SeedSocial()
		{
			if (socialSeeded || content == null) return;
			socialSeeded = true;
			if (content.TryGetValue("players", out object ps) && ps is List<object> seededPlayers)
				foreach (Dictionary<string, object> p in seededPlayers.OfType<Dictionary<string, object>>())
					players[(string)p["id"]] = new Dictionary<string, object>(p) { ["updated_at"] = Text(p, "updated_at") ?? DateTime.UtcNow.ToString("o") };
			if (content.TryGetValue("clubs", out object cs) && cs is List<object> seededClubs)
				foreach (Dictionary<string, object> c in seededClubs.OfType<Dictionary<string, object>>())
				{
					Club club = new Club { id = (string)c["id"], name = (string)c["name"], opponent = Text(c, "challenge_opponent"), challenge = Text(c, "challenge_type") ?? "club_points" };
					if (c.TryGetValue("members", out object m) && m is List<object> members) club.members.AddRange(members.Select(x => (string)x));
					foreach (var (key, into) in new[] { ("points", club.points), ("previous_points", club.previous), ("challenge_wins", club.wins) })
						if (c.TryGetValue(key, out object v) && v is Dictionary<string, object> values)
							foreach (KeyValuePair<string, object> e in values) into[e.Key] = Convert.ToDecimal(e.Value, CultureInfo.InvariantCulture);
					clubs.Add(club);
				}
			if (content.TryGetValue("donations", out object ds) && ds is List<object> seededDonations)
				foreach (Dictionary<string, object> d in seededDonations.OfType<Dictionary<string, object>>())
					Donate((string)d["from"], (string)d["to"], Convert.ToDecimal(d["amount"], CultureInfo.InvariantCulture));
			// "wall_posts" [{from, to, message}]: posts already on players' walls, the last one a second old, each one before it a second older.
			if (content.TryGetValue("wall_posts", out object ws) && ws is List<object> seededPosts)
				foreach (var (w, age) in seededPosts.OfType<Dictionary<string, object>>().Reverse().Select((w, i) => (w, i + 1)))
					List(walls, (string)w["to"]).Insert(0, new Dictionary<string, object> { { "poster", (string)w["from"] }, { "name", NameOf((string)w["from"]) }, { "message", Text(w, "message") }, { "timestamp", DateTimeOffset.UtcNow.ToUnixTimeSeconds() - age } });
		}

		static string Text(Dictionary<string, object> sent, string key)
		{
			return sent.TryGetValue(key, out object v) && v != null ? Convert.ToString(v, CultureInfo.InvariantCulture) : null;
		}

		Club ClubOf(string playerId)
		{
			return playerId == null ? null : clubs.FirstOrDefault(c => c.members.Contains(playerId));
		}

		string NameOf(string playerId)
		{
			return players.TryGetValue(playerId, out Dictionary<string, object> p) && p.TryGetValue("profile_name", out object n) && !string.IsNullOrEmpty(n as string) ? (string)n : playerId;
		}

		object Clubs(string method, string[] path, Dictionary<string, object> sent, ref int status)
		{
			SeedSocial();
			string me = Text(sent, "player_id");
			if (me == null || !players.ContainsKey(me)) { status = 403; return new Dictionary<string, object> { { "error", "unknown player" } }; }
			if (method == "GET" && path.Length == 3 && path[2] == "mine") return MyClub(me);
			// A sync that brings winnings toward today's challenge: {"challenge_wins": {type: amount}}, counted when the type is the challenge's.
			if (method == "POST" && path.Length == 3 && path[2] == "mine")
			{
				Club mine = ClubOf(me), rival = mine == null ? null : clubs.FirstOrDefault(c => c.id == mine.opponent || c.opponent == mine.id);
				if (rival != null && sent.TryGetValue("challenge_wins", out object w) && w is Dictionary<string, object> wins && wins.TryGetValue(Challenge(mine, rival), out object amount))
					mine.wins[me] = (mine.wins.TryGetValue(me, out decimal had) ? had : 0) + Convert.ToDecimal(amount, CultureInfo.InvariantCulture);
				return MyClub(me);
			}
			if (method == "GET" && path.Length == 3 && path[2] == "leaderboards")
				return new Dictionary<string, object> { { "current", Ranked().Select(c => (object)new Dictionary<string, object> { { "public_id", c.id }, { "name", c.name }, { "score", c.Score } }).ToList() }, { "previous", RankedPrevious().Select(c => (object)new Dictionary<string, object> { { "public_id", c.id }, { "name", c.name }, { "score", c.PreviousScore } }).ToList() } };
			Club club = path.Length >= 3 ? clubs.FirstOrDefault(c => c.id == path[2]) : null;
			if (club == null) { status = 404; return new Dictionary<string, object> { { "error", "no such club" } }; }
			if (method == "GET" && path.Length == 3) return new Dictionary<string, object> { { "club", ClubData(club, me) } };
			if (method == "POST" && path.Length == 4 && path[3] == "join")
			{
				if (club.members.Contains(me)) return new Dictionary<string, object> { { "club", ClubData(club, me) } };
				if (club.members.Count >= ClubSize) { status = 409; return new Dictionary<string, object> { { "error", "the club is full" } }; }
				Club old = ClubOf(me);
				if (old != null) { old.members.Remove(me); old.points.Remove(me); }
				club.members.Add(me);
				clubs.RemoveAll(c => c.members.Count == 0);
				return new Dictionary<string, object> { { "club", ClubData(club, me) } };
			}
			if (!club.members.Contains(me)) { status = 403; return new Dictionary<string, object> { { "error", "not a member" } }; }
			if (method == "POST" && path.Length == 4 && path[3] == "contributions")
			{
				decimal points = Convert.ToDecimal(sent.TryGetValue("points", out object p) ? p : 0, CultureInfo.InvariantCulture);
				if (points <= 0) { status = 400; return new Dictionary<string, object> { { "error", "points must be positive" } }; }
				club.points[me] = (club.points.TryGetValue(me, out decimal had) ? had : 0) + points;
				return new Dictionary<string, object> { { "club", ClubData(club, me) } };
			}
			if (method == "POST" && path.Length == 4 && path[3] == "posts")
			{
				string message = (Text(sent, "message") ?? "").Trim();
				if (message.Length == 0) { status = 400; return new Dictionary<string, object> { { "error", "empty message" } }; }
				club.posts.Add(new Dictionary<string, object> { { "poster", me }, { "name", NameOf(me) }, { "message", message }, { "timestamp", DateTimeOffset.UtcNow.ToUnixTimeSeconds() } });
				return new Dictionary<string, object> { { "club_posts", club.posts.Select(x => (object)new Dictionary<string, object>(x)).ToList() } };
			}
			status = 404;
			return new Dictionary<string, object> { { "error", "no club route" } };
		}

		readonly Dictionary<string, List<Dictionary<string, object>>> walls = new Dictionary<string, List<Dictionary<string, object>>>();
		readonly Dictionary<string, HashSet<string>> blocks = new Dictionary<string, HashSet<string>>();
		// Credits given to each player: by whom in all, and by whom not yet collected.
		readonly Dictionary<string, Dictionary<string, decimal>> donated = new Dictionary<string, Dictionary<string, decimal>>();
		readonly Dictionary<string, Dictionary<string, decimal>> uncollected = new Dictionary<string, Dictionary<string, decimal>>();

		void Donate(string from, string to, decimal amount)
		{
			foreach (var given in new[] { donated, uncollected })
			{
				if (!given.TryGetValue(to, out Dictionary<string, decimal> by)) given[to] = by = new Dictionary<string, decimal>();
				by[from] = (by.TryGetValue(from, out decimal had) ? had : 0) + amount;
			}
		}

		// The donors of a player, most given first, as a donations reply and a profile list them; received counts what was collected.
		void AddDonors(Dictionary<string, object> reply, string who)
		{
			Dictionary<string, decimal> by = donated.TryGetValue(who, out Dictionary<string, decimal> d) ? d : new Dictionary<string, decimal>();
			foreach (string period in new[] { "lifetime", "monthly" })
			{
				reply[period + "_donors"] = by.OrderByDescending(e => e.Value).Select(e => (object)new Dictionary<string, object> { { "donor", e.Key }, { period, e.Value } }).ToList();
				reply[period + "_received"] = by.Values.Sum() - (uncollected.TryGetValue(who, out Dictionary<string, decimal> waiting) ? waiting.Values.Sum() : 0);
			}
		}

		// The social routes: /social/<object>/<member id, or "me" for the asker>[/delete].
		object Social(string method, string[] path, Dictionary<string, object> sent, ref int status)
		{
			SeedSocial();
			string me = Text(sent, "player_id");
			if (me == null || !players.ContainsKey(me)) { status = 403; return new Dictionary<string, object> { { "error", "unknown player" } }; }
			string who = path[2] == "me" ? me : path[2];
			if (!players.ContainsKey(who)) { status = 404; return new Dictionary<string, object> { { "error", "no such player" } }; }
			bool delete = path.Length == 4 && path[3] == "delete";
			if (!blocks.TryGetValue(me, out HashSet<string> blocked)) blocks[me] = blocked = new HashSet<string>();
			switch (path[1])
			{
				case "profile":
					if (method == "GET") return new Dictionary<string, object> { { "profile", Profile(who, me) } };
					if (method != "POST" || who != me || delete) break;
					foreach (var (key, field) in new[] { ("name", "profile_name"), ("avatar", "profile_avatar_id"), ("location", "profile_location") })
						if (sent.ContainsKey(key)) players[me][field] = sent[key];
					return new Dictionary<string, object> { { "profile", Profile(me, me) } };
				case "wall_post":
					if (method != "POST") break;
					List<Dictionary<string, object>> wall = List(walls, who);
					// A post is deleted by its writer, or by the player whose wall it is on.
					if (delete) wall.RemoveAll(p => (p["poster"] as string == me || who == me) && Convert.ToInt64(p["timestamp"]) == Convert.ToInt64(sent.TryGetValue("timestamp", out object t) ? t : -1L));
					else
					{
						string message = (Text(sent, "message") ?? "").Trim();
						if (message.Length == 0) { status = 400; return new Dictionary<string, object> { { "error", "empty message" } }; }
						wall.Add(new Dictionary<string, object> { { "poster", me }, { "name", NameOf(me) }, { "message", message }, { "timestamp", DateTimeOffset.UtcNow.ToUnixTimeSeconds() } });
					}
					return new Dictionary<string, object> { { "profile", Profile(who, me) } };
				case "donations":
					if (method == "GET") { Dictionary<string, object> donors = new Dictionary<string, object>(); AddDonors(donors, who); donors["members"] = Named(who); return donors; }
					if (method != "POST" || delete) break;
					decimal amount = Convert.ToDecimal(Text(sent, "amount") ?? "0", CultureInfo.InvariantCulture);
					if (amount <= 0 || who == me) { status = 400; return new Dictionary<string, object> { { "error", "a donation goes to another player and is positive" } }; }
					Donate(me, who, amount);
					return new Dictionary<string, object> { { "status", "ok" } };
				case "online":
					if (method != "GET") break;
					DateTime since = DateTime.UtcNow.AddMinutes(-10);
					List<object> online = players.Where(p => p.Key != me && !blocked.Contains(p.Key) && p.Value.TryGetValue("updated_at", out object at) && DateTime.Parse((string)at, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind) > since)
						.Select(p => (object)new Dictionary<string, object> { { "m_id", p.Key }, { "name", NameOf(p.Key) }, { "avatar", p.Value.TryGetValue("profile_avatar_id", out object a) ? a : 0 } }).ToList();
					return new Dictionary<string, object> { { "members", online }, { "count", online.Count } };
				case "blocked":
					if (method != "POST" || who == me) break;
					if (delete) blocked.Remove(who); else blocked.Add(who);
					return new Dictionary<string, object> { { "profile", Profile(me, me) } };
			}
			status = 404;
			return new Dictionary<string, object> { { "error", "no social route" } };
		}

		// The records of the players that a player's donors and wall name by id only, which the client caches to show their names.
		List<object> Named(string who)
		{
			return (donated.TryGetValue(who, out Dictionary<string, decimal> by) ? by.Keys : Enumerable.Empty<string>()).Union(List(walls, who).Select(w => (string)w["poster"])).Select(m => (object)new Dictionary<string, object> { { "m_id", m }, { "name", NameOf(m) }, { "avatar", players.TryGetValue(m, out var r) && r.TryGetValue("profile_avatar_id", out object a) ? a : 0 } }).ToList();
		}

		Dictionary<string, object> Profile(string who, string me)
		{
			Dictionary<string, object> p = players[who];
			Dictionary<string, object> profile = new Dictionary<string, object>
			{
				{ "m_id", who }, { "name", NameOf(who) }, { "me", who == me }, { "avatar", p.TryGetValue("profile_avatar_id", out object a) ? a : 0 }, { "level", p.TryGetValue("level", out object l) ? l : 1 },
				{ "experience", p.TryGetValue("experience_bind", out object x) ? x : "0" }, { "location", p.TryGetValue("profile_location", out object loc) ? loc : "" },
				{ "wall_posts", List(walls, who).Select(w => (object)new Dictionary<string, object>(w)).ToList() },
				{ "blocked", (blocks.TryGetValue(who, out HashSet<string> b) ? b : new HashSet<string>()).Select(m => (object)new Dictionary<string, object> { { "m_id", m }, { "name", NameOf(m) } }).ToList() },
				{ "friends", new List<object>() }, { "followers", new List<object>() }, { "following", new List<object>() }
			};
			AddDonors(profile, who);
			profile["members"] = Named(who);
			// The player's own profile hands over what was given since, once.
			if (who == me && uncollected.TryGetValue(me, out Dictionary<string, decimal> waiting))
			{
				profile["uncollected_donations"] = waiting.Select(e => (object)new Dictionary<string, object> { { "donor", e.Key }, { "uncollected", e.Value } }).ToList();
				waiting.Clear();
			}
			return profile;
		}

		// A player without a club is placed in the first club with room, or a new club is made for them.
		object MyClub(string me)
		{
			Club club = ClubOf(me);
			if (club == null)
			{
				club = clubs.FirstOrDefault(c => c.members.Count < ClubSize);
				if (club == null) clubs.Add(club = new Club { id = "club-" + (clubs.Count + 1), name = NameOf(me) + "'s Club" });
				club.members.Add(me);
			}
			DateTime now = DateTime.UtcNow;
			Dictionary<string, object> reply = new Dictionary<string, object> { { "club", ClubData(club, me) }, { "rewards", 0 }, { "seconds_left", (int)(now.Date.AddDays(1) - now).TotalSeconds },
				{ "previous_rank", RankedPrevious().IndexOf(club) + 1 } };
			Club opponent = clubs.FirstOrDefault(c => c.id == club.opponent || c.opponent == club.id);
			if (opponent != null)
				reply["challenge"] = new Dictionary<string, object> { { "type", Challenge(club, opponent) }, { "my_club", ChallengeSide(club, me, Challenge(club, opponent)) }, { "other_club", ChallengeSide(opponent, me, Challenge(club, opponent)) } };
			return reply;
		}

		// The challenge's type is set on the club that challenges.
		static string Challenge(Club club, Club opponent)
		{
			return club.opponent == opponent.id ? club.challenge : opponent.challenge;
		}

		Dictionary<string, object> ChallengeSide(Club club, string me, string type)
		{
			Dictionary<string, decimal> counted = type == "club_points" ? club.points : club.wins;
			return new Dictionary<string, object> { { "public_id", club.id }, { "name", club.name }, { "score", counted.Values.Sum() }, { "leaderboard", ClubData(club, me, counted)["members"] } };
		}

		List<Club> RankedPrevious()
		{
			return clubs.Where(c => c.PreviousScore > 0).OrderByDescending(c => c.PreviousScore).ThenBy(c => c.id, StringComparer.Ordinal).ToList();
		}

		List<Club> Ranked()
		{
			return clubs.OrderByDescending(c => c.Score).ThenBy(c => c.id, StringComparer.Ordinal).ToList();
		}

		Dictionary<string, object> ClubData(Club club, string me, Dictionary<string, decimal> counted = null)
		{
			counted = counted ?? club.points;
			List<object> members = club.members.OrderByDescending(m => counted.TryGetValue(m, out decimal p) ? p : 0).Select(m => (object)new Dictionary<string, object>
			{
				{ "m_id", m }, { "name", NameOf(m) }, { "me", m == me }, { "contribution", (counted.TryGetValue(m, out decimal p) ? p : 0).ToString(CultureInfo.InvariantCulture) },
				{ "previous_contribution", club.previous.TryGetValue(m, out decimal q) ? q : 0 }, { "avatar", players.TryGetValue(m, out var r) && r.TryGetValue("profile_avatar_id", out object a) ? a : 0 },
				// The member's place among the club's givers of the last club day (0 when the member gave nothing).
				{ "previous_rank", q > 0 ? club.previous.Count(e => e.Value > q && club.members.Contains(e.Key)) + 1 : 0 }
			}).ToList();
			return new Dictionary<string, object>
			{
				{ "public_id", club.id }, { "name", club.name }, { "score", club.Score }, { "previous_score", club.PreviousScore }, { "leaderboard_rank", Ranked().IndexOf(club) + 1 },
				{ "vacancies", ClubSize - club.members.Count }, { "members", members }, { "club_posts", club.posts.Select(x => (object)new Dictionary<string, object>(x)).ToList() }
			};
		}
	}
}
