// One request to the social server: the action, the object it is about, the member it concerns and
// its parameters. A donation carries a hash ("hsh") so a failed one can be queued and sent again.
using System.Collections.Generic;

public class SocialRequest
{
	public SocialAction action { get; private set; }
	public SocialObject socialObject { get; private set; }
	public string MemberId { get; private set; }
	public Dictionary<string, object> RequestParams { get; private set; }

	public SocialRequest(SocialAction action, SocialObject socialObject, string memberId, Dictionary<string, object> requestParams)
	{
		this.action = action;
		this.socialObject = socialObject;
		MemberId = string.IsNullOrEmpty(memberId) ? PlayerMember.meKey : memberId;
		RequestParams = requestParams ?? new Dictionary<string, object>();
	}

	public string HashParameter
	{
		get
		{
			object hash;
			return RequestParams.TryGetValue("hsh", out hash) && hash != null ? hash.ToString() : null;
		}
	}

	public override string ToString()
	{
		return "[SocialRequest " + action + " " + socialObject + " " + MemberId + "]";
	}
}
