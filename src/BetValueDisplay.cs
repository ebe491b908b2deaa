/*
 * Exposes the required UILabel, fetched on first access and then cached.
 */
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class BetValueDisplay : MonoBehaviour
{ 
	private UILabel _label;
	public UILabel label 	{ 
		get {
			if (!_label) 
				_label = GetComponent<UILabel>(); 
			return _label;
		}
	}
}
