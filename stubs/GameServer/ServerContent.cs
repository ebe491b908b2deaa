// The server stand-in's content: server-side content read at start from a JSON file (the setting GAME_SERVER_CONTENT, or
// Server.json in GAME_DATA_DIR): "knobs" (such as update_prompt and news_flash) sent with every reply, "messages" told once to each player,
// and "subscriptions" {player id: {start, last_collected}} (Unix seconds) the server holds as bought.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace GameServer
{
	public partial class Server
	{
		readonly List<Dictionary<string, object>> broadcasts = new List<Dictionary<string, object>>();
		readonly HashSet<string> told = new HashSet<string>();

		public Server()
		{
			string file = Environment.GetEnvironmentVariable("GAME_SERVER_CONTENT");
			if (string.IsNullOrEmpty(file))
			{
				string data = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
				file = Path.Combine(string.IsNullOrEmpty(data) ? ".gamedata" : data, "Server.json");
			}
			if (File.Exists(file)) LoadContent(File.ReadAllText(file));
		}

		// The server content as last loaded, or null.
		Dictionary<string, object> content;

		public void LoadContent(string json)
		{
			content = Plain(JsonDocument.Parse(json).RootElement) as Dictionary<string, object>;
			if (content == null) return;
			lock (gate)
			{
				if (content.TryGetValue("knobs", out object k) && k is Dictionary<string, object> knobs)
					foreach (KeyValuePair<string, object> knob in knobs) Knobs[knob.Key] = knob.Value;
				if (content.TryGetValue("messages", out object m) && m is List<object> list)
					foreach (object message in list)
						if (message is Dictionary<string, object> d) broadcasts.Add(d);
				if (content.TryGetValue("subscriptions", out object s) && s is Dictionary<string, object> subs)
					foreach (KeyValuePair<string, object> sub in subs) subscriptions[sub.Key] = (Dictionary<string, object>)sub.Value;
			}
		}

		// The messages for every player wait for this one at its first reply.
		void TellBroadcasts(string playerId)
		{
			if (!told.Add(playerId)) return;
			foreach (Dictionary<string, object> b in broadcasts) List(messages, playerId).Add(new Dictionary<string, object>(b));
		}
	}
}
