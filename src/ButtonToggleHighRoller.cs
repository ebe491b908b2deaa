/*
 * On click, passes "toggleHighRollerMode" to FD.Execute for HighRollerManager with an empty
 * argument array.
 */
using UnityEngine;
	
public class ButtonToggleHighRoller : MonoBehaviour
{

	void OnClick()
	{
		FD.Execute<HighRollerManager>("toggleHighRollerMode", new object[0]);
	}
}
