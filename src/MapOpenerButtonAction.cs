/*
 * In Start, the target button's NGUI click event is hooked to MapHandler.onOpenMapNormal.
 */
using UnityEngine;

public class MapOpenerButtonAction : MonoBehaviour
{
	public UIButton target;

	private void Start()
	{
		UIEventListener.Get(target.gameObject).onClick += onButtonClick;
	}

	private void onButtonClick(GameObject sender)
	{
		MapHandler.onOpenMapNormal();
	}
}
