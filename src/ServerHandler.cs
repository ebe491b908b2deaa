using System;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

/// <summary>
/// Keeps the player in step with the game's server: sends the player's data (a new player is
/// created there first), applies the reply (player fields, awards, messages, stored data and
/// settings), imports progress by support id and link code, and cashes out awards. Every reply,
/// or failure, ends in App.ServerDataUpdated so the game can go on offline.
/// </summary>
public class ServerHandler : DefaultHandler<ServerHandler>
{
	public const string PlayersRoute = "/api/players";

	/// <summary>
	/// Server settings kept as JSON in PlayerPrefs under the same key, where the game reads them.
	/// </summary>
	private static readonly string[] storedSettings = { "economy", "gameplay" };

	/// <summary>
	/// A throttled flush is skipped when one was sent less than this many seconds ago.
	/// </summary>
	private const float ThrottleSeconds = 30f;

	private static readonly List<Award> awards = new List<Award>();
	private readonly List<MessageParams> parsedMessages = new List<MessageParams>();
	private bool flushInFlight;
	private bool flushPending;
	private float lastFlushTime = float.MinValue;

	/// <summary>
	/// Awards the server or the game granted that are not cashed out yet.
	/// </summary>
	public static List<Award> Awards
	{
		get { return awards; }
	}

	/// <summary>
	/// Messages from the server waiting to be shown, oldest first.
	/// </summary>
	public List<MessageParams> ParsedMessages
	{
		get { return parsedMessages; }
	}

	public void PopFirstMessage()
	{
		if (parsedMessages.Count > 0)
		{
			parsedMessages.RemoveAt(0);
		}
	}

	public void AddAward(Award award)
	{
		awards.Add(award);
	}

	/// <summary>
	/// Removes the award and tells the server it has been paid out.
	/// </summary>
	public void CashOutAward(string awardId)
	{
		awards.RemoveAll(a => a.id == awardId);
		if (!HasServerId())
		{
			return;
		}
		App.ApiRequester.DoPut(PlayerRoute() + "/awards/" + Uri.EscapeDataString(awardId), new Dictionary<string, object> { { "cashed_out", true } }, null);
	}

	/// <summary>
	/// Sends the player's data to the server. A throttled flush sent soon after the previous one is
	/// skipped; a flush asked for while one is in flight is sent when that one returns.
	/// </summary>
	public void RequestDataFlush(bool throttled = true)
	{
		if (App.Player == null || App.ApiRequester == null)
		{
			return;
		}
		if (throttled && Time.realtimeSinceStartup - lastFlushTime < ThrottleSeconds)
		{
			return;
		}
		if (flushInFlight)
		{
			flushPending = true;
			return;
		}
		flushInFlight = true;
		lastFlushTime = Time.realtimeSinceStartup;
		App.Player.SaveState();

		Dictionary<string, object> body = new Dictionary<string, object>();
		body.Add("player", App.Player.Encode());
		body.Add("device", App.Player.GetDeviceProperties());
		if (HasServerId())
		{
			App.ApiRequester.DoPut(PlayerRoute(), body, OnPlayerUpdated);
		}
		else
		{
			App.ApiRequester.DoPost(PlayersRoute, body, OnPlayerUpdated);
		}
	}

	/// <summary>
	/// Asks the server for the progress saved under a support id and link code; on success the
	/// server's data replaces the local player's.
	/// </summary>
	public void importProgress(string supportId, string linkCode)
	{
		Dictionary<string, object> body = new Dictionary<string, object>();
		body.Add("support", supportId);
		body.Add("link_code", linkCode);
		body.Add("device", App.Player.GetDeviceProperties());
		App.ApiRequester.DoPost(PlayersRoute + "/import", body, OnProgressImported);
	}

	private void OnPlayerUpdated(string method, Dictionary<string, object> response)
	{
		flushInFlight = false;
		if (response == null)
		{
			NotificationCenter.DefaultCenter.PostNotification(this, "OnServerFailed");
		}
		else
		{
			ApplyResponse(response);
		}
		App.ServerDataUpdated();
		if (flushPending)
		{
			flushPending = false;
			RequestDataFlush(false);
		}
	}

	private void OnProgressImported(string method, Dictionary<string, object> response)
	{
		object record = null;
		IDictionary player = response != null && response.TryGetValue("player", out record) ? record as IDictionary : null;
		if (player == null || player["id"] == null)
		{
			NotificationCenter.DefaultCenter.PostNotification(this, "OnServerImportFailed");
			return;
		}
		// The imported record belongs to another id: it replaces the local one before the update.
		App.Player.id = player["id"].ToString();
		ApplyResponse(response);
		NotificationCenter.DefaultCenter.PostNotification(this, "OnServerImportResponded");
		App.ServerDataUpdated();
	}

	private void ApplyResponse(Dictionary<string, object> response)
	{
		IDictionary player = response.ContainsKey("player") ? response["player"] as IDictionary : null;
		if (player != null)
		{
			App.Player.UpdateData(player);
		}

		IList serverAwards = response.ContainsKey("awards") ? response["awards"] as IList : null;
		if (serverAwards != null)
		{
			foreach (object entry in serverAwards)
			{
				IDictionary a = entry as IDictionary;
				if (a == null || a["id"] == null || awards.Exists(x => x.id == a["id"].ToString()))
				{
					continue;
				}
				Award award = new Award();
				award.id = a["id"].ToString();
				award.kind = a["kind"] == null ? string.Empty : a["kind"].ToString();
				award.amount = a["amount"] == null ? 0 : Convert.ToDecimal(a["amount"]);
				awards.Add(award);
			}
		}

		IList messages = response.ContainsKey("messages") ? response["messages"] as IList : null;
		if (messages != null)
		{
			foreach (object entry in messages)
			{
				IDictionary m = entry as IDictionary;
				if (m == null || m["message"] == null)
				{
					continue;
				}
				PromptType prompt = PromptType.OK;
				if (m["prompt"] != null)
				{
					Enum.TryParse(m["prompt"].ToString(), true, out prompt);
				}
				bool localize = m["localize"] != null && Convert.ToBoolean(m["localize"]);
				parsedMessages.Add(new MessageParams(m["message"].ToString(), prompt, localize));
			}
		}

		IDictionary data = response.ContainsKey("data") ? response["data"] as IDictionary : null;
		if (data != null)
		{
			foreach (DictionaryEntry entry in data)
			{
				IDictionary value = entry.Value as IDictionary;
				if (value != null)
				{
					App.Storage.setData(entry.Key.ToString(), value);
				}
			}
		}

		foreach (string key in storedSettings)
		{
			if (response.ContainsKey(key) && response[key] != null)
			{
				PlayerPrefs.SetString(key, Json.Serialize(response[key]));
			}
		}
		PlayerPrefs.Save();
	}

	private static bool HasServerId()
	{
		return App.Player != null && !string.IsNullOrEmpty(App.Player.id) && App.Player.id.Trim().Length > 0;
	}

	private static string PlayerRoute()
	{
		return PlayersRoute + "/" + Uri.EscapeDataString(App.Player.id);
	}
}
