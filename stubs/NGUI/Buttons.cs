// Stand-in for NGUI 2.x buttons (UIButtonColor, UIButton, UIButtonScale, UIButtonMessage, UIButtonActivate, UIButtonTween) and UICheckbox: they react to NGUI's OnPress/OnClick messages.
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
	public GameObject tweenTarget;
	public Color hover = new Color(0.88f, 0.78f, 0.59f, 1f);
	public Color pressed = new Color(0.72f, 0.64f, 0.48f, 1f);
	public float duration = 0.2f;

	protected Color mColor = Color.white;
	protected bool mStarted;
	protected bool mHighlighted;

	protected void Init()
	{
		mStarted = true;
		if (tweenTarget == null) tweenTarget = gameObject;
		UIWidget w = tweenTarget.GetComponent<UIWidget>();
		if (w != null) mColor = w.color;
		else tweenTarget = null;
	}

	protected void TweenTo(Color c) { if (tweenTarget != null) TweenColor.Begin(tweenTarget, duration, c); }

	void Start() { if (!mStarted) Init(); }

	public virtual void OnPress(bool isPressed)
	{
		if (!enabled) return;
		if (!mStarted) Init();
		TweenTo(isPressed ? pressed : mHighlighted ? hover : mColor);
	}

	public virtual void OnHover(bool isOver)
	{
		if (!enabled) return;
		if (!mStarted) Init();
		mHighlighted = isOver;
		TweenTo(isOver ? hover : mColor);
	}
}

public class UIButton : UIButtonColor
{
	public Color disabledColor = Color.grey;
	bool mEnabled = true;

	/// Whether the button takes touches: its collider's state, or its own flag when it has no collider.
	public bool isEnabled
	{
		// In NGUI a button with no collider counts as disabled and its setter then does nothing;
		// this stub falls back on its own flag, which also decides when the colour is tweened
		// again.
		get { Collider col = GetComponent<Collider>(); return col != null ? col.enabled : mEnabled; }
		set
		{
			Collider col = GetComponent<Collider>();
			if (col != null) col.enabled = value;
			if (mEnabled == value) return;
			mEnabled = value;
			UpdateColor(value, false);
		}
	}

	void UpdateColor(bool shouldBeEnabled, bool immediate)
	{
		if (!mStarted) Init();
		if (tweenTarget == null) return;
		Color c = shouldBeEnabled ? mColor : disabledColor;
		TweenColor tc = TweenColor.Begin(tweenTarget, immediate ? 0f : duration, c);
		if (immediate) { tc.Sample(1f, true); tc.enabled = false; }
	}

	public override void OnPress(bool isPressed) { if (isEnabled) base.OnPress(isPressed); }
	public override void OnHover(bool isOver) { if (isEnabled) base.OnHover(isOver); }
}

public class UIButtonScale : MonoBehaviour
{
	public Transform tweenTarget;
	public Vector3 hover = new Vector3(1.1f, 1.1f, 1.1f);
	public Vector3 pressed = new Vector3(1.05f, 1.05f, 1.05f);
	public float duration = 0.2f;

	Vector3 mScale;
	bool mStarted, mHighlighted;

	void Init() { mStarted = true; if (tweenTarget == null) tweenTarget = transform; mScale = tweenTarget.localScale; }

	/// <summary>
	/// There is no OnHover in this stub, so mHighlighted stays false and the hover scale is never
	/// used; NGUI's UIButtonScale tweens to it on hover.
	/// </summary>
	void OnPress(bool isPressed)
	{
		if (!enabled) return;
		if (!mStarted) Init();
		TweenScale.Begin(tweenTarget.gameObject, duration, isPressed ? Vector3.Scale(mScale, pressed) : mHighlighted ? Vector3.Scale(mScale, hover) : mScale).method = UITweener.Method.EaseInOut;
	}
}

public class UIButtonMessage : MonoBehaviour
{
	public enum Trigger { OnClick, OnMouseOver, OnMouseOut, OnPress, OnRelease, OnDoubleClick }

	public GameObject target;
	public string functionName;
	public Trigger trigger = Trigger.OnClick;
	public bool includeChildren;

	/// <summary>
	/// The OnMouseOver and OnMouseOut triggers never fire in this stub, which has no OnHover;
	/// NGUI's UIButtonMessage sends on hover for them.
	/// </summary>
	void OnClick() { if (enabled && trigger == Trigger.OnClick) Send(); }
	void OnDoubleClick() { if (enabled && trigger == Trigger.OnDoubleClick) Send(); }
	void OnPress(bool isPressed) { if (enabled && (isPressed ? trigger == Trigger.OnPress : trigger == Trigger.OnRelease)) Send(); }

	/// Sends functionName, with this object as argument, to target (this object when unset) and, with includeChildren, to all under it.
	void Send()
	{
		if (string.IsNullOrEmpty(functionName)) return;
		GameObject t = target != null ? target : gameObject;
		if (includeChildren)
		{
			foreach (Transform child in t.GetComponentsInChildren<Transform>(true))
				child.gameObject.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
		}
		else t.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}

public class UIButtonActivate : MonoBehaviour
{
	public GameObject target;
	public bool state = true;

	void OnClick() { if (target != null) NGUITools.SetActive(target, state); }
}

public class UIButtonTween : MonoBehaviour
{
	public GameObject tweenTarget;
	public int tweenGroup;
	public bool includeChildren;

	void OnClick() { if (enabled) Play(true); }

	/// Plays, in the given direction, the tweens of tweenGroup on tweenTarget (and its children with includeChildren), activating it first.
	public void Play(bool forward)
	{
		GameObject go = tweenTarget != null ? tweenTarget : gameObject;
		if (!go.activeInHierarchy) NGUITools.SetActive(go, true);
		UITweener[] tweens = includeChildren ? go.GetComponentsInChildren<UITweener>() : go.GetComponents<UITweener>();
		foreach (UITweener tw in tweens)
		{
			if (tw.tweenGroup != tweenGroup) continue;
			tw.Play(forward);
		}
	}
}

public class UICheckbox : MonoBehaviour
{
	public UISprite checkSprite;
	public bool startsChecked = true;
	public Transform radioButtonRoot;
	public GameObject eventReceiver;
	public string functionName = "OnActivate";

	bool mChecked = true;
	bool mStarted;

	public bool isChecked
	{
		get { return mChecked; }
		set { if (radioButtonRoot == null || value || !mStarted) Set(value); }
	}

	void Awake() { mChecked = startsChecked; if (checkSprite != null) checkSprite.alpha = mChecked ? 1f : 0f; }

	void Start()
	{
		if (eventReceiver == null) eventReceiver = gameObject;
		mStarted = true;
		mChecked = !startsChecked;
		Set(startsChecked);
	}

	void OnClick() { if (enabled) isChecked = !isChecked; }

	void Set(bool state)
	{
		if (!mStarted)
		{
			mChecked = state;
			startsChecked = state;
			if (checkSprite != null) checkSprite.alpha = state ? 1f : 0f;
			return;
		}
		if (mChecked == state) return;
		if (radioButtonRoot != null && state)
			foreach (UICheckbox cb in radioButtonRoot.GetComponentsInChildren<UICheckbox>(true))
				if (cb != this && cb.radioButtonRoot == radioButtonRoot) cb.Set(false);
		mChecked = state;
		if (checkSprite != null) TweenAlpha.Begin(checkSprite.gameObject, 0.15f, state ? 1f : 0f);
		if (eventReceiver != null && !string.IsNullOrEmpty(functionName)) eventReceiver.SendMessage(functionName, mChecked, SendMessageOptions.DontRequireReceiver);
	}
}
