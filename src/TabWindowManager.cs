/*
 * Shows only the tab window at the given index and hides the others; Start opens the first tab.
 */
using UnityEngine;

public class TabWindowManager : MonoBehaviour {
	[SerializeField]
	private GameObject[] tabWindows;
	// Use this for initialization
	void Start () {
		TabSelected (0);
	}
	
	public void TabSelected (int index) {
		foreach (GameObject go in tabWindows) {
			NGUITools.SetActive(go, false);
		}
		NGUITools.SetActive (tabWindows [index], true);
	}
}
