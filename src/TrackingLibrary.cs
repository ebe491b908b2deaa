using System.Collections.Generic;

/// <summary>
/// App.Tracker: hands every tracked event, with the super properties added, to each registered
/// tracker, and passes identity, people properties, flushes and cache clears on to them all.
/// </summary>
public class TrackingLibrary
{
	private readonly List<Tracker> trackers = new List<Tracker>();
	private readonly Dictionary<string, object> superProperties = new Dictionary<string, object>();
	private string userId;

	public List<Tracker> Trackers
	{
		get { return trackers; }
	}

	public void addTracker(Tracker tracker)
	{
		if (tracker == null || trackers.Contains(tracker))
		{
			return;
		}
		trackers.Add(tracker);
		if (userId != null)
		{
			tracker.identify(userId);
		}
	}

	public void identify(string id)
	{
		userId = id;
		foreach (Tracker tracker in trackers)
		{
			tracker.identify(id);
		}
	}

	public void track(string eventName)
	{
		track(eventName, new Dictionary<string, object>(), true);
	}

	public void track(string eventName, string key, object value)
	{
		track(eventName, new Dictionary<string, object> { { key, value } }, true);
	}

	/// <summary>
	/// Tracks the event; when flushNow is set, the trackers flush at once.
	/// </summary>
	public void track(string eventName, Dictionary<string, object> properties, bool flushNow = true)
	{
		Dictionary<string, object> all = new Dictionary<string, object>(superProperties);
		if (properties != null)
		{
			foreach (KeyValuePair<string, object> p in properties)
			{
				all[p.Key] = p.Value;
			}
		}
		foreach (Tracker tracker in trackers)
		{
			tracker.Track(eventName, all);
		}
		if (flushNow)
		{
			flush();
		}
	}

	/// <summary>
	/// A property sent with every later event.
	/// </summary>
	public void superProperty(string key, string value)
	{
		superProperties[key] = value;
	}

	/// <summary>
	/// A property of the player, kept by each tracker.
	/// </summary>
	public void peopleProperty(string key, string value)
	{
		foreach (Tracker tracker in trackers)
		{
			tracker.peopleProperty(key, value);
		}
	}

	public void flush()
	{
		foreach (Tracker tracker in trackers)
		{
			tracker.flush();
		}
	}

	public void clearCache()
	{
		foreach (Tracker tracker in trackers)
		{
			tracker.clearCache();
		}
	}
}
