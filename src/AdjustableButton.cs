// A tab button whose height the tab controller sets, with a detail text and a notification badge count.
using UnityEngine;

public class AdjustableButton : MonoBehaviour
{
	public UISprite spriteBackground;
	public UILabel detailLabel;
	public GameObject notificationObject;
	public UILabel notificationLabel;
	/// <summary>Size the button takes on OnSizeChange.</summary>
	public Vector2 size = new Vector2(200f, 90f);

	private int notificationCount;
	private bool notificationAllowed = true;

	public int notification
	{
		get { return notificationCount; }
		set
		{
			notificationCount = value;
			if (notificationLabel != null)
			{
				notificationLabel.text = value.ToString();
			}
			RefreshNotification();
		}
	}

	public string detail
	{
		get { return detailLabel != null ? detailLabel.text : string.Empty; }
		set
		{
			if (detailLabel != null)
			{
				detailLabel.text = value;
			}
		}
	}

	/// <summary>The badge shows only while allowed and there is something to count.</summary>
	public void ToggleNotificationObject(bool allowed)
	{
		notificationAllowed = allowed;
		RefreshNotification();
	}

	private void RefreshNotification()
	{
		if (notificationObject != null)
		{
			NGUITools.SetActive(notificationObject, notificationAllowed && notificationCount > 0);
		}
	}

	public void OnSizeChange()
	{
		if (spriteBackground != null)
		{
			spriteBackground.transform.localScale = new Vector3(size.x, size.y, 1f);
		}
		BoxCollider box = GetComponent<BoxCollider>();
		if (box != null)
		{
			box.size = new Vector3(size.x, size.y, box.size.z);
		}
	}
}
