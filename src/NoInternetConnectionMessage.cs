/*
 * An empty component with no members.
 */
using UnityEngine;

public class NoInternetConnectionMessage : MonoBehaviour
{
	
}
