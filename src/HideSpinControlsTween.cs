/*
 * Plays the sibling UITweener forward or backward on request, and the two-argument Show does so
 * only when the serialized controlsType matches the requested one, which defaults to SpinControls.
 */
using UnityEngine;

[RequireComponent(typeof(UITweener))]
public class HideSpinControlsTween : MonoBehaviour
{
	public enum ControlsType
	{
		SpinControls,
		TopStatusBar,
		Other
	}
	
	[SerializeField]
	private ControlsType controlsType;
	private UITweener tween;

	void Awake()
	{
		tween = gameObject.GetComponent(typeof(UITweener)) as UITweener;
	}
	
	public void Show(bool state, ControlsType ifControlsType = ControlsType.SpinControls)
	{	
		if (controlsType == ifControlsType)
		{
			tween.Play(state);
		}
	}

	public void Show(bool state)
	{
		tween.Play(state);
	}
}
