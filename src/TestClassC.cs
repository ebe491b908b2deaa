using UnityEngine;

/// <summary>
/// Prototype component used to try loading by type id.
/// </summary>
public class TestClassC : MonoBehaviour {
	
	public const string id = "TestClassC";
	
	// Use this for initialization
	void Start () {
		Debug.Log(" Hi ! I am Test Class C Starting");
	}
	
	
	
}
