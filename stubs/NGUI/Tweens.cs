// Stand-in for NGUI 2.x tweens (UITweener, TweenPosition/Scale/Alpha/Color/Rotation/Transform) and springs (SpringPosition, SpringPanel): they advance over the stand-in's time and call their finish callbacks.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut, BounceIn, BounceOut }
	public enum Style { Once, Loop, PingPong }
	public delegate void OnFinished(UITweener tween);

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public bool ignoreTimeScale = true;
	public float delay;
	public float duration = 1f;
	public int tweenGroup;
	public GameObject eventReceiver;
	public string callWhenFinished;
	public OnFinished onFinished;

	bool mStarted;
	float mStartTime;
	float mDuration;
	float mAmountPerDelta = 1000f;
	float mFactor;
	int mLastFrame = -1;

	/// Change of factor per second: 1/duration, negative while playing in reverse.
	public float amountPerDelta
	{
		get
		{
			if (mDuration != duration)
			{
				mDuration = duration;
				mAmountPerDelta = Mathf.Abs(duration > 0f ? 1f / duration : 1000f) * (mAmountPerDelta < 0f ? -1f : 1f);
			}
			return mAmountPerDelta;
		}
	}

	void Start() { Update(); }

	void Update()
	{
		bool again = mLastFrame == Time.frameCount;
		mLastFrame = Time.frameCount;
		float delta = again ? 0f : ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		float time = ignoreTimeScale ? Time.unscaledTime : Time.time;
		if (!mStarted) { mStarted = true; mStartTime = time + delay; }
		if (time < mStartTime) return;

		mFactor += amountPerDelta * delta;
		if (style == Style.Loop)
		{
			if (mFactor > 1f) mFactor -= Mathf.Floor(mFactor);
		}
		else if (style == Style.PingPong)
		{
			if (mFactor > 1f) { mFactor = 1f - (mFactor - Mathf.Floor(mFactor)); mAmountPerDelta = -mAmountPerDelta; }
			else if (mFactor < 0f) { mFactor = -mFactor; mFactor -= Mathf.Floor(mFactor); mAmountPerDelta = -mAmountPerDelta; }
		}

		if (style == Style.Once && (mFactor > 1f || mFactor < 0f))
		{
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor, true);
			if (onFinished != null) onFinished(this);
			if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
				eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
			if ((mFactor == 1f && mAmountPerDelta > 0f) || (mFactor == 0f && mAmountPerDelta < 0f)) enabled = false;
		}
		else Sample(mFactor, false);
	}

	/// Applies the tween at factor (0 = from, 1 = to) through its easing method.
	public void Sample(float factor, bool isFinished)
	{
		float val = Mathf.Clamp01(factor);
		switch (method)
		{
			case Method.EaseIn: val = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - val)); break;
			case Method.EaseOut: val = Mathf.Sin(0.5f * Mathf.PI * val); break;
			case Method.EaseInOut: val = val - Mathf.Sin(2f * Mathf.PI * val) / (2f * Mathf.PI); break;
			case Method.BounceIn: val = Bounce(val); break;
			case Method.BounceOut: val = 1f - Bounce(1f - val); break;
		}
		OnUpdate(val, isFinished);
	}

	static float Bounce(float val)
	{
		if (val < 0.363636f) return 7.5625f * val * val;
		if (val < 0.727272f) { val -= 0.545454f; return 7.5625f * val * val + 0.75f; }
		if (val < 0.909090f) { val -= 0.818181f; return 7.5625f * val * val + 0.9375f; }
		val -= 0.9545454f;
		return 7.5625f * val * val + 0.984375f;
	}

	public void Play() { Play(true); }

	/// Plays forward or in reverse from where the tween is.
	public void Play(bool forward)
	{
		mAmountPerDelta = Mathf.Abs(amountPerDelta) * (forward ? 1f : -1f);
		enabled = true;
		Update();
	}

	/// Back to the start of the current direction (from when forward, to when reverse), waiting its delay again.
	public void Reset()
	{
		mStarted = false;
		mFactor = amountPerDelta < 0f ? 1f : 0f;
		Sample(mFactor, false);
	}

	protected abstract void OnUpdate(float factor, bool isFinished);

	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		comp.mStarted = false;
		comp.duration = duration;
		comp.mFactor = 0f;
		comp.mAmountPerDelta = Mathf.Abs(comp.amountPerDelta);
		comp.style = Style.Once;
		comp.eventReceiver = null;
		comp.callWhenFinished = null;
		comp.onFinished = null;
		comp.enabled = true;
		return comp;
	}

	/// Begin's end for a zero duration: jump to the end at once.
	protected static T Finish<T>(T comp, float duration) where T : UITweener
	{
		if (duration <= 0f) { comp.Sample(1f, true); comp.enabled = false; }
		return comp;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	public Vector3 position { get { return transform.localPosition; } set { transform.localPosition = value; } }
	protected override void OnUpdate(float f, bool isFinished) { position = from * (1f - f) + to * f; }

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition comp = Begin<TweenPosition>(go, duration);
		comp.from = comp.position;
		comp.to = pos;
		return Finish(comp, duration);
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	public Vector3 scale { get { return transform.localScale; } set { transform.localScale = value; } }
	protected override void OnUpdate(float f, bool isFinished) { scale = from * (1f - f) + to * f; }

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale comp = Begin<TweenScale>(go, duration);
		comp.from = comp.scale;
		comp.to = scale;
		return Finish(comp, duration);
	}
}

public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;

	public Quaternion rotation { get { return transform.localRotation; } set { transform.localRotation = value; } }
	protected override void OnUpdate(float f, bool isFinished) { rotation = Quaternion.Slerp(Quaternion.Euler(from), Quaternion.Euler(to), f); }

	public static TweenRotation Begin(GameObject go, float duration, Quaternion rot)
	{
		TweenRotation comp = Begin<TweenRotation>(go, duration);
		comp.from = comp.rotation.eulerAngles;
		comp.to = rot.eulerAngles;
		return Finish(comp, duration);
	}
}

/// Alpha of the UIWidget, or else the UIPanel, on the same object.
public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	public float alpha
	{
		get
		{
			UIWidget w = GetComponent<UIWidget>();
			if (w != null) return w.alpha;
			UIPanel p = GetComponent<UIPanel>();
			return p != null ? p.alpha : 0f;
		}
		set
		{
			UIWidget w = GetComponent<UIWidget>();
			if (w != null) { w.alpha = value; return; }
			UIPanel p = GetComponent<UIPanel>();
			if (p != null) p.alpha = value;
		}
	}

	protected override void OnUpdate(float f, bool isFinished) { alpha = Mathf.Lerp(from, to, f); }

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha comp = Begin<TweenAlpha>(go, duration);
		comp.from = comp.alpha;
		comp.to = alpha;
		return Finish(comp, duration);
	}
}

/// Colour of the UIWidget on the same object.
public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	public Color color
	{
		// Only a UIWidget on this same object is read and set, unlike NGUI, which takes a widget
		// from this object or its children and otherwise uses a light or the renderer's material.
		get { UIWidget w = GetComponent<UIWidget>(); return w != null ? w.color : Color.black; }
		set { UIWidget w = GetComponent<UIWidget>(); if (w != null) w.color = value; }
	}

	protected override void OnUpdate(float f, bool isFinished) { color = Color.Lerp(from, to, f); }

	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		TweenColor comp = Begin<TweenColor>(go, duration);
		comp.from = comp.color;
		comp.to = color;
		return Finish(comp, duration);
	}
}

/// Moves, turns and scales the object from one transform (or where it started) to another.
public class TweenTransform : UITweener
{
	public Transform from;
	public Transform to;

	bool mHasStart;
	Vector3 mPos, mScale;
	Quaternion mRot;

	protected override void OnUpdate(float f, bool isFinished)
	{
		if (to == null) return;
		Transform t = transform;
		if (!mHasStart) { mHasStart = true; mPos = t.position; mRot = t.rotation; mScale = t.localScale; }
		Vector3 p0 = from != null ? from.position : mPos, s0 = from != null ? from.localScale : mScale;
		Quaternion r0 = from != null ? from.rotation : mRot;
		t.position = p0 * (1f - f) + to.position * f;
		t.localScale = s0 * (1f - f) + to.localScale * f;
		t.rotation = Quaternion.Slerp(r0, to.rotation, f);
	}

	public static TweenTransform Begin(GameObject go, float duration, Transform to) { return Begin(go, duration, null, to); }

	public static TweenTransform Begin(GameObject go, float duration, Transform from, Transform to)
	{
		TweenTransform comp = Begin<TweenTransform>(go, duration);
		comp.from = from;
		comp.to = to;
		comp.mHasStart = false;
		return Finish(comp, duration);
	}
}

/// Springs the object's local (or world) position to target, then disables itself.
public class SpringPosition : MonoBehaviour
{
	public delegate void OnFinished();

	public Vector3 target = Vector3.zero;
	public float strength = 10f;
	public bool worldSpace;
	public bool ignoreTimeScale;
	public OnFinished onFinished;

	void Update()
	{
		float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		Vector3 cur = worldSpace ? transform.position : transform.localPosition;
		float k = 1f - Mathf.Exp(-strength * delta);
		Vector3 next = cur + (target - cur) * k;
		// The spring ends once it is within a fixed 0.01 units of target, which is 0.0001 when
		// squared. NGUI instead stops within a thousandth of the distance that was left when the
		// spring began.
		bool done = (target - next).sqrMagnitude < 0.0001f;
		if (done) next = target;
		if (worldSpace) transform.position = next; else transform.localPosition = next;
		Moved(cur, next);
		if (!done) return;
		enabled = false;
		if (onFinished != null) onFinished();
	}

	protected virtual void Moved(Vector3 before, Vector3 after) { }

	public static SpringPosition Begin(GameObject go, Vector3 pos, float strength) { return Begin<SpringPosition>(go, pos, strength); }

	protected static T Begin<T>(GameObject go, Vector3 pos, float strength) where T : SpringPosition
	{
		T sp = go.GetComponent<T>();
		if (sp == null) sp = go.AddComponent<T>();
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = null;
		sp.enabled = true;
		return sp;
	}
}

/// Springs a panel's local position to target on the unscaled clock, moving its clipped area the other way so the view scrolls.
public class SpringPanel : SpringPosition
{
	void Awake() { ignoreTimeScale = true; }

	protected override void Moved(Vector3 before, Vector3 after)
	{
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null)
		{
			Vector4 cr = panel.clipRange;
			cr.x -= after.x - before.x;
			cr.y -= after.y - before.y;
			panel.clipRange = cr;
		}
		UIDraggablePanel drag = GetComponent<UIDraggablePanel>();
		if (drag != null) drag.UpdateScrollbars(false);
	}

	public static new SpringPanel Begin(GameObject go, Vector3 pos, float strength) { return Begin<SpringPanel>(go, pos, strength); }
}
