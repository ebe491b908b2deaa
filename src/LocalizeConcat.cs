/*
 * On its first enable, it localizes the label through the required UILocalize and wraps the result
 * in prefix and sufix.
 */
using UnityEngine;

[RequireComponent(typeof(UILocalize))]
public class LocalizeConcat : MonoBehaviour {
	[SerializeField]
	private string prefix;
	[SerializeField]
	private string sufix;
	private bool isInit;

	void OnEnable()	{
		init();
	}

	void init()	{
		// isInit stops later enables from adding prefix and sufix again.
		if(!isInit) {
			isInit = true;
			UILocalize loc = GetComponent<UILocalize> ();
			loc.Localize ();
			UILabel label = GetComponent<UILabel> ();
			label.text = prefix + label.text + sufix;
		}
   }
}
