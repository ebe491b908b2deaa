/*
 * Sets the attached UILabel to today's date in the current culture's short date format.
 */
using UnityEngine;

public class TodaysDateNumberLabel : MonoBehaviour 
{	
	UILabel label;

	void Start () 
	{
		label = gameObject.GetComponent<UILabel>();
		label.text = System.DateTime.Today.ToString("d");
	}
}
