using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using MiniJSON;
using UnityEngine;

/// <summary>
/// The client of the game's own server. Requests are JSON over HTTP to the address in the setting
/// GAME_SERVER_URL, sent off the main thread; each reply (or null on failure) is queued and handed
/// to its callback on the main thread when DispatchCallbacks runs (App.Update). Reachable tells
/// whether the last request reached the server.
/// </summary>
public class ApiRequester
{
	public const string DefaultServerUrl = "http://127.0.0.1:5080";

	private static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
	private static readonly ConcurrentQueue<Action> replies = new ConcurrentQueue<Action>();

	private readonly string baseUrl;
	private readonly bool logTraffic;
	private volatile bool reachable;

	public ApiRequester(string baseUrl, bool logTraffic)
	{
		this.baseUrl = baseUrl.TrimEnd('/');
		this.logTraffic = logTraffic;
	}

	/// <summary>
	/// The server's address: the setting GAME_SERVER_URL, or the local stand-in's default address.
	/// </summary>
	public static string ServerUrl()
	{
		string url = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
		return string.IsNullOrEmpty(url) ? DefaultServerUrl : url;
	}

	public bool Reachable()
	{
		return reachable;
	}

	/// <summary>
	/// GET path. With sendPlayerId the player's id rides along as player_id; with retry a failed
	/// request is tried once more.
	/// </summary>
	public void DoGet(string path, Action<string, Dictionary<string, object>> callback, bool sendPlayerId = true, bool retry = true)
	{
		if (sendPlayerId && App.Player != null && !string.IsNullOrEmpty(App.Player.id) && App.Player.id.Trim().Length > 0)
		{
			path += (path.Contains("?") ? "&" : "?") + "player_id=" + Uri.EscapeDataString(App.Player.id);
		}
		Send(HttpMethod.Get, path, null, callback, retry ? 2 : 1);
	}

	public void DoPost(string path, Dictionary<string, object> body, Action<string, Dictionary<string, object>> callback)
	{
		Send(HttpMethod.Post, path, body, callback, 1);
	}

	public void DoPut(string path, Dictionary<string, object> body, Action<string, Dictionary<string, object>> callback)
	{
		Send(HttpMethod.Put, path, body, callback, 1);
	}

	/// <summary>
	/// Runs, on the calling (main) thread, the callbacks of every reply that has arrived.
	/// </summary>
	public static void DispatchCallbacks()
	{
		Action reply;
		while (replies.TryDequeue(out reply))
		{
			try
			{
				reply();
			}
			catch (Exception e)
			{
				D.LogClientError("ApiRequester: a reply handler failed: " + e);
			}
		}
	}

	private void Send(HttpMethod method, string path, Dictionary<string, object> body, Action<string, Dictionary<string, object>> callback, int attempts)
	{
		string url = baseUrl + (path.StartsWith("/") ? path : "/" + path);
		string json = body == null ? null : Json.Serialize(body);
		if (logTraffic)
		{
			Debug.Log("Server " + method + " " + url + (json == null ? string.Empty : " " + json));
		}
		Task request = Task.Run(async () =>
		{
			Dictionary<string, object> result = null;
			for (int attempt = 0; attempt < attempts && result == null; attempt++)
			{
				result = await Request(method, url, json);
			}
			if (callback != null)
			{
				replies.Enqueue(() => callback(path, result));
			}
		});
		// The frame loop waits for the request, so replies arrive at the same frame on any machine.
		Engine.Track(request);
	}

	private async Task<Dictionary<string, object>> Request(HttpMethod method, string url, string json)
	{
		try
		{
			using (HttpRequestMessage request = new HttpRequestMessage(method, url))
			{
				if (json != null)
				{
					request.Content = new StringContent(json, Encoding.UTF8, "application/json");
				}
				using (HttpResponseMessage response = await http.SendAsync(request))
				{
					reachable = true;
					string text = await response.Content.ReadAsStringAsync();
					if (logTraffic)
					{
						Debug.Log("Server " + (int)response.StatusCode + " " + url + " " + text);
					}
					if (!response.IsSuccessStatusCode)
					{
						return null;
					}
					return Json.Deserialize(text) as Dictionary<string, object>;
				}
			}
		}
		catch (Exception e)
		{
			reachable = false;
			if (logTraffic)
			{
				Debug.LogWarning("Server " + url + " unreachable: " + e.Message);
			}
			return null;
		}
	}
}
