/*
 * On an NGUI click, asks the OtherWindowsManager singleton to show the assigned window, and does
 * nothing when none is assigned.
 */
using UnityEngine;
/// <summary>
/// this script provides a simple interface to have a button press cause the
/// OtherWindowsManager to show a window
/// </summary>
public class WindowsManagerShowWindow : MonoBehaviour
{
	/// <summary>
	/// this is the window to show when this is clicked
	/// </summary>
	public GameObject window;
	
	private void OnClick()
	{
		if(window != null)
		{
			OtherWindowsManager.Instance.ShowWindow(window);
		}
	}
}
