/*
 * Empties the "changeProfile" PlayerPrefs entry when this popup wakes.
 */
using UnityEngine;

public class UpdateProfilePopup : MonoBehaviour
{
	private void Awake()
	{
		PlayerPrefs.SetString ("changeProfile", string.Empty);
	}
}
