/*
 * Sets the UISlider value to |sin(time)| every frame, so the bar sweeps from 0 to 1 and back about
 * every 3.14 seconds.
 */
using UnityEngine;

[RequireComponent(typeof(UISlider))]
public class ProgressBarOscilate : MonoBehaviour
{
	UISlider progressBar;
	
	// Use this for initialization
	public void Start ()
	{
		progressBar = gameObject.GetComponent<UISlider>();
	}
	
	public void Update ()
	{
		progressBar.sliderValue = Mathf.Abs(Mathf.Sin(Time.time));
	}
}
