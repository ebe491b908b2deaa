/*
 * When enabled or refreshed, fills the label with the localized "playing lines" text, formatted
 * with the machine's selected line level.
 */
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class SetLabelToPlayingXLines :MonoBehaviour 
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
		
		label.text = string.Format(Localization.Localize("playing_lines_upper"), MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.lineLevelSelection);
	}

}
