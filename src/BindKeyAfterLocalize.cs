/*
 * Fills the {0} placeholder in this object's UILabel text with the data value for key. When
 * colorCode is non-empty, the value is wrapped in that NGUI color code and a closing [-]. This
 * runs on Start, on enable and on relocalization, each time one frame later.
 */
using UnityEngine;
using System.Collections;

public class BindKeyAfterLocalize : MonoBehaviour {

	public string key = "contact_email";
	public string colorCode = "[cc99ff]";

	public void Start()
	{
		StartCoroutine(SetLabel());
	}
	
    public void OnEnable()
    {
		StartCoroutine(SetLabel());
    }
	
    public void OnLocalize()
    {
        StartCoroutine(SetLabel());
    }
	
	public  IEnumerator  SetLabel()
	{
		yield return null;

       	UILabel label = gameObject.GetComponent(typeof(UILabel)) as UILabel;
		if(SlotsApp.Data != null)
			if(colorCode != string.Empty)
					label.text = string.Format(label.text, colorCode + SlotsApp.Data.getDataForKey(key, string.Empty, string.Empty) + "[-]");
			else
			   		label.text = string.Format(label.text, SlotsApp.Data.getDataForKey(key, string.Empty, string.Empty));
	}
}
