/*
 * Fire calls the configured method on a target with the text argument parsed as a float, as an
 * int, or both in turn. With neither flag set, nothing is sent.
 */
using UnityEngine;

public class GenericMessageScript : MonoBehaviour
{
	[SerializeField] private GameObject eventReceiver;
	[SerializeField] private SendMessageOptions messageOptions = SendMessageOptions.DontRequireReceiver;
	[SerializeField] private string methodName = string.Empty;
	[SerializeField] private string argumentValue;
	[SerializeField] private bool argumentIsInt;
	[SerializeField] private bool argumentIsFloat;
	private int iparse = -1;
	private float fparse;

	public void Fire()
	{
		if(argumentIsFloat)
		{
			// A failed parse sends 0, because TryParse resets its out value.
			float.TryParse(argumentValue, out fparse);
			Debug.Log(fparse);
			eventReceiver.SendMessage(methodName, fparse, messageOptions);
		}
		
		if(argumentIsInt)
		{
			int.TryParse(argumentValue, out iparse);
			eventReceiver.SendMessage(methodName, iparse, messageOptions);
		}
	}
}
