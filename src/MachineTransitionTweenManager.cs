/*
 * Singleton exposing a serialized tween target and the clicked display's transform as the
 * push-away point.
 */
using UnityEngine;



public class MachineTransitionTweenManager : MonoSingleton<MachineTransitionTweenManager> 
{
	[SerializeField] public Transform TweenTo;
	public Transform GetPushAwayPoint()
	{
		return MachineStateManager.Instance.ClickedDisplay.transform;
	}
}
