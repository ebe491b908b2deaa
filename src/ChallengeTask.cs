// One tracked challenge: what it counts, how far it has got and when it is complete; saves itself as a dictionary.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

public class ChallengeTask
{
	public int id;
	public ChallengeType subject;
	/// <summary>Notification posted when the task completes.</summary>
	public string notif = string.Empty;
	/// <summary>Progress needed.</summary>
	public decimal target;
	/// <summary>Threshold an event must reach to count (amounts, tournament place).</summary>
	public decimal param;
	/// <summary>Machine id, or the machines already counted.</summary>
	public string extra = string.Empty;
	/// <summary>A completed sticky task takes no more progress.</summary>
	public bool sticky = true;
	/// <summary>Progress adds up; otherwise only a single event's amount counts.</summary>
	public bool accumulate = true;
	public decimal progress;

	public bool isComplete()
	{
		return progress >= target;
	}

	public float getPercent()
	{
		if (target <= 0)
		{
			return 1f;
		}
		return (float)Math.Min(1m, progress / target);
	}

	/// <summary>Adds progress; true when this made the task complete.</summary>
	public bool gainProgress(decimal amount)
	{
		bool wasComplete = isComplete();
		if (wasComplete && sticky)
		{
			return false;
		}
		progress = accumulate ? progress + amount : Math.Max(progress, amount);
		return !wasComplete && isComplete();
	}

	/// <summary>Sets progress to a value; true when this made the task complete.</summary>
	public bool setProgress(decimal amount)
	{
		bool wasComplete = isComplete();
		if (wasComplete && sticky)
		{
			return false;
		}
		progress = amount;
		return !wasComplete && isComplete();
	}

	public Dictionary<string, object> serialize()
	{
		Dictionary<string, object> data = new Dictionary<string, object>();
		data["id"] = id;
		data["subject"] = (int)subject;
		data["notif"] = notif;
		data["target"] = target.ToString(CultureInfo.InvariantCulture);
		data["param"] = param.ToString(CultureInfo.InvariantCulture);
		data["extra"] = extra;
		data["sticky"] = sticky;
		data["accumulate"] = accumulate;
		data["progress"] = progress.ToString(CultureInfo.InvariantCulture);
		return data;
	}

	public void deserialize(IDictionary data)
	{
		id = Convert.ToInt32(data["id"], CultureInfo.InvariantCulture);
		subject = (ChallengeType)Convert.ToInt32(data["subject"], CultureInfo.InvariantCulture);
		notif = data["notif"] as string ?? string.Empty;
		target = Convert.ToDecimal(data["target"], CultureInfo.InvariantCulture);
		param = Convert.ToDecimal(data["param"], CultureInfo.InvariantCulture);
		extra = data["extra"] as string ?? string.Empty;
		sticky = Convert.ToBoolean(data["sticky"], CultureInfo.InvariantCulture);
		accumulate = Convert.ToBoolean(data["accumulate"], CultureInfo.InvariantCulture);
		progress = Convert.ToDecimal(data["progress"], CultureInfo.InvariantCulture);
	}
}
