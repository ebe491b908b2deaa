// Stand-in for the game's server: a small HTTP server on 127.0.0.1 that keeps its state in memory and answers from what the client sent.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;

namespace GameServer
{
	public partial class Server
	{
		readonly object gate = new object();
		readonly Dictionary<string, Dictionary<string, object>> players = new Dictionary<string, Dictionary<string, object>>();
		readonly Dictionary<string, List<Dictionary<string, object>>> awards = new Dictionary<string, List<Dictionary<string, object>>>();
		readonly Dictionary<string, List<Dictionary<string, object>>> messages = new Dictionary<string, List<Dictionary<string, object>>>();
		readonly Dictionary<string, Dictionary<string, object>> subscriptions = new Dictionary<string, Dictionary<string, object>>();
		readonly Random random = new Random();
		HttpListener listener;
		Thread loop;
		int nextPlayer = 1;

		// Server-side settings and content; empty unless a test puts something there.
		public readonly Dictionary<string, object> Knobs = new Dictionary<string, object>();
		public readonly List<object> TournamentDefinitions = new List<object>();
		// Store receipt tokens the server accepts for a subscription; none unless a test adds one.
		public readonly HashSet<string> ValidStoreTokens = new HashSet<string>();
		// Every request received, as "METHOD /path".
		public readonly List<string> Requests = new List<string>();

		public int Port { get; private set; }
		public string Url { get { return "http://127.0.0.1:" + Port; } }

		public void Start(int port)
		{
			Port = port;
			listener = new HttpListener();
			listener.Prefixes.Add(Url + "/");
			listener.Start();
			loop = new Thread(Serve) { IsBackground = true, Name = "GameServer" };
			loop.Start();
		}

		public void Stop()
		{
			if (listener == null) return;
			listener.Stop();
			listener.Close();
			listener = null;
		}

		void Serve()
		{
			while (listener != null && listener.IsListening)
			{
				HttpListenerContext context;
				try { context = listener.GetContext(); }
				catch (Exception) { return; }
				ThreadPool.QueueUserWorkItem(_ => Answer(context));
			}
		}

		void Answer(HttpListenerContext context)
		{
			int status = 200;
			object reply;
			try
			{
				string body;
				using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
				Dictionary<string, object> sent = string.IsNullOrWhiteSpace(body) ? new Dictionary<string, object>() : Plain(JsonDocument.Parse(body).RootElement) as Dictionary<string, object>;
				if (sent != null) foreach (string key in context.Request.QueryString.AllKeys) if (key != null && !sent.ContainsKey(key)) sent[key] = context.Request.QueryString[key];
				string method = context.Request.HttpMethod;
				string[] path = context.Request.Url.AbsolutePath.Trim('/').Split('/').Select(Uri.UnescapeDataString).ToArray();
				lock (gate)
				{
					Requests.Add(method + " " + context.Request.Url.AbsolutePath);
					reply = Route(method, path, sent ?? new Dictionary<string, object>(), ref status);
				}
			}
			catch (Exception e)
			{
				status = 400;
				reply = new Dictionary<string, object> { { "error", e.Message } };
			}
			byte[] bytes = Encoding.UTF8.GetBytes(JsonSerializer.Serialize(reply));
			context.Response.StatusCode = status;
			context.Response.ContentType = "application/json";
			context.Response.ContentLength64 = bytes.Length;
			context.Response.OutputStream.Write(bytes, 0, bytes.Length);
			context.Response.Close();
		}

		object Route(string method, string[] path, Dictionary<string, object> sent, ref int status)
		{
			if (path.Length == 3 && path[0] == "social" && path[1] == "new_player_gifts") return NewPlayerGifts(method, sent, ref status);
			if (path.Length >= 3 && path[0] == "social") return Social(method, path, sent, ref status);
			if (path.Length >= 2 && path[0] == "api")
			{
				switch (path[1])
				{
					case "players":
						if (method == "POST" && path.Length == 2) return UpdatePlayer(NewPlayerId(), sent);
						if (method == "POST" && path.Length == 3 && path[2] == "import") return Import(sent, ref status);
						if (method == "PUT" && path.Length == 3) return UpdatePlayer(path[2], sent);
						if (method == "PUT" && path.Length == 5 && path[3] == "awards") return CashOut(path[2], path[4]);
						break;
					case "byoc_tournaments":
						return ByocTournaments(method, ref status);
					case "clubs":
						return Clubs(method, path, sent, ref status);
					case "content":
						return Content(method, path, ref status);
					case "subscriptions":
						if (method == "POST" && path.Length == 2) return ValidateSubscription(sent);
						if (method == "PUT" && path.Length == 3) return CollectSubscription(path[2], sent);
						break;
				}
			}
			status = 404;
			return new Dictionary<string, object> { { "error", "no route " + method + " /" + string.Join("/", path) } };
		}

		// Merges the player fields sent into the stored record (made when new) and returns it with what waits for the player.
		object UpdatePlayer(string id, Dictionary<string, object> sent)
		{
			if (!players.TryGetValue(id, out Dictionary<string, object> record))
			{
				record = new Dictionary<string, object> { { "id", id }, { "support", SupportId() }, { "link_code", random.Next(100000, 1000000).ToString() }, { "created_at", DateTime.UtcNow.ToString("o") } };
				players[id] = record;
			}
			if (sent.TryGetValue("player", out object fields) && fields is Dictionary<string, object> values)
				foreach (KeyValuePair<string, object> field in values)
					if (field.Key != "id" && field.Key != "support" && field.Key != "link_code")
						record[field.Key] = field.Value;
			if (sent.TryGetValue("device", out object device)) record["device"] = device;
			record["updated_at"] = DateTime.UtcNow.ToString("o");
			return Reply(id, new Dictionary<string, object>(record));
		}

		object Import(Dictionary<string, object> sent, ref int status)
		{
			string support = sent.TryGetValue("support", out object s) ? s as string : null;
			string link = sent.TryGetValue("link_code", out object l) ? l as string : null;
			Dictionary<string, object> record = players.Values.FirstOrDefault(p => (p["support"] as string) == support && (p["link_code"] as string) == link);
			if (record == null)
			{
				status = 404;
				return new Dictionary<string, object> { { "error", "no player with this support id and link code" } };
			}
			Dictionary<string, object> copy = new Dictionary<string, object>(record) { ["override_user_data"] = true };
			return Reply((string)record["id"], copy);
		}

		object CashOut(string playerId, string awardId)
		{
			int removed = List(awards, playerId).RemoveAll(a => (string)a["id"] == awardId);
			return new Dictionary<string, object> { { "success", removed > 0 } };
		}

		object ValidateSubscription(Dictionary<string, object> sent)
		{
			string playerId = sent.TryGetValue("user_public_id", out object p) ? p as string : null;
			string token = sent.TryGetValue("token", out object t) ? t as string : null;
			if (playerId == null || token == null || !ValidStoreTokens.Contains(token))
				return new Dictionary<string, object> { { "validated", false } };
			long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
			Dictionary<string, object> subscription = new Dictionary<string, object> { { "user_subscription_id", "sub-" + playerId }, { "start", now }, { "last_collected", now } };
			subscriptions[playerId] = subscription;
			return new Dictionary<string, object> { { "validated", true }, { "subscription", subscription } };
		}

		// A collect is due a week after the last one, or at once when the client asks with force_valid (the signup's first week).
		object CollectSubscription(string playerId, Dictionary<string, object> sent)
		{
			if (!subscriptions.TryGetValue(playerId, out Dictionary<string, object> subscription))
				return new Dictionary<string, object> { { "success", false } };
			long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
			bool collected = sent.ContainsKey("force_valid") || now - Convert.ToInt64(subscription["last_collected"]) >= 7 * 86400;
			if (collected) subscription["last_collected"] = now;
			return new Dictionary<string, object> { { "success", true }, { "expired", false }, { "collected", collected }, { "subscription", subscription } };
		}

		Dictionary<string, object> Reply(string id, Dictionary<string, object> player)
		{
			TellBroadcasts(id);
			Dictionary<string, object> reply = new Dictionary<string, object>
			{
				{ "player", player },
				{ "awards", List(awards, id).ToList() },
				{ "messages", List(messages, id).ToList() },
			};
			List(messages, id).Clear();
			if (Knobs.Count > 0) reply["data"] = new Dictionary<string, object> { { "knobs", Knobs } };
			return reply;
		}

		string NewPlayerId() { return "player-" + nextPlayer++; }

		string SupportId() { return string.Format("{0:0000}-{1:0000}-{2:0000}", random.Next(10000), random.Next(10000), random.Next(10000)); }

		static List<Dictionary<string, object>> List(Dictionary<string, List<Dictionary<string, object>>> lists, string id)
		{
			if (!lists.TryGetValue(id, out List<Dictionary<string, object>> list)) lists[id] = list = new List<Dictionary<string, object>>();
			return list;
		}

		static object Plain(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object: return e.EnumerateObject().ToDictionary(p => p.Name, p => Plain(p.Value));
				case JsonValueKind.Array: return e.EnumerateArray().Select(Plain).ToList();
				case JsonValueKind.String: return e.GetString();
				case JsonValueKind.Number: return e.TryGetInt64(out long l) ? (object)l : e.GetDouble();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				default: return null;
			}
		}
	}
}
