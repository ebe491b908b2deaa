// Stand-in for iTween: ValueTo runs as a component on the target, stepping each frame and reporting by SendMessage; Stop removes it.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic,
		easeInQuart, easeOutQuart, easeInOutQuart, easeInQuint, easeOutQuint, easeInOutQuint,
		easeInSine, easeOutSine, easeInOutSine, easeInExpo, easeOutExpo, easeInOutExpo,
		easeInCirc, easeOutCirc, easeInOutCirc, linear, spring, easeInBounce, easeOutBounce, easeInOutBounce,
		easeInBack, easeOutBack, easeInOutBack, easeInElastic, easeOutElastic, easeInOutElastic, punch
	}

	Hashtable args;
	float time, delay, elapsed, lastRealTime;
	bool ignoreTimeScale, stopped;

	// Tweens a float, Vector3 or Color from "from" to "to" over "time" seconds after "delay", calling "onupdate" with each value.
	public static void ValueTo(GameObject target, Hashtable args)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.args = args;
		tween.time = args.Contains("time") ? Convert.ToSingle(args["time"]) : 1f;
		tween.delay = args.Contains("delay") ? Convert.ToSingle(args["delay"]) : 0f;
		tween.ignoreTimeScale = args.Contains("ignoretimescale") && (bool)args["ignoretimescale"];
		tween.lastRealTime = Time.realtimeSinceStartup;
	}

	public static void Stop(GameObject target)
	{
		foreach (iTween tween in target.GetComponents<iTween>())
		{
			tween.stopped = true;
			Destroy(tween);
		}
	}

	void Send(string key, object value)
	{
		if (!args.Contains(key))
			return;
		object receiver = args[key + "target"];
		GameObject to = receiver as GameObject ?? (receiver is Component c ? c.gameObject : gameObject);
		if (args.Contains(key + "params") && key != "onupdate")
			value = args[key + "params"];
		to.SendMessage((string)args[key], value, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Interpolation is always linear here: any "easetype" in args is ignored. iTween eases by that
	/// value, and uses easeOutExpo when none is given.
	/// </summary>
	object valueAt(float t)
	{
		object from = args["from"], to = args["to"];
		if (from is Vector3 v0) return Vector3.Lerp(v0, (Vector3)to, t);
		if (from is Color c0) return Color.Lerp(c0, (Color)to, t);
		float f0 = Convert.ToSingle(from);
		return f0 + (Convert.ToSingle(to) - f0) * t;
	}

	void Update()
	{
		if (stopped)
			return;
		float dt = ignoreTimeScale ? Time.realtimeSinceStartup - lastRealTime : Time.deltaTime;
		lastRealTime = Time.realtimeSinceStartup;
		if (delay > 0f)
		{
			delay -= dt;
			if (delay > 0f)
				return;
			dt = -delay;
			delay = 0f;
		}
		elapsed += dt;
		float t = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
		Send("onupdate", valueAt(t));
		if (t >= 1f && !stopped)
		{
			stopped = true;
			Send("oncomplete", null);
			Destroy(this);
		}
	}
}
