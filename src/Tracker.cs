using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// One analytics destination. It accepts only the events added to it (by name, or by pattern),
/// counts them, and records each accepted event with its properties; a flush prints and delivers
/// them nowhere, since there is no analytics service here.
/// </summary>
public abstract class Tracker
{
	private readonly Dictionary<string, string> events = new Dictionary<string, string>();
	private readonly List<KeyValuePair<Regex, string>> patterns = new List<KeyValuePair<Regex, string>>();
	private readonly Dictionary<string, int> eventCounter = new Dictionary<string, int>();
	private readonly List<string> queued = new List<string>();
	protected readonly Dictionary<string, string> userProperties = new Dictionary<string, string>();
	protected string userId;

	/// <summary>
	/// How many times each accepted event was tracked.
	/// </summary>
	public Dictionary<string, int> EventCounter
	{
		get { return eventCounter; }
	}

	/// <summary>
	/// Accepts the event; with a value key, that property is the event's value.
	/// </summary>
	public void AddEvent(string eventName, string valueKey = null)
	{
		events[eventName] = valueKey;
		if (!eventCounter.ContainsKey(eventName))
		{
			eventCounter[eventName] = 0;
		}
	}

	/// <summary>
	/// Accepts every event whose name matches the pattern.
	/// </summary>
	public void AddEvent(Regex pattern, string valueKey)
	{
		patterns.Add(new KeyValuePair<Regex, string>(pattern, valueKey));
	}

	public void ClearCounters()
	{
		foreach (string key in new List<string>(eventCounter.Keys))
		{
			eventCounter[key] = 0;
		}
	}

	public bool Accepts(string eventName, out string valueKey)
	{
		if (events.TryGetValue(eventName, out valueKey))
		{
			return true;
		}
		foreach (KeyValuePair<Regex, string> pattern in patterns)
		{
			if (pattern.Key.IsMatch(eventName))
			{
				valueKey = pattern.Value;
				return true;
			}
		}
		valueKey = null;
		return false;
	}

	/// <summary>
	/// Records the event when this tracker accepts it.
	/// </summary>
	public void Track(string eventName, Dictionary<string, object> properties)
	{
		string valueKey;
		if (!Accepts(eventName, out valueKey))
		{
			return;
		}
		int count;
		eventCounter.TryGetValue(eventName, out count);
		eventCounter[eventName] = count + 1;
		object value = null;
		if (valueKey != null && properties != null)
		{
			properties.TryGetValue(valueKey, out value);
		}
		OnTracked(eventName, properties, value);

		StringBuilder sb = new StringBuilder(GetType().Name).Append(": ").Append(eventName);
		if (properties != null && properties.Count > 0)
		{
			sb.Append(' ').Append(MiniJSON.Json.Serialize(properties));
		}
		queued.Add(sb.ToString());
	}

	/// <summary>
	/// Lets a tracker keep what it needs of an accepted event; value is the value-key property.
	/// </summary>
	protected virtual void OnTracked(string eventName, Dictionary<string, object> properties, object value)
	{
	}

	public virtual void identify(string id)
	{
		userId = id;
	}

	public virtual void peopleProperty(string key, string value)
	{
		userProperties[key] = value;
	}

	/// <summary>
	/// Prints the recorded events.
	/// </summary>
	public void flush()
	{
		foreach (string line in queued)
		{
			Debug.Log("Analytics " + line);
		}
		queued.Clear();
	}

	/// <summary>
	/// Drops the events not flushed yet.
	/// </summary>
	public void clearCache()
	{
		queued.Clear();
	}
}
