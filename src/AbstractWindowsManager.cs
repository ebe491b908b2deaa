using UnityEngine;

/// <summary>
/// The queue that shows the game's pop-up windows one at a time by priority (0 first, 255 last,
/// 128 by default). Instance is the manager present in the loaded scenes.
/// </summary>
public abstract class AbstractWindowsManager : MonoBehaviour
{
	/// <summary>
	/// Queue priorities of windows shown through the queue.
	/// </summary>
	public static class WINDOW
	{
		public const int BONUS_COLLECT_POPUP = 100;
		public const int CLUBS_DAILY_REPORT = 110;
		public const int CLUBS_CHALLENGE = 120;
	}

	private static AbstractWindowsManager instance;

	public static AbstractWindowsManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<AbstractWindowsManager>();
			}
			return instance;
		}
	}

	public abstract void ClearQueueAndDisableCurrentWindow();

	public abstract void AddToQueue(GameObject window);

	public abstract void AddToQueue(GameObject window, int priority);

	public abstract string DebugGetCurrentWindowName();

	public abstract int DebugGetActiveWindowsCount();

	public abstract int DebugGetQueuedWindowsCount();

	public abstract string DebugGetQueuedWindowsList();
}
