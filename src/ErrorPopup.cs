/*
 * Shows one shared error window with a title and message through the popup managers. Pressing
 * continue then marks the news flash as read, unless the latest show asked otherwise.
 */
using UnityEngine;

public class ErrorPopup : MonoBehaviour
{
	/// <summary>
	/// Static, so the most recent ShowErrorPopup call decides what continue does.
	/// </summary>
	private static bool MarkAsRead = true;
	private const string TITLE = "Title";
	private const string MESSAGE = "Message";

	public UILabel titleLabel;
	public UILabel messageLabel;

	[System.NonSerialized]
	public int originalFontSize = 40;

	private void Awake()
	{
		originalFontSize = messageLabel.maxFontSize;
	}
	public static void ShowErrorPopup(string title = "", string message = "", bool markAsRead=true, bool useSmallFont=false)
	{
		ErrorPopup popup = ConnectionlessPopupManager.GetWindow<ErrorPopup>();

		MarkAsRead = markAsRead;
		if (popup.titleLabel != null)
		{
			popup.titleLabel.text = title;
		}
		if (popup.messageLabel != null)
		{
			// The small font caps the size at 30. Otherwise the size captured in Awake is
			// restored, which undoes an earlier small-font show.
			popup.messageLabel.maxFontSize = (useSmallFont) ? 30 : popup.originalFontSize;
			popup.messageLabel.text = message;
			popup.messageLabel.MakePixelPerfect();
		}
		OtherWindowsManager.Instance.ShowWindow(popup.gameObject, 100);
	}

	public void OnContinueButtonPressed()
	{
		if (MarkAsRead)
		{
			NewsFlash.MarkAsRead();
		}
	}
}
