// Holds the limited-time game events: reads their definitions from Resources/Data/GameEvents (JSON), keeps each player's progress in PlayerPrefs, and answers which events are running.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using MiniJSON;
using UnityEngine;

public class GameEventsManager : MonoSingleton<GameEventsManager>
{
	public const string DEFINITIONS_RESOURCE = "Data/GameEvents";
	/// <summary>
	/// The saved state has one entry per event type, for example "game_event_BigWins".
	/// </summary>
	private const string PREFS_KEY = "game_event_";

	/// <summary>
	/// Every parsed event, including those whose end time has passed. getActiveEvents filters them.
	/// </summary>
	private readonly List<GameEvent> events = new List<GameEvent>();

	void Start()
	{
		LoadEvents();
		// Posted after LoadEvents, so listeners that ask for active events see the loaded list.
		NotificationCenter.DefaultCenter.PostNotification(this, "OnEventsLoaded");
	}

	/// <summary>Tells the new scene's listeners (the lobby's promo) which events run; this object outlives scene loads.</summary>
	void OnLevelWasLoaded(int level)
	{
		NotificationCenter.DefaultCenter.PostNotification(this, "OnEventsLoaded");
	}

	/// <summary>Events whose end time has not passed.</summary>
	public List<GameEvent> getActiveEvents()
	{
		// The time is read once, so every event is compared against the same instant.
		DateTime now = DateTimeCheat.Now;
		return events.Where(e => e.timeEnd > now).ToList();
	}

	/// <summary>The running event of that type, or null.</summary>
	public GameEvent getEvent(GameEvent.Type type)
	{
		// When several running events share a type, the first one in definition order wins.
		return getActiveEvents().FirstOrDefault(e => e.type == type);
	}

	/// <summary>Saves every event's currencies, tickets and tiers.</summary>
	public void storeData()
	{
		foreach (GameEvent ge in events)
		{
			Dictionary<string, object> state = new Dictionary<string, object>();
			// Round-trip format, so Restore can match the saved run against the current
			// definition's end time.
			state["timeEnd"] = ge.timeEnd.ToString("o", CultureInfo.InvariantCulture);
			// Decimals are stored as invariant-culture strings, so the saved text does not depend
			// on the device's culture. Number and Numbers convert them back.
			state["tickets"] = ge.hardCurrencyAmount.ToString(CultureInfo.InvariantCulture);
			Dictionary<string, object> currencies = new Dictionary<string, object>();
			foreach (KeyValuePair<string, decimal> c in ge.softCurrencies)
			{
				currencies[c.Key] = c.Value.ToString(CultureInfo.InvariantCulture);
			}
			state["currencies"] = currencies;
			// Tier states are saved as completion names in reward order. Restore applies them by
			// index.
			state["tiers"] = ge.rewards.Select(r => (object)r.completion.ToString()).ToList();
			PlayerPrefs.SetString(PREFS_KEY + ge.type, Json.Serialize(state));
		}
	}

	private void LoadEvents()
	{
		// Clearing first keeps a repeated load from duplicating events.
		events.Clear();
		TextAsset definitions = Resources.Load(DEFINITIONS_RESOURCE) as TextAsset;
		if (definitions == null || string.IsNullOrEmpty(definitions.text))
		{
			return;
		}
		// The resource must be a JSON array of event objects. Anything else leaves no events.
		List<object> list = Json.Deserialize(definitions.text) as List<object>;
		if (list == null)
		{
			return;
		}
		foreach (object item in list)
		{
			Dictionary<string, object> data = item as Dictionary<string, object>;
			if (data == null)
			{
				continue;
			}
			GameEvent ge = Parse(data);
			// Parse has already reset the event to its starting state. Restore then overlays saved
			// progress when that progress belongs to this run.
			Restore(ge);
			events.Add(ge);
		}
	}

	private static decimal Number(Dictionary<string, object> data, string key, decimal fallback = 0)
	{
		object value;
		// A missing key or a JSON null gives the fallback. For example, a definition without
		// "restartCost" costs 1 ticket.
		if (data == null || !data.TryGetValue(key, out value) || value == null)
		{
			return fallback;
		}
		// Accepts both numbers from the JSON parser and the numeric strings that storeData writes.
		return Convert.ToDecimal(value, CultureInfo.InvariantCulture);
	}

	private static Dictionary<string, decimal> Numbers(object value)
	{
		Dictionary<string, decimal> result = new Dictionary<string, decimal>();
		Dictionary<string, object> data = value as Dictionary<string, object>;
		if (data != null)
		{
			foreach (KeyValuePair<string, object> pair in data)
			{
				result[pair.Key] = Convert.ToDecimal(pair.Value, CultureInfo.InvariantCulture);
			}
		}
		return result;
	}

	private static GameEvent Parse(Dictionary<string, object> data)
	{
		GameEvent ge = new GameEvent();
		// "type" and "timeEnd" are required. A missing key, or a type name outside the enum,
		// throws.
		ge.type = (GameEvent.Type)Enum.Parse(typeof(GameEvent.Type), data["type"].ToString());
		// An end time written without an offset is taken as local time.
		ge.timeEnd = DateTime.Parse(data["timeEnd"].ToString(), CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal);
		ge.restartCost = Number(data, "restartCost", 1);
		ge.betFactor = Number(data, "betFactor", 1);
		ge.hardCurrencyAmount = Number(data, "tickets");
		ge.startingCurrencies = data.ContainsKey("startingCurrencies") ? Numbers(data["startingCurrencies"]) : new Dictionary<string, decimal>();
		ge.hardsoftExchange = data.ContainsKey("hardsoftExchange") ? Numbers(data["hardsoftExchange"]) : new Dictionary<string, decimal>();
		List<object> rewards = data.ContainsKey("rewards") ? data["rewards"] as List<object> : null;
		if (rewards != null)
		{
			foreach (object r in rewards)
			{
				Dictionary<string, object> rd = r as Dictionary<string, object>;
				if (rd == null)
				{
					continue;
				}
				GameEventReward reward = new GameEventReward();
				reward.name = rd["name"].ToString();
				reward.amount = Number(rd, "amount");
				reward.softCurrencyTarget = Number(rd, "target");
				reward.extraParam = Number(rd, "extraParam");
				List<object> winners = rd.ContainsKey("winners") ? rd["winners"] as List<object> : null;
				List<object> avatars = rd.ContainsKey("avatars") ? rd["avatars"] as List<object> : null;
				// Avatars pair with winners by index. A winner without an avatar gets 0, and extra
				// avatars are ignored.
				for (int i = 0; winners != null && i < winners.Count; i++)
				{
					reward.winners.Add(winners[i].ToString());
					reward.avatars.Add(avatars != null && i < avatars.Count ? Convert.ToDecimal(avatars[i], CultureInfo.InvariantCulture) : 0);
				}
				ge.rewards.Add(reward);
			}
		}
		// Starting currencies are copied in and the tiers are opened. In a big-wins event every
		// tier is open; otherwise only the first is.
		ge.Reset();
		return ge;
	}

	/// <summary>Takes back saved progress unless it belongs to an earlier run of the event.</summary>
	private static void Restore(GameEvent ge)
	{
		string saved = PlayerPrefs.GetString(PREFS_KEY + ge.type, string.Empty);
		Dictionary<string, object> state = string.IsNullOrEmpty(saved) ? null : Json.Deserialize(saved) as Dictionary<string, object>;
		if (state == null || !state.ContainsKey("timeEnd"))
		{
			return;
		}
		DateTime savedEnd = DateTime.Parse(state["timeEnd"].ToString(), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
		// A different end time means a new run of the event, so the old progress is dropped.
		if (savedEnd != ge.timeEnd)
		{
			return;
		}
		// The defined ticket amount stays when none was saved.
		ge.hardCurrencyAmount = Number(state, "tickets", ge.hardCurrencyAmount);
		if (state.ContainsKey("currencies"))
		{
			// Saved currencies replace the starting ones as a whole.
			ge.softCurrencies = Numbers(state["currencies"]);
		}
		List<object> tiers = state.ContainsKey("tiers") ? state["tiers"] as List<object> : null;
		// Only as many tiers as both lists hold are applied. Any tier beyond that keeps its state
		// from Reset.
		for (int i = 0; tiers != null && i < tiers.Count && i < ge.rewards.Count; i++)
		{
			ge.rewards[i].completion = (GameEventReward.Completion)Enum.Parse(typeof(GameEventReward.Completion), tiers[i].ToString());
		}
	}
}
