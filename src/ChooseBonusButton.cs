/*
 * One choice on the bonus pick screen. OnEnable hides the result label, moves the fall object to
 * fallFrom and places the result root at its parent's origin. ResetPosition returns the result
 * root to the local position recorded in Awake.
 */
using UnityEngine;

public class ChooseBonusButton : MonoBehaviour {
	
	public UIButton button;
	public UILabel resultLabel;

	public Transform resultRoot;
	private Vector3 resultRootOriginalPos;

	public Transform fallAnimationTween;
	public Transform fallFrom;
	public Transform fallTo;

	void Awake()
	{
		resultRootOriginalPos = resultRoot.localPosition;
	}

	void OnEnable()
	{
		NGUITools.SetActive(resultLabel.gameObject, false);
		NGUITools.SetActive(button.gameObject, true);
		
		fallAnimationTween.transform.position = fallFrom.position;
		fallAnimationTween.transform.rotation = fallFrom.rotation;

		resultLabel.alpha = 1;

		resultRoot.localPosition = Vector3.zero;
	}

	public void ResetPosition()
	{
		resultRoot.localPosition = resultRootOriginalPos;
	}
}
