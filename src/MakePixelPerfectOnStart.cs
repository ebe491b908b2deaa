using UnityEngine;
using System.Collections;

public class MakePixelPerfectOnStart : MonoBehaviour {

	private UIWidget widget = null;
	public bool doOnStart = true;
	public bool doOnEnable = false;
	public bool yieldFrame = false;
	
	//set this if you need some reciprocation after delaying your pixel perfiction
	public GameObject eventReceiver = null;
	public string callWhenFinished = string.Empty;
	
	void Awake()
	{
		widget = gameObject.GetComponent<UIWidget>();
	}
		
	private void OnEnable()
	{
		if (doOnEnable)
		{
			DoPixelPerfect(yieldFrame);
		}
	}
	
	private void Start () 
	{
		if (doOnStart)
		{
			DoPixelPerfect(yieldFrame);
		}
	}
	
	private void DoPixelPerfect(bool delay = false)
	{
		
		if (delay)
		{
			// Waits one frame first, so NGUI layout from other Start and OnEnable calls has
			// settled.
			StartCoroutine(yieldPixelPerfect());
		}	
		else
		{
			PixelPerfect();	
		}
		
	}
	
	private IEnumerator yieldPixelPerfect()
	{
        yield return null;
        
		PixelPerfect();	
        
        
        //frame after yielding, let's call back to whoever wants to know when pixel perfecting is done and maybe need stuff resized and placed exactly....
        //like lots of tweening and what have you...whatever
        yield return null;
		if ( eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished) )
		{
			eventReceiver.SendMessage(callWhenFinished, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	private void PixelPerfect()
	{
		if (widget == null)
		{
			Debug.LogWarning("No widget found to make pixel perfect");
			return;
		}
		
		widget.MakePixelPerfect();
	}
}
