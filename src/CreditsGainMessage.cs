/*
 * Shows a credits-gained label that hides itself after the longest child tween's duration, with
 * one second as the minimum. The duration is measured in Awake and the timer restarts on each
 * OnEnable. Hiding also clears the extra message.
 */
using UnityEngine;

public class CreditsGainMessage : MonoBehaviour
{
	public UILabel label;
	public UILabel extraMessage;
	[HideInInspector] public float duration = 1f;
	
	public void Awake()
	{
		UITweener[] twns = transform.GetComponentsInChildren<UITweener>();
		for (int i = 0; i < twns.Length; i++)
		{
			if (twns[i].duration > duration)
			{
				duration = twns[i].duration;
			}
		}
	}
	
	public void OnEnable()
	{
		// Cancelling the pending hide first makes each re-enable restart the full timer.
		CancelInvoke();
		Invoke("HideSelf", duration);
	}

	private void HideSelf()
	{
		NGUITools.SetActive(gameObject, false);
		if (extraMessage != null)
		{
			extraMessage.text = string.Empty;
		}
	}

	public void SetValue(float val)
	{
		label.text = val.ToString(Game.numberFormatInt);
	}
	
	public void SetExtraMessage(string msg)
	{
		if (extraMessage != null)
		{
			extraMessage.text = msg;
		}
	}

	public void close()
	{
		NGUITools.SetActive(gameObject, false);
	}
}
