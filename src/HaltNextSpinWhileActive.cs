/*
 * Adds a named engine overlay on enable and removes it on disable.
 */
using UnityEngine;

public class HaltNextSpinWhileActive : MonoBehaviour
{
	private void OnEnable()
	{
		SlotsEngine.Instance.AddOverlay( "HaltNextSpinWhileActive" );
	}
	private void OnDisable()
	{
		SlotsEngine.Instance.RemoveOverlay( "HaltNextSpinWhileActive" );
	}
}
