using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

/// <summary>
/// Queues pop-up windows by priority and shows one at a time, with an optional background behind
/// it. Windows are the direct children of this object and of every object tagged "OtherWindows".
/// </summary>
public class OtherWindowsManager : AbstractWindowsManager
{
	private static OtherWindowsManager _instance;

	[SerializeField]
	[Tooltip("The full background UIPanel, serves to dim the background")]
	private GameObject backgroundFull;

	[SerializeField]
	[Tooltip("The background banner UIPanel, serves to dim the background")]
	private GameObject backgroundBanner;

	[SerializeField]
	[Tooltip("The background game UIPanel, hides the background")]
	private GameObject backgroundGame;

	[SerializeField]
	[Tooltip("A collider to prevent clicking through")]
	private GameObject backgroundClickStop;

	/// <summary>
	/// Holds backgroundFull, backgroundBanner and backgroundGame, in that order, once Awake has
	/// run.
	/// </summary>
	private List<GameObject> backgrounds = new List<GameObject>();			// A list of all possible backgrounds
	public GameObject[] additionalRoots = new GameObject[0];
	private List<WindowAttributes> queuedWindows = new List<WindowAttributes>();
	/// <summary>
	/// Set while a ShowNextQueuedWindow coroutine is pending, so LateUpdate starts no second one
	/// before the first has removed its entry.
	/// </summary>
	private bool showingThisFrame;
	/// <summary>
	/// Window total from the previous LateUpdate, used to catch the change from zero windows to
	/// some.
	/// </summary>
	private int lastWindowCount;
	private List<GameObject> actives = new List<GameObject>();				// List returned by GetActiveWindows()
	/// <summary>
	/// Wraps back to zero after the last window, so pressing E keeps cycling.
	/// </summary>
	private int debugWindowIndex;											// Used for debug testing to sequentially number out windows
	private int currentActiveWindowCount;									// Updated every LateUpdate()
	private int currentWindowCount;											// Updated every LateUpdate()
	private int backgroundsCount;
	private List<GameObject> backgroundsFadingOut = new List<GameObject>();

	// Singleton accessor
	public static OtherWindowsManager Instance
	{
		get
		{
			if (_instance == null)
			{
				// Found lazily, so any code that calls Instance before this object exists gets
				// null after the error is logged.
				_instance = FindObjectOfType<OtherWindowsManager>();

				if (_instance == null)
				{
					D.LogClientError("No OtherWindowsManager present in " + Application.loadedLevelName, "default", null);
				}
			}
			return _instance;
		}
	}

	private TweenAlpha backgroundFullAlpha
	{
		get { return backgroundFull.GetComponent<TweenAlpha>(); }
	}

	private TweenAlpha backgroundBannerAlpha
	{
		// This reads backgroundBanner.
		get { return backgroundBanner.GetComponent<TweenAlpha>(); }
	}

	// Runs sometime before Start()
	private void Awake()
	{
		// Add the backgrounds to the master list
		backgrounds.Add(backgroundFull);
		backgrounds.Add(backgroundBanner);
		backgrounds.Add(backgroundGame);

		// Roots tagged "OtherWindows" are collected again on every level load, because each scene
		// can bring its own.
		GetAdditionalWindowRoots();
	}

	public override void ClearQueueAndDisableCurrentWindow()
	{
		if (queuedWindows.Count > 0)
		{
			// The names are collected here but not used afterwards.
			string windows = string.Empty;
			if (null != CurrentActiveWindow)
			{
				windows += CurrentActiveWindow.name + "(CurrentActiveWindow)\n";
			}
			foreach (WindowAttributes wa in queuedWindows)
			{
				windows += wa.windowObject.name + "\n";
			}
		}

		// Emptying the queue first stops LateUpdate from showing a queued window right after the
		// current one is hidden.
		queuedWindows.Clear();
		if (null != CurrentActiveWindow)
		{
				NGUITools.SetActive(CurrentActiveWindow, false);
		}
		SetBackgroundsActive(false);
		AllowClickThrough(true);
		// Resets the guard in case a show coroutine was pending, so the next queued window is not
		// blocked.
		showingThisFrame = false;
	}

	// Unity function run whenever a new level is loaded
	private void OnLevelWasLoaded()
	{
		GetAdditionalWindowRoots();
	}

	private void GetAdditionalWindowRoots()
	{
		additionalRoots = GameObject.FindGameObjectsWithTag("OtherWindows");
	}

	// Runs every LateUpdate
	public void LateUpdate()
	{
		// Check for active windows
		currentActiveWindowCount = DebugGetActiveWindowsCount();

		// Check for queued windows
		if (queuedWindows.Count > 0)
		{
			// And make sure that windows exist
			if (queuedWindows[0] == null || queuedWindows[0].windowObject == null)
			{
				RemoveFromQueue(null);
			}

			// Any queued windows but zero active windows
			if (currentActiveWindowCount <= 0 && !showingThisFrame)
			{
				showingThisFrame = true;
				StartCoroutine(ShowNextQueuedWindow());
			}
		}

		// Tallying up the windows
		currentWindowCount = queuedWindows.Count + currentActiveWindowCount;

		// We are showing zero windows, kill the background
		if (currentWindowCount == 0)
		{
			FadeAndDisableActiveBackgrounds(0.15f, 0f);
			AllowClickThrough(true);
		}

		// We have a window queued, but none are displayed, kill the background
		if (currentWindowCount > 0 && CurrentActiveQueuedWindow == null && CurrentActiveWindow != null)
		{
			FadeAndDisableActiveBackgrounds(0.15f, 0f);
			AllowClickThrough(true);
		}

		// If we dont have any windows active last frame but have one this frame
		if (lastWindowCount == 0 && currentWindowCount > 0)
		{
			// This is the first window to be shown it seems
			if (null != CurrentActiveQueuedWindow)
			{
				ShowBackground(CurrentActiveQueuedWindow.DarkenBackgroundType);
				AllowClickThrough(CurrentActiveQueuedWindow.AllowClickThrough);
			}
		}

		lastWindowCount = currentWindowCount;

		// Editor-only test keys that queue windows by hand.
		if (Application.isEditor)
		{
			// Shift-W, show a random window from all root paths
			if (Input.GetKeyDown(KeyCode.W))
			{
				if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
				{
					if (additionalRoots.Length > 0)
					{
						int index = Random.Range(0, additionalRoots.Length);
						QueuedWindow[] array = additionalRoots[index].GetComponentsInChildren<QueuedWindow>(true);
						if (array.Length > 0)
						{
							int randomIndex = Random.Range(0, array.Length);
							string name = array[randomIndex].gameObject.name;
							ShowWindow(array[randomIndex].gameObject);
						}
					}
				}
				else
				{
					// W, Show a random window from this prefab
					QueuedWindow[] array = GetComponentsInChildren<QueuedWindow>(true);
					// Random.Range with int arguments excludes the maximum, so the index always
					// falls inside the array.
					if (array.Length > 0)
					{
						int index = Random.Range(0, array.Length);
						string name = array[index].gameObject.name;
						ShowWindow(array[index].gameObject);
					}
				}
			}

			// E, show windows in order
			if (Input.GetKeyDown(KeyCode.E))
			{
				QueuedWindow[] array = GetComponentsInChildren<QueuedWindow>(true);
				if (array.Length > 0)
				{
					string name = array[debugWindowIndex].gameObject.name;
					ShowWindow(array[debugWindowIndex].gameObject);
					debugWindowIndex++;
					if (debugWindowIndex >= array.Length)
					{
						debugWindowIndex = 0;
					}
				}
			}
		}
	}
	
	public override string DebugGetCurrentWindowName()
	{
		string windowName = string.Empty;

		// If any queued windows, grab the first
		if (queuedWindows.Count > 0)
		{
			if (queuedWindows[0] != null && queuedWindows[0].windowObject != null)
			{
				windowName = queuedWindows[0].windowObject.name;
			}
		}

		return windowName;
	}

	// Adds the specified window to the queue using default priority
	public override void AddToQueue(GameObject window)
	{
		ShowWindow(window);
	}

	// Adds the specified window to the queue with the specified priority
	//  0 is highest priority, 255 is lowest priority, 128 is default
	public override void AddToQueue(GameObject window, int priority)
	{
		ShowWindow(window, priority);
	}

	// Adds the specified window to the queue using default priority
	public void ShowWindow(GameObject window)
	{
		// Windows that are already visible or already queued are ignored, so each window is queued
		// at most once.
		if (window.activeSelf || isDuplicate(window)) return;
		queuedWindows.Add(new WindowAttributes(window));
	}

	// Adds the specified window to the queue with the specified priority
	//  0 is highest priority, 255 is lowest priority, 128 is default
	public void ShowWindow(GameObject window, int priority)
	{
		if (window.activeSelf || isDuplicate(window)) return;
		queuedWindows.Add(new WindowAttributes(window, priority));
	}


	private IEnumerator ShowNextQueuedWindow()
	{
		// Waits for the end of the frame so every AddToQueue call made this frame is in the list
		// before it is sorted.
		yield return new WaitForEndOfFrame();
		if (queuedWindows.Count == 0)
		{
			showingThisFrame = false;
			yield break;
		}
		// The window with the lowest index is shown first; for example, priority 10 goes ahead of
		// the default 128.
		SortListByPriority();
		DisplayWindow(queuedWindows[0].windowObject);
		QueuedWindow queuedWindow = queuedWindows[0].windowObject.GetComponent<QueuedWindow>();
		if (null != queuedWindow)
		{
			ShowBackground(queuedWindow.DarkenBackgroundType);
			AllowClickThrough(queuedWindow.AllowClickThrough);
		}
		// The entry is removed only after sorting, so index 0 is the window that was just
		// displayed.
		queuedWindows.RemoveAt(0);
		showingThisFrame = false;
	}

	// Makes the window visible
	private void DisplayWindow(GameObject window)
	{
		NGUITools.SetActive(window, true);
	}

	// Returns the currently display window, if any, otherwise returns null
	public QueuedWindow CurrentActiveQueuedWindow
	{
		get
		{
			if (CurrentActiveWindow != null)
			{
				QueuedWindow queuedWindow = CurrentActiveWindow.GetComponent<QueuedWindow>();
				if (null != queuedWindow)
				{
					return queuedWindow;
				}
				else
				{
					return null;
				}
			}
			else
			{
				return null;
			}
		}
	}

	// Returns the first active window found.  If we are assuming we should only find
	// one at a time, we can just return the first one found.
	public GameObject CurrentActiveWindow
	{
		get
		{
			if (GetActiveWindows().Count > 0)
			{
				return GetActiveWindows()[0];
			}
			else
			{
				return null;
			}
		}
	}

	// Returns a list of all currently active windows
	public List<GameObject> GetActiveWindows()
	{
		// The same list instance is reused and cleared on every call, so a caller that keeps the
		// result will see it change on the next call.
		actives.Clear();

		for (int i = 0; i < transform.childCount; i++)
		{
			if (transform.GetChild(i) == null)
				continue;

			if (transform.GetChild(i).gameObject.activeSelf)
			{
				actives.Add(transform.GetChild(i).gameObject);
			}
		}

		foreach (GameObject item in additionalRoots)
		{
			for (int j = 0; j < item.transform.childCount; j++)
			{
				if (item.transform.GetChild(j) == null)
					continue;

				if (item.transform.GetChild(j).gameObject.activeSelf)
				{
					actives.Add(item.transform.GetChild(j).gameObject);
				}
			}
		}

		return actives;
	}

	// Returns the number of currently active windows
	public override int DebugGetActiveWindowsCount()
	{
		int count = 0;
		
		for (int i = 0; i < transform.childCount; i++)
		{
			if (transform.GetChild(i) == null)
				continue;

			if (transform.GetChild(i).gameObject.activeSelf)
			{
				count++;
			}
		}
		
		foreach (GameObject item in additionalRoots)
		{
			for (int j = 0; j < item.transform.childCount; j++)
			{
				if (item.transform.GetChild(j) == null)
					continue;

				if (item.transform.GetChild(j).gameObject.activeSelf)
				{
					count++;
				}
			}
		}

		return count;
	}

	public override string DebugGetQueuedWindowsList()
	{
		return GetQueuedWindowNames();
	}

	public string GetActiveWindowNames(string spacer = "\n")
	{
		string s = string.Empty;

		for (int i = 0; i < transform.childCount; i++)
		{
			// Unlike the counting methods, this does not skip null children.
			if (transform.GetChild(i).gameObject.activeSelf)
			{
				s += transform.GetChild(i).name + spacer;
			}
		}

		foreach (GameObject item in additionalRoots)
		{
			for (int j = 0; j < item.transform.childCount; j++)
			{
				if (item.transform.GetChild(j).gameObject.activeSelf )
				{
					s += item.transform.GetChild(j).name + spacer;
				}
			}
		}

		return s;
	}

	// Returns the total amount of queued windows
	public override int DebugGetQueuedWindowsCount()
	{
		return queuedWindows.Count;
	}

	public string GetQueuedWindowNames()
	{
		string s = string.Empty;

		for (int i = 0; i < queuedWindows.Count; i++)
		{
			s += queuedWindows[i].windowObject.name + " (" + queuedWindows[i].priorityIndex + ")\n";
		}

		return s;
	}

	// Returns the names of all additional window roots
	public string GetWindowRootNames()
	{
		string s = string.Empty;

		for(int i = 0; i < additionalRoots.Length; i++)
		{
			s += additionalRoots[i].name + "\n";
		}

		return s;
	}

	// Returns true if the window is already in the queue
	private bool isDuplicate(GameObject window)
	{
		bool isDuplicate = false;

		if (queuedWindows.Count > 0)
		{
			for (int i = 0; i < queuedWindows.Count; i++)
			{
				if (queuedWindows[i].windowObject == window)
				{
					isDuplicate = true;
					break;
				}
			}
		}

		return isDuplicate;
	}

	// Removes the specified window from the queue
	private void RemoveFromQueue(GameObject window)
	{
		WindowAttributes wa = FindWindowAttributeFromObject(window);
		queuedWindows.Remove(wa);
	}

	// Find the WindowAttribute class belonging to the specified game object in the currently queued windows
	private WindowAttributes FindWindowAttributeFromObject(GameObject window)
	{
		WindowAttributes wa = null;

		for (int i = 0; i < queuedWindows.Count; i++)
		{
			if (queuedWindows[i].windowObject == window)
			{
				wa = queuedWindows[i];
				break;
			}
		}

		return wa;
	}

	// Sorts all queued windows from most important (0) to least important (255)
	private void SortListByPriority()
	{
		// List.Sort is not stable, so windows with equal priority can come out in any order.
		queuedWindows.Sort(
		delegate(WindowAttributes x, WindowAttributes y)
		{
			return x.priorityIndex.CompareTo(y.priorityIndex);
		});
	}

	public void ShowBackground(WindowDarkenType darkenType)
	{
		switch (darkenType)
		{
			// No background
			case WindowDarkenType.None:

				// Fades every active background out to alpha 0 and then disables it.
				FadeAndDisableActiveBackgrounds(0.15f, 0f);

				break;

			// A full nearly black background that will block all gameplay
			case WindowDarkenType.Full:
				
				// Does nothing if this background is already showing, so a second window of the
				// same type does not restart the fade.
				if (!backgroundFull.activeInHierarchy || backgroundsFadingOut.Contains(backgroundFull))
				{
					// Any other background that is visible is faded out before this one fades in
					// to 0.75 alpha over 0.15 seconds.
					FadeAndDisableActiveBackgrounds(0.15f, 0f);
					
					NGUITools.SetActive(backgroundFull, true);
					backgroundsFadingOut.Remove(backgroundFull);
					TweenAlpha.Begin(backgroundFull, 0.15f, 0.75f);
				}

				break;

			// A 25%-transparent black background that just darkens the top and bottom of the game
			case WindowDarkenType.Banner:

				if (!backgroundBanner.activeInHierarchy || backgroundsFadingOut.Contains(backgroundBanner))
				{
					FadeAndDisableActiveBackgrounds(0.15f, 0f);
					
					NGUITools.SetActive(backgroundBanner, true);
					backgroundsFadingOut.Remove(backgroundBanner);
					TweenAlpha.Begin(backgroundBanner, 0.15f, 0.75f);
				}

				break;

			// The standard background, hides the game behind the window
			case WindowDarkenType.Game:
				
				if (!backgroundGame.activeInHierarchy || backgroundsFadingOut.Contains(backgroundGame))
				{
					FadeAndDisableActiveBackgrounds(0.15f, 0f);
					
					NGUITools.SetActive(backgroundGame, true);
					backgroundsFadingOut.Remove(backgroundGame);
					// The game background fades to fully opaque so the game behind it is hidden.
					TweenAlpha.Begin(backgroundGame, 0.15f, 1f);
				}

				break;
		}
	}

	/// <summary>
	/// Backgrounds are disabled only when alpha is 0. With any other alpha they stay active at that
	/// level.
	/// </summary>
	public void FadeAndDisableActiveBackgrounds(float duration = 0.15f, float alpha = 1f)
	{
		backgroundsCount = backgrounds.Count;
		for (int i = 0; i < backgroundsCount; i++)
		{
			if (backgrounds[i].activeInHierarchy)
			{
				float adjDuration = duration;
				TweenAlpha.Begin(backgrounds[i], adjDuration, alpha);
				if (alpha == 0f)
				{
					if (!backgroundsFadingOut.Contains(backgrounds[i]))
					{
						backgroundsFadingOut.Add(backgrounds[i]);
					}
					StartCoroutine(WaitAndDisableBackground(backgrounds[i], adjDuration));
				}
			}
		}
	}

	private IEnumerator WaitAndDisableBackground(GameObject go, float delay)
	{
		if (!go.activeInHierarchy)
			yield break;

		// Waits until the fade has finished, then disables the object. A background shown again
		// within the delay is left active.
		yield return new WaitForSeconds(delay);
		if (backgroundsFadingOut.Remove(go))
		{
			NGUITools.SetActive(go, false);
		}
	}

	// Forces all backgrounds to be in-active
	public void SetBackgroundsActive(bool active)
	{
		// The active flag is not used; every background is always disabled.
		foreach (GameObject go in backgrounds)
		{
			NGUITools.SetActive(go, false);
		}
	}


	// Set a flag whether a stop collider needs to prevent clicking through to elements underneath the background
	public void AllowClickThrough(bool allow)
	{
		// Enables the stop collider when clicks must be blocked, and disables it when they may
		// pass through.
		NGUITools.SetActive(backgroundClickStop, !allow);
	}

	public void OnDestroy()
	{
		if(MonoSingletonSelfGenerating<SlotsEngine>.Instance != null)
			MonoSingletonSelfGenerating<SlotsEngine>.Instance.RemoveOverlay(null);
	}

	public class WindowAttributes
	{
		public GameObject windowObject = null;
		public int priorityIndex = DefaultPriorityIndex;

		public WindowAttributes(GameObject window)
		{
			windowObject = window;
		}

		public WindowAttributes(GameObject window,
								int priority)
		{
			windowObject = window;
			// Negative priorities are raised to 0. Values above 255 are not capped.
			if (priority < 0)
			{
				priority = 0;
			}
			priorityIndex = priority;
		}
		
		public static int DefaultPriorityIndex
		{
			get { return 128; }
		}
	}
}
