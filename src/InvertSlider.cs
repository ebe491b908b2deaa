using UnityEngine;


/// <summary>
/// This class inverts the UISlider sprite. At some machine, all the icons are inverted, and consequently
/// so are the symbols on the slider. This is the easiest way to fix it. 
/// </summary>
public class InvertSlider : MonoBehaviour 
{

	private UISlider	theSlider;
	
	// Use this for initialization
	void Start () 
	{
		theSlider = this.gameObject.GetComponent<UISlider>();
		// Assumes a UISlider with a foreground holding a UISprite on this object.
		theSlider.foreground.GetComponent<UISprite>().invert = true;
	}
	
	public float sliderValue
	{
		get
		{
			// Reports and takes values mirrored, e.g. a stored 0.25 reads as 0.75.
			return 1 - theSlider.sliderValue;
		}
		
		set
		{
			theSlider.sliderValue = 1 - value;
		}
	}
	
}
