/*
 * Forwards this object's enable event by sending an OnEnable message to each object in
 * sendOnEnableTo, in array order.
 */
using UnityEngine;

//Intended to be used for setting a on enable in the editor that works with an inactive button instead of trying to fire the on enable function from code defered 
public class SendOnEnable : MonoBehaviour {

	public GameObject[] sendOnEnableTo;

	void OnEnable()
	{
		foreach(GameObject go in sendOnEnableTo){
			go.SendMessage("OnEnable");
		}
	}
}
