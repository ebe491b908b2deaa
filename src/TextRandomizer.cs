/*
 * Sets the attached label to a random entry from possibleText on Awake and whenever RandomizeText
 * is called.
 */
using UnityEngine;

[RequireComponent (typeof (UILabel))] 
public class TextRandomizer : MonoBehaviour {

	[SerializeField]
	string[] possibleText;

	// Use this for initialization
	void Awake () {
		RandomizeText ();
	
	}

	public void RandomizeText () {
		int randomTextIndex = Random.Range (0, possibleText.Length);
		this.gameObject.GetComponent<UILabel> ().text = possibleText [randomTextIndex];
	}
}
