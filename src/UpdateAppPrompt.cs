/*
 * Shows one prompt window with a message, a button caption and an optional link. The window is
 * fetched lazily from the connectionless popup manager and kept in a static field. Show fills the
 * labels and can hide the close button. updateClicked opens the link, or only closes the window
 * when no link was given.
 */
using UnityEngine;

/// <summary>
/// This class prompts the player to update to the latest version.
/// </summary>
public class UpdateAppPrompt : MonoBehaviour
{
	private static UpdateAppPrompt _Instance = null;
	public static UpdateAppPrompt Instance
	{
		get
		{
			if (null == _Instance)
			{
				_Instance = ConnectionlessPopupManager.GetWindow<UpdateAppPrompt>();
			}
			return _Instance;
		}
	}
	[SerializeField] protected UILabel message;
	[SerializeField] protected UILabel clickButton;
	private UIButtonActivate _closeButton;
	/// <summary>
	/// Found on first use as the first UIButtonActivate under the window. An error is logged if
	/// none exists, and a warning if the one found already has its state set.
	/// </summary>
	protected UIButtonActivate closeButton
	{
		get
		{
			if (null == _closeButton)
			{
				_closeButton = GetComponentInChildren<UIButtonActivate>();
				if (null == _closeButton)
				{
					Debug.LogError("Hotfix way of finding close button has failed for some reason. Investigate UpdateAppPrompt window hierarchy.");
				}
				else if (_closeButton.state)
				{
					Debug.LogWarning("Hotfix way of finding close button has likely found the wrong UIButtonActivate. Investigate UpdateAppPrompt window hierarchy.");
				}
			}
			return _closeButton;
		}
	}
	
	private string Url = string.Empty;

	public static void Show(string message, string button, string url = null, bool hideCloseButton = false)
	{
		if (null == Instance) 
		{
			return;
		}

		Instance.Url = url;

		Instance.message.text = message;
		Instance.clickButton.text = button;
		
		NGUITools.SetActive(Instance.gameObject, true);
		NGUITools.SetActive(Instance.closeButton.gameObject, !hideCloseButton);
	}

	public void updateClicked()
	{
		if (string.IsNullOrEmpty(Url))
		{
			NGUITools.SetActive(Instance.gameObject, false);
		}
		else
		{
			Application.OpenURL(Url);
		}


		if (closeButton.gameObject.activeInHierarchy)
		{
			NGUITools.SetActive(Instance.gameObject, false);
		}
	}
}
