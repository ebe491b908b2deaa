/*
 * Base streak message: Show posts OnHideBetControls and activates the object, Hide posts
 * OnShowBetControls and deactivates it, and subclasses may override both.
 */
using UnityEngine;

public class WildStreakMessage : MonoBehaviour
{
	public virtual void Show()
	{
		NotificationCenter.DefaultCenter.PostNotification(this, "OnHideBetControls");
		NGUITools.SetActive(gameObject, true);
	}
	
	public virtual void Hide()
	{
		NotificationCenter.DefaultCenter.PostNotification(this, "OnShowBetControls");
		NGUITools.SetActive(gameObject, false);
	}
}
