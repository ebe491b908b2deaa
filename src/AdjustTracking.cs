using System.Collections.Generic;

/// <summary>
/// The Adjust attribution destination: set up with the app token; each accepted event is sent
/// under the event token AdjustConfig links to it.
/// </summary>
public class AdjustTracking : Tracker
{
	private readonly string appToken;
	private readonly Dictionary<string, string> eventTokens = new Dictionary<string, string>();

	public AdjustTracking(string appToken)
	{
		this.appToken = appToken;
	}

	public void SetEventToken(string eventName, string token)
	{
		eventTokens[eventName] = token;
	}
}
