using UnityEngine;

namespace pririto.plugins
{
	/// <summary>
	/// Copies text to the clipboard (kept here) and shows the confirmation toast (printed).
	/// </summary>
	public static class SharePlugin
	{
		private static string clipboard = string.Empty;

		public static void CopyToClipBoard(string text, string toastMessage)
		{
			clipboard = text ?? string.Empty;
			if (!string.IsNullOrEmpty(toastMessage))
			{
				Debug.Log("Toast: " + toastMessage);
			}
		}
	}
}
