using UnityEngine;

/// <summary>
/// This handles common functionality for hiding UI or objects after certain game notifications are received
/// </summary>
public class DisableOnGameState : MonoBehaviour
{
	protected enum DisableWhenCompleteOptions
	{
		None,
		Self,
		Parent
	}
	
	[SerializeField]
	protected DisableWhenCompleteOptions disableWhenComplete;
	[SerializeField]
	protected float fadeTime = 1.0f;
	
	/// <summary>
	/// Schedules the chosen deactivation after fadeTime seconds, or runs it at once when fadeTime
	/// is exactly zero.
	/// </summary>
	protected virtual void Disable()
	{
		// Returns early when the object is already inactive in the hierarchy.
		if(!gameObject.activeInHierarchy)
		{
			//when loading a new scene from a main menu this is hit with the gameObject being
			//disabled causing an error. DO NOT HIDE check before every event you try to dispatch.
			return;
		}
		if (disableWhenComplete != DisableWhenCompleteOptions.None)
		{	
			if (fadeTime == 0)
			{
				DisableWhenComplete();
			}
			else
			{
				Invoke("DisableWhenComplete", fadeTime);
			}
		}
	}
	
	protected virtual void DisableWhenComplete ()
	{
		// Parent mode needs a parent transform; a root object has none.
		if (disableWhenComplete == DisableWhenCompleteOptions.Self)
		{
			NGUITools.SetActive(gameObject, false);
		}
		else if (disableWhenComplete == DisableWhenCompleteOptions.Parent)
		{
			NGUITools.SetActive(transform.parent.gameObject, false);
		}
	}

	/// <summary>
	/// CancelInvoke cancels every pending Invoke on this behaviour, not only the scheduled disable.
	/// </summary>
	protected virtual void CancelDisable ()
	{
		CancelInvoke();
	}
}
