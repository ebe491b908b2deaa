/*
 * Hides its own GameObject when OnFinished is invoked.
 */
using UnityEngine;

public class Level5GiftTeaser : MonoBehaviour
{
	private void OnFinished()
	{
		NGUITools.SetActive(this.gameObject, false);
	}
}
