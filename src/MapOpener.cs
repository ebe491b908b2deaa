/*
 * Asks MapHandler to open the map each time this object is enabled.
 */
using UnityEngine;

public class MapOpener : MonoBehaviour
{
	private void OnEnable()
	{
		MapHandler.Instance.OpenMap();
	}
}
