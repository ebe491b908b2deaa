/*
 * Shows queued windows one at a time: AddToQueue appends, Update activates the head of the queue,
 * and once that window becomes inactive Update closes it and removes it, so the next one shows on
 * a later frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class WindowsManager : MonoBehaviour {
	GameObject[] windows;
	GameObject currentWindow;
	List<GameObject> queuedWindows = new List<GameObject>();
	
	// Singleton
	static WindowsManager mInstance = null;
	/// <summary>
	/// Finds the first WindowsManager in the scene on first access and caches it.
	/// </summary>
	public static WindowsManager Instance {
		get {
			if( mInstance == null ) {
				mInstance = (WindowsManager) FindObjectOfType( typeof(WindowsManager) );
			}
			return mInstance;
		}
	}
	
	void Start () {
		windows = new GameObject[transform.childCount];
		for (int i=0; i<transform.childCount; i++)
		{
			windows[i] = transform.GetChild(i).gameObject;
		}
	}
	
	void Update () {
		// Runs once per queued window: currentWindow becomes the head, so the condition stays
		// false until the head is removed.
		if (queuedWindows.Count > 0 && currentWindow != GetCurrentWindow)
		{
			currentWindow = queuedWindows[0];
			ShowWindow(currentWindow);
		}
		
		if (currentWindow != null && currentWindow.activeSelf == false) {
			Debug.Log("CURRENT WINDOW DEACTIVATED. CLOSING IT.");
			CloseCurrentWindow();
		}
	}
	
	public int GetActiveWindowsCount()
	{
		int activeWindows = 0;
		// Counts only the children found in Start; children added later are not counted.
		for (int i=0; i<windows.Length; i++)
		{
			if (windows[i].activeSelf)
				activeWindows++;
		}
		return activeWindows;
	}
	
	public void AddToQueue(GameObject window)
	{
		queuedWindows.Add(window);
	}
	
	public void ShowWindow(GameObject window) {
		NGUITools.SetActive(window.gameObject, true);
	}
	
	public void CloseCurrentWindow()
	{
		GetCurrentWindow.SetActive(false);
		queuedWindows.RemoveAt(0);
		currentWindow = null;
	}
	
	public GameObject GetCurrentWindow {
		get 
		{
			GameObject currentWindow = null;
			if (queuedWindows.Count > 0)
				currentWindow = queuedWindows[0];
			return currentWindow;
		}
	}
}
