/*
 * When enabled or refreshed, shows the economy's ruby-per-symbol value on the label in abbreviated
 * form.
 */
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class SetLabelToRubyExpValue :MonoBehaviour 
{
	private UILabel label;
	void Awake()
	{
		label = gameObject.GetComponent<UILabel>();
	}
	
	void OnEnable()
	{
		this.Refresh();
	}
	
	public void Refresh()
	{
		if (label == null)
		{
			return;
		}
		
		label.text = MetricSystem.Abbreviate(Economy.rubyPerSymbol, 3, true, true, 1000);
	}

}
