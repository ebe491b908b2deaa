using UnityEngine;

/// <summary>
/// Turns the device back button (Escape) into the game's back action, unless a pop-up window is
/// showing, which takes the press itself.
/// </summary>
public class BackButtonController : MonoSingletonSelfGenerating<BackButtonController>
{
	public const string BackActionNotification = "ExecuteBackAction";

	private void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	private void Update()
	{
		if (!Input.GetKeyDown(KeyCode.Escape))
		{
			return;
		}
		AbstractWindowsManager windows = AbstractWindowsManager.Instance;
		if (windows != null && windows.DebugGetActiveWindowsCount() > 0)
		{
			return;
		}
		NotificationCenter.DefaultCenter.PostNotification(this, BackActionNotification);
	}
}
