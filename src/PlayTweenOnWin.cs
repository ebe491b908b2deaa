/*
 * Replays this object's tween from its start each time the NotificationCenter posts OnPlayerWin,
 * which it registers for in Awake.
 */
using UnityEngine;

[RequireComponent(typeof(UITweener))]
public class PlayTweenOnWin : MonoBehaviour 
{
    private UITweener tweener;
	
	private void Awake()
	{
		tweener = gameObject.GetComponent<UITweener>();
		NotificationCenter.DefaultCenter.AddObserver(this, "OnPlayerWin");
	}

	private void OnPlayerWin()
	{
		if (tweener)
		{
			tweener.Reset();
			tweener.Play(true);
		}
	}
}
