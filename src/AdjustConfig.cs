using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The per-game Adjust settings asset: the event token each tracked event is sent under.
/// </summary>
public class AdjustConfig : ScriptableObject
{
	[Serializable]
	public class EventToken
	{
		public string eventName;
		public string token;
	}

	public List<EventToken> eventTokens = new List<EventToken>();

	/// <summary>
	/// Gives the tracker the token of each event listed here.
	/// </summary>
	public void LinkTokens(AdjustTracking tracking)
	{
		foreach (EventToken entry in eventTokens)
		{
			tracking.SetEventToken(entry.eventName, entry.token);
		}
	}
}
