// What became of an invitation sent to contacts: in the editor, a made-up result (0 sent, 1
// cancelled, 2 failed) is reported the way the device would report a real one.
using UnityEngine;

public static class SocialReceipt
{
	public static void EditorInviteResult(int result)
	{
		string outcome = result == 0 ? "sent" : result == 1 ? "cancelled" : "failed";
		Debug.Log("SocialReceipt: invite " + outcome);
		NotificationCenter.DefaultCenter.PostNotification(null, "OnInviteResult", new System.Collections.Hashtable { { "result", outcome } });
	}
}
