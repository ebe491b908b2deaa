/*
 * Switches the slot view between its normal and full-screen layouts. GoFullScreen sets the shared
 * static flag and shows or hides help. It swaps the reel border and frame, and tweens the reel
 * scale, the background scale and the five-star panel position over transitionDuration. It then
 * toggles the game controls and the reel fade, posts OnFullScreenToggle at once, and posts
 * OnFullScreenComplete after the duration. Original transforms are captured in Awake and Start, so
 * leaving full screen tweens back to them.
 */
using UnityEngine;
using System.Collections;

public class FullScreenManager : MonoBehaviour
{
#region Variables
	/// <summary>
	/// Key in the OnFullScreenToggle notification's Hashtable; its value is the boxed
	/// isFullScreenView bool.
	/// </summary>
	public const string screenKey = "isFullScreen";
	private static FullScreenManager _instance = null;
	/// <summary>
	/// Falls back to a scene search when Awake has not yet assigned the instance; if none exists it
	/// logs an error and returns null.
	/// </summary>
	public static FullScreenManager Instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = FindObjectOfType<FullScreenManager>();

				if(_instance == null)
				{
					Debug.LogError("FullScreenManager is null in " + Application.loadedLevelName);
				}
			}
			return _instance;
		}
	}

	/// <summary>
	/// Static, so every caller reads the same value; Awake and OnDisable reset it to false.
	/// </summary>
	public static bool isFullScreenView = false;	

	public Transform fullScreenHelpRoot;
	public Transform fullScreenHelpControls;

	// reelsborder
	public Transform panelFG_ReelsBorder;
	private Vector3 panelFG_ReelsBorder_originalScale;
	private Vector3 panelFG_ReelsBorder_originalPosition;
	public Vector3 panelFG_ReelsBorder_scaleUp = new Vector3(1.15f, 1.15f, 1f);

	// ReelsBackground
	public Transform panelBG_ReelsBackground;
	private Vector3 panelBG_ReelsBackground_originalScale;
	public Vector3 panelBG_ReelsBackground_scaleUp = new Vector3(1.08f, 1.08f, 1f);

	// Reels
	public Transform reelScale;
	private Vector3 reelScale_originalScale;
	public Vector3 reelScaleDown = new Vector3(0.5f, 0.5f, 0.5f);

	// frame 
	public Transform panelFiveStar;
	private Vector3 panelFiveStar_positionOut;
	private Vector3 panelFiveStar_originalPosition;
	/// <summary>
	/// Added to the original y to get the out position: an original y of 40 with a distance of 200
	/// gives a target y of 240.
	/// </summary>
	public float panelFiveStar_moveDistance = 200f;

	public MeshRenderer reelsFrame; 

	public float transitionDuration = 0.45f;
	public UITweener.Method transitionEaseType = UITweener.Method.EaseInOut;
	private bool didAwake = false;
	private Coroutine transitionRoutine;

#endregion
	
#region Unity

	private void Awake()
	{
		// The event can hand over a different border transform later, and onFG then replaces the
		// inspector reference with it.
		UIAttachToMountPoint.attachToMountStart += onFG;
		isFullScreenView = false;

		if(panelFG_ReelsBorder)
		{
			panelFG_ReelsBorder_originalScale = panelFG_ReelsBorder.localScale;
			panelFG_ReelsBorder_originalPosition = panelFG_ReelsBorder.localPosition;
		}

		if(panelBG_ReelsBackground)
		{
			panelBG_ReelsBackground_originalScale = panelBG_ReelsBackground.localScale;
		}

		// some games have a decentralized ReelScale object because some levels use multiple machine sets
		// e.g. base/bonus
		// find if not plugged in

		if(!reelScale)
		{
			GameObject rs = GameObject.FindGameObjectWithTag("ReelScale");
			if(rs)
			{
				reelScale = rs.transform;
			}
		}

		if(!reelScale)
		{
			Debug.LogError("ReelScale not plugged in or not found by tag 'ReelScale'");
		}

		if(panelFiveStar)
		{
			panelFiveStar_originalPosition = panelFiveStar.localPosition;
			panelFiveStar_positionOut = new Vector3(panelFiveStar_originalPosition.x, panelFiveStar_originalPosition.y + panelFiveStar_moveDistance, panelFiveStar_originalPosition.z);
		}

		_instance = this;
		didAwake = true;
	}

	private void OnDestroy()
	{
		UIAttachToMountPoint.attachToMountStart -= onFG;
	}

	/// <summary>
	/// Unsubscribes on the first call, so only the first mounted transform replaces the border; its
	/// scale and position are captured only once Awake has finished.
	/// </summary>
	private void onFG(Transform fg)
	{
		// fix the reels border.... 
		UIAttachToMountPoint.attachToMountStart -= onFG;
		panelFG_ReelsBorder = fg;
		if(didAwake)
		{
			panelFG_ReelsBorder_originalScale = panelFG_ReelsBorder.localScale;
			panelFG_ReelsBorder_originalPosition = panelFG_ReelsBorder.localPosition;
		}
	}

	void Start()
	{
		// Leaving full screen tweens the reels back to this scale.
		reelScale_originalScale = reelScale.localScale;
	}

	private void OnDisable()
	{
		isFullScreenView = false;
	}

#endregion

	/// <summary>
	/// Sets the flag and posts the toggle notification only; no tweens, help or control changes
	/// run.
	/// </summary>
	public static void FireFullScreen()
	{
		isFullScreenView = true;
		Instance.PostOnFullScreenToggle();
	}

	/// <summary>
	/// Leaving full screen never shows help, whatever showHelp says.
	/// </summary>
	public void ToggleFullScreen(bool showHelp = true, bool hideReels = false)
	{
		if(isFullScreenView == false)
		{
			GoFullScreen(true, showHelp, hideReels);
		}
		else
		{
			GoFullScreen(false, false, hideReels);
		}
	}	

	/// <summary>
	/// Each step sits in its own try/catch, so a missing singleton or a failed tween is logged and
	/// the later steps, notifications and completion coroutine still run. Help is shown only when
	/// entering with showHelp, and it is hidden on every exit.
	/// </summary>
	public void GoFullScreen(bool state, bool showHelp = false, bool hideReels = false)
	{
		isFullScreenView = state;

		try
		{
			if(showHelp && state == true)
			{
				FullScreenHelpInstantiator.Instance.ShowHelp();
			}
			else if(!state)
			{
				FullScreenHelpInstantiator.Instance.HideHelp();
			}
		}
		catch(System.Exception e)
		{
			D.LogClientError("FullScreenManager Error :: failure getting FullScreenHelpInstantiator.Instance!");
			Debug.LogException(e);
		}

		try
		{
			// ReelsBorder
			if(panelFG_ReelsBorder)
			{
				// hide the border and use alternative fullscreen background
				if (state)
				{
					NGUITools.SetActive(panelFG_ReelsBorder.gameObject, false);
				}
				else
				{
					NGUITools.SetActive(panelFG_ReelsBorder.gameObject, true);
				}

				if(reelsFrame)
				{
					// A zero delay switches the frame renderer at once: it is hidden on entering
					// and shown on leaving.
					DelayedRenderFrame(!state, 0);
				}

			}
		}
		catch(System.Exception e)
		{
			D.LogClientError("FullScreenManager Error :: failure dealing with reelBorder scaling.");
			Debug.LogException(e);
		}

		try
		{
			// Reel Container Tween
			if(reelScale)
			{
				// Entering scales the reels to reelScaleDown, half size by default; leaving tweens
				// them back to the scale saved in Start.
				TweenScale ts = TweenScale.Begin(reelScale.gameObject, transitionDuration, state ? reelScaleDown : reelScale_originalScale);
				ts.method = transitionEaseType;
			}
			
			// ReelsBackground Tween
			if(panelBG_ReelsBackground)
			{
				TweenScale ts = TweenScale.Begin(panelBG_ReelsBackground.gameObject, transitionDuration, state ? panelBG_ReelsBackground_scaleUp : panelBG_ReelsBackground_originalScale);
				ts.method = transitionEaseType;
			}
			
			// 5 Star Frame
			if(panelFiveStar)
			{
				// Entering moves the five-star panel up by panelFiveStar_moveDistance; leaving
				// returns it to its Awake position.
				TweenPosition tp = TweenPosition.Begin(panelFiveStar.gameObject, transitionDuration, state ? panelFiveStar_positionOut : panelFiveStar_originalPosition);
				tp.method = transitionEaseType;
			}
		}
		catch(System.Exception e)
		{
			D.LogClientError("FullScreenManager Error :: failure trying to tween something!");
			Debug.LogException(e);
		}

		try
		{
			// Show/Hide controls
			if(state)
			{
				GameControlUI.Instance.HideAllControls();
			}
			else
			{
				GameControlUI.Instance.ShowAllControls();
			}
		}
		catch(System.Exception e)
		{
			D.LogClientError("FullScreenManager Error :: failure getting GameControlUI.Instance!");
			Debug.LogException(e);
		}

		try
		{
			ReelsManager.Instance.Fade(!state, transitionDuration);
		}
		catch(System.Exception e)
		{
			D.LogClientError("FullScreenManager Error :: failure getting ReelsManager.Instance!");
			Debug.LogException(e);
		}

		// Cancels a completion still pending from an earlier call, so rapid toggles post
		// OnFullScreenComplete only for the latest transition.
		if(transitionRoutine != null)
		{
			StopCoroutine(transitionRoutine);
		}

		// Reads the flag that was set at the top of this method.
		UISavedLayoutTransformBasedOnReelSet.TweenAllToNormal(isFullScreenView, transitionDuration, transitionEaseType);


		PostOnFullScreenToggle();
		transitionRoutine = StartCoroutine(TransitionState());
	}
	
	/// <summary>
	/// Posts the completion notification once the tweens' duration has passed.
	/// </summary>
	private IEnumerator TransitionState()
	{
		yield return new WaitForSeconds(transitionDuration);
		OnFullScreenComplete();
	}

	private void OnFullScreenComplete()
	{
		NotificationCenter.DefaultCenter.PostNotification(this, "OnFullScreenComplete");
	}

	private void PostOnFullScreenToggle()
	{
		NotificationCenter.DefaultCenter.PostNotification(this, "OnFullScreenToggle", new Hashtable(){{screenKey, isFullScreenView}});
	}

	/// <summary>
	/// With a positive delay the switch is scheduled through Invoke by method name, so EnableFrame
	/// and DisableFrame must keep these names.
	/// </summary>
	private void DelayedRenderFrame(bool isRendering, float delay)
	{
		if(delay > 0f)
		{
			if(isRendering)
			{
				Invoke("EnableFrame", delay);
			}
			else
			{
				Invoke("DisableFrame", delay);
			}
		}
		else if(isRendering)
		{
			EnableFrame();
		}
		else
		{
			DisableFrame();
		}
	}

	private void EnableFrame()
	{
		reelsFrame.enabled = true;
	}

	private void DisableFrame()
	{
		reelsFrame.enabled = false;
	}
}
