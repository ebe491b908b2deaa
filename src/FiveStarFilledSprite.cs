/*
 * Shows a wild marker on GoWild; HideWild hides the marker and then this whole object.
 */
using UnityEngine;


public class FiveStarFilledSprite : MonoBehaviour
{
	public Transform wildActivate;
	public Transform flyToPoint;

	public void GoWild()
	{
		NGUITools.SetActive(wildActivate.gameObject, true);
	}

	public void HideWild()
	{

		NGUITools.SetActive(wildActivate.gameObject, false);
		NGUITools.SetActive(gameObject, false);

	}
}
