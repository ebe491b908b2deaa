using UnityEngine;

/// <summary>
/// Prototype component used to try loading by type id.
/// </summary>
public class TestClassB : MonoBehaviour {
	
	public const string id = "TestClassB";
	
	// Use this for initialization
	void Start () {
		Debug.Log(" Hi ! I am Test Class B Starting");
	}
	
	
	
}
