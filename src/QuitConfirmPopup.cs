/*
 * Static show and hide for the quit confirmation window, which is fetched lazily from the popup
 * manager. Showing plays the tween forward and enables the window; hiding only plays the tween
 * backward.
 */
using UnityEngine;

public class QuitConfirmPopup : MonoBehaviour
{
	[SerializeField] private UITweener tween;

	private static QuitConfirmPopup _Instance = null;
	private static QuitConfirmPopup Instance
	{
		get
		{
			// Unity's overloaded null check also catches a destroyed instance, which is then
			// fetched again.
			if (_Instance == null || _Instance.gameObject == null)
			{
				_Instance = ConnectionlessPopupManager.GetWindow<QuitConfirmPopup>();
			}
			return _Instance;
		}
	}

	public static void Show(bool doShow)
	{
		if (doShow)
		{
			Instance.Enable();
		}
		else
		{
			Instance.Hide();
		}
	}

	private void Enable()
	{
		if (tween != null)
		{
			tween.Play(true);
		}
		ConnectionlessPopupManager.EnableWindow<QuitConfirmPopup>(0, true);
	}

	private void Hide()
	{
		if (tween != null)
		{
			tween.Play(false);
		}
	}
}
