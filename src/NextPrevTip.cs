/*
 * A tip carousel that shows one tab at a time with a matching radio indicator, wrapping at both
 * ends. Each step activates the new tab and hides only the old one. So tab 0 must be the one
 * visible at start, and radioButton needs at least as many entries as tabWindow.
 */
using UnityEngine;

public class NextPrevTip : MonoBehaviour {
	int currentTabIndex = 0;
	public GameObject[] tabWindow = new GameObject[6];
	public GameObject[] radioButton = new GameObject[6];
	private int totalTabs = 6;
		
	public void Start()
	{
		// After Start this holds the last index, not the count. With 6 tabs it is 5, so next from
		// 5 wraps to 0 and previous from 0 wraps to 5.
		totalTabs = tabWindow.Length-1;
	}
	
	public int CurrentTabIndex
	{
		get { 
			return currentTabIndex; 
		}
	}
	
	public void GoToNextTip()
	{
		if (currentTabIndex == totalTabs)
		{
			currentTabIndex = 0;
			NGUITools.SetActive (tabWindow[currentTabIndex], true);
			NGUITools.SetActive (tabWindow[totalTabs], false);
			ActivateRadioButton(currentTabIndex, totalTabs);
		}
		else
		{
			currentTabIndex++;
			NGUITools.SetActive (tabWindow[currentTabIndex], true);
			NGUITools.SetActive (tabWindow[currentTabIndex-1], false);
			
			ActivateRadioButton(currentTabIndex, currentTabIndex-1);
		}
	}
	
	public void GoToPrevTip()
	{
		if (currentTabIndex == 0) 
		{
			currentTabIndex = totalTabs;
			NGUITools.SetActive (tabWindow[currentTabIndex], true);
			NGUITools.SetActive (tabWindow[0], false);
			
			ActivateRadioButton(currentTabIndex,0);
		}
		else
		{
			currentTabIndex--;
			NGUITools.SetActive (tabWindow[currentTabIndex], true);
			NGUITools.SetActive (tabWindow[currentTabIndex+1], false);
			
			ActivateRadioButton(currentTabIndex, currentTabIndex+1);
		}
	}
	
	void ActivateRadioButton(int current, int prev)
	{
		NGUITools.SetActive (radioButton[current],true);
		NGUITools.SetActive (radioButton[prev],false);
	}
}
