/*
 * A wall post fills its inherited player fields from the cached member named by the poster id. It
 * then reads the message and timestamp, which default to an empty string and 0.
 */
using pririto.storage;

public class WallPost : PlayerMember 
{
	public const string messageKey = "message";
	public const string timestampKey = "timestamp";
	public const string posterKey = "poster";
	
	public WallPost(){}
	
	public string message{get; set;}
	public int timestamp{get;set;}
	
	public override void LoadData(JsonDictionary data)
	{
		var posterId = data.getString(posterKey, string.Empty);
		if (posterId != null)
			LoadData(SocialManager.Instance.GetCachedMember(posterId, true));
		
		message = data.getString(messageKey, string.Empty);
		timestamp = data.getInt(timestampKey, 0);
	}
	
	public override string ToString()
	{
		return string.Format("[WallPost Message:{0} TimeStamp {1}]", message, timestamp);
	}
}
