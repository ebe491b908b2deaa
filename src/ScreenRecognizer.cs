/*
 * Sets the allowed screen orientations once, shortly after the scene starts. The first Update
 * starts a coroutine, and the next Update disables this component. The coroutine waits for the end
 * of the frame. When the selected mode is landscape or portrait and the device is not already in
 * it, the coroutine forces the screen into that orientation. After forcing a switch it waits three
 * more frames. Only then does it turn on auto-rotation, limited to the directions the selected
 * mode allows.
 */
using UnityEngine;
using System.Collections;
public class ScreenRecognizer : MonoSingleton<ScreenRecognizer>
{
    public enum Orientation
    {
    	PORTRAIT,
        LANDSCAPE,
        BOTH,
        KINDLE
    }

	/// <summary>
	/// Portrait and landscape also switch the saved UI layout. The other two modes only limit
	/// rotation and never force a starting orientation.
	/// </summary>
	[SerializeField] private Orientation selected = Orientation.BOTH;
	
	private bool initialized = false;
	
    void Update()
    {
        //Forces orientation once.
        if (!initialized)
        {
            YieldForceOrientation();
        }
        else
        {
            // Stops Update after the coroutine has started, so the forcing runs only once.
            this.enabled = false;
        }
    }
    
    private void ControlAutoRotation(Orientation O)
    {
        // Auto-rotation must be on for the per-direction flags below to take effect.
        Screen.orientation = ScreenOrientation.AutoRotation;

    	switch(O)
    	{
    		case Orientation.PORTRAIT:
    		Screen.autorotateToLandscapeLeft = false;
			Screen.autorotateToLandscapeRight = false;
			Screen.autorotateToPortrait = true;
		    Screen.autorotateToPortraitUpsideDown = true;
            UISavedLayoutsManager.Instance.SetLayout(UISavedLayoutType.Portrait);
    		break;
    		case Orientation.LANDSCAPE:
    		Screen.autorotateToLandscapeLeft = true;
			Screen.autorotateToLandscapeRight = true;
			Screen.autorotateToPortrait = false;
		    Screen.autorotateToPortraitUpsideDown = false;
            UISavedLayoutsManager.Instance.SetLayout(UISavedLayoutType.Landscape);
    		break;
    		case Orientation.BOTH:
    		Screen.autorotateToLandscapeLeft = true;
			Screen.autorotateToLandscapeRight = true;
			Screen.autorotateToPortrait = true;
		    Screen.autorotateToPortraitUpsideDown = true;
    		break;
    		// Allows only one landscape and one portrait direction, with no upside-down turn.
    		case Orientation.KINDLE:
    		Screen.autorotateToLandscapeLeft = true;
			Screen.autorotateToLandscapeRight = false;
			Screen.autorotateToPortrait = true;
		    Screen.autorotateToPortraitUpsideDown = false;
    		break;
    	}
    }
    
    // Forces the orientation if it isn't set to the selected orientation but yields for the next frame to do this.
    IEnumerator ForceIfNotThere()
    {
        yield return new WaitForEndOfFrame();

    	bool switched = false;

    	switch(selected)
    	{
			case Orientation.LANDSCAPE:
			if (Screen.orientation != ScreenOrientation.LandscapeLeft && Screen.orientation != ScreenOrientation.LandscapeRight)
            {
                Screen.orientation = ScreenOrientation.LandscapeLeft;
				switched = true;
            }
			break;
			
			case Orientation.PORTRAIT:
			if (Screen.orientation != ScreenOrientation.Portrait && Screen.orientation != ScreenOrientation.PortraitUpsideDown)
            {
                Screen.orientation = ScreenOrientation.Portrait;
				switched = true;
            }
			break;
		}
		
		// The extra frames let the forced rotation settle before auto-rotation is turned back on.
		if(switched)
		{
			yield return new WaitForEndOfFrame();
			yield return new WaitForEndOfFrame();
			yield return new WaitForEndOfFrame();
		}
		
		ControlAutoRotation(selected);
    }
    
    // Forcing the orientation user side so that the game won't have to restart on init, this is used so that we can force Horizontal or Vertical games to have a controlled starting position regardless of the underlying system values of the iOS and Android devices.
    // Internal function
    private void YieldForceOrientation()
    {
    	initialized = true;
    	
	    StartCoroutine(ForceIfNotThere());
	
	}
}
