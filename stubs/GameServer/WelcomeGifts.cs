// The server stand-in's welcome gifts: the new players a player is offered to send a welcome gift to.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace GameServer
{
	public partial class Server
	{
		// GET /social/new_player_gifts/me: the three players who joined last, other than the asker.
		object NewPlayerGifts(string method, Dictionary<string, object> sent, ref int status)
		{
			string me = Text(sent, "player_id");
			if (method != "GET" || me == null || !players.ContainsKey(me)) { status = 403; return new Dictionary<string, object> { { "error", "unknown player" } }; }
			List<object> members = players.Where(p => p.Key != me)
				.OrderByDescending(p => DateTime.Parse((string)p.Value["created_at"], CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind)).Take(3)
				.Select(p => (object)new Dictionary<string, object> { { "m_id", p.Key }, { "name", NameOf(p.Key) } }).ToList();
			return new Dictionary<string, object> { { "members", members } };
		}
	}
}
