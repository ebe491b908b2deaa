/*
 * Holds a reference to the camera that renders this machine's items.
 */
using UnityEngine;

public class MachineCamHolder : MonoBehaviour
{
	public Camera cameraThatDrawsItems;

}
