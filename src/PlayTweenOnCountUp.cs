/*
 * Restarts this object's tween forward each time countUpLabel raises OnCountUp while this
 * component is enabled. The listener is added in OnEnable and removed in OnDisable.
 */
using UnityEngine;
using Com.EpixCode.Util.Events.EpixEvents;

[RequireComponent(typeof(UITweener))]
public class PlayTweenOnCountUp : MonoBehaviour 
{
	private UITweener tweener;
	public CountUpLabel countUpLabel;
	
	private void Awake()
	{ 
		tweener = gameObject.GetComponent<UITweener>();
		NotificationCenter.DefaultCenter.AddObserver(this, "OnPlayerWin");
	}

	private void OnEnable()
	{
		EventExtension.AddEventListener(gameObject, "OnCountUp", countUpLabel.gameObject, this.OnCountUp);
	}

	private void OnDisable()
	{
		// Checks the label's object before removing the listener. Skips removal if countUpLabel is
		// null or destroyed.
		if (countUpLabel && countUpLabel.gameObject)
			EventExtension.RemoveEventListener(gameObject, "OnCountUp", countUpLabel.gameObject, this.OnCountUp);
	}
	
	private void OnCountUp(IEventObject e)
	{
		if (tweener)
		{
			// Reset comes before Play so that a tween already finished or partway through starts
			// again from its beginning.
			tweener.Reset();
			tweener.Play(true);
		}
	}
}
