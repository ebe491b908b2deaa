// Stand-in for GoKit's GoTweenConfig and its tween properties: each property interpolates a member of the target by reflection.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public enum GoEaseType
{
	Linear, SineIn, SineOut, SineInOut, QuadIn, QuadOut, QuadInOut, CubicIn, CubicOut, CubicInOut,
	QuartIn, QuartOut, QuartInOut, QuintIn, QuintOut, QuintInOut, ExpoIn, ExpoOut, ExpoInOut,
	CircIn, CircOut, CircInOut, ElasticIn, ElasticOut, ElasticInOut, Punch, ElasticPunch,
	BackIn, BackOut, BackInOut, BounceIn, BounceOut, BounceInOut
}
public enum GoLoopType { RestartFromBeginning, PingPong }
public enum GoLookAtType { None, NextPathNode, TargetTransform }
[Flags] public enum GoShakeType { Position = 1, Scale = 2, Eulers = 4 }

public class GoTweenConfig
{
	internal readonly List<GoTweenProperty> properties = new List<GoTweenProperty>();
	internal Action<AbstractGoTween> onBeginAction, onUpdateAction, onCompleteAction;
	public float delay;
	public int iterations = 1;
	public GoLoopType loopType;
	public GoEaseType easeType = GoEaseType.Linear;

	GoTweenConfig add(GoTweenProperty property) { properties.Add(property); return this; }

	public GoTweenConfig localPosition(Vector3 endValue, bool isRelative = false) { return add(new GoValueProperty("localPosition", endValue, isRelative, null)); }
	public GoTweenConfig localEulerAngles(Vector3 endValue, bool isRelative = false) { return add(new GoValueProperty("localEulerAngles", endValue, isRelative, null)); }
	public GoTweenConfig scale(Vector3 endValue, bool isRelative = false) { return add(new GoValueProperty("localScale", endValue, isRelative, null)); }
	public GoTweenConfig floatProp(string propertyName, float endValue, bool isRelative = false) { return add(new GoValueProperty(propertyName, endValue, isRelative, null)); }
	public GoTweenConfig floatCurveProp(AnimationCurve curve, string propertyName, float endValue, bool isRelative = false) { return add(new GoValueProperty(propertyName, endValue, isRelative, curve)); }
	public GoTweenConfig positionPath(GoSpline path, bool isRelative = false, GoLookAtType lookAtType = GoLookAtType.None, Transform lookTarget = null) { return add(new GoPathProperty(path, isRelative, lookAtType, lookTarget)); }
	public GoTweenConfig shake(Vector3 shakeMagnitude, GoShakeType shakeType = GoShakeType.Position, int frameMod = 1, bool useLocalProperties = false) { return add(new GoShakeProperty(shakeMagnitude, shakeType, frameMod, useLocalProperties)); }

	public GoTweenConfig setEaseType(GoEaseType easeType) { this.easeType = easeType; return this; }
	public GoTweenConfig setDelay(float seconds) { delay = seconds; return this; }
	public GoTweenConfig setIterations(int iterations) { this.iterations = iterations; return this; }
	public GoTweenConfig onBegin(Action<AbstractGoTween> onBegin) { onBeginAction = onBegin; return this; }
	public GoTweenConfig onUpdate(Action<AbstractGoTween> onUpdate) { onUpdateAction = onUpdate; return this; }
	public GoTweenConfig onComplete(Action<AbstractGoTween> onComplete) { onCompleteAction = onComplete; return this; }
}

// One animated value; a config holds prototypes and each tween works on its own copy.
internal abstract class GoTweenProperty
{
	internal GoTweenProperty copy() { return (GoTweenProperty)MemberwiseClone(); }
	internal abstract void init(object target);
	internal abstract void apply(object target, float t, GoEaseType ease);

	// Linear for every ease, but the punch eases go out and come back to the start.
	internal static float eased(float t, GoEaseType ease)
	{
		// GoKit shapes t by the easing curve each GoEaseType names, so timing under this stub
		// differs from the real library for every ease but Linear.
		return ease == GoEaseType.Punch || ease == GoEaseType.ElasticPunch ? Mathf.Sin(t * Mathf.PI) : t;
	}
}

internal sealed class GoValueProperty : GoTweenProperty
{
	readonly string member;
	readonly object endValue;
	readonly bool relative;
	readonly AnimationCurve curve;
	PropertyInfo property;
	FieldInfo field;
	object start, end;

	internal GoValueProperty(string member, object endValue, bool relative, AnimationCurve curve)
	{
		this.member = member; this.endValue = endValue; this.relative = relative; this.curve = curve;
	}

	internal override void init(object target)
	{
		for (Type type = target.GetType(); type != null && property == null && field == null; type = type.BaseType)
		{
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			property = type.GetProperty(member, flags);
			field = property == null ? type.GetField(member, flags) : null;
		}
		if (property == null && field == null)
		{
			Debug.LogError("GoKit: " + target.GetType().Name + " has no member " + member);
			return;
		}
		start = property != null ? property.GetValue(target) : field.GetValue(target);
		if (endValue is float f)
			end = relative ? Convert.ToSingle(start) + f : f;
		else
			end = relative ? (Vector3)start + (Vector3)endValue : endValue;
	}

	internal override void apply(object target, float t, GoEaseType ease)
	{
		if (property == null && field == null)
			return;
		float e = curve != null ? curve.Evaluate(t) : eased(t, ease);
		object value;
		if (end is float f)
		{
			float s = Convert.ToSingle(start);
			value = s + (f - s) * e;
		}
		else
		{
			Vector3 s = (Vector3)start;
			value = s + ((Vector3)end - s) * e;
		}
		if (property != null)
			property.SetValue(target, value);
		else
			field.SetValue(target, value);
	}
}

internal sealed class GoPathProperty : GoTweenProperty
{
	readonly GoSpline path;
	readonly bool relative;
	readonly GoLookAtType lookAt;
	readonly Transform lookTarget;
	Vector3 start;

	internal GoPathProperty(GoSpline path, bool relative, GoLookAtType lookAt, Transform lookTarget)
	{
		this.path = path; this.relative = relative; this.lookAt = lookAt; this.lookTarget = lookTarget;
	}

	internal override void init(object target) { start = ((Transform)target).position; }

	internal override void apply(object target, float t, GoEaseType ease)
	{
		Transform transform = (Transform)target;
		Vector3 offset = relative ? start : Vector3.zero;
		float e = eased(t, ease);
		transform.position = path.getPointOnPath(e) + offset;
		if (lookAt == GoLookAtType.NextPathNode && e < 1f)
			transform.LookAt(path.getPointOnPath(Mathf.Min(1f, e + 0.01f)) + offset);
		else if (lookAt == GoLookAtType.TargetTransform && lookTarget != null)
			transform.LookAt(lookTarget);
	}
}

internal sealed class GoShakeProperty : GoTweenProperty
{
	static readonly System.Random random = new System.Random();
	readonly Vector3 magnitude;
	readonly GoShakeType type;
	readonly int frameMod;
	readonly bool local;
	Vector3 position, scale, eulers;
	int frame;

	internal GoShakeProperty(Vector3 magnitude, GoShakeType type, int frameMod, bool local)
	{
		this.magnitude = magnitude; this.type = type; this.frameMod = Math.Max(1, frameMod); this.local = local;
	}

	internal override void init(object target)
	{
		Transform transform = (Transform)target;
		position = local ? transform.localPosition : transform.position;
		eulers = local ? transform.localEulerAngles : transform.eulerAngles;
		scale = transform.localScale;
	}

	Vector3 jitter(float strength)
	{
		return new Vector3(magnitude.x * (float)(random.NextDouble() * 2 - 1), magnitude.y * (float)(random.NextDouble() * 2 - 1), magnitude.z * (float)(random.NextDouble() * 2 - 1)) * strength;
	}

	// Shakes with a strength falling to zero, then puts everything back as it was.
	internal override void apply(object target, float t, GoEaseType ease)
	{
		if (t < 1f && frame++ % frameMod != 0)
			return;
		Transform transform = (Transform)target;
		float strength = t < 1f ? 1f - t : 0f;
		if ((type & GoShakeType.Position) != 0)
		{
			if (local) transform.localPosition = position + jitter(strength);
			else transform.position = position + jitter(strength);
		}
		if ((type & GoShakeType.Scale) != 0)
			transform.localScale = scale + jitter(strength);
		if ((type & GoShakeType.Eulers) != 0)
		{
			if (local) transform.localEulerAngles = eulers + jitter(strength);
			else transform.eulerAngles = eulers + jitter(strength);
		}
	}
}
