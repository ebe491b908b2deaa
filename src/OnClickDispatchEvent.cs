using UnityEngine;

/// <summary>
/// NGUI click hook that sends a named event.
/// </summary>
public class OnClickDispatchEvent : MonoBehaviour {
	
	/**
	 * \return None
	 * \param eventName:string
	 * \param local:bool
	 * \brief The name of the event to dispatch
	 **/
	[SerializeField]
	private string eventName;
	[SerializeField]
	private bool local = true;
	
	/**
	 * \return None
	 * \param Void
	 * \brief Dispatches the event to global or local event manager
	 **/
	private void OnClick()
	{
		// Local dispatch goes from this object; otherwise the event is global.
		if (local)
		{
			this.gameObject.DispatchEvent(eventName);
		}
		else
		{
			this.gameObject.DispatchGlobalEvent(eventName);
		}
	}	
}
