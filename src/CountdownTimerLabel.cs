using System;
using UnityEngine;

public class CountdownTimerLabel : MonoBehaviour {
	
	[SerializeField]
	private UILabel timerLabel;
	private double time;

	private bool isUpdating;

	[SerializeField]
	bool convertToTimeSpan = true;

	public void SetTime(double st)
	{
		time = st;

		if(isUpdating)
			CancelInvoke("UpdateTimer");

		if(gameObject.activeSelf)
			InvokeRepeating("UpdateTimer", 0, 1);
	}

	public void StartTimer()
	{
		UpdateTimer();
	}
	
	void UpdateTimer()
	{
		// Despite the name, time counts up: each tick adds one second and the label shows the
		// negated value, so a value starting below zero counts down to zero. The timer stops and
		// notifies once time reaches zero.
		if(time >= 0 && gameObject.activeSelf)
		{
			isUpdating = false;
			CancelInvoke("UpdateTimer");
			
			SendNotification();
		}
		else
		{
			isUpdating = true;
			time ++;
			if (convertToTimeSpan)
			{
				// Negating turns time = -3661 into 1:01:01.
				TimeSpan t = -TimeSpan.FromSeconds(this.time);
				timerLabel.text = t.Hours.ToString("0") + ":" + t.Minutes.ToString("00") + ":" + t.Seconds.ToString("00");
			}
			else
			{
				timerLabel.text = time.ToString();
			}
		}
	}

	void SendNotification()
	{
		this.DispatchEvent("OnTimerFinished");
	}

	void OnDestroy()
	{
		CancelInvoke("UpdateTimer");
	}
}
