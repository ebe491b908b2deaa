/*
 * Turns a swipe in one direction on this NGUI widget into a debug action. Drag deltas add up from
 * the moment of the press. Once the signed distance along the chosen direction passes
 * minimumDragMagnitude, OnRelease opens the chosen DebugTweakPanel view, or else sends sendEvent
 * to eventReceiver. If the panel is not loaded yet, a swipe only asks DebugTweakPanelInstantiator
 * to load it at once, so a second swipe is needed to open it.
 */
using UnityEngine;

public class DebugGameSwipeGesture : MonoBehaviour
{
	public enum SwipeDirection
	{
		Left,
		Right,
		Up,
		Down,  
	}  

	public enum DebugFeatures
	{
		None,
		TweakCheatPanel,
		LevelSelector,
		LanguageSelector,
	}

	public float minimumDragMagnitude = 16.0f;	
	public SwipeDirection activateOnSwipeDirection = SwipeDirection.Right;
	
	[Header("Activate debug feature:")]
	public DebugFeatures debugFeature = DebugFeatures.None;
	
	bool showDebug = false;
	public GameObject debugObject;
	
	public GameObject 		eventReceiver = null;
	[Header("or")]
	public string			sendEvent = string.Empty;

	Vector2 draggedAmountSincePressed;
	bool gestureHandled;

	// Use this for initialization
	public void Start()
	{
		if(!AllowedDevices.CompanyDevice())
			NGUITools.SetActive(gameObject, false);
	}

	public void OnPress(bool isPressed)
	{
		if (isPressed)
		{
			draggedAmountSincePressed = Vector2.zero;
			gestureHandled = false;
		}
		else 
			OnRelease();
	}
	
	public void OnDrag(Vector2 delta)
	{
		draggedAmountSincePressed += delta;
		
		// The total is reset only on the next press; OnRelease acts only once per press, so later
		// drag events past the threshold and the final release do nothing more.
		if(GetGestureDragAmount() > minimumDragMagnitude)
			OnRelease();
	}
	
	public void OnRelease()
	{
		if(gestureHandled || GetGestureDragAmount() < minimumDragMagnitude)
			return;
		gestureHandled = true;
			
		if(!DebugTweakPanel.Instance)
		{
			DebugTweakPanelInstantiator.LoadInstantly();
			return;
		}
		
		if(debugObject)
			NGUITools.SetActive(debugObject, true);

		if(debugFeature != DebugFeatures.None)
		{
			if(debugFeature == DebugFeatures.TweakCheatPanel){
				DebugTweakPanel.Instance.ShowDebugTweakPanel(true);
				DebugTweakPanel.Instance.CenterWindowPosition();				
			}
			else if(debugFeature == DebugFeatures.LevelSelector)
				DebugTweakPanel.Instance.ShowLevelSelector(true);
			else if(debugFeature == DebugFeatures.LanguageSelector)
				DebugTweakPanel.Instance.ShowLanguageSelector(true);			
		}
		else if(eventReceiver != null && !string.IsNullOrEmpty(sendEvent))
			eventReceiver.SendMessage(sendEvent);
	}
	
	float GetGestureDragAmount()
	{
		float dist = 0.0f;
		// Projects the total drag onto the chosen axis and keeps its sign. For Left, x = -20 gives
		// 20, while a drag the other way gives a negative value that never passes the threshold.
		switch(activateOnSwipeDirection)
		{
			case SwipeDirection.Left:
				dist = -draggedAmountSincePressed.x;
				break;
			case SwipeDirection.Right:
				dist = draggedAmountSincePressed.x;
				break;
			case SwipeDirection.Down:
				dist = -draggedAmountSincePressed.y;
				break;
			case SwipeDirection.Up:
				dist = draggedAmountSincePressed.y;
				break;
		}
		return dist;		
	}
}
