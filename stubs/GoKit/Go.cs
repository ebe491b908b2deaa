// Stand-in for GoKit's Go, AbstractGoTween, GoTween and GoTweenChain: a hidden driver object advances tweens each frame by Time.deltaTime.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum GoTweenState { Running, Paused, Complete, Destroyed }

public class Go : MonoBehaviour
{
	static Go instance;
	static readonly List<AbstractGoTween> tweens = new List<AbstractGoTween>();

	public static GoTween to(object target, float duration, GoTweenConfig config)
	{
		GoTween tween = new GoTween(target, duration, config);
		tween.play();
		return tween;
	}

	public static void killAllTweensWithTarget(object target)
	{
		foreach (AbstractGoTween tween in tweens.ToArray())
			if (tween.containsTarget(target))
				tween.destroy();
	}

	internal static void addTween(AbstractGoTween tween)
	{
		if (instance == null)
		{
			GameObject driver = new GameObject("GoKit");
			driver.hideFlags = HideFlags.HideInHierarchy;
			DontDestroyOnLoad(driver);
			instance = driver.AddComponent<Go>();
		}
		if (!tweens.Contains(tween))
			tweens.Add(tween);
	}

	internal static void removeTween(AbstractGoTween tween) { tweens.Remove(tween); }

	void Update()
	{
		// Every tween is advanced here, in Update, by Time.deltaTime; GoKit can also drive tweens
		// in LateUpdate, in FixedUpdate or by unscaled time, chosen by update type.
		foreach (AbstractGoTween tween in tweens.ToArray())
		{
			if (tween.state == GoTweenState.Running)
				tween.advance(Time.deltaTime);
			if (tween.state == GoTweenState.Destroyed || (tween.state == GoTweenState.Complete && tween.autoRemoveOnComplete))
				tweens.Remove(tween);
		}
	}
}

public abstract class AbstractGoTween
{
	public GoTweenState state { get; protected set; } = GoTweenState.Paused;
	public bool autoRemoveOnComplete { get; set; } = true;
	protected Action<AbstractGoTween> onCompleteHandler;

	// A finished or destroyed tween stays finished: play() does not restart it.
	public void play()
	{
		if (state == GoTweenState.Complete || state == GoTweenState.Destroyed)
			return;
		state = GoTweenState.Running;
		Go.addTween(this);
	}

	public void pause()
	{
		if (state == GoTweenState.Running)
			state = GoTweenState.Paused;
	}

	public virtual void destroy()
	{
		state = GoTweenState.Destroyed;
		Go.removeTween(this);
	}

	// Jumps to the end, fires onComplete at once.
	public abstract void complete();

	internal abstract bool containsTarget(object target);

	// Advances by dt; returns the time left over once the tween has finished.
	internal abstract float advance(float dt);

	protected void finish()
	{
		state = GoTweenState.Complete;
		if (autoRemoveOnComplete)
			Go.removeTween(this);
		if (onCompleteHandler != null)
			onCompleteHandler(this);
	}
}

public class GoTween : AbstractGoTween
{
	public object target { get; private set; }
	public float duration { get; private set; }
	readonly GoTweenConfig config;
	readonly List<GoTweenProperty> properties = new List<GoTweenProperty>();
	float delayLeft, elapsed;
	int iterationsDone;
	bool begun, forward = true;

	public GoTween(object target, float duration, GoTweenConfig config)
	{
		this.target = target;
		this.duration = duration;
		this.config = config;
		delayLeft = config.delay;
		onCompleteHandler = config.onCompleteAction;
		foreach (GoTweenProperty property in config.properties)
			properties.Add(property.copy());
	}

	internal override bool containsTarget(object t) { return ReferenceEquals(target, t); }

	bool targetGone { get { return target == null || (target is UnityEngine.Object o && o == null); } }

	void begin()
	{
		begun = true;
		foreach (GoTweenProperty property in properties)
			property.init(target);
		if (config.onBeginAction != null)
			config.onBeginAction(this);
	}

	void apply(float t)
	{
		foreach (GoTweenProperty property in properties)
			property.apply(target, t, config.easeType);
		if (config.onUpdateAction != null)
			config.onUpdateAction(this);
	}

	internal override float advance(float dt)
	{
		if (targetGone) { destroy(); return 0f; }
		if (delayLeft > 0f)
		{
			delayLeft -= dt;
			if (delayLeft > 0f)
				return 0f;
			dt = -delayLeft;
			delayLeft = 0f;
		}
		if (!begun)
			begin();
		elapsed += dt;
		while (elapsed >= duration)
		{
			iterationsDone++;
			if (config.iterations >= 0 && iterationsDone >= config.iterations)
			{
				float left = elapsed - duration;
				complete();
				return left;
			}
			elapsed = duration > 0f ? elapsed - duration : 0f;
			if (config.loopType == GoLoopType.PingPong)
				forward = !forward;
			if (duration <= 0f)
				break;
		}
		float t = duration > 0f ? elapsed / duration : 1f;
		apply(forward ? t : 1f - t);
		return 0f;
	}

	public override void complete()
	{
		if (state == GoTweenState.Complete || state == GoTweenState.Destroyed)
			return;
		if (targetGone) { destroy(); return; }
		if (!begun)
			begin();
		bool endsForward = config.loopType != GoLoopType.PingPong || config.iterations < 0 || config.iterations % 2 == 1;
		apply(endsForward ? 1f : 0f);
		finish();
	}
}

public class GoTweenChain : AbstractGoTween
{
	readonly List<AbstractGoTween> items = new List<AbstractGoTween>();
	int current;

	public GoTweenChain append(AbstractGoTween tween)
	{
		items.Add(tween);
		return this;
	}

	public void setOnCompleteHandler(Action<AbstractGoTween> onComplete) { onCompleteHandler = onComplete; }

	internal override bool containsTarget(object target) { return items.Exists(t => t.containsTarget(target)); }

	internal override float advance(float dt)
	{
		while (current < items.Count)
		{
			AbstractGoTween item = items[current];
			if (item.state != GoTweenState.Complete && item.state != GoTweenState.Destroyed)
				dt = item.advance(dt);
			if (item.state != GoTweenState.Complete && item.state != GoTweenState.Destroyed)
				return 0f;
			current++;
		}
		finish();
		return dt;
	}

	public override void complete()
	{
		if (state == GoTweenState.Complete || state == GoTweenState.Destroyed)
			return;
		for (; current < items.Count; current++)
			items[current].complete();
		finish();
	}

	public override void destroy()
	{
		foreach (AbstractGoTween item in items)
			item.destroy();
		base.destroy();
	}
}
