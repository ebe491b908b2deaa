/*
 * Registers this component with InstantiatorManager under its id when it starts.
 */
using UnityEngine;

public class TestClassD : MonoBehaviour {
	
	public const string id = "TestClassD";
	
	// Use this for initialization
	void Start () {
		Debug.Log(" Hi ! I am Test Class D Registering");
		InstantiatorManager.RegisterInstance(id, this);
	}
}
