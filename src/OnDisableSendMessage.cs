/*
 * When disabled, calls the named method on the target; a receiver is optional.
 */
using UnityEngine;

public class OnDisableSendMessage : MonoBehaviour
{
	public GameObject go;
	public string function;

	void OnDisable()
	{
		Debug.Log("MESSAGE SENT");
		go.SendMessage(function, SendMessageOptions.DontRequireReceiver);
	}
}
