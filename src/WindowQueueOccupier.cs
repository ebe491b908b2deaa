// Holds a place in the popup queue for an object shown outside it (such as the welcome message):
// while that object is up, this window is the queue's current one, so other popups wait; when the
// object goes away, this window closes and the queue moves on.
using UnityEngine;

public class WindowQueueOccupier : MonoBehaviour
{
	private GameObject proxy;

	public void SetProxyAndEnable(GameObject shownObject)
	{
		proxy = shownObject;
		if (OtherWindowsManager.Instance != null)
		{
			OtherWindowsManager.Instance.ShowWindow(gameObject);
		}
		else
		{
			NGUITools.SetActive(gameObject, true);
		}
	}

	void Update()
	{
		if (proxy == null || !proxy.activeInHierarchy)
		{
			proxy = null;
			NGUITools.SetActive(gameObject, false);
		}
	}
}
