/*
 * Animates the attached UISlider from one value to another with iTween. ValueTo calls
 * UpdateTotalSpent by name on this object with each interpolated value, then calls OnComplete at
 * the end. Renaming either method therefore stops the tween from reaching the slider.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(UISlider))]
public class TweenSlider : MonoBehaviour
{
	public  iTween.EaseType easeType = iTween.EaseType.easeInExpo;
	public 	bool ignoreTimeScale;
	
	
	private UISlider _Slider;
	
	
	private UISlider Slider
	{
		get 
		{
			if (null == _Slider)
			{
				_Slider = gameObject.GetComponent<UISlider>();
			}
			
			return _Slider;
		}
	}

	// Available only for float for now
	public void DoTweenSlider(float start, float final, float time)
	{
		
		float val = 0;
		
		Hashtable tweenArgs = new Hashtable();
        tweenArgs.Add("from", start);
        tweenArgs.Add("to", final);
        tweenArgs.Add("time", time);
        tweenArgs.Add("easetype", easeType);  
		tweenArgs.Add("ignoretimescale", ignoreTimeScale);
        tweenArgs.Add("onupdate", "UpdateTotalSpent");
		tweenArgs.Add("onupdateparams", val);        
		tweenArgs.Add("oncomplete", "OnComplete");
		
		iTween.ValueTo(gameObject, tweenArgs);
	}
	
	private void OnComplete ()
	{
		iTween.Stop(gameObject);
	}
	
	private void UpdateTotalSpent(float val)
	{
		// The floor of 0.01 keeps the slider above zero: a tween from 1 to 0 ends at 0.01.
		Slider.sliderValue = Mathf.Max(val, 0.01f);
	}
}
