/*
 * Queues itself for display through the window manager; the handler hides it.
 */
using System;

using UnityEngine;

public class InviteGroupPopup : MonoBehaviour
{
	public void Activate()
	{
		WindowsManager.Instance.AddToQueue(this.gameObject);
	}

	void HandleSocialReceiptInviteSucceeded(object sender, EventArgs e)
	{
		NGUITools.SetActive(gameObject, false);
	}
}
