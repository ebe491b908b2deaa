using UnityEngine;

/// <summary>
/// Prototype component used to try loading by type id.
/// </summary>
public class TestClassA : MonoBehaviour {

	public const string id = "TestClassA";

	// Use this for initialization
	void Start () {
		Debug.Log(" Hi ! I am Test Class A Starting");
	}
	

}
