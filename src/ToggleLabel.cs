using UnityEngine;

/// <summary>
/// Simple labelswitch.
/// </summary>
[RequireComponent(typeof(UILabel))]
public class ToggleLabel : MonoBehaviour
{
	UILabel label;

	/// <summary>
	/// Should always have this be the default text
	/// </summary>
	string originalText;

	/// <summary>
	/// true if we've switched the text
	/// </summary>
	bool toggled;//set if we've switched text
	
	/// <summary>
	/// The toggle string. Should be set in the inspector
	/// </summary>
	public string toggleText = "Toggle To This";

	public void Start()
	{
		// Start captures the label text at startup; Toggle called before Start runs would
		// dereference a null label.
		this.label = this.gameObject.GetComponent<UILabel>();
		// Later edits to the label are lost on toggle-back, since this restores the startup text.
		this.originalText = label.text;
	}

	/// <summary>
	/// Switch the text between toggled and not
	/// </summary>
	public void Toggle()
	{
		if (!this.toggled)
		{
			this.toggled = true;
			this.label.text = this.toggleText;
		}
		else
		{
			this.toggled = false;
			this.label.text = this.originalText;
		}
	}

}
