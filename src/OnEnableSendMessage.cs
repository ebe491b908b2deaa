/*
 * When enabled, calls the named method on the target; a receiver is optional.
 */
using UnityEngine;

public class OnEnableSendMessage : MonoBehaviour
{
	public GameObject go;
	public string function;

	void OnEnable()
	{
		go.SendMessage(function, SendMessageOptions.DontRequireReceiver);
	}
}
