/*
 * Keeps the button disabled for a short time after the object is enabled. If runOnResume is set,
 * it does the same after the app resumes from pause. A timed Invoke turns the button back on.
 */
using UnityEngine;

[RequireComponent(typeof(UIButton))]
public class DisableButtonUntilTime : MonoBehaviour
{	
	public float seconds = 0.5f;
	
	public bool runOnResume = true;
	public float onResumeSeconds = 0.5f;
	
	UIButton button;
	
    void Awake()
	{
        button = gameObject.GetComponent<UIButton>();
	}
	
	void OnEnable()
	{
		button.isEnabled = false;
		
		// Drops any pending enable, so each new enable or resume restarts the full wait.
		CancelInvoke();
		Invoke("EnableButton", seconds);
	
	}

	void OnApplicationPause(bool paused)
	{
		if(paused || !runOnResume)
		{
			return;
		}
		
		button.isEnabled = false;
		
		CancelInvoke();
		Invoke("EnableButton", onResumeSeconds);
	}
	
	void EnableButton()
	{
		button.isEnabled = true;
	}
}
