using UnityEngine;

// This is a holding button class which will dynamically start or stop spins based on the hold and release of the
// button. It is usually used to activate an autospin.
public class HoldForAutoButton : MonoBehaviour {
	private float holdTime;
	private bool holding;
	[SerializeField] public float activateTime = 2.0f;
	
	void OnPress (bool isDown)
	{
		if(isDown)
		{
			holdPress();
		}
		else if(!isDown)
		{
			holdRelease();
		}
	}
		
	void holdPress()
	{
		holdTime = 0.0f;
		holding = true;
	}

	//A simple time. Could substitute this with an ienum if desired.
	void Update()
	{
		if(holding)
		{
			holdTime += Time.unscaledDeltaTime;
			if(holdTime >= activateTime)
			{
				holdRelease();
			}
		}
	}
	
	void holdRelease()
	{
		if(holdTime >= activateTime)
		{
            // autospin
            ButtonAutoSpin.Instance.StartAutoSpin();
		}
        holdTime = 0.0f;
        holding = false;
    }
}
