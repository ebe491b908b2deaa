/*
 * Lets other code subscribe to a click event that RaiseClicked fires with empty arguments.
 */
using System;
using UnityEngine;

public class ButtonClickedEvent : MonoBehaviour
{
	public event EventHandler ButtonClicked;

	public void RaiseClicked()
	{
		EventHandler handler = ButtonClicked;
		if (handler != null)
		{
			handler(this, EventArgs.Empty);
		}
	}
}
