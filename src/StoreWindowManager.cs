/*
 * Runs the store's popup windows as a queue whose head is the window on screen. Each frame, Update
 * hides the main store window while anything is queued, shows a new head, and closes the head once
 * it has been deactivated and the stat count-up has finished. Closing removes the head and, when
 * the queue is empty, brings back the main store window according to
 * StoreViewUI.ShowStoreWindowAfterReceipts. When no StoreWindow child is active and nothing is
 * queued, Update tells StoreViewUI to close the store.
 */
using UnityEngine;
using System.Collections.Generic;

public class StoreWindowManager : MonoBehaviour {
    
    /// <summary>
    /// Holds the head that has been shown; Update compares it with queuedWindows[0] to find a new
    /// head, and setting it to null makes the head be shown again.
    /// </summary>
    [SerializeField] private GameObject currentWindow;
    //Store all the windows for the store
	
    [SerializeField] private List<GameObject> queuedWindows = new List<GameObject>();
    
    // Static singleton property
    private static StoreWindowManager mInstance = null;
    
	[Tooltip ("The background UIPanel, serves to dim the background and a collider to prevent clicking through")]
	[SerializeField] UIPanel background;
	
    // Public accessor for instance
    public static StoreWindowManager Instance
    {
		get
		{
			if ( mInstance == null ) 
			{
				// Cached from StoreViewUI's serialized reference on the first read.
				mInstance = StoreViewUI.GetInstance()._StoreWindowManager;
			}
			return mInstance;
		}
    }
	
	[SerializeField]
	private List<GameObject> StoreWindowChildren = new List<GameObject>();
	
	public int GetQueuedWindowCount()
	{
		// The current window is the head of the queue and counts once, so one showing window with
		// two more queued gives 3.
		int count = queuedWindows.Count;
		
		if (null != currentWindow && !queuedWindows.Contains(currentWindow))
			count++;
		
		return count;
	}
	
	void Awake() 
	{
		// Collected once at wake, inactive ones included; windows added under this object later
		// are not in the list.
		StoreWindow[] objs = GetComponentsInChildren<StoreWindow>(true);
		foreach (StoreWindow obj in objs)
			StoreWindowChildren.Add(obj.gameObject);
	}

	void Update() {
		if (queuedWindows.Count > 0) {
			StoreViewUI.GetInstance().ShowStoreWindowUI(false);
            // Runs when the head has changed or currentWindow was cleared.
            if( currentWindow != GetCurrentWindow ) {
				currentWindow = queuedWindows[0];
				ShowWindow(currentWindow);
            }
		}
		
		// A window is closed by being deactivated; its queue entry is removed here, but not while
		// the stat view is still counting up.
		if (currentWindow != null && !currentWindow.activeSelf && 
			!StoreViewUI.Instance.StatIsCountingUp) {
			
			if ( StoreController.LogDebug )
        		Debug.Log("CURRENT WINDOW DEACTIVATED. CLOSING IT.");
			
			CloseCurrentWindow();
		}
		
		foreach (GameObject obj in StoreWindowChildren)
			if (obj.activeInHierarchy)
				return;
		
		if (queuedWindows.Count > 0)
			return;
	
		Debug.LogWarning("No Store Window Active. Preparing to close the store.");
		StoreViewUI.GetInstance().CloseStore();
	}
	
	/// <summary>
	/// Makes the first window in line the window with which to work. Do not use this one.
	/// </summary>
	public void AddAtBeginig(GameObject window) {
		// The current window is hidden but stays in the queue, now at index 1, so it is shown
		// again afterwards. Example: with [A, B] showing A, inserting F gives [F, A, B] and the
		// next Update shows F.
		if( null != currentWindow ) {
			currentWindow.SetActive( false );
			currentWindow = null;
		}
        
        this.queuedWindows.Insert( 0, window );
    }
	
	public void Add(GameObject window) {
		this.queuedWindows.Add( window );
    }
	
	public void ShowWindow(GameObject window) {
		NGUITools.SetActiveSelf(window.gameObject, true);
	}
	
	public void CloseAndClearWindows() {
		if (currentWindow != null) {
			currentWindow.SetActive(false);
		}
        this.queuedWindows.Clear();
	}
	
	public void CloseCurrentWindow() {		
		GameObject win = this.GetCurrentWindow;
		// The head is removed only when the queue is not empty; currentWindow is cleared in both
		// cases.
		if (win != null) {
			win.SetActive(false);
			
			this.queuedWindows.RemoveAt(0);
		}
        
        this.currentWindow = null;
        
		if ( this.queuedWindows.Count == 0 ) {
			StoreViewUI.GetInstance().ShowStoreWindowUI( StoreViewUI.ShowStoreWindowAfterReceipts );
		}
	}

	public GameObject GetCurrentWindow
	{
        get
        {
			GameObject window = null;
			if( this.queuedWindows.Count > 0 ) {
				window = this.queuedWindows[0];
			}
			
			return window;
        }
    }
	
	public void FadeOutBackground()
	{
		// Each fade also switches the background collider, so clicks reach the content behind it
		// only while the background is faded out.
		if (null == background) return;
		
		TweenAlpha.Begin(background.gameObject, 0.4f, 0f);
		background.gameObject.collider.enabled = false;
	}
	
	public void FadeInBackground()
	{
		if (null == background) return;
		
		TweenAlpha.Begin(background.gameObject, 0.15f, 1f);
		background.gameObject.collider.enabled = true;
	}
}
