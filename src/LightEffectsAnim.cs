/*
 * Handles the same light-state requests by playing named clips on the legacy Animation component.
 * Every play records the clip name, and a FrameSkipper callback compares that clip's time between
 * checks. If the clip is playing but its time has not moved, the GameObject is toggled off and on.
 * The action state plays travelingEveryFive forwards, and a stop plays allOff.
 */
using UnityEngine;

public class LightEffectsAnim : BaseLightEffects {

	private float lastAnimTime = -1;
	private string lastPlayedClipName = "none";
	
	void Awake()
	{
		gameObject.AddComponent<FrameSkipper>().updateLogic += checkAnimPlay;
	}
	
	void checkAnimPlay ()
	{
		// A clip that reports playing with its time unchanged since the last check counts as
		// stuck. Toggling the object's active state restarts it, and Start is not run again.
		if(animation.isPlaying && animation[lastPlayedClipName].time == lastAnimTime)
		{
			gameObject.SetActive ( false );
			gameObject.SetActive ( true );
		}
		lastAnimTime = animation[lastPlayedClipName].time;
	}
	
	void Start()
	{
		playIdle();
	}
	
	public override void PlayIdleAnimations()
	{
		playIdle();
	}
	
	public override void PlaySpinAnimation()
	{
		playTravelingEveryFiveLightClockwise();	
	}
	
	public override void ForceStopAllAnimations()
	{
		playAllOff();
	}

	public override void ChangeState( STATE state )
	{
		ForceStopAllAnimations();
		switch (state)
		{
			case STATE.IDLE:
				playIdle();
				break;
			case STATE.ACTION:
				playTravelingEveryFiveLightClockwise();	
				break;
			case STATE.REWARD:
				break;
			default:
				break;
		}
	}
	
	public override void Idle1()
	{
		playIdle();
	}

	private void playIdle()
	{
		animationPlay ( "idle" );
	}

	private void playClockWiseSpin()
	{
		animationPlay ( "clockWise" );
	}

	private void playCounterClockWiseSpin()
	{
		animationPlay ( "counterClockWise" );
	}
	
	private void playAllOn()
	{
		animationPlay ( "allOn" );	
	}

	private void playAllOff()
	{
		animationPlay ( "allOff" );
	}

	private void playTravelingWormLightClockwise()
	{
		// The speed is set before the play call; -1 plays the same clip backwards, which gives the
		// counter-clockwise versions.
		foreach (AnimationState state in animation)
		{
			if(state.name == "travelingWorm")
			{
				state.speed = 1.0f;
				break;
			}
		}
		animationPlay ( "travelingWorm" );
	}

	private void playTravelingWormLightCounterClockwise()
	{
		foreach (AnimationState state in animation)
		{
			if(state.name == "travelingWorm")
			{
				state.speed = -1.0f;
				break;
			}
		}
		animationPlay ( "travelingWorm" );
	}

	private void playTravelingEveryFiveLightClockwise()
	{
		foreach (AnimationState state in animation)
		{
			if(state.name == "travelingEveryFive")
			{
				state.speed = 1.0f;
				break;
			}
		}
		animationPlay ( "travelingEveryFive" );
	}

	private void playTravelingEveryFiveLightCounterClockwise()
	{
		foreach (AnimationState state in animation)
		{
			if(state.name == "travelingEveryFive")
			{
				state.speed = -1.0f;
				break;
			}
		}
		animationPlay ( "travelingEveryFive" );
	}

	private void animationPlay( string name )
	{
		// Records the clip name so checkAnimPlay watches the clip that is actually playing.
		lastPlayedClipName = name;
		animation.Play( name );
	}
}
