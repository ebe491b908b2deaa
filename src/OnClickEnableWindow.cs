/*
 * When NGUI sends a click, opens the popup named in windowToEnable; an empty or null name does
 * nothing.
 */
using System;
using UnityEngine;

public class OnClickEnableWindow : MonoBehaviour
{
	[SerializeField] private string windowToEnable;

	private void OnClick()
	{
		if (String.IsNullOrEmpty(windowToEnable))
		{
			return;
		}

		ConnectionlessPopupManager.EnableWindow(windowToEnable, 128, true);
	}

}
