// The server stand-in's tournaments: GET /api/byoc_tournaments answers with the BYOC tournament definitions the server keeps
// (TournamentDefinitions: the Classic schedule below unless a test changes it, or "byoc_tournaments" in the server content file
// read at start), each one positional list: name, seconds, start offset in minutes, machines, prize, bots low/high, bot play rate,
// drop-out chance, new-bot rate, new bots low/high/range, bot profile weights, baseline bet.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace GameServer
{
	public partial class Server
	{
		const string ClassicTournaments = "[[\"Reel Masters Tournament\",1200,0,[\"ReelsOne\",\"Stacked\",\"BlazingSevens\"],5000,15,30,5,1,25,1,2,3,[25,25,25,10,5,10],2500],"
			+ "[\"High Stakes Tournament\",1800,0,[\"FiveStar\",\"Knight\",\"Pyramid\"],15000,25,45,5,1,25,1,4,4,[25,25,25,10,5,10],2500]]";
		bool tournamentsLoaded;

		object ByocTournaments(string method, ref int status)
		{
			if (method != "GET")
			{
				status = 405;
				return new Dictionary<string, object> { { "error", "byoc_tournaments is read-only" } };
			}
			if (!tournamentsLoaded)
			{
				tournamentsLoaded = true;
				if (TournamentDefinitions.Count == 0) TournamentDefinitions.AddRange(TournamentsFromContent() ?? (List<object>)Plain(JsonDocument.Parse(ClassicTournaments).RootElement));
			}
			return new Dictionary<string, object> { { "success", TournamentDefinitions.Count > 0 }, { "tournaments", TournamentDefinitions } };
		}

		// The "byoc_tournaments" list of the server content file (see ServerContent.cs), if it has one.
		List<object> TournamentsFromContent()
		{
			return content != null && content.TryGetValue("byoc_tournaments", out object t) ? t as List<object> : null;
		}
	}
}
